/*
 * Returns the visible connection types sorted by name, except that the entry named "Not Defined"
 * is moved to the front.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    class repoConnectionType
    {
        internal static List<ConnectionType> GetRecords()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<ConnectionType> recs = db.ConnectionType.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();

                // Add NOT DEFINED entry to first
                ConnectionType notDefined = recs.FirstOrDefault(r => r.Name == "Not Defined");
                // Except removes that entry from the sorted list so it appears only once, at index
                // 0, and the rest keep their alphabetical order.
                recs = recs.Except(new[] { notDefined }).ToList();
                List<ConnectionType> newRecs = new List<ConnectionType>() { notDefined };
                newRecs.AddRange(recs);

                return newRecs;
            }
        }
    }
}
