/*
 * Stores a 3D line segment as its two end points; Cuboid builds one for each box edge from two
 * corner positions.
 */
#region Using Statements
using System; using Outpost_Defender.Cs; using Microsoft.Xna.Framework; using Microsoft.Xna.Framework.Graphics; using System.IO;
#endregion

namespace Outpost_Defender.Collision_Detection
{
    public class LineSegment3D
    {
        public Vector3 P0 { get; set; }
        public Vector3 P1 { get; set; }

        public LineSegment3D(Vector3 startPoint, Vector3 endPoint)
        {
            P0 = startPoint;
            P1 = endPoint;
        }
    }
}
