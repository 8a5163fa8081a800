/*
 * Holds the starting offsets, live transform and per-axis rates of change for one piece of
 * shrapnel, each as a named three-axis slider model. It also carries the piece's manager, asset
 * name and index.
 */
using Microsoft.Xna.Framework;
using Outpost_Defender.Game_Piece;
using Outpost_Defender.Materials;
using Outpost_Defender.Sliders;

namespace Outpost_Defender.Collision_Detection
{
    public class ShrapnelConfiguration
    {
        public V3LinearPosition PositionOffset { get; set; }
        public V3RotaryPosition RotationOffset { get; set; }
        public V3LinearPosition Scale { get; set; }
        public V3LinearPosition CurrentPosition { get; set; }
        public V3RotaryPosition CurrentRotation { get; set; }
        public V3LinearPosition CurrentScale { get; set; }
        public V3LinearPosition Velocity { get; set; }
        public V3RotaryPosition Anglocity { get; set; }
        public V3LinearPosition Scalocity { get; set; }
        public ShrapnelManager Manager { get; set; }
        public string assetName { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// The offsets, the current position and rotation, and all three rates start at zero, so
        /// the piece stays still until they are set. Base and current scale both start at 10 on
        /// every axis. Manager, assetName and Index keep their defaults of null, null and 0.
        /// </summary>
        public ShrapnelConfiguration()
        {
            PositionOffset = new V3LinearPosition( Vector3.Zero, "Position Offset" );
            RotationOffset = new V3RotaryPosition( Vector3.Zero, "Rotation Offset" );
            Scale = new V3LinearPosition( new Vector3( 10 ), "Scale" );
            CurrentPosition = new V3LinearPosition( Vector3.Zero, "Current Position" );
            CurrentRotation = new V3RotaryPosition( Vector3.Zero, "Current Rotation" );
            CurrentScale = new V3LinearPosition( new Vector3( 10 ), "Current Scale" );

            Velocity = new V3LinearPosition( Vector3.Zero, "Velocity" );
            Anglocity = new V3RotaryPosition( Vector3.Zero, "Anglocity" );
            Scalocity = new V3LinearPosition( Vector3.Zero, "Scalocity" );
        }
    }
}
