/*
 * Picks the dimension list from the active Rhino document's unit system: the imperial repository
 * when the model is in inches, and the standard repository for every other unit.
 */
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using Rhino;

namespace GarvaVan.Logic.Handlers
{
    internal class csDimensionHandler
    {
        internal static List<csDimension> GetDimensions()
        {
            if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
            {
                return repoImperialDimension.GetObjects();
            }
            else
            {
                return repoDimension.GetObjects();
            }
        }
    }
}
