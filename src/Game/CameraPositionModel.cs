/*
 * Stores a camera position as three separate floats and converts to and from an XNA Vector3.
 */
using Microsoft.Xna.Framework;

namespace Outpost_Defender.Game
{
    public class CameraPositionModel
    {
        public float xPosition { get; set; }
        public float yPosition { get; set; }
        public float zPosition { get; set; }

        /// <summary>
        /// Each get builds a new Vector3, so changing the returned value does not move the camera;
        /// it has to be assigned back.
        /// </summary>
        public Vector3 PositionV3
        {
            get { return new Vector3( xPosition, yPosition, zPosition ); }
            set
            {
                xPosition = value.X;
                yPosition = value.Y;
                zPosition = value.Z;
            }
        }

        public CameraPositionModel( Vector3 positionV3 )
        {
            this.PositionV3 = positionV3;
        }
    }
}
