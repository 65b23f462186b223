using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarvaVan.Logic.Extensions
{
    public static class StringExtensions
    {
        public static double ToNum(this string input)
        {
            // Each match is replaced by itself, so result equals input and double.Parse sees the
            // full text.
            string result = Regex.Replace(input, @"\d+(\.\d+)?", match =>
            {
                return match.Value;
            });
            return double.Parse(result,CultureInfo.InvariantCulture);
        }
        public static double ToDouble(this string input)
        {
            return double.Parse(input, CultureInfo.InvariantCulture);
        }
        public static int ToInt(this string input)
        {
            return int.Parse(input, CultureInfo.InvariantCulture);
        }

        public static double ParseImperialInchString(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
                return 0.0;
            // TrimEnd strips every trailing double-quote, so 12"" and 12 both become 12.
            string cleanInput = input.Trim().TrimEnd('"');
            double result = 0.0;
            try
            {
                // The hyphen test comes first: "1-1/2" splits into 1 and 1/2, giving 1.5, while
                // "-5" splits into an empty whole part and "5", both of which yield 0, so the
                // result is 0. Three or more parts, as in 1-1-2, also leave 0.
                if (cleanInput.Contains("-"))
                {
                    var parts = cleanInput.Split('-');
                    if (parts.Length == 2)
                    {
                        // TryParse here uses the invariant culture, like the parses above.
                        if (double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double wholeNumber))
                        {
                            result += wholeNumber;
                        }
                        result += ParseFractionalPart(parts[1]);
                    }
                }
                else if (cleanInput.Contains("/"))
                {
                    result += ParseFractionalPart(cleanInput);
                }
                else
                {
                    // AllowThousands with the invariant culture accepts commas as group
                    // separators, so 1,000 gives 1000; unparseable text leaves 0.
                    if (double.TryParse(cleanInput, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double wholeNumber))
                    {
                        result = wholeNumber;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error parsing unit '{input}': {ex.Message}");
                return 0.0;
            }
            return result;
        }
        private static double ParseFractionalPart(string fraction)
        {
            // Returns 0 for a piece with no slash, more than one slash, an unparseable side or a
            // zero denominator such as 3/0.
            if (!fraction.Contains("/"))
                return 0.0;
            var parts = fraction.Split('/');
            if (parts.Length == 2)
            {
                if (double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double numerator) &&
                    double.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double denominator) &&
                    denominator != 0)
                {
                    return numerator / denominator;
                }
            }
            return 0.0;
        }
    }
}
