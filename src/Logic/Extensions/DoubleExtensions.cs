/*
 * Formats and converts doubles under the invariant culture, so the result does not depend on
 * machine locale.
 */
using System;
using System.Globalization;

namespace GarvaVan.Logic.Extensions
{
    internal static class DoubleExtensions
    {
        internal static string ToStr(this double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        internal static int ToInt(this double value)
        {
            // Convert.ToInt32 rounds to nearest with ties to even: 2.5 gives 2, 3.5 gives 4.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }
    }
}
