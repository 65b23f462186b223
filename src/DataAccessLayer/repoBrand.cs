/*
 * Returns brand rows whose ShowTo is 1 or the current company code, sorted by name. It opens the
 * context's connection first when that connection is not already open.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    internal class repoBrand
    {
        internal static List<Brand> getRecs()
        {
            using (pipingEntities db = new pipingEntities())
            {
                if (!(db.Database.Connection.State == ConnectionState.Open))
                    db.Database.Connection.Open();
                return db.Brand.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();
            }
        }
    }
}
