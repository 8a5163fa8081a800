/*
 * Represents a named RGBA color as a list of channel objects, reachable through Red, Green, Blue
 * and Alpha. Those properties index the list with the positions defined in Program.MaterialIndex.
 * A color is built either from the script, one channel object per component, or from a single
 * value copied into all four channels. AsVector3 is a stored copy of the RGB channels that only
 * SetVector3 refreshes, while ToVector4 reads all four channels on every call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Outpost_Defender.Materials
{
    public class XnaColorModel
    {
        public string ModelName { get; set; }
        public List<VirtualXnaColorComponent> MyColorComponents { get; set; }

        public float Red
        {
            get { return MyColorComponents[ Program.MaterialIndex.RedIndex ].AsFloat; }
            set { MyColorComponents[ Program.MaterialIndex.RedIndex ].AsFloat = value; }
        }

        public float Green
        {
            get { return MyColorComponents[ Program.MaterialIndex.GreenIndex ].AsFloat; }
            set { MyColorComponents[ Program.MaterialIndex.GreenIndex ].AsFloat = value; }
        }

        public float Blue
        {
            get { return MyColorComponents[ Program.MaterialIndex.BlueIndex ].AsFloat; }
            set { MyColorComponents[ Program.MaterialIndex.BlueIndex ].AsFloat = value; }
        }

        public float Alpha
        {
            get { return MyColorComponents[ Program.MaterialIndex.AlphaIndex ].AsFloat; }
            set { MyColorComponents[ Program.MaterialIndex.AlphaIndex ].AsFloat = value; }
        }

        public Vector3 AsVector3 = new Vector3();

        /// <summary>
        /// Reads the model name and skips the next directive. Each of the NumberColorComponents
        /// channel constructors then consumes its own name and value, so the script order must
        /// match the index constants.
        /// </summary>
        public XnaColorModel( int cmIndex )
        {
            ModelName = Program.Script.Directives[ Program.Script.Index++ ];
            Program.Script.Index++;
            MyColorComponents = new List<VirtualXnaColorComponent>();
            for ( int i = 0; i < Program.MaterialIndex.NumberColorComponents; i++ )
                MyColorComponents.Add( new VirtualXnaColorComponent( i ) );
        }

        /// <summary>
        /// Adds the channels in red, green, blue, alpha order at positions 0 to 3. The property
        /// getters find the right channel only if RedIndex through AlphaIndex carry those same
        /// positions.
        /// </summary>
        void Initialize( float red, float green, float blue, float alpha, string modelName )
        {
            MyColorComponents = new List<VirtualXnaColorComponent>();
            MyColorComponents.Add( new VirtualXnaColorComponent(
                red, str.Materials.GetComponentName( Program.MaterialIndex.RedIndex ) ) );

            MyColorComponents.Add( new VirtualXnaColorComponent(
                green, str.Materials.GetComponentName( Program.MaterialIndex.GreenIndex ) ) );

            MyColorComponents.Add( new VirtualXnaColorComponent(
                blue, str.Materials.GetComponentName( Program.MaterialIndex.BlueIndex ) ) );

            MyColorComponents.Add( new VirtualXnaColorComponent(
                alpha, str.Materials.GetComponentName( Program.MaterialIndex.AlphaIndex ) ) );

            ModelName = modelName;
        }

        /// <summary>
        /// For example, 0.5 gives red, green, blue and alpha all equal to 0.5.
        /// </summary>
        public XnaColorModel( float oneVal, string modelName )
        {
            Initialize( oneVal, oneVal, oneVal, oneVal, modelName );
        }

        /// <summary>
        /// Copies red, green and blue into AsVector3 in place and drops alpha; call it again after
        /// any channel changes.
        /// </summary>
        public void SetVector3()
        {
            AsVector3.X = this.Red;
            AsVector3.Y = this.Green;
            AsVector3.Z = this.Blue;
        }

        public Vector4 ToVector4
        {
            get { return new Vector4( this.Red, this.Green, this.Blue, this.Alpha ); }
        }
    }
}
