/*
 * Manages cable trays, which share the Channel table with channels and are told apart by a Type
 * value of "CableTray". It lists trays as component strings or as csCabletray objects, inserts new
 * company-owned trays after a duplicate check, and deletes trays by ID. Each method uses its own
 * pipingEntities context, and create and delete turn any exception into a Failed result.
 */
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    class repoCabletray
    {
        /// <summary>
        /// Deletes by ID without checking Type, so any Channel row with a listed ID is removed,
        /// whether it is a tray or not. An empty list removes nothing and returns Successful.
        /// </summary>
        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    db.Channel.RemoveRange(db.Channel.Where(r => recIDs.Contains(r.ID)));
                    db.SaveChanges();
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
            }
            catch { return csEnum.DatabaseRecordDeleteResult.Failed; }
        }

        /// <summary>
        /// Builds "CABLETRAY_width_height_material" strings for visible trays. Rows that differ
        /// only in columns left out of the string, such as isolation, collapse into one entry
        /// through the Distinct call at the end.
        /// </summary>
        internal static List<string> GetComponentList()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<Channel> recs = db.Channel
                   .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == "CableTray") //For Core and Company
                   .ToList();

                /* return Objects as Array -> CABLETRAY_H_L_MAT */
                List<string> recsArray = new List<string>();
                foreach (Channel r in recs)
                {
                    string item = string.Format("CABLETRAY_{0}_{1}_{2}", r.Width, r.Height, r.HousingMaterial.Name);
                    recsArray.Add(item);
                }
                recsArray = recsArray.Distinct().ToList();
                return recsArray;
            }
        }

        /// <summary>
        /// Inserts a tray that is owned by and shown only to the current company, with isolation
        /// fixed at 0 and radius at 10 whatever csCabletray holds. A visible row, core or company,
        /// with the same width, height, material, type and isolation blocks the insert and returns
        /// AlreadyExist.
        /// </summary>
        internal static csEnum.DatabaseRecordCreateResult Create(csCabletray obj)
        {

            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    string type = "CableTray";
                    Channel cabletray = new Channel()
                    {
                        Width = obj.Width,
                        Height = obj.Height,
                        MaterialID = obj.MaterialID,
                        Type = type,
                        Isolation = 0,
                        Radius = 10,
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID
                    };

                    Channel checkRec = db.Channel.Where(r => r.Width == cabletray.Width & r.Height == cabletray.Height & r.MaterialID == cabletray.MaterialID & r.Type == cabletray.Type & r.Isolation == cabletray.Isolation & new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();
                    if (checkRec != null) return csEnum.DatabaseRecordCreateResult.AlreadyExist;

                    db.Channel.Add(cabletray);
                    db.SaveChanges();

                    return csEnum.DatabaseRecordCreateResult.Successful;
                }
            }
            catch { return csEnum.DatabaseRecordCreateResult.Failed; }
        }

        /// <summary>
        /// When onlyCompany is true, only rows whose ShowTo equals the company code are kept; when
        /// false, ShowTo 1 rows are kept too. The Type filter and the sorting run in memory after
        /// the first ToList, ordering by material name, then width, then height, and the numbers
        /// are turned into strings.
        /// </summary>
        internal static List<csCabletray> GetObjects(bool onlyCompany)
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<Channel> recs = new List<Channel>();
                if (onlyCompany) recs = db.Channel.Where(r => r.ShowTo == csDbConfig.companyCodeID).ToList();
                else recs = db.Channel.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();

                recs = recs.Where(r => r.Type == "CableTray").ToList();


                List<csCabletray> objs = recs
                    .OrderBy(r => r.HousingMaterial.Name)
                    .ThenBy(r => r.Width)
                    .ThenBy(r => r.Height)
                    .Select(r => new csCabletray()
                    {
                        RecID = r.ID,
                        WidthStr = r.Width.ToString(),
                        HeightStr = r.Height.ToString(),
                        Material = r.HousingMaterial.Name
                    }
                    ).ToList();
                return objs;
            }
        }
    }
}
