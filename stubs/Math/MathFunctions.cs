// Stand-in for the host SDK's math library (ABB.Robotics.Math): geometric helper functions.
namespace ABB.Robotics.Math
{
    public static class MathFunctions
    {
        /// <summary>The circle through three points: radius, centre and unit normal (right hand along p1, p2, p3).
        /// False (radius -1) when the points are collinear or coincide.</summary>
        public static bool ThreePointCircle(Vector3 p1, Vector3 p2, Vector3 p3, out double radius, out Vector3 center, out Vector3 normal)
        {
            Vector3 a = p1 - p3, b = p2 - p3, n = a.Cross(b);
            double nn = n.Dot(n);
            if (nn < 1e-20 * System.Math.Max(1, a.Dot(a) * b.Dot(b)))
            {
                radius = -1; center = new Vector3(); normal = new Vector3();
                return false;
            }
            // centre = p3 + ((|a|^2 b - |b|^2 a) x n) / (2 |n|^2)
            center = p3 + (b * a.Dot(a) - a * b.Dot(b)).Cross(n) / (2 * nn);
            radius = center.Distance(p1);
            normal = n / System.Math.Sqrt(nn);
            return true;
        }
    }
}
