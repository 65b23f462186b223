/*
 * Stores the frames of a piping project and returns them as text. Create writes every csFrame with
 * its Number and Position under the given project ID. GetPositionString reads those two fields
 * back for a project and leaves the formatting to csFramePositionHandler.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    internal class repoFrame
    {
        internal static void Create(List<csFrame> frameObjs, int projectRecID)
        {
            using (pipingEntities pipingdb = new pipingEntities())
            {
                pipingdb.PipingFrame.AddRange(frameObjs.Select(r => new PipingFrame() { Number = r.Number, Position = r.Position, ProjectID = projectRecID}));
                pipingdb.SaveChanges();
            }
        }

        internal static string GetPositionString(int id)
        {
            using (pipingEntities db = new pipingEntities())
            {
                var framePositions = db.PipingFrame.Where(r => r.ProjectID == id).Select(r => new csFrame() { Number = r.Number, Position = r.Position }).ToList();
                return csFramePositionHandler.getFramePositionsString(framePositions);
            }
        }

    }
}
