/*
 * Reads imperial pipe records and turns them into Logic.Objects.csPipe objects, always while the
 * context is open so ConvertRecsToObjs can follow navigation properties. Lookups by ID, by
 * company, or by dimension, material and wall size all end in that converter. Queries that filter
 * on visibility accept rows whose ShowTo is 1 or csDbConfig.companyCodeID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace GarvaVan.DataAccessLayer
{
	class repoImperialPipe
	{
		/// <summary>
		/// Maps entity records to pipe objects using navigation properties, which must be read
		/// while the context is open; a null Bend90Rad or Bend45Rad maps to 0, a null ElbowType to
		/// 1 (Straight) and a missing connection type to a null name.
		/// </summary>
		internal static List<Logic.Objects.csPipe> ConvertRecsToObjs(List<ImperialPipe> recs)
		{
			List<Logic.Objects.csPipe> ObjectsList;
			// Any exception while mapping, such as a null record or a null required navigation,
			// replaces the whole result with a one-element list holding null, so callers using
			// FirstOrDefault get null.
			try
			{
				ObjectsList = recs.Select(rec => new Logic.Objects.csPipe()
				{
					ID = rec.ID,
					LayerName = rec.LayerName,
					dimension = rec.ImperialDimension.Name,
					material = rec.HousingMaterial.Name,
					connType = rec.ConnectionType?.Name,
					outerDiameter = rec.OuterDiameter,
					insThckness = rec.InsulationThickness,
					rad90 = rec.Bend90Rad ?? 0,

					rad45 = rec.Bend45Rad ?? 0,

					elbowType = rec.ElbowType ?? 1,
					standard = rec.Standard,
					PressureNominale = rec.PressureNominaleID == null ? "PressureNotDefined" : rec.PressureNominale.Name,
					DiaThk = string.Format("{0}x{1}", rec.OuterDiameter, rec.Thickness),
					Thickness = rec.Thickness
				}).ToList();
			}
			catch { ObjectsList = new List<Logic.Objects.csPipe> { null }; }

			return ObjectsList;
		}

		internal static Logic.Objects.csPipe GetObject(int recID)
		{
			using (pipingEntities db = new pipingEntities())
			{
				ImperialPipe rec = db.ImperialPipe.FirstOrDefault(r => r.ID == recID);

				if (rec != null)
					return ConvertRecsToObjs(new List<ImperialPipe> { rec }).FirstOrDefault();
				else
					return null;
			}
		}

		internal static Logic.Objects.csPipe GetObject(string dimension, string material, string outerDiameter, string wallThickness, string layername)
		{
			using (pipingEntities db = new pipingEntities())
			{
				ImperialPipe rec = null;

				// Without both sizes, the match uses dimension, material within LayerName, and
				// thickness text containing wallThickness. A comma is also tried as a dot, so
				// "2,9" also matches a stored 2.9.
				if (string.IsNullOrWhiteSpace(outerDiameter) || string.IsNullOrWhiteSpace(wallThickness))
					rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) && (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))).FirstOrDefault();
				else
				{
					try
					{
						// Both sizes are parsed with the invariant culture. A value that fails to
						// parse drops to the catch, which uses the same text match as the blank
						// case.
						double dbOuterDiameter = double.Parse(outerDiameter, System.Globalization.CultureInfo.InvariantCulture);
						double dbWallThk = double.Parse(wallThickness, System.Globalization.CultureInfo.InvariantCulture);

						rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) && r.OuterDiameter == dbOuterDiameter && r.Thickness == dbWallThk).FirstOrDefault();

						//If exact match not found search for a close match
						if (rec == null)
							rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) && (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))).FirstOrDefault();
					}
					catch
					{
						rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) && (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))).FirstOrDefault();
					}
				}

				// A BENDED layer name replaces whatever was found above with a text match limited
				// to ConnTypeID 10, even when an exact match had been found.
				if (layername.Contains("BENDED"))
					rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) && (r.Thickness.ToString().Contains(wallThickness) || r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))) && r.ConnTypeID == 10).FirstOrDefault();

				if (rec == null)
				{
					// As a last resort, sizes are ignored and any row of this dimension and
					// material is taken; if that also fails, the null record makes the converter
					// return null.
					rec = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) && r.ImperialDimension.Name == dimension && r.LayerName.Contains(material) ).FirstOrDefault();
				}

				return ConvertRecsToObjs(new List<ImperialPipe> { rec }).FirstOrDefault();
			}
		}

		internal static List<Logic.Objects.csPipe> GetObjects(bool onlyCompany = false)
		{
			using (pipingEntities db = new pipingEntities())
			{
				List<ImperialPipe> recs;
				// onlyCompany selects the rows this company added, not every row visible to it.
				if (onlyCompany)
					recs = db.ImperialPipe.Where(r => r.AddedBy == csDbConfig.companyCodeID).ToList();
				else
					recs = db.ImperialPipe.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();

				return ConvertRecsToObjs(recs);
			}
		}
	}
}
