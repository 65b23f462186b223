/*
 * Reads and deletes flange records in the pipingEntities context and turns them into csFlange
 * objects or component names. The library and component listings include only rows shown to scope
 * 1 or to the configured company, while both GetObject overloads look rows up without that filter.
 * The name-based GetObject picks one match using the flangeType setting. When nothing matches, it
 * either lets the user choose a flange in FormAddFlangeWithoutPipe or aborts with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Objects;
using System.Windows.Forms;

namespace GarvaVan.DataAccessLayer
{
    class repoFlange
    {
        internal static void Delete(List<int> recIDs)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Deletes the flange rows whose IDs are in the list. IDs with no matching row are
                // ignored.
                db.Flange.RemoveRange(db.Flange.Where(r => recIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        internal static List<string> GetComponentList()
        {
            using (pipingEntities db = new pipingEntities())
            {
                var recs = db.Flange.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();
                var objs = new List<string>();

                foreach (var rec in recs)
                {
                    // Builds a name such as
                    // Flange_<dimension>_<material>_<standard>_<pressure>_<connection type> from
                    // the related rows' names, read while the context is still open.
                    var component = string.Format("Flange_{0}_{1}_{2}_{3}_{4}", rec.Dimension.Name, rec.HousingMaterial.Name, rec.Standard.Name, rec.PressureNominale.Name, rec.ConnectionType.Name);
                    objs.Add(component);
                }

                return objs;
            }
        }

        internal static List<csFlange> GetLibrary()
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Unlike the GetObject overloads, this projection fills recID and ShowTo. A null Z
                // or L becomes 0.
                return db.Flange.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).Select(r => new csFlange()
                {
                    recID = r.ID,
                    D = r.D,
                    k = r.k,
                    d5 = r.d5,
                    b = r.b,
                    d2 = r.d2,
                    Z = r.Z == null ? 0 : r.Z.Value,
                    L = r.L == null ? 0 : r.L.Value,
                    boltNumber = r.BoltNumber,
                    Standard = r.Standard.Name,
                    Dimension = r.Dimension.Name,
                    Material = r.HousingMaterial.Name,
                    ConnectionType = r.ConnectionType.Name,
                    PressureNominale = r.PressureNominale.Name,
                    ShowTo = r.ShowTo,
                }).ToList();
            }
        }

        internal static csFlange GetObject(string dim, string material, string standard, string connType, string pressureNominale)
        {
            using (pipingEntities db = new pipingEntities())
            {
                Flange flange = null;
                // A flange matches only when all five related names equal the given strings, and
                // several rows can match.
                var flanges = db.Flange.Where(r => r.Dimension.Name == dim & r.HousingMaterial.Name == material & r.Standard.Name == standard & r.ConnectionType.Name == connType & r.PressureNominale.Name == pressureNominale).ToArray();

                // If the flangeType setting is "Normal", the match with the smallest b is taken;
                // any other value takes the one with the largest b. For matches with b of 16 and
                // 20, "Normal" gives 16 and any other setting gives 20.
                if (Properties.Settings.Default.flangeType == "Normal")
                    flange = flanges.OrderBy(r => r.b).FirstOrDefault();
                else
                    flange = flanges.OrderByDescending(r => r.b).FirstOrDefault();

                if (flange == null)
                {
                    System.Windows.Forms.DialogResult dlgResult = csLogger.ask("Failed to find a flange with selected features in database! Do you want to select from window?");
                    if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The form is shown modally for the same dimension. After it closes, the
                        // result is read from its static _flange field, not from the database.
                        FormAddFlangeWithoutPipe form = new FormAddFlangeWithoutPipe(true, dim);
                        form.TopMost = true;
                        form.BringToFront();
                        form.ShowDialog();
                        return FormAddFlangeWithoutPipe._flange;
                    }
                    else
                        throw new Exception();
                }

                // Z and L fall back to 0 when null, as in GetLibrary.
                return new csFlange()
                {
                    D = flange.D,
                    k = flange.k,
                    d5 = flange.d5,
                    b = flange.b,
                    d2 = flange.d2,
                    Z = flange.Z ?? 0,
                    L = flange.L ?? 0,
                    boltNumber = flange.BoltNumber,

                    Standard = flange.Standard.Name,
                    PressureNominale = flange.PressureNominale.Name,
                    Material = flange.HousingMaterial.Name,
                    ConnectionType = flange.ConnectionType.Name,
                    Dimension = flange.Dimension.Name
                };

            }

        }

        /// <summary>
        /// Throws after showing a message when the ID is missing. recID is not filled here, as in
        /// the name-based lookup.
        /// </summary>
        internal static csFlange GetObject(int flangeID)
        {
            using (pipingEntities db = new pipingEntities())
            {
                Flange flange = db.Flange.FirstOrDefault(r => r.ID == flangeID);

                // Unlike the name-based overload, a missing ID offers no choice from the form.
                if (flange == null)
                {
                    csLogger.msgBox("Failed to find a flange with selected features in database!");
                    throw new Exception();
                }

                return new csFlange()
                {
                    D = flange.D,
                    k = flange.k,
                    d5 = flange.d5,
                    b = flange.b,
                    d2 = flange.d2,
                    Z = flange.Z ?? 0,
                    L = flange.L ?? 0,
                    boltNumber = flange.BoltNumber,

                    Standard = flange.Standard.Name,
                    PressureNominale = flange.PressureNominale.Name,
                    Material = flange.HousingMaterial.Name,
                    ConnectionType = flange.ConnectionType.Name,
                    Dimension = flange.Dimension.Name
                };

            }
        }
    }
}
