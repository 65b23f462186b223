/*
 * Manages housing materials: reads, lookups by name, and guarded update and delete. Rows with
 * ShowTo 1 cannot be changed or removed through this class. The guarded methods report the outcome
 * as an enum value instead of throwing.
 */
using System.Linq;
using System.Collections.Generic;
using Enums = GarvaVan.Logic.Enums;

namespace GarvaVan.DataAccessLayer
{
	class repoMaterial
	{
		internal static Enums.csEnum.DatabaseRecordDeleteResult Delete(int recID)
		{
			try
			{
				using (pipingEntities db = new pipingEntities())
				{
					HousingMaterial rec = db.HousingMaterial.FirstOrDefault(r => r.ID == recID);

					// A missing ID leaves rec null, so the property access throws and the catch
					// returns Failed.
					if (rec.ShowTo == 1)
						return Enums.csEnum.DatabaseRecordDeleteResult.NotAllowed;

					// A material still referenced by any Pipe or Flange row is refused rather than
					// removed.
					if (rec.Pipe.Any() || rec.Flange.Any())
						return Enums.csEnum.DatabaseRecordDeleteResult.NotAllowed;

					db.HousingMaterial.Remove(rec);
					db.SaveChanges();
					return Enums.csEnum.DatabaseRecordDeleteResult.Successful;
				}
			}
			catch { return Enums.csEnum.DatabaseRecordDeleteResult.Failed; }
		}

		internal static string GetAbbreviation(string material)
		{
			using (pipingEntities db = new pipingEntities())
			{
				// First throws when no visible material has this name, and no catch here stops it.
				return db.HousingMaterial.First(r => r.Name == material && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).Abbreviation;
			}
		}

		internal static double GetMaterialDensity(string material)
		{
			using (pipingEntities db = new pipingEntities())
			{
				// Density.Value also throws when the matching material has no density stored.
				return db.HousingMaterial.First(r => r.Name == material && new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).Density.Value;
			}
		}

		internal static HousingMaterial GetRecord(int recID)
		{
			using (pipingEntities db = new pipingEntities())
			{
				return db.HousingMaterial.First(r => r.ID == recID);
			}
		}

		internal static List<HousingMaterial> GetRecords()
		{
			using (pipingEntities db = new pipingEntities())
			{
				List<HousingMaterial> list = db.HousingMaterial.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).OrderBy(r => r.Name).ToList();

				// The "Not Defined" material is moved to the front of the name-ordered list, and
				// the rest keep their order.
				HousingMaterial rec = list.FirstOrDefault(r => r.Name == "Not Defined");
				list = list.Except(new[] { rec }).ToList();

				List<HousingMaterial> l = new List<HousingMaterial>() { rec };
				l.AddRange(list);

				return l;
			}
		}

		internal static Enums.csEnum.DatabaseRecordUpdateResult Update(int recID, string name, string abbr, double density)
		{
			try
			{
				using (pipingEntities db = new pipingEntities())
				{
					HousingMaterial rec = db.HousingMaterial.FirstOrDefault(r => r.ID == recID);

					// The same guard as Delete applies: ShowTo 1 rows are not edited, and a
					// missing ID ends in Failed through the catch.
					if (rec.ShowTo == 1)
						return Enums.csEnum.DatabaseRecordUpdateResult.NotAllowed;

					rec.Name = name;
					rec.Abbreviation = abbr;
					rec.Density = density;

					db.SaveChanges();
					return Enums.csEnum.DatabaseRecordUpdateResult.Successful;
				}
			}
			catch { return Enums.csEnum.DatabaseRecordUpdateResult.Failed; }
		}
	}
}
