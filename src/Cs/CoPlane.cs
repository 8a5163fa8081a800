#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace Outpost_Defender.Cs
{
    /// <summary>
    /// The plane through three points. Its normal is (p1 - p0) x (p2 - p0), so the order of the
    /// points decides which side of the plane counts as positive.
    /// </summary>
    public class CoPlane
    {
        private Plane MyPlane { get; set; }

        public CoPlane(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            MyPlane = new Plane(p0, p1, p2);
        }

        /// <summary>
        /// Distance from the plane measured along its unit normal: positive on the side the normal
        /// points to, negative on the other and zero on the plane.
        /// </summary>
        public float PointPlaneSignedDistance(Vector3 point)
        {
            return MyPlane.DotCoordinate(point);
        }
    }
}
