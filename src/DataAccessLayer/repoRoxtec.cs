/*
 * Manages RoxtecPenetration records. It creates one under a name that must be unique among visible
 * records, deletes rows by ID, lists rows as csRoxtec form objects, and fetches a single entity.
 * Listing combines a fixed visibility rule (ShowTo 1 or the company code) with an optional caller
 * filter. New records get the company code in both AddedBy and ShowTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;

namespace GarvaVan.DataAccessLayer
{
    class repoRoxtec
    {
        ////////////////////////////////
        internal static csEnum.DatabaseRecordCreateResult Create(csRoxtec roxtec)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // The duplicate check compares Name only among visible records. It runs outside
                // the try block, so an exception from this query reaches the caller instead of
                // becoming Failed.
                RoxtecPenetration existingRecord = db.RoxtecPenetration.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Name == roxtec.Name).FirstOrDefault();
                if (existingRecord != null)
                    return csEnum.DatabaseRecordCreateResult.AlreadyExist;

                try
                {
                    db.RoxtecPenetration.Add(new RoxtecPenetration()
                    {
                        Name = roxtec.Name,
                        Size = roxtec.Size,
                        ModuleSpace = roxtec.ModuleSpace,
                        MaterialID = roxtec.MaterialID,
                        Data = roxtec.Data,
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID
                    });
                    db.SaveChanges();

                    return csEnum.DatabaseRecordCreateResult.Successful;
                }
                catch
                {
                    return csEnum.DatabaseRecordCreateResult.Failed;
                }
            }

        }

        ////////////////////////////////
        internal static void Delete(List<int> recIDs)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // IDs with no matching row are skipped, and errors from SaveChanges propagate to
                // the caller.
                db.RoxtecPenetration.RemoveRange(db.RoxtecPenetration.Where(r => recIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        ////////////////////////////////
        internal static List<csRoxtec> GetFormObjs(Expression<Func<RoxtecPenetration, bool>> expression = null)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // A null filter is replaced by one that accepts every row, so the query below
                // needs no separate branch.
                if (expression == null)
                    expression = r => true;

                // The caller's expression is applied after the visibility Where, so it can only
                // narrow the result. Rows are ordered by Name and projected inside the database
                // query, with Material read from the HousingMaterial relation.
                List<csRoxtec> objs = db.RoxtecPenetration.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
                .Where(expression)
                .OrderBy(r => r.Name)
                .Select(r => new csRoxtec()
                {
                    Name = r.Name,
                    ID = r.ID,
                    Size = r.Size,
                    ModuleSpace = r.ModuleSpace,
                    Material = r.HousingMaterial.Name,
                    ShowTo = r.ShowTo
                }).ToList();

                return objs;
            }
        }

        ////////////////////////////////
        internal static RoxtecPenetration GetRecord(int penId)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // No visibility filter is applied here, and an unknown ID returns null.
                RoxtecPenetration rec = db.RoxtecPenetration.Where(r => r.ID == penId).FirstOrDefault();
                return rec;
            }
        }

    }
}
