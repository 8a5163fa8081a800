/*
 * Holds two Cuboid corner indices. Each entry in Cuboid.EdgeIndices names one box edge, and Edges
 * are built from the Locations at both indices.
 */
#region Using Statements
using System; using Outpost_Defender.Cs; using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Graphics; using System.IO;
#endregion

namespace Outpost_Defender.Collision_Detection
{
    public class VertexIndexPair
    {
        public int StartVertexIndex { get; set; }
        public int DirectionVertexIndex { get; set; }

        public VertexIndexPair(int startVertexIndex, int directionVertexIndex)
        {
            StartVertexIndex = startVertexIndex;
            DirectionVertexIndex = directionVertexIndex;
        }
    }
}
