/*
 * Creates, deletes and lists sub-system records that belong to a pipe system, each call opening
 * and disposing its own pipingEntities context. A record is visible when its ShowTo is 1 or the
 * current csDbConfig.companyCodeID, and records created here get the company code in both AddedBy
 * and ShowTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;

namespace GarvaVan.DataAccessLayer
{
    class repoPipeSubSystem
    {

        ////////////////////////////////
        internal static csEnum.DatabaseRecordCreateResult Create(int pipeSystemID, string name)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    // A name counts as taken only within the same PipeSystemID and only among
                    // visible records, so the same name under another pipe system is accepted.
                    PipeSubSystem existingPipeSubSystem = db.PipeSubSystem.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Name == name & r.PipeSystemID == pipeSystemID).FirstOrDefault();
                    if (existingPipeSubSystem != null)
                        return csEnum.DatabaseRecordCreateResult.AlreadyExist;

                    db.PipeSubSystem.Add(new PipeSubSystem()
                    {
                        Name = name,
                        PipeSystemID = pipeSystemID,
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID
                    });
                    db.SaveChanges();

                    return csEnum.DatabaseRecordCreateResult.Successful;
                }
            }
            catch
            {
                // Any exception, whether from the duplicate lookup or from SaveChanges, ends here
                // as Failed.
                return csEnum.DatabaseRecordCreateResult.Failed;
            }
        }

        ////////////////////////////////
        internal static void Delete(List<int> recIDs)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // IDs with no matching row are skipped. There is no try block, so a failing save
                // propagates to the caller.
                db.PipeSubSystem.RemoveRange(db.PipeSubSystem.Where(r => recIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        ////////////////////////////////
        internal static List<PipeSubSystem> getRecords(int recID, bool onlyAddedBy = false)
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<PipeSubSystem> recs;
                // With onlyAddedBy the list holds only this company's own rows and leaves out rows
                // with ShowTo 1, even when the company added them.
                if (onlyAddedBy)
                    recs = db.PipeSubSystem.Where(r => r.PipeSystemID == recID && r.AddedBy == csDbConfig.companyCodeID && r.ShowTo != 1).OrderBy(r => r.Name).ToList();
                else
                    recs = db.PipeSubSystem.Where(r => r.PipeSystemID == recID && new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();

                return recs;
            }
        }
    }
}
