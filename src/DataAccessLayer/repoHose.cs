/*
 * Stores and reads hose records, and each method opens its own pipingEntities context and disposes
 * it before returning. New rows are tagged with csDbConfig.companyCodeID, and the list query
 * returns only rows that company added. The single-record read, update and delete work by ID with
 * no company filter. Data crosses the boundary as Logic.Objects.csHose, with BendingRadius mapped
 * to the BedingRadius column in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
	class repoHose
	{
		internal static void create(Logic.Objects.csHose hose)
		{
			using (pipingEntities db = new pipingEntities())
			{
				// AddedBy and ShowTo both take the current company code, so the new row shows up
				// in getObjects for that company.
				db.Hose.Add(new Hose()
				{
					TypeID = hose.TypeID,
					InternalDiameter = hose.InternalDiameter,
					ExternalDiameter = hose.ExternalDiameter,
					Weight = hose.Weight,
					MaxPressure = hose.MaxPressure,
					BedingRadius = hose.BendingRadius,
					AddedBy = csDbConfig.companyCodeID,
					ShowTo = csDbConfig.companyCodeID
				});
				db.SaveChanges();
			}
		}

		internal static List<Logic.Objects.csHose> getObjects()
		{
			using (pipingEntities db = new pipingEntities())
			{
				return db.Hose
					.Where(r => r.AddedBy == csDbConfig.companyCodeID)
					.Select(r => new Logic.Objects.csHose() {

						ID = r.ID,
						TypeID = r.TypeID,
						TypeName = r.HoseType.Name,
						InternalDiameter = r.InternalDiameter,
						ExternalDiameter = r.ExternalDiameter,
						Weight = r.Weight,
						MaxPressure = r.MaxPressure,
						BendingRadius = r.BedingRadius
					}).ToList();
			}
		}

		internal static void delete(List<int> hoseIDs)
		{
			using (pipingEntities db = new pipingEntities())
			{
				db.Hose.RemoveRange(db.Hose.Where(r => hoseIDs.Contains(r.ID)));
				db.SaveChanges();
			}
		}

		internal static Logic.Objects.csHose getObject(int recID)
		{
			using (pipingEntities db = new pipingEntities())
			{
				return db.Hose
					.Where(r => r.ID == recID)
					.Select(r => new Logic.Objects.csHose()
					{
						ID = r.ID,
						TypeID = r.TypeID,
						TypeName = r.HoseType.Name,
						InternalDiameter = r.InternalDiameter,
						ExternalDiameter = r.ExternalDiameter,
						Weight = r.Weight,
						MaxPressure = r.MaxPressure,
						BendingRadius = r.BedingRadius
					}).FirstOrDefault();
			}
		}

		internal static void Update(Logic.Objects.csHose hose)
		{
			using (pipingEntities db = new pipingEntities())
			{
				// If no row has this ID, nothing is saved and no error is raised; AddedBy and
				// ShowTo are left as they were.
				Hose rec = db.Hose.Where(r => r.ID == hose.ID).FirstOrDefault();

				if(rec != null)
				{
					rec.TypeID = hose.TypeID;
					rec.InternalDiameter = hose.InternalDiameter;
					rec.ExternalDiameter = hose.ExternalDiameter;
					rec.Weight = hose.Weight;
					rec.MaxPressure = hose.MaxPressure;
					rec.BedingRadius = hose.BendingRadius;

					db.SaveChanges();
				}
			}
		}
	}
}
