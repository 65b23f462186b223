// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): Rhino.RhinoMath, numeric constants and helpers.
using System;

namespace Rhino
{
    /// <summary>Numeric constants and helpers.</summary>
    public static class RhinoMath
    {
        /// <summary>Tolerance below which a value counts as zero (2^-32).</summary>
        public static double ZeroTolerance => 2.3283064365386963e-10;

        internal const double UnsetValue = -1.23432101234321e+308;
        internal const double SqrtEpsilon = 1.490116119385e-8;
        internal const double DefaultAngleTolerance = Math.PI / 180.0;

        internal static bool IsValidDouble(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
        internal static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
        internal static double ToDegrees(double radians) => radians * 180.0 / Math.PI;
        /// <summary>Cosine and sine, exact at multiples of a quarter turn.</summary>
        internal static void CosSin(double angle, out double cos, out double sin)
        {
            double q = angle / (Math.PI / 2), r = Math.Round(q);
            if (Math.Abs(q - r) < 1e-15 && Math.Abs(r) < 1e9)
            {
                switch ((((long)r) % 4 + 4) % 4)
                {
                    case 0: cos = 1; sin = 0; return;
                    case 1: cos = 0; sin = 1; return;
                    case 2: cos = -1; sin = 0; return;
                    default: cos = 0; sin = -1; return;
                }
            }
            cos = Math.Cos(angle); sin = Math.Sin(angle);
        }

        internal static double Clamp(double v, double lo, double hi) => v < lo ? lo : (v > hi ? hi : v);
    }
}
