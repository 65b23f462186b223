/*
 * Routes pipe lookups to the imperial repository when the active document is in inches, and to the
 * metric repository otherwise.
 */
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Runtime;
using Rhino;
using System.Collections.Generic;
using System.Data.Entity.Migrations.Model;
using static Rhino.Commands.Command;
using System.Data.SqlTypes;
using Rhino.Display;
using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;


namespace GarvaVan.Logic.Handlers
{
    internal class csPipeHandler
    {
        internal static csPipe GetObject(int selPipeRecId)
        {
            // Only inches count as imperial; feet and every other unit use the metric repository.
            if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
            {
                return repoImperialPipe.GetObject(selPipeRecId);
            }
            else
            {
                return repoPipe.GetObject(selPipeRecId);
            }
        }

        internal static csPipe GetObject(string dimension, string material, string outerDiameter, string wallThickness, string layername)
        {
            if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
            {
                return repoImperialPipe.GetObject(dimension, material, outerDiameter, wallThickness, layername);
            }
            else
            {
                return repoPipe.GetObject(dimension, material, outerDiameter, wallThickness, layername);
            }
        }

        /// <summary>
        /// onlyCompany is passed on unchanged to whichever repository the unit system selects.
        /// </summary>
        internal static List<csPipe> GetPipes(bool onlyCompany = false)
        {
            if (RhinoDoc.ActiveDoc.ModelUnitSystem == UnitSystem.Inches)
            {
                return repoImperialPipe.GetObjects(onlyCompany);
            }
            else
            {
                return repoPipe.GetObjects(onlyCompany);
            }
        }

    }
}
