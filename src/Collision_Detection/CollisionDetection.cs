/*
 * Static helpers for box-against-box tests between Cuboid objects. RefreshFaces turns a cuboid's
 * raw model vertices into world-space corners, six face planes and three edge lengths.
 * UpdateDistancesToSlave then measures one cuboid's corners against another's faces, so both
 * cuboids must be refreshed first. Indices and FirstPointIndices describe the twelve box edges
 * through four corners.
 */
#region Using Statements
using System; using Outpost_Defender.Cs; using System.Collections.Generic; using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Graphics; using System.IO;
#endregion

namespace Outpost_Defender.Collision_Detection
{
    public class CollisionDetection
    {
        /// <summary>
        /// Corners rightUpBack, leftDownBack, rightDownFront and leftUpFront. No two of them share
        /// an edge, and their three neighbours each, from Indices, give all twelve edges exactly
        /// once.
        /// </summary>
        public static List<int> FirstPointIndices = new List<int> { 0, 2, 5, 7 };

        /// <summary>
        /// Needs Faces already sized for six planes and at least eight raw vertices. XNA multiplies
        /// row vectors, so each vertex is scaled, then rotated, then moved to PositionV3.
        /// </summary>
        public static void RefreshFaces(Cuboid cuboid)
        {
            cuboid.Locations = new List<Vector3>();

            for (int i = 0; i < cuboid.RawVertexData.Count; i++)
                cuboid.Locations.Add(Vector3.Transform(cuboid.RawVertexData[i],
                Matrix.CreateScale(cuboid.ScaleV3)
                * Matrix.CreateFromYawPitchRoll(cuboid.yRotation, cuboid.xRotation, cuboid.zRotation)
                * Matrix.CreateTranslation(cuboid.PositionV3)));

            cuboid.Faces[0] = new CoPlane(cuboid.Locations[0], cuboid.Locations[3], cuboid.Locations[4]);
            cuboid.Faces[1] = new CoPlane(cuboid.Locations[0], cuboid.Locations[1], cuboid.Locations[4]);
            cuboid.Faces[2] = new CoPlane(cuboid.Locations[0], cuboid.Locations[1], cuboid.Locations[2]);
            cuboid.Faces[3] = new CoPlane(cuboid.Locations[3], cuboid.Locations[2], cuboid.Locations[7]);
            cuboid.Faces[4] = new CoPlane(cuboid.Locations[4], cuboid.Locations[5], cuboid.Locations[6]);
            cuboid.Faces[5] = new CoPlane(cuboid.Locations[1], cuboid.Locations[2], cuboid.Locations[5]);

            cuboid.ReferenceDistances = new float[3];
            cuboid.ReferenceDistances[0] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[1]);
            cuboid.ReferenceDistances[1] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[3]);
            cuboid.ReferenceDistances[2] = Vector3.Distance(cuboid.Locations[0], cuboid.Locations[4]);
        }

        /// <summary>
        /// Fills master.Distances[corner, face] with 48 signed distances, one for each pair of
        /// master corner and slave face. The array must already be 8 by 6.
        /// </summary>
        public static void UpdateDistancesToSlave(Cuboid master, Cuboid slave)
        {
            for (int i = 0; i < Cuboid.NumberCorners; i++)
                for (int j = 0; j < Cuboid.NumberSides; j++)
                    master.Distances[i, j] = slave.Faces[j].PointPlaneSignedDistance(master.Locations[i]);
        }

        /// <summary>
        /// Returns the three corners joined to the given one by an edge; for example, 0 gives 3, 4
        /// and 1. Any other input returns an empty list.
        /// </summary>
        public static List<int> Indices(int firstPointIndex)
        {
            var cornerIndices = new List<int>();

            if (firstPointIndex == Cuboid.rightUpBack)
            {
                cornerIndices.Add(Cuboid.leftUpBack);
                cornerIndices.Add(Cuboid.rightUpFront);
                cornerIndices.Add(Cuboid.rightDownBack);
                return cornerIndices;
            }
            if (firstPointIndex == Cuboid.leftDownBack)
            {
                cornerIndices.Add(Cuboid.leftDownFront);
                cornerIndices.Add(Cuboid.leftUpBack);
                cornerIndices.Add(Cuboid.rightDownBack);
                return cornerIndices;
            }
            if (firstPointIndex == Cuboid.leftUpFront)
            {
                cornerIndices.Add(Cuboid.leftDownFront);
                cornerIndices.Add(Cuboid.leftUpBack);
                cornerIndices.Add(Cuboid.rightUpFront);
                return cornerIndices;
            }
            if (firstPointIndex == Cuboid.rightDownFront)
            {
                cornerIndices.Add(Cuboid.rightDownBack);
                cornerIndices.Add(Cuboid.leftDownFront);
                cornerIndices.Add(Cuboid.rightUpFront);
                return cornerIndices;
            }
            return cornerIndices;
        }
    }
}
