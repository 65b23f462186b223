using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarvaVan.Logic.Objects;

namespace GarvaVan.DataAccessLayer
{
    /// <summary>
    /// Repository for pipe records. Reads show rows whose ShowTo is 1 (common to all companies) or
    /// the current company code.
    /// </summary>
    class repoPipe
    {
        ////////////////////////////////
        internal static List<csPipe> ConvertRecsToObjs(List<Pipe> recs)
        {
            // A null record makes the mapping fail, which drops the whole batch. A null Bend90Rad
            // or Bend45Rad maps to 0, a null ElbowType to 1 (Straight) and a missing connection
            // type to a null name.
            try
            {
                // Navigation properties are read while the context that loaded the records is
                // still open, so callers must convert before disposing it.
                List<csPipe> objs = recs.Select(r => new csPipe()
                {
                    ID = r.ID,
                    LayerName = r.LayerName,
                    dimension = r.Dimension.Name,
                    material = r.HousingMaterial.Name,
                    connType = r.ConnectionType?.Name,
                    outerDiameter = r.OuterDiameter,
                    insThckness = r.InsulationThickness,
                    rad90 = r.Bend90Rad ?? 0,
                    rad45 = r.Bend45Rad ?? 0,
                    elbowType = r.ElbowType ?? 1,
                    standard = r.Standard,
                    PressureNominale = r.PressureNominaleID == null ? "PressureNotDefined" : r.PressureNominale.Name,
                    DiaThk = string.Format("{0}x{1}", r.OuterDiameter, r.Thickness),
                    Thickness = r.Thickness
                }).ToList();
                return objs;
            }
            catch
            {

                // On failure the list holds one null element, not zero elements, so FirstOrDefault
                // gives null and GetObjects callers must expect a null entry.
                return new List<csPipe>() { null };
            }
        }

        ////////////////////////////////
        internal static List<string> GetComponentList()
        {
            // Builds one text key per visible pipe. The underscores separate the fields, so a name
            // that contains an underscore shifts every later field.
            using (pipingEntities db = new pipingEntities())
            {
                List<Pipe> recs = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                List<string> objs = new List<string>();
                foreach (Pipe p in recs)
                {
                    //Pay attention to where the underscores are in this string!
                    string pressureNominale = p.PressureNominaleID == null ? "PressureNotDefined" : p.PressureNominale.Name;
                    // A missing standard or pressure rating gets placeholder text, so the key
                    // always has six fields.
                    string standard = p.Standard == null ? "StandardNotDefined" : p.Standard;
                    string str = string.Format("PIPE_{0}_{1}_{2}_{3}_{4}_Thk{5}", p.Dimension.Name, p.ConnectionType?.Name, p.HousingMaterial.Name, pressureNominale, standard, p.Thickness);
                    objs.Add(str);
                }

                // Pipes that differ only in fields not in the key, such as outer diameter, give
                // the same string, so duplicates are removed.
                return objs.Distinct().ToList();
            }
        }

