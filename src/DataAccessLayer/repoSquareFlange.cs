/*
 * Finds a square flange among visible records by pipe dimension, material, standard,
 * PressureNominale name and connection type, and maps it to a csSquareFlange.
 */
using GarvaVan.Logic.Objects;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace GarvaVan.DataAccessLayer
{
    class repoSquareFlange
    {
        ////////////////////////////////
        internal static csSquareFlange GetObject(string pipeDim, string flangeMaterial, string flangeStandard, string flangePressureNominale, string flangeConnType)
        {

            using (pipingEntities db = new pipingEntities())
            {
                // All five names must match exactly, and the first visible hit is taken.
                SquareFlange rec = db.SquareFlange.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) &
                     r.Dimension.Name == pipeDim &
                     r.HousingMaterial.Name == flangeMaterial &
                     r.Standard.Name == flangeStandard &
                     r.PressureNominale.Name == flangePressureNominale &
                     r.ConnectionType.Name == flangeConnType).FirstOrDefault();
                 // Unlike the shore connection flange lookup, a missing flange is reported by
                 // returning null, so callers must check for it.
                 if (rec == null)
                    return null;

                // The record ID and ShowTo are passed along with the measurements, and related
                // names are read while the context is still open.
                return new csSquareFlange()
                {
                    recID = rec.ID,
                    ShowTo = rec.ShowTo,
                    D = rec.D,
                    K = rec.K,
                    f = rec.f,
                    b = rec.b,
                    InnerDiameter = rec.InnerDiameter,
                    L = rec.L,

                    Standard = rec.Standard.Name,
                    Dimension = rec.Dimension.Name,
                    Material = rec.HousingMaterial.Name,
                    PressureNominale = rec.PressureNominale.Name,
                    ConnectionType = rec.ConnectionType.Name
                };
            }


        }
    }
}
