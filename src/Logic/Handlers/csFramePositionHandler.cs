/*
 * Stores the project's frame positions as one settings string of "#number_position" pairs and
 * reads them back. ParseCache returns the frames sorted by position. GetPositionString then
 * expresses any position as an offset from the last frame at or below it.
 */
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csFramePositionHandler
    {
        internal static string getFramePositionsString(List<csFrame> frameObjs)
        {
            var response = "";
            foreach (csFrame frameObj in frameObjs)
            {
                // Invariant culture keeps the decimal point a '.', which is what ParseCache parses
                // with. For example, frames 3 at 450.5 and 4 at 900 give "#3_450.5#4_900".
                response += string.Format(System.Globalization.CultureInfo.InvariantCulture, "#{0}_{1}", frameObj.Number, frameObj.Position);
            }
            return response;
        }

        internal static string GetPositionString(int posValue)
        {
            List<csFrame> positions = ParseCache();
            int closestFrame = positions[0].Number;
            double closestFramePos = positions[0].Position;
            // Relies on the ascending order from ParseCache. The scan stops at the first frame
            // beyond posValue, so the last frame passed is the closest one at or below.
            for (int i = 0; i < positions.Count; i++)
            {
                if (posValue < positions[i].Position)
                {
                    break;
                }
                else
                {
                    closestFrame = positions[i].Number;
                    closestFramePos = positions[i].Position;
                }
            }
            // With frames 0 at 0 and 1 at 600, the value 600 gives "1" and 750 gives "1+150". A
            // value before the first frame keeps that frame, so -100 gives "0-100".
            if (closestFramePos == posValue) return closestFrame.ToString();
            else if (closestFramePos > posValue) return string.Format("{0}-{1}", closestFrame.ToString(),(closestFramePos - posValue));
            else return string.Format("{0}+{1}", closestFrame.ToString(), (posValue - closestFramePos));
        }
        internal static List<csFrame> ParseCache()
        {
            List<csFrame> frameObjs = new List<csFrame>();
            var cachedStr = Settings.Default.framePositions;
            // if not exist show warning then return
            if (string.IsNullOrWhiteSpace(cachedStr))
            {
                csLogger.msgBox("Please select or create a project with frame positions!");
                return frameObjs;
            }
            // RemoveEmptyEntries drops the empty piece in front of the leading '#'.
            var cachedValues = cachedStr.Split("#".ToArray(), System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in cachedValues)
            {
                // Each entry splits at '_' into the frame number and an invariant-culture
                // position.
                frameObjs.Add(new csFrame
                {
                    Number = Convert.ToInt32(item.Split('_')[0]),
                    Position = double.Parse(item.Split('_')[1],System.Globalization.CultureInfo.InvariantCulture)
                });
            }
            // The sort makes the result independent of the order in which frames were saved.
            frameObjs = frameObjs.OrderBy(r => r.Position).ToList();
            return frameObjs;
        }
    }
}