        ////////////////////////////////
        internal static csPipe GetObject(int selPipeRecId)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Returns null if the ID is missing, because the mapping fails on the null record
                // and gives back the one-null list.
                Pipe rec = db.Pipe.Where(r => r.ID == selPipeRecId).FirstOrDefault();
                List<csPipe> objs = ConvertRecsToObjs(new List<Pipe>() { rec });
                return objs.FirstOrDefault();
            }
        }

        ////////////////////////////////
        internal static csPipe GetObject(string dimension, string material, string outerDiameter, string wallThickness, string layername)
        {
            // Lookup tries the strictest match first and then loosens it. Every step keeps the
            // visibility filter, the dimension name and the material taken as a substring of
            // LayerName.
            using (pipingEntities db = new pipingEntities())
            {
                Pipe rec = null;
                // IF OD and WT ARE NOT DEFINED. F.EX. FOR BENDINGS!
                if (string.IsNullOrWhiteSpace(outerDiameter) || string.IsNullOrWhiteSpace(wallThickness))
                    rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                    & r.Dimension.Name == dimension
                    & r.LayerName.Contains(material)
                    & (r.Thickness.ToString().Contains(wallThickness) | r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))))
                        .FirstOrDefault();
                else
                { // OD or WT could be NULL for some bendings. Try to catch those exceptions here
                    // double.Parse with the invariant culture takes only a dot as the decimal
                    // mark, so "3,6" throws and the catch falls back to the text match.
                    try
                    {
                        // The exact match compares doubles with ==, so 3.6 stored and 3.60000001
                        // given do not match and the next step is used.
                        double dbOuterDiameter= double.Parse(outerDiameter, System.Globalization.CultureInfo.InvariantCulture);
                        double dbWallThk = double.Parse(wallThickness, System.Globalization.CultureInfo.InvariantCulture);
                        // First try EXACT MATCH
                        rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                        & r.Dimension.Name == dimension
                        & r.LayerName.Contains(material)
                        & r.OuterDiameter == dbOuterDiameter
                        & r.Thickness == dbWallThk)
                            .FirstOrDefault();

                        // IF EXACT WALL THK CAN NOT BE FOUND, THEN FIND A DIMENSION AND SCH from same material
                        if (rec == null)
                            rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                            & r.Dimension.Name == dimension
                            & r.LayerName.Contains(material)
                            & (r.Thickness.ToString().Contains(wallThickness) | r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))))
                                .FirstOrDefault();
                    }
                    catch
                    {
                        // OD or WT could be NULL for some bendings. Try to catch those exceptions here
                        // in this case, find a dimension and SCH from same material
                        rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                            & r.Dimension.Name == dimension
                            & r.LayerName.Contains(material)
                            & (r.Thickness.ToString().Contains(wallThickness) | r.Thickness.ToString().Contains(wallThickness.Replace(",", "."))))
                                .FirstOrDefault();
                    }
                }
                // Bendings must have a specific connType (bw/bw), so make sure to find a pipe specific for bendings
                if (layername.Contains("BENDED"))
                    rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                        & r.Dimension.Name == dimension
                        & r.LayerName.Contains(material)
                        & (r.Thickness.ToString().Contains(wallThickness)    | r.Thickness.ToString().Contains(wallThickness.Replace(",", ".")))
                        & r.ConnTypeID == 10 // set butt weld. Name can be anything, but with time another BW_Name could be introduced (like welded on pad/saddle)
                        ).FirstOrDefault();

                // If still rec is null, then try to find one with same dimension and material
                if (rec == null)
                {
                    // Last resort ignores thickness and connection type, so any pipe of that
                    // dimension and material can be returned.
                    rec = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)
                        & r.Dimension.Name == dimension
                        & r.LayerName.Contains(material)).FirstOrDefault();
                }

                //Convert recs to a List of csPipe and return first element
                List<csPipe> objs = ConvertRecsToObjs(new List<Pipe>() { rec });
                // Null when nothing matched, because the mapping of a null record gives the
                // one-null list.
                return objs.FirstOrDefault();
            }
        }

        ////////////////////////////////
        internal static List<csPipe> GetObjects(bool onlyCompany)
        {
            // onlyCompany selects by AddedBy, so it includes the company's own records even if
            // ShowTo is 1. Otherwise it selects by ShowTo.
            using (pipingEntities db = new pipingEntities())
            {
                List<Pipe> recs;
                // TRUE IF ALLOWED TO ACCESS ONLY RECORDS ADDED BY THE COMPANY
                if (onlyCompany)
                    recs = db.Pipe.Where(r => r.AddedBy == csDbConfig.companyCodeID).ToList();
                else
                    recs = db.Pipe.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();

                //Convert recs to a List of csPipe
                List<csPipe> objs = ConvertRecsToObjs(recs);
                return objs;
            }
        }
    }
}
