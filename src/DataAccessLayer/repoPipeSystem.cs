/*
 * Reads and maintains pipe system records. It lists the visible ones by name, fetches one by ID,
 * updates its fluid density and spool code, maps a layer name to its spool code, and deletes a
 * system together with its sub-systems. Each method uses its own short-lived pipingEntities
 * context. The update and delete methods report failure through their return value instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;

namespace GarvaVan.DataAccessLayer
{
    class repoPipeSystem
    {

        ////////////////////////////////
        internal static List<PipeSystem> getRecs()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<PipeSystem> recs = db.PipeSystem.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains( r.ShowTo)).OrderBy(r=> r.Name).ToList();
                return recs;
            }
        }

        ////////////////////////////////
        internal static PipeSystem getRecord(int recId)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // No visibility filter is applied here, so any ID can be fetched, and a missing
                // one returns null.
                PipeSystem rec = db.PipeSystem.Where(r => r.ID == recId).FirstOrDefault();
                return rec;
            }
        }

        ////////////////////////////////
        internal static bool updateRecVals(int recId, double fluidDensity, string spoolCode)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    // If no row has this ID, rec is null and the next line throws, which the catch
                    // turns into false.
                    PipeSystem rec = db.PipeSystem.Where(r => r.ID == recId).FirstOrDefault();
                    rec.FluidDensity = fluidDensity;
                    rec.SpoolCode = spoolCode;
                    db.SaveChanges();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        ////////////////////////////////
        internal static string GetLayerCode(string layerName)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // The layer name is matched against the system Name, and only among records whose
                // ShowTo is 1 or the company code.
                PipeSystem rec = db.PipeSystem.Where(r => r.Name == layerName
                    & new[] { 1,csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();
                // A missing system and a blank SpoolCode both return the same placeholder, so
                // callers cannot tell the two cases apart from the result.
                if (rec == null)
                    return "SYSTEM_CODE_NOT_DEFINED";

                if (string.IsNullOrWhiteSpace(rec.SpoolCode))
                    return "SYSTEM_CODE_NOT_DEFINED";

                return rec.SpoolCode;
            }
        }

        ////////////////////////////////
        internal static csEnum.DatabaseRecordDeleteResult Delete(int recID)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    PipeSystem rec = db.PipeSystem.Where(r => r.ID == recID).FirstOrDefault();
                    // Records with ShowTo 1 are refused. A missing ID makes rec null, so this line
                    // throws and the method returns Failed.
                    if (rec.ShowTo == 1)
                        return csEnum.DatabaseRecordDeleteResult.NotAllowed;

                    // Sub-systems are queued for removal before their parent, and the single
                    // SaveChanges below writes both removals together.
                    db.PipeSubSystem.RemoveRange(db.PipeSubSystem.Where(r => r.PipeSystemID == recID));
                    db.PipeSystem.Remove(rec);

                    db.SaveChanges();
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
            }
            catch
            {
                return csEnum.DatabaseRecordDeleteResult.Failed;
            }
        }
    }
}
