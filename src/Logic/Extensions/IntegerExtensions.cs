/*
 * Formats an int with the invariant culture, so the text is the same under any machine locale.
 */
using System.Globalization;

namespace GarvaVan.Logic.Extensions
{
    internal static class IntegerExtensions
    {
        internal static string ToStr(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
