using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Outpost_Defender.Collision_Detection;
using Outpost_Defender.Cs;
using Outpost_Defender.Sliders;
using Xunit;

namespace Outpost_Defender.Tests
{
    /// <summary>
    /// The box-in-box rule the player's obstacle collision rests on: a corner lies inside another
    /// cuboid when its signed distances to each pair of opposite faces differ in sign.
    /// </summary>
    public class CollisionDetectionTests
    {
        // The corners of Game/Transparent Cube.fbx, in the corner order of Cuboid.
        static readonly List<Vector3> UnitCorners = new List<Vector3>
        {
            new Vector3(1, 1, 1), new Vector3(1, -1, 1), new Vector3(-1, -1, 1), new Vector3(-1, 1, 1),
            new Vector3(1, 1, -1), new Vector3(1, -1, -1), new Vector3(-1, -1, -1), new Vector3(-1, 1, -1),
        };

        /// <summary>
        /// A cuboid with no parent, built the way the script-driven constructor leaves it, without
        /// the script or the content it also loads.
        /// </summary>
        static Cuboid NewCuboid(Vector3 position, Vector3 scale, Vector3 rotation)
        {
            var cuboid = (Cuboid)RuntimeHelpers.GetUninitializedObject(typeof(Cuboid));
            cuboid.RawVertexData = UnitCorners;
            cuboid.PositionOffsetModel = new V3LinearPosition(position, "Position");
            cuboid.RotationOffsetModel = new V3RotaryPosition(rotation, "Rotation");
            cuboid.MyScale = new V3LinearPosition(scale, "Scale");
            cuboid.Faces = new CoPlane[Cuboid.NumberSides];
            cuboid.Distances = new float[Cuboid.NumberCorners, Cuboid.NumberSides];
            CollisionDetection.RefreshFaces(cuboid);
            return cuboid;
        }

        /// <summary>
        /// The opposite-face pairs GamePlayerSingularity compares: Left/Right, Top/Bottom and
        /// Front/Back.
        /// </summary>
        static int PairsBetween(Cuboid master, int corner)
        {
            int between = 0;
            if (master.Distances[corner, Cuboid.LeftSide] * master.Distances[corner, Cuboid.RightSide] < 0) between++;
            if (master.Distances[corner, Cuboid.TopSide] * master.Distances[corner, Cuboid.BottomSide] < 0) between++;
            if (master.Distances[corner, Cuboid.FrontSide] * master.Distances[corner, Cuboid.BackSide] < 0) between++;
            return between;
        }

        [Fact]
        public void CornersInsideABoxLieBetweenAllSixFacesAndCornersOutsideDoNot()
        {
            Cuboid obstacle = NewCuboid(new Vector3(100, 0, 0), new Vector3(50, 20, 30), new Vector3(0, 0.5f, 0));
            Cuboid inside = NewCuboid(new Vector3(100, 5, 0), new Vector3(2, 2, 2), Vector3.Zero);
            Cuboid above = NewCuboid(new Vector3(100, 40, 0), new Vector3(2, 2, 2), Vector3.Zero);

            // The face through corners 0, 1, 4 is the scaled and turned right side, 50 units from
            // the centre; the opposite left side is 100 units from it.
            Assert.Equal(50f, System.Math.Abs(obstacle.Faces[Cuboid.RightSide].PointPlaneSignedDistance(new Vector3(100, 0, 0))), 3);
            Assert.Equal(100f, System.Math.Abs(obstacle.Faces[Cuboid.LeftSide].PointPlaneSignedDistance(obstacle.Locations[0])), 3);

            CollisionDetection.UpdateDistancesToSlave(inside, obstacle);
            CollisionDetection.UpdateDistancesToSlave(above, obstacle);
            for (int corner = 0; corner < Cuboid.NumberCorners; corner++)
            {
                Assert.Equal(3, PairsBetween(inside, corner));
                // Above the top face: still between left/right and front/back, not top/bottom.
                Assert.Equal(2, PairsBetween(above, corner));
            }
        }
    }
}
