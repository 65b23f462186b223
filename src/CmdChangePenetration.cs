/*
 * Replaces selected penetration blocks with newly generated ones whose type, size, length,
 * material and thickness come either from a library dialog or from parameters edited at the
 * command line. After a single selection, an option loop edits saved application settings and
 * redraws its prompt after each change until the user confirms. In Library mode
 * FormChangePenetration is shown and its static fields hold the chosen values; in Parameters mode
 * the saved settings are used. Each block's placement plane is recovered from stored axes or from
 * structure and pipe intersections. The block is deleted before CmdAddPenetration generates its
 * replacement on that plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using GarvaVan.DataAccessLayer;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Geometry.Intersect;
using GarvaVan.Logic;
using System.Globalization;

namespace GarvaVan
{
    public class CmdChangePenetration : Command
    {
        static CmdChangePenetration _instance;
        public CmdChangePenetration()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdChangePenetration command.</summary>
        public static CmdChangePenetration Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npChangePenetration"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] penRefs;
            // Selection happens once, before the options, so changing options never drops the
            // picked blocks; cancelling here ends the command with Cancel.
            GetObject go = new GetObject();
            go.SetCommandPrompt("Select penetration(s)");
            go.AcceptNothing(false);
            go.GeometryFilter = ObjectType.InstanceReference;
            GetResult get_rc = go.GetMultiple(1, 0);
            if (get_rc == GetResult.Object)
                penRefs = go.Objects();
            else
                return Result.Cancel;

            #region change library settings

            // Length entries carry an "mm" suffix, which the Length option handler strips before
            // converting.
            string[] penLengths = repoPenetration.GetPenLengths();
            string[] penMaterials = repoPenetration.GetPenMaterials();

            int penWidth = Properties.Settings.Default.penInputWidth;
            int penHeight = Properties.Settings.Default.penInputHeight;

            Rhino.DocObjects.RhinoObject[] selPens = doc.Objects.GetSelectedObjects(false, false).Where(r => r is Rhino.DocObjects.InstanceObject).ToArray();

            // Settings are re-read at the top of each pass so the prompt labels show what the
            // previous option saved.
            while (true)
            {
                penWidth = Properties.Settings.Default.penInputWidth;
                penHeight = Properties.Settings.Default.penInputHeight;

                // Preselects the list entries that match the saved length and material; a material
                // with no match falls back to the first entry.
                int penLengthIndex = CmdAddPenetration.getPenLengthIndex(penLengths);
                int penMatIndex = 0;
                for (int i = 0; i < penMaterials.Count(); i++)
                {
                    if (penMaterials[i] == Properties.Settings.Default.penMat)
                    {
                        penMatIndex = i;
                        break;
                    }
                }

                GetOption getOption = new GetOption();
                getOption.SetCommandPrompt("Press space to continue");
                // AcceptNothing turns Space or Enter into a result that is not an option, which
                // ends the loop; any such result, including cancel, goes on with the current
                // settings.
                getOption.AcceptNothing(true);

                getOption.AddOption("ChangeFrom", Properties.Settings.Default.penChangeFrom);
                // In Library mode only ChangeFrom is offered, so cases 2 to 7 below can be reached
                // only in Parameters mode.
                if (Properties.Settings.Default.penChangeFrom == "Parameters")
                {
                    getOption.AddOption("Type", Properties.Settings.Default.penType);
                    getOption.AddOption("Width", penWidth.ToString());
                    getOption.AddOption("Height", penHeight.ToString());
                    getOption.AddOptionList("Length", penLengths, penLengthIndex);
                    getOption.AddOptionList("Material", penMaterials, penMatIndex);
                    getOption.AddOption("Thickness", Properties.Settings.Default.AddPenThk.ToString());
                }

                get_rc = getOption.Get();

                if (get_rc == GetResult.Option)
                {
                    // Option indexes count from 1 in the order the options were added: ChangeFrom
                    // 1, Type 2, Width 3, Height 4, Length 5, Material 6, Thickness 7. Reordering
                    // the AddOption calls means renumbering these cases.
                    switch (getOption.OptionIndex())
                    {
                        case 1:
                            // Toggles between the two sources; any value other than Library,
                            // including an unset one, switches to Library.
                            if (Properties.Settings.Default.penChangeFrom == "Library")
                                Properties.Settings.Default.penChangeFrom = "Parameters";
                            else
                                Properties.Settings.Default.penChangeFrom = "Library";
                            Properties.Settings.Default.Save();
                            break;

                        case 2:
                            // Normal becomes CornerRadius and any other value becomes Normal; the
                            // replacement step later matches CornerRadius by its Corner prefix.
                            if (Properties.Settings.Default.penType == "Normal")
                                Properties.Settings.Default.penType = "CornerRadius";
                            else
                                Properties.Settings.Default.penType = "Normal";
                            Properties.Settings.Default.Save();
                            break;

                        case 3:
                            RhinoGet.GetInteger("Width", true, ref penWidth);
                            Properties.Settings.Default.penInputWidth = penWidth;
                            Properties.Settings.Default.Save();
                            break;

                        case 4:
                            RhinoGet.GetInteger("Height", true, ref penHeight);
                            Properties.Settings.Default.penInputHeight = penHeight;
                            Properties.Settings.Default.Save();
                            break;

                        case 5:
                            // The chosen entry, such as "300mm", is stored as the integer 300; an
                            // entry that is not a whole number once "mm" is removed makes
                            // Convert.ToInt32 throw.
                            Properties.Settings.Default.penLength = Convert.ToInt32(penLengths[getOption.Option().CurrentListOptionIndex].Replace("mm", ""));
                            Properties.Settings.Default.Save();
                            break;

                        case 6:
                            Properties.Settings.Default.penMat = penMaterials[getOption.Option().CurrentListOptionIndex];
                            Properties.Settings.Default.Save();
                            break;

                        case 7:
                            int penThk = Properties.Settings.Default.AddPenThk;
                            RhinoGet.GetInteger("Thickness", true, ref penThk);
                            Properties.Settings.Default.AddPenThk = penThk;
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else break;
            }

            #endregion

            // The dialog is modal, and its static changeClicked flag tells whether the user
            // confirmed; without confirmation nothing is replaced.
            if (Properties.Settings.Default.penChangeFrom == "Library")
            {
                FormChangePenetration addPen = new FormChangePenetration();
                addPen.TopMost = true;
                addPen.BringToFront();
                addPen.ShowDialog();
                if (!FormChangePenetration.changeClicked)
                    return Result.Cancel;
            }

            foreach (ObjRef item in penRefs)
            {
                string penType = ((InstanceObject)item.Object()).InstanceDefinition.Name;
                Plane pl;
                if (string.IsNullOrWhiteSpace(item.Object().Attributes.GetUserString("NPPlaneXAx")))
                {
                    RhinoObject curObj = item.Object();
                    string pipeGuids = curObj.Attributes.GetUserString("NPPipeGuids");
                    string[] plGuids = pipeGuids.Split(",".ToCharArray()).Where(r => r != "").ToArray();
                    string BuildUpGuid = curObj.Attributes.GetUserString("NPStrucGuid");
                    ObjRef structRef = new ObjRef(new Guid(BuildUpGuid));
                    BuildUpGuid = structRef.ObjectId.ToString();
                    Brep structBrep = structRef.Brep();

                    List<Curve> structureCurves = new List<Curve>();

                    foreach (string curPipeCurveGuid in plGuids)
                    {
                        ObjRef curPipeRef = new ObjRef(new Guid(curPipeCurveGuid));
                        pipeGuids += curPipeRef.ObjectId.ToString() + ",";

                        Brep curPipeBrep = curPipeRef.Brep();
                        // For a pipe that is a block instance, the polysurface part with the
                        // largest surface area is used for the intersection instead.
                        if (curPipeRef.Object() is InstanceObject)
                        {
                            curPipeBrep = ((InstanceObject)curPipeRef.Object())
                                .GetSubObjects()
                                .Where(r => r.ObjectType == ObjectType.PolysrfFilter)
                                .Select(r => r.Geometry as Brep)
                                .OrderByDescending(r => AreaMassProperties.Compute(r).Area)
                                .FirstOrDefault();
                        }

                        Intersection.BrepBrep(structBrep, curPipeBrep, 0.1, out Curve[] intCurves, out Point3d[] iPnts);
                        foreach (Curve intCurve in intCurves)
                            structureCurves.Add(intCurve);
                    }

                    // Without two curves the block cannot be placed, so it is skipped and stays in
                    // the document.
                    if (structureCurves.Count < 2)
                    {
                        csLogger.msgBox("Selected structure must have thickness!");
                        doc.Objects.UnselectAll();
                        continue;
                    }

                    // Both curves are read from index 0 and 1, which needs at least two curves.
                    // Fewer than two curves were skipped above.
                    structureCurves[1].ClosestPoint(structureCurves[0].PointAtStart, out double outPt);
                    Vector3d planeXaxV = new Vector3d(Point3d.Subtract(structureCurves[0].PointAtStart, structureCurves[1].PointAt(outPt)));

                    // The world-aligned box around all intersection curves is passed to
                    // getPenetrationPlane.
                    BoundingBox penBB = structureCurves[0].GetBoundingBox(true);

                    foreach (Curve penCurve in structureCurves)
                        penBB.Union(penCurve.GetBoundingBox(true));

                    doc.Views.Redraw();
                    #region Filtered Pipes Selection

                    // The plane follows the first recorded pipe's curve, taken from NPCurveGuid or
                    // from HosePLK when that is blank.
                    RhinoObject firstPipe = doc.Objects.FindId(new Guid(plGuids[0]));
                    string curveGuidPenPl = firstPipe.Attributes.GetUserString("NPCurveGuid");
                    if (string.IsNullOrWhiteSpace(curveGuidPenPl))
                        curveGuidPenPl = firstPipe.Attributes.GetUserString("HosePLK");

                    #endregion
                    pl = CmdAddPenetration.getPenetrationPlane(curveGuidPenPl, doc, penBB);
                }
                else
                {
                    // Stored axes are invariant-culture "x,y,z" strings, and the origin is the
                    // centre of the block's world bounding box.
                    Point3d planeO = item.Geometry().GetBoundingBox(true).Center;
                    string xV = item.Object().Attributes.GetUserString("NPPlaneXAx");
                    Vector3d planeXV = new Vector3d(double.Parse(xV.Split(new char[] { ',' })[0], CultureInfo.InvariantCulture),
                                                    double.Parse(xV.Split(new char[] { ',' })[1], CultureInfo.InvariantCulture),
                                                    double.Parse(xV.Split(new char[] { ',' })[2], CultureInfo.InvariantCulture));
                    string yV = item.Object().Attributes.GetUserString("NPPlaneYAx");
                    Vector3d planeYV = new Vector3d(double.Parse(yV.Split(new char[] { ',' })[0], CultureInfo.InvariantCulture),
                                                    double.Parse(yV.Split(new char[] { ',' })[1], CultureInfo.InvariantCulture),
                                                    double.Parse(yV.Split(new char[] { ',' })[2], CultureInfo.InvariantCulture));
                    pl = new Plane(planeO, planeXV, planeYV);
                }

                // The old block is deleted once its plane is known and before the new one is
                // added.
                doc.Objects.Delete(new ObjRef(item.ObjectId), true, true);

                if (Properties.Settings.Default.penChangeFrom == "Library")
                {
                    // Library types starting with Corner, in any case, use the dialog's radius;
                    // other types whose width and height differ by less than 3 become circular,
                    // sized by the dialog height.
                    if (FormChangePenetration.type.StartsWith("Corner", StringComparison.OrdinalIgnoreCase))
                        CmdAddPenetration.GenPenCornerRadius(FormChangePenetration.height, FormChangePenetration.width, Convert.ToInt32(FormChangePenetration.length), Properties.Settings.Default.changePenThkness, Properties.Settings.Default.penMat, FormChangePenetration.radius, pl, true);
                    else
                    {
                        if (Math.Abs(FormChangePenetration.width - FormChangePenetration.height) < 3)
                            CmdAddPenetration.GenPenCirc(FormChangePenetration.height, Convert.ToInt32(FormChangePenetration.length), FormChangePenetration.thickness, FormChangePenetration.material, pl, false);
                        else
                            CmdAddPenetration.GenPen(FormChangePenetration.height, FormChangePenetration.width, Convert.ToInt32(FormChangePenetration.length), FormChangePenetration.thickness, FormChangePenetration.material, FormChangePenetration.radius, pl, false);
                    }
                }
                else
                {
                    // Dividing by 2.0 keeps the half units of the integer width and height, so 150
                    // by 105 gives a radius of 52.5 rather than 52.
                    double penCRadius = Math.Min(penHeight, penWidth) / 2.0;

                    if (Properties.Settings.Default.penType.StartsWith("Corner"))
                        CmdAddPenetration.GenPenCornerRadius(penHeight, penWidth, Properties.Settings.Default.penLength, Properties.Settings.Default.AddPenThk, Properties.Settings.Default.penMat, penCRadius, pl, true);
                    else
                    {
                        // Width and height differing by less than 3, such as 100 by 102, produce a
                        // circular penetration of the saved height.
                        if (Math.Abs(penWidth - penHeight) < 3)
                            CmdAddPenetration.GenPenCirc(penHeight, Properties.Settings.Default.penLength, Properties.Settings.Default.AddPenThk, Properties.Settings.Default.penMat, pl, false);
                        else
                            CmdAddPenetration.GenPen(penHeight, penWidth, Properties.Settings.Default.penLength, Properties.Settings.Default.AddPenThk, Properties.Settings.Default.penMat, penCRadius, pl, false);
                    }
                }

            }
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
