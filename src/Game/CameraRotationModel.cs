/*
 * Stores a camera rotation as one float per axis, with a Vector3 view that converts in both
 * directions.
 */
using Microsoft.Xna.Framework;

namespace Outpost_Defender.Game
{
    public class CameraRotationModel
    {
        public float xRotation { get; set; }
        public float yRotation { get; set; }
        public float zRotation { get; set; }

        /// <summary>
        /// Returns a new struct each time, so editing it leaves the stored angles unchanged until
        /// it is assigned back.
        /// </summary>
        public Vector3 RotationV3
        {
            get { return new Vector3( xRotation, yRotation, zRotation ); }
            set
            {
                xRotation = value.X;
                yRotation = value.Y;
                zRotation = value.Z;
            }
        }

        public CameraRotationModel( Vector3 rotationV3 )
        {
            this.RotationV3 = rotationV3;
        }
    }
}
