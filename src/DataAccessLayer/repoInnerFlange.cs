/*
 * Reads inner flange records: one method lists every visible flange as a descriptive string, and
 * the other returns the sizes of the flange matching a dimension, standard and material name.
 */
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
	class repoInnerFlange
	{
		internal static List<string> GetComponentList()
		{
			using (pipingEntities db = new pipingEntities())
			{
				List<InnerFlange> recs = db.InnerFlange.Where(r => new int[] { 1, csDbConfig.companyCodeID, }.Contains(r.ShowTo.Value)).ToList();

				List<string> list = new List<string>();

				foreach (InnerFlange rec in recs)
				{
					string PressureNominale = rec.PressureNominaleID == null ? "PressureNotDefined" : rec.PressureNominale.Name;

					string standard = rec.Standard.Name;


					string Material = rec.MaterialID == null ? "MaterialNotDefined" : rec.HousingMaterial.Name;

					// For a row with dimension 2", standard EN and no material or pressure, this
					// yields InnerFlange_2"_MaterialNotDefined_EN_PressureNotDefined.
					string inFlange = $"InnerFlange_{rec.Dimension.Name}_{Material}_{standard}_{PressureNominale}";

					list.Add(inFlange);
				}

				return list;
			}
		}

		internal static csInnerFlange GetObject(string pipeDim, string flangeStandard, string material)
		{
			using (pipingEntities db = new pipingEntities())
			{
				// No ShowTo filter applies here, and when several rows share the dimension,
				// standard and material, the first match is taken.
				InnerFlange rec = db.InnerFlange.Where(r => r.Dimension.Name == pipeDim && r.Standard.Name == flangeStandard && r.HousingMaterial.Name== material).FirstOrDefault();

				// A missing flange is passed to csLogger.log and returned as null, so callers must
				// check for null.
				if (rec == null) {
					csLogger.log($"There is no defined inner flange for dimension {pipeDim}");
					return null; 
				}

				return new csInnerFlange()
				{
					d4 = rec.d4,
					h1 = rec.h1,
					h3 = rec.h3,
					d2 = rec.d2,
					Dimension = rec.Dimension.Name,
					Standard = rec.Standard.Name,
					PressureNominale = rec.PressureNominaleID is null ? "PressureNotDefined" : rec.PressureNominale.Name
				};
			}
		}
	}
}
