/*
 * Loads the dimension records shown to scope 1 or to the configured company and returns them in a
 * fixed display order. The order is the "Not Defined" entry, then DN sizes, then Ø sizes, then
 * inch sizes, with each group sorted by its numeric value. GetObjects returns csDimension copies
 * and getRecs returns the entity rows, both in this same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Objects;
using GarvaVan.Model.Entity;

namespace GarvaVan.DataAccessLayer
{
    class repoDimension
    {
        internal static List<csDimension> GetObjects()
        {
            using (pipingEntities db = new pipingEntities())
            {
                var recs = db.Dimension.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).Select(r => new csDimension() { ID = r.ID, Name = r.Name, AddedBy = r.AddedBy, ShowTo = r.ShowTo }).ToList();
                var objs = new List<csDimension>();
                // First throws if no visible row is named "Not Defined". Names matching none of
                // the three prefixes are left out of the result.
                objs.Add(recs.First(r => r.Name == "Not Defined"));
                // Sorting on the parsed number keeps DN15 before DN100, which a text sort would
                // reverse. Double.Parse throws if the rest of a name isn't numeric.
                objs.AddRange(recs.Where(r => r.Name.StartsWith("DN")).OrderBy(r => Double.Parse(r.Name.Replace("DN", ""))).ToList());
                objs.AddRange(recs.Where(r => r.Name.StartsWith("Ø")).OrderBy(r => Double.Parse(r.Name.Replace("Ø", ""))).ToList());
                objs.AddRange(recs.Where(r => r.Name.StartsWith("\"")).OrderBy(r => Double.Parse(r.Name.Replace("\"", ""))).ToList());
                return objs;
            }
        }

        internal static List<Dimension> getRecs()
        {
            using (pipingEntities db = new pipingEntities())
            {
                var recs = db.Dimension.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                var objs = new List<Dimension>();
                objs.Add(recs.First(r => r.Name == "Not Defined"));
                objs.AddRange(recs.Where(r => r.Name.StartsWith("DN")).OrderBy(r => Double.Parse(r.Name.Replace("DN", ""))).ToList());
                objs.AddRange(recs.Where(r => r.Name.StartsWith("Ø")).OrderBy(r => Double.Parse(r.Name.Replace("Ø", ""))).ToList());
                objs.AddRange(recs.Where(r => r.Name.StartsWith("\"")).OrderBy(r => Double.Parse(r.Name.Replace("\"", ""))).ToList());

                return objs;
            }
        }
    }
}
