/*
 * Replaces each selected penetration block instance with a new one built from the material saved
 * in the settings. The user first picks a material from an option list, and that choice is written
 * to the settings and becomes the default on the next prompt; the user then selects instances. For
 * each instance, the placement plane is either read back from its stored axis strings or rebuilt
 * from the structure and pipe objects whose ids it stores. The sizes are parsed out of its block
 * definition name. The old instance is deleted and one of the CmdAddPenetration generators is
 * called with those sizes, the plane and the saved material.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GarvaVan.DataAccessLayer;
using GarvaVan.Model;
using GarvaVan.Properties;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace GarvaVan.View.Commands
{
    public class CmdChangePenMaterial : Rhino.Commands.Command
    {
        /// <summary>
        /// Stores the instance in Instance so other code can reach this command.
        /// </summary>
        public CmdChangePenMaterial()
        {   Instance = this;}

        public static CmdChangePenMaterial Instance { get; private set; }

        public override string EnglishName => "npChangePenMaterial";

        protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
        {
            // The list is read once; the prompt loop indexes it both to find the default and to
            // store the picked option.
            var materialList = repoPenetration.GetPenMaterials();
            GetObject go;
            ObjRef[] obj;

            // Each pass builds a new getter so the option list shows the material saved by the
            // previous pass as its default; choosing an option saves it and loops, picking objects
            // leaves the loop, and anything else cancels.
            while (true)
            {
                go = new GetObject();
                go.SetCommandPrompt("Select penetration(s)");
                go.AcceptNothing(false);
                go.GeometryFilter = Rhino.DocObjects.ObjectType.InstanceReference;

                // Stays 0, the first material, when the saved setting matches no entry in the
                // list.
                var defaultMatIndex = 0;

                for (var i = 0; i < materialList.Count(); i++)
                {
                    if (materialList[i] != Properties.Settings.Default.penMat)
                        continue;
                    defaultMatIndex = i;
                    break;
                }

                go.AddOptionList("Material", materialList, defaultMatIndex);

                // GetMultiple(1, 0) asks for at least one object with no upper limit.
                var result = go.GetMultiple(1, 0);
                if (result == GetResult.Object)
                {
                    obj = go.Objects();
                    break;
                }

                if (result == GetResult.Option)
                {
                    // The saved setting, not the list entry, is what the generators receive later,
                    // so a choice made here lasts across runs.
                    Properties.Settings.Default.penMat = materialList[go.Option().CurrentListOptionIndex];
                    Properties.Settings.Default.Save();
                    continue;
                }

                return Result.Cancel;
            }


            foreach (var selObj in obj)
            {
                Plane basePlane;

                // A blank NPPlaneXAx means no plane was stored, so the plane is rebuilt from the
                // structure and pipe objects whose ids the instance carries.
                if (string.IsNullOrWhiteSpace(selObj.Object().Attributes.GetUserString("NPPlaneXAx")))
                {
                    var pipeguid = selObj.Object().Attributes.GetUserString("NPPipeGuids");
                    // Empty pieces are dropped, so a trailing comma in the stored id list adds no
                    // entry.
                    var pipeGuids = pipeguid.Split(",".ToCharArray())
                        .Where(r => r != "")
                        .ToArray();

                    var structguid = selObj.Object().Attributes.GetUserString("NPStrucGuid");
                    var structure = new ObjRef(new Guid(structguid));
                    structguid = structure.ObjectId.ToString();
                    var structBrep = structure.Brep();

                    var curvesList = new List<Curve>();
                    foreach (var guid in pipeGuids)
                    {
                        var objref = new ObjRef(new Guid(guid));
                        pipeguid += objref.ObjectId.ToString() + ",";
                        var objBrep = objref.Brep();

                        // Each pipe brep is cut against the structure at 0.1 tolerance and every
                        // resulting curve is collected; fewer than two curves in total is treated
                        // as a structure without thickness.
                        Intersection.BrepBrep(structBrep, objBrep, 0.1, out var curves, out _);

                        foreach (var arc in curves)
                            curvesList.Add(arc);
                    }

                    if (curvesList.Count < 2)
                    {
                        csLogger.msgBox("Selected structure must have thickness!");
                        doc.Objects.UnselectAll();
                        // The instance is left untouched and the loop moves on to the next
                        // selected object.
                        continue;
                    }

                    curvesList[1].ClosestPoint(curvesList[0].PointAtStart, out var t);

                    var xaxis = new Vector3d(curvesList[0].PointAtStart - curvesList[1].PointAt(t));

                    var plane2 = new Plane(curvesList[0].PointAtStart, xaxis);
                    var boundingBox = curvesList[0].GetBoundingBox(plane2);
                    foreach (var crv in curvesList)
                        boundingBox.Union(crv.GetBoundingBox(plane2));

                    // This world-aligned box, covering every intersection curve, is what
                    // getPenetrationPlane receives.
                    var boundingBoxWP = curvesList[0].GetBoundingBox(true);
                    foreach (var crv in curvesList)
                        boundingBoxWP.Union(crv.GetBoundingBox(true));

                    doc.Views.Redraw();

                    // The curve id comes from the first pipe's NPCurveGuid, falling back to
                    // HosePLK when that is blank.
                    var penPipe = doc.Objects.FindId(new Guid(pipeGuids[0]));
                    var penCurveGuid = penPipe.Attributes.GetUserString("NPCurveGuid");
                    if (string.IsNullOrWhiteSpace(penCurveGuid))
                        penCurveGuid = penPipe.Attributes.GetUserString("HosePLK");

                    basePlane = CmdAddPenetration.getPenetrationPlane(penCurveGuid, doc, boundingBoxWP);
                }
                else
                {
                    // The origin is the centre of the instance's world bounding box, and the axes
                    // are comma-separated x,y,z strings parsed with the invariant culture, so a
                    // dot is the decimal separator whatever the user's locale.
                    var origin = selObj.Geometry().GetBoundingBox(true).Center;

                    var xaxis = selObj.Object().Attributes.GetUserString("NPPlaneXAx");
                    var xax = new Vector3d(double.Parse(xaxis.Split(',')[0], CultureInfo.InvariantCulture), double.Parse(xaxis.Split(',')[1], CultureInfo.InvariantCulture), double.Parse(xaxis.Split(',')[2], CultureInfo.InvariantCulture));

                    var yaxis = selObj.Object().Attributes.GetUserString("NPPlaneYAx");
                    var yax = new Vector3d(double.Parse(yaxis.Split(',')[0], CultureInfo.InvariantCulture), double.Parse(yaxis.Split(',')[1], CultureInfo.InvariantCulture), double.Parse(yaxis.Split(',')[2], CultureInfo.InvariantCulture));

                    basePlane = new Plane(origin, xax, yax);
                }

                var defName = ((InstanceObject) selObj.Object()).InstanceDefinition.Name;
                // The name is split on 'x' and the regex takes the first number in each piece,
                // skipping letter prefixes; for example 120x80x10_A-T3 goes to the last branch and
                // gives l = 120, d = 80 and h = 10 from the text before the underscore.
                var values = defName.Split("x".ToArray());
                double l, d, h;
                double w = 1;
                // For PCR names the third piece holds h before an R, and that text is converted
                // directly without the regex.
                if (defName.StartsWith("PCR"))
                {
                    l = Convert.ToDouble(Regex.Match(values[0], @"\d+\.*\d*").Value);
                    d = Convert.ToDouble(Regex.Match(values[1], @"\d+\.*\d*").Value);
                    h = Convert.ToDouble(values[2].Split('R')[0]);
                    w = Convert.ToDouble(Regex.Match(values[2].Split('R')[1].Split('-')[0], @"\d+").Value);
                }
                else if (values[0].Contains("D"))
                {
                    l = Convert.ToDouble(Regex.Match(values[0], @"\d+\.*\d*").Value);
                    d = l;
                    h = Convert.ToDouble(Regex.Match(values[1].Split("_".ToArray())[0], @"\d+\.*\d*").Value);
                }
                else
                {
                    l = Convert.ToDouble(Regex.Match(values[0], @"\d+\.*\d*").Value);
                    d = Convert.ToDouble(Regex.Match(values[1], @"\d+\.*\d*").Value);
                    h = Convert.ToDouble(Regex.Match(values[2].Split("_".ToArray())[0], @"\d+\.*\d*").Value);
                }

                // rad is half the smaller of l and d, 40 for 120 by 80.
                var rad = new[] {l, d}.Min() / 2;
                // Splitting on the characters '-' and 'T' and taking the last piece reads the
                // trailing number, 3 for a name ending in -T3; if the last piece is not an
                // integer, Convert throws.
                var num = System.Convert.ToInt32(defName.Split("-T".ToCharArray()).Last());

                // The old instance is deleted before the replacement is generated; h is later
                // passed as an integer, so any fraction is rounded by Convert.ToInt32.
                doc.Objects.Delete(new ObjRef(selObj.ObjectId), true, true);

                // PCR names go to the corner radius generator; otherwise sizes within 3 of each
                // other count as round, so 100 by 101 calls GenPenCirc with d = 101, and anything
                // else goes to GenPen.
                if (defName.StartsWith("PCR"))
                    CmdAddPenetration.GenPenCornerRadius(d, l, System.Convert.ToInt32(h), num,
                        Properties.Settings.Default.penMat, rad, basePlane, true);
                else if (Math.Abs(l - d) < 3)
                    CmdAddPenetration.GenPenCirc(d, System.Convert.ToInt32(h), num, Properties.Settings.Default.penMat,
                        basePlane, true);
                else
                    CmdAddPenetration.GenPen(d, l, System.Convert.ToInt32(h), num, Properties.Settings.Default.penMat,
                        rad, basePlane, true);
            }

            // A single redraw after all replacements.
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
