/*
 * Holds one named color channel as a float, built either from two consecutive script directives or
 * from given values.
 */
namespace Outpost_Defender.Materials
{
    public class VirtualXnaColorComponent
    {
        public string ComponentName { get; set; }
        public float AsFloat;

        /// <summary>
        /// Consumes the name and then the value from the shared script cursor, in that order.
        /// </summary>
        public VirtualXnaColorComponent( int ccIndex )
        {
            ComponentName = Program.Script.Directives[ Program.Script.Index++ ];

            AsFloat = Math.ToFloat( Program.Script.Directives[ Program.Script.Index++ ] );
        }

        public VirtualXnaColorComponent( float intensity, string colorComponentName )
        {
            ComponentName = colorComponentName;
            AsFloat = intensity;
        }
    }
}
