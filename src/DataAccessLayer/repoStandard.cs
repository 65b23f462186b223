/*
 * Lists visible Standard records by name and deletes a standard only when that is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarvaVan.Logic.Enums;

namespace GarvaVan.DataAccessLayer
{
    class repoStandard
    {
        ////////////////////////////////
        internal static csEnum.DatabaseRecordDeleteResult Delete(int recID)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    Standard rec = db.Standard.Where(r => r.ID == recID).FirstOrDefault();
                    // A row with ShowTo 1 is never deleted. An unknown ID makes rec null, so this
                    // line throws and the method returns Failed.
                    if (rec.ShowTo == 1)
                        return csEnum.DatabaseRecordDeleteResult.NotAllowed;

                    // A standard that is still referenced by any Flange record is also refused, so
                    // no flange is left pointing at a removed standard.
                    if (rec.Flange.Any())
                        return csEnum.DatabaseRecordDeleteResult.NotAllowed;

                    db.Standard.Remove(rec);
                    db.SaveChanges();

                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
            }
            catch
            {
                return csEnum.DatabaseRecordDeleteResult.Failed;
            }
        }

        ////////////////////////////////
        internal static List<Standard> GetRecords()
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Visible here means ShowTo is 1 or the current company code, and the list is
                // sorted by Name.
                List<Standard> recs = db.Standard.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r =>r.Name).ToList();
                return recs;
            }
        }
    }
}
