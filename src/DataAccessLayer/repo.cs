/*
 * Static repository methods that read and change thru-hull flange and valve records in the piping
 * database. Each method opens its own pipingEntities context inside a using block, so no context
 * or tracked entity is shared between calls, and every change is saved before the method returns.
 * Reads keep only rows whose ShowTo is 1 or csDbConfig.companyCodeID. Results are copied into
 * csThruhullFlange or csValve objects, or flattened into strings.
 */
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    internal class repoThruhullFlange
    {
        internal static void Delete(List<int> recIDs)
        {
            using (var ctx = new pipingEntities())
            {
                // The Where query is passed to RemoveRange, so IDs with no matching row are
                // skipped and an empty list removes nothing. All deletions are written by the
                // single SaveChanges call.
                ctx.ThruhullFlange.RemoveRange(ctx.ThruhullFlange.Where(r => recIDs.Contains(r.ID)));
                ctx.SaveChanges();
            }
        }

        internal static List<csThruhullFlange> GetLibrary()
        {
            using (var ctx = new pipingEntities())
            {
                // The projection runs inside the query, so the Standard, Dimension, material,
                // connection type and pressure names are read from the related tables, and each
                // row becomes one csThruhullFlange.
                return ctx.ThruhullFlange
                    .Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
                    .Select(r => new csThruhullFlange
                    {
                        RecID = r.ID,
                        fiB = r.fiB,
                        H = r.H,
                        C = r.C,
                        fiQ = r.fiQ,
                        fiR = r.fiR,
                        SW = r.SW,
                        Standard = r.Standard.Name,
                        Dimension = r.Dimension.Name,
                        Material = r.HousingMaterial.Name,
                        ConnectionType = r.ConnectionType.Name,
                        PressureNominale = r.PressureNominale.Name,
                        ShowTo = r.ShowTo
                    }).ToList();
            }
        }

        internal static csThruhullFlange GetObject(string dim, string material, string standard, string connType, string pressureNominale)
        {
            using var ctx = new pipingEntities();

            // A row must match the dimension, housing material, standard and pressure names and
            // pass the ShowTo filter. If several rows match, FirstOrDefault takes the first one
            // returned.
            var rec = ctx.ThruhullFlange
                .Where(r => r.Dimension.Name == dim & r.HousingMaterial.Name == material & r.Standard.Name == standard & r.PressureNominale.Name == pressureNominale & new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
                .FirstOrDefault();

            // With no match, the user sees a message box and then an exception is thrown, so a
            // caller never receives null from this method.
            if (rec == null)
            {
                csLogger.msgBox("Failed to find a flange with selected features in the database!");
                throw new System.Exception();
            }

            // Unlike GetLibrary, RecID and ShowTo are not set here, so they keep their default
            // values.
            return new csThruhullFlange()
            {
                fiB = rec.fiB,
                H = rec.H,
                C = rec.C,
                fiQ = rec.fiQ,
                fiR = rec.fiR,
                SW = rec.SW,
                Standard = rec.Standard.Name,
                PressureNominale = rec.PressureNominale.Name,
                Material = rec.HousingMaterial.Name,
                Dimension = rec.Dimension.Name,
                ConnectionType = rec.ConnectionType.Name
            };
        }
    }

    internal class repoValve
    {
        internal static void delete(int recID)
        {
            using var ctx = new pipingEntities();
            ctx.Valve.Remove(ctx.Valve.Where(r => r.ID == recID).FirstOrDefault());
            ctx.SaveChanges();
        }

        internal static List<string> GetComponentList()
        {
            using var ctx = new pipingEntities();
            // A null StandardID or PressureNominaleID is replaced by a fixed placeholder text, so
            // the last two parts of each string built below are never taken from a missing related
            // row.
            var list = ctx.Valve.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
                .Select(r => new csValve()
                {
                    Name = r.Name,
                    Model = r.Model,
                    ValveTypeName = r.ValveType.Name,
                    ConnTypeName = r.ConnectionType1.Name,
                    BodyMaterialName = r.HousingMaterial.Name,
                    BrandName = r.Brand1.Name,
                    DimensionName = r.Dimension1.Name,
                    StandardName = r.StandardID == null ? "StandardNotDefined" : r.Standard.Name,
                    PressureNominaleName = r.PressureNominaleID == null ? "PressureNotDefined" : r.PressureNominale.Name
                })
                .ToList();

            List<string> list2 = new List<string>();

            foreach (var l in list)
            {
                // The parts are joined with underscores after a "Valve" prefix. For example, Name
                // "V1" and Model "M2" give a string that starts "Valve_V1_M2_" and goes on with
                // the type, connection, material, brand, dimension, standard and pressure names.
                string str = "Valve_" + l.Name + "_" + l.Model + "_" + l.ValveTypeName +
                    "_" + l.ConnTypeName + "_" + l.BodyMaterialName + "_" + l.BrandName +
                    "_" + l.DimensionName + "_" + l.StandardName + "_" + l.PressureNominaleName;
                list2.Add(str);
            }
            return list2;
        }

        internal static Valve GetRecord(int recID)
        {
            using var ctx = new pipingEntities();
            // Returns the entity itself, not a csValve copy, or null when no row has this ID.
            return ctx.Valve.Where(r => r.ID == recID).FirstOrDefault();
        }

        internal static void UpdateRecord(csValve valve)
        {
            using var ctx = new pipingEntities();

            // The row is loaded into the context so that the assignments below change it and
            // SaveChanges writes them. Each column takes the matching ID from csValve, for example
            // Dimension takes PipeDimensionID. Fields not assigned here keep their stored values.
            var valveItem = ctx.Valve.Where(r => r.ID == valve.ID).FirstOrDefault();
            valveItem.Name = valve.Name;
            valveItem.Model = valve.Model;
            valveItem.Type = valve.ValveTypeID;
            valveItem.ConnectionType = valve.ConnectionTypeID;
            valveItem.BodyMaterial = valve.BodyMaterialID;
            valveItem.Brand = valve.BrandID;
            valveItem.Dimension = valve.PipeDimensionID;
            valveItem.SeatMaterial = valve.SeatMaterialID;
            valveItem.StemSpindleMaterial = valve.StemSpindleMaterialID;
            valveItem.BallMaterial = valve.BallMaterialID;

            ctx.SaveChanges();
        }
    }
}
