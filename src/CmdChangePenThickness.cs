/*
 * Rebuilds selected penetration blocks with a new wall thickness while keeping their size, shape,
 * material and placement. A selection loop first lets the user change the saved thickness setting,
 * either by typing a number or through the Thickness option, and it ends only once blocks are
 * picked. For each block a placement plane is recovered, either from axes stored on the block or
 * by intersecting the structure and pipe breps it records. Its width, height, length and corner
 * radius are read back from the block definition name. The old block is then deleted and
 * CmdAddPenetration generates a replacement with the saved thickness.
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
using Rhino.Geometry.Intersect;
using Rhino.Input.Custom;
using System.Text.RegularExpressions;
using System.Globalization;

namespace GarvaVan
{
    public class CmdChangePenThickness : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the object Rhino created when it registered
        /// the command.
        /// </summary>
        static CmdChangePenThickness _instance;
        public CmdChangePenThickness()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdChangePenThickness command.</summary>
        public static CmdChangePenThickness Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npChangePenThickness"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] penRefs;

            // The prompt is rebuilt after each thickness change so the option label shows the
            // newly saved value; only a picked selection leaves the loop, and any other result
            // ends the command with Failure.
            while (true)
            {
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select penetration(s)");
                go.AcceptNothing(false);
                // Accepting strings lets the user type a thickness straight at the selection
                // prompt instead of opening the option.
                go.AcceptString(true);

                go.GeometryFilter = ObjectType.InstanceReference;

                go.AddOption("Thickness", Properties.Settings.Default.changePenThkness.ToString(), false);
                // A minimum of 1 and a maximum of 0 allow any number of blocks, but at least one.
                GetResult get_rc = go.GetMultiple(1, 0);

                if (get_rc == GetResult.Object)
                {
                    penRefs = go.Objects(); break;
                }
                else if (get_rc == GetResult.String)
                {
                    try
                    {
                        // Convert.ToInt32 throws on text that is not a whole number, such as "2.5"
                        // or "abc", so the setting keeps its old value and only a log line is
                        // written.
                        Properties.Settings.Default.changePenThkness = Convert.ToInt32(go.StringResult());
                        Properties.Settings.Default.Save();
                    }
                    catch
                    {
                        csLogger.log("PLEASE ENTER VALID THICKNESS VALUE!");
                    }
                }
                else if (get_rc == GetResult.Option)
                {
                    int penThk = Properties.Settings.Default.changePenThkness;
                    // The prompt starts from the saved value, and whatever penThk holds afterwards
                    // is saved back.
                    RhinoGet.GetInteger("Thickness", true, ref penThk);
                    Properties.Settings.Default.changePenThkness = penThk;
                    Properties.Settings.Default.Save();
                }
                else
                { return Result.Failure; }
            }

            foreach (ObjRef item in penRefs)
            {
                Plane pl;
                // A block without stored plane axes gets its plane rebuilt from the structure and
                // pipes recorded in its user strings.
                if (string.IsNullOrWhiteSpace(item.Object().Attributes.GetUserString("NPPlaneXAx")))
                {
                    RhinoObject curObj = item.Object();
                    string pipeGuids = curObj.Attributes.GetUserString("NPPipeGuids");
                    // NPPipeGuids is a comma-separated id list; empty entries from a trailing
                    // comma are dropped, so "a,b," gives two ids.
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
                        // Intersecting the structure with each pipe at a tolerance of 0.1 gives
                        // the curves where the pipe passes through the structure, and the curves
                        // from every pipe are pooled into one list.
                        Intersection.BrepBrep(structBrep, curPipeBrep, 0.1, out Curve[] intCurves, out Point3d[] iPnts);
                        foreach (Curve intCurve in intCurves)
                            structureCurves.Add(intCurve);
                    }

                    // One curve or none means the structure showed no thickness; this block is
                    // left untouched and the loop moves on to the next one.
                    if (structureCurves.Count < 2)
                    {
                        csLogger.msgBox("Selected structure must have thickness!");
                        doc.Objects.UnselectAll();
                        continue;
                    }

                    structureCurves[1].ClosestPoint(structureCurves[0].PointAtStart, out double outPt);
                    Vector3d planeXaxV = new Vector3d(Point3d.Subtract(structureCurves[0].PointAtStart, structureCurves[1].PointAt(outPt)));


                    Plane planeXY = new Plane(structureCurves[0].PointAtStart, planeXaxV);
                    BoundingBox penBB = structureCurves[0].GetBoundingBox(planeXY);
                    foreach (Curve penCurve in structureCurves)
                        penBB.Union(penCurve.GetBoundingBox(planeXY));

                    // This world-aligned box around all intersection curves is what
                    // getPenetrationPlane receives to place the new block.
                    BoundingBox penBBnew = structureCurves[0].GetBoundingBox(true);
                    foreach (Curve penCurve in structureCurves)
                        penBBnew.Union(penCurve.GetBoundingBox(true));

                    doc.Views.Redraw();
                    #region Filtered Pipes Selection

                    // The first pipe supplies the curve id for the plane lookup, with HosePLK read
                    // when NPCurveGuid is blank; having at least two curves means plGuids is not
                    // empty.
                    RhinoObject firstPipe = doc.Objects.FindId(new Guid(plGuids[0]));
                    string curveGuidPenPl = firstPipe.Attributes.GetUserString("NPCurveGuid");
                    if (string.IsNullOrWhiteSpace(curveGuidPenPl))
                        curveGuidPenPl = firstPipe.Attributes.GetUserString("HosePLK");

                    #endregion
                    pl = CmdAddPenetration.getPenetrationPlane(curveGuidPenPl, doc, penBBnew);
                }
                else
                {
                    // Stored axes are "x,y,z" strings parsed with the invariant culture, so
                    // "0.5,0,1" reads the same on every locale; the origin is the centre of the
                    // block's current world bounding box.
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
                // Selection was limited to instance references, so the cast holds; the definition
                // name encodes the dimensions as parts separated by 'x'.
                string penType = ((InstanceObject)item.Object()).InstanceDefinition.Name;
                string penMaterial = item.Object().Attributes.GetUserString("NPMaterial");

                string[] penData = penType.Split(new char[] { 'x' });

                double penW;
                double penH;
                double penL;
                double penSL = 1;

                // For PCR names, the third part holds the length before 'R', then the corner radius
                // up to '-' that goes into penSL.
                if (penType.StartsWith("PCR"))
                {
                    penW = Convert.ToDouble(Regex.Match(penData[0], @"\d+\.*\d*").Value);
                    penH = Convert.ToDouble(Regex.Match(penData[1], @"\d+\.*\d*").Value);
                    // For example, a third part "300R25-A" gives a length of 300 from the text
                    // before 'R' and a radius of 25 from the text between 'R' and '-'.
                    penL = Convert.ToDouble(penData[2].Split(new char[] { 'R' })[0]);
                    penSL = Convert.ToDouble(Regex.Match(penData[2].Split(new char[] { 'R' })[1].Split(new char[] { '-' })[0], @"\d+\.*\d*").Value);
                }
                else if (penData[0].Contains("D"))
                {
                    // Names containing D carry a single size that sets both width and height, and
                    // the length is the number before '_' in the second part, so "D110x300_B"
                    // gives 110 by 110 by 300.
                    penW = Convert.ToDouble(Regex.Match(penData[0], @"\d+\.*\d*").Value);
                    penH = penW;
                    penL = Convert.ToDouble(Regex.Match(penData[1].Split(new char[] { '_' })[0], @"\d+\.*\d*").Value);
                }
                else
                {
                    // Other names carry width, height and length in three parts, and the regex
                    // takes the first number in each, so "P150x100x250_S" gives 150, 100 and 250.
                    penW = Convert.ToDouble(Regex.Match(penData[0], @"\d+\.*\d*").Value);
                    penH = Convert.ToDouble(Regex.Match(penData[1], @"\d+\.*\d*").Value);
                    penL = Convert.ToDouble(Regex.Match(penData[2].Split(new char[] { '_' })[0], @"\d+\.*\d*").Value);
                }

                // A PCR block keeps the corner radius read from its name; the other shapes take half
                // the smaller side.
                double penCRadius = penType.StartsWith("PCR") ? penSL : Math.Min(penW, penH) / 2;

                // The original is deleted before the replacement is generated; its plane and
                // dimensions have already been read from it.
                doc.Objects.Delete(new ObjRef(item.ObjectId), true, true);
                if (penType.StartsWith("PCR"))
                    CmdAddPenetration.GenPenCornerRadius(penH, penW, Convert.ToInt32(penL), Properties.Settings.Default.changePenThkness, penMaterial, penCRadius, pl, true);
                else
                {
                    // Sizes within 3 of each other are treated as circular and only the height is
                    // passed, so 110 by 112 becomes a circle of 110, while 150 by 100 goes to
                    // GenPen with a radius of 50.
                    if (Math.Abs(penW - penH) < 3)
                        CmdAddPenetration.GenPenCirc(penH, Convert.ToInt32(penL), Properties.Settings.Default.changePenThkness, penMaterial, pl, true);
                    else
                        CmdAddPenetration.GenPen(penH, penW, Convert.ToInt32(penL), Properties.Settings.Default.changePenThkness, penMaterial, penCRadius, pl, true);
                }
            }
            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
