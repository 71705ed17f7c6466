// Stand-in for the host's internal API helpers (RobotStudio.API.Internal): a tolerance comparison of doubles.
namespace RobotStudio.API.Internal
{
    public static class Globals
    {
        public const double Tolerance = 1e-6;

        /// <summary>True when a and b differ by at most 1e-6 (relative to their size once it is above 1).</summary>
        public static bool AlmostEquals(double a, double b) =>
            System.Math.Abs(a - b) <= Tolerance * System.Math.Max(1, System.Math.Max(System.Math.Abs(a), System.Math.Abs(b)));
    }
}
