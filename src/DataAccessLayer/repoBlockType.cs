/*
 * Returns the block type rows whose ShowTo is 1 or the current company code, as full entities
 * sorted by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    internal class repoBlockType
    {
        internal static List<BlockType> GetRecords()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<BlockType> recs = db.BlockType.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
                return recs;
            }
        }
    }
}
