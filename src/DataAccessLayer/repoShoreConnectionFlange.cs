/*
 * Looks up a shore connection flange by five descriptive names among visible records and copies
 * its dimensions and related names into a csShoreConnectionFlange.
 */
using GarvaVan.Logic.Objects;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace GarvaVan.DataAccessLayer
{
    class repoShoreConnectionFlange
    {
        ////////////////////////////////
        internal static csShoreConnectionFlange GetObject(string dim, string material, string standard, string connType, string pressureNominale)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Every one of the five names must match exactly, and the first visible match is
                // used.
                ShoreConnectionFlange rec = db.ShoreConnectionFlange.Where(r =>
                            r.Dimension.Name == dim &
                            r.HousingMaterial.Name == material &
                            r.Standard.Name == standard &
                            r.ConnectionType.Name == connType &
                            r.PressureNominale.Name == pressureNominale &
                            new[] { 1,  csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();

                // When nothing matches, a message box is shown and a plain Exception is thrown, so
                // callers must be ready to catch it instead of testing for null.
                if (rec == null)
                {
                    csLogger.msgBox("Failed to find a flange with selected features in the database!");
                    throw new System.Exception();
                }

                // Related names are read from navigation properties while the context is still
                // open, before it is disposed.
                return new csShoreConnectionFlange()
                {
                    D = rec.D,
                    D1 = rec.D1,
                    K = rec.K,
                    A = rec.A,
                    boltD = rec.boltD,
                    boltN = rec.boltN,
                    Standard = rec.Standard.Name,
                    PressureNominale = rec.PressureNominale.Name,
                    Material = rec.HousingMaterial.Name,
                    Dimension = rec.Dimension.Name,
                    ConnectionType = rec.ConnectionType.Name
                };
            }
        }
    }
}
