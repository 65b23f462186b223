/*
 * Runs a Rhino command that places flange blocks on a pipe curve. The user picks a pipe object, or
 * the command opens a form to add a flange without one. AddFlangeOnPipe finds the pipe curve
 * through the object's user strings. It then loops, asking for a point on that curve, until the
 * prompt is cancelled. Flange kind, standard, material, connection type, blind state and nominal
 * pressure come from the shared application settings, which the prompt options change. A placed
 * flange looks up a repository record, builds or reuses a named block definition, inserts it
 * across the pipe with tagging user strings, then offers auto and manual flipping.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.DataAccessLayer;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    public class CmdAddFlange : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        private static CmdAddFlange _instance;
        public CmdAddFlange()
        {
            _instance = this;
        }
        public static CmdAddFlange Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// The name the user types in Rhino to start the command.
        /// </summary>
        public override string EnglishName
        {
            get { return "npAddFlange"; }
        }
        /// <summary>
        /// Entry point: picks one object and hands it to AddFlangeOnPipe. A cancelled or failed
        /// pick is not an error: it opens the pipe-less flange form and still reports success.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // AnyObject lets the user pick either a pipe curve or a pipe part that refers to its
            // curve; AddFlangeOnPipe sorts out which it is.
            Result result = RhinoGet.GetOneObject("Select a pipe to add flange", false, ObjectType.AnyObject, out ObjRef objRef);
            if (result != Result.Success) { noPipeConfig(); return Result.Success; }
            return AddFlangeOnPipe(objRef);
        }

        /// <summary>
        /// Resolves the pipe curve from the picked object, then places flanges on it until the
        /// point prompt returns a non-success command result. Padding moves each flange along the
        /// pipe tangent from the picked point, and flipping keeps that offset on the new side.
        /// Returns Failure when neither a curve id nor a dimension can be found, or when the pipe
        /// curve lacks a dimension.
        /// </summary>
        internal static Result AddFlangeOnPipe(ObjRef pipeRef, double padding = 0)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The curve id is looked up under NPCurveGuid and then under PLK, so objects tagged
            // either way are accepted.
            string pipeGuidStr = pipeRef.Object().Attributes.GetUserString("NPCurveGuid");
            if (pipeGuidStr == null)
            {
                pipeGuidStr = pipeRef.Object().Attributes.GetUserString("PLK");
            }
            // The dimension uses the same two-key fallback, NPDimension and then CAP. Here it only
            // decides whether the picked object itself counts as a pipe curve.
            string pipeDim = pipeRef.Object().Attributes.GetUserString("NPDimension");
            if (pipeDim == null)
            {
                pipeDim = pipeRef.Object().Attributes.GetUserString("CAP");
            }
            // An object with a dimension but no curve id is taken to be the curve itself, so its
            // own id becomes the curve id. An object with neither is rejected.
            if (pipeGuidStr == null)
            {
                if (pipeDim != null)
                {
                    pipeGuidStr = pipeRef.ObjectId.ToString();
                }
                else
                {
                    csLogger.log("PLEASE SELECT PIPE PART!"); return Result.Failure;
                }
            }
            RhinoObject pipeObj = pipeRef.Object();
            // When the picked object is a part that points to its curve, the selection is cleared
            // and the curve object is fetched by id. All later attribute reads and geometry come
            // from that curve.
            if (pipeRef.ObjectId != new Guid(pipeGuidStr))
            {
                doc.Objects.UnselectAll();
                pipeObj = doc.Objects.FindId(new Guid(pipeGuidStr));
            }
            if (pipeObj == null) { csLogger.log("PLEASE SELECT PIPE PART!"); return Result.Failure; }
            // Pipes whose connection type is Pressed get an inner flange along with the flange.
            // The DIN 85387 check further down can also turn this on.
            bool addInnerFlange = pipeObj.Attributes.GetUserString("NPConnType") == "Pressed";
            string pipeMaterial = pipeObj.Attributes.GetUserString("NPMaterial");
            if (pipeMaterial == null)
            {
                pipeMaterial = pipeObj.Attributes.GetUserString("MAT");
            }
            // The flange and inner flange are put on the pipe curve's layer.
            int layerIndex = pipeObj.Attributes.LayerIndex;
            RhinoObject baseCurveObj = pipeObj;
            Curve pipeCurve = baseCurveObj.Geometry as Curve;
            // Each pass rebuilds the prompt, so option labels always show the current settings
            // after a toggle or a list choice.
            while (true)
            {
                GetPoint gp = new GetPoint();
                gp.SetCommandPrompt("Select flange point");
                // Constraining the pick to the curve means the picked point always lies on the
                // pipe. ClosestPoint then yields its curve parameter.
                gp.Constrain(pipeCurve, false);
                // Options are numbered from 1 in the order they are added, and the switch on
                // OptionIndex depends on that order: Standard=1, Material=2, ConnType=3, Type=4,
                // Blind=5, PressureNominale=6.
                gp.AddOption("Standard", Properties.Settings.Default.flangeStandard);
                gp.AddOption("Material", Properties.Settings.Default.flangeMaterial);
                // For Thru-hull only the displayed labels change ("Threaded (BSPP)" and "No"). The
                // stored connection type and blind settings stay as they are.
                gp.AddOption("ConnType", Properties.Settings.Default.flangeType == "Thru-hull" ? "Threaded (BSPP)" : Properties.Settings.Default.flangeConnType);
                gp.AddOption("Type", Properties.Settings.Default.flangeType);
                gp.AddOption("Blind", Properties.Settings.Default.flangeType == "Thru-hull" ? "No" : Properties.Settings.Default.flangeBlind);
                gp.AddOption("PressureNominale", Properties.Settings.Default.flangePressureNominale);
                var flGetRes = gp.Get();
                // Escape or cancel ends the whole command here. This is the only normal exit from
                // the placement loop.
                if (gp.CommandResult() != Result.Success) return gp.CommandResult();
                if (flGetRes == GetResult.Point)
                {
                    Point3d flPt = gp.Point();
                    // PerpendicularFrameAt gives a plane whose Z axis follows the curve tangent at
                    // t. The flange blocks are built in WorldXY with thickness along +Z, so they
                    // end up standing across the pipe.
                    pipeCurve.ClosestPoint(flPt, out double t);
                    pipeCurve.PerpendicularFrameAt(t, out Plane flangePlane);
                    // With padding 5 the flange origin sits 5 units ahead of the picked point
                    // along the tangent. With the default 0 it sits on the point.
                    flangePlane.Translate(padding * flangePlane.ZAxis); //needed for valves
                    // The dimension is read again, this time from the curve object, because the
                    // repository lookups and block names are keyed by it.
                    string pipeType = baseCurveObj.Attributes.GetUserString("NPDimension");
                    string innerFlangePressureNominale = "";
                    // Thru-hull geometry uses this diameter in place of the catalogue bore when it
                    // is present.
                    string outerDiameter = baseCurveObj.Attributes.GetUserString("NPOuterDiameter");
                    if (pipeType == null)
                    {
                        pipeType = baseCurveObj.Attributes.GetUserString("CAP");
                    }

                    if (pipeType == null)
                    {
                        csLogger.msgBox("Selected pipe has no NPDimension attribute!");
                        return Result.Failure;
                    }

                    addInnerFlange = addInnerFlange || Properties.Settings.Default.flangeStandard == "DIN 85387"; //fast fix
                    InstanceDefinition flangeInsDef = null, innerFlangeInsDef = null;
                    csThruhullFlange thruhullFlangeObj = null;
                    // Seeded from settings so that Thru-hull, ShoreConnection and Square, which
                    // never return a csFlange, still pass standard, material and connection type
                    // to addFlangeToDoc. Those branches overwrite only PressureNominale with the
                    // looked-up value. The Normal/Doubler branch replaces the whole object with
                    // the repository record.
                    csFlange flangeObj = new csFlange
                    {
                        Standard = Properties.Settings.Default.flangeStandard,
                        PressureNominale = Properties.Settings.Default.flangePressureNominale,
                        ConnectionType = Properties.Settings.Default.flangeConnType,
                        Material = Properties.Settings.Default.flangeMaterial
                    };
                    // The branch is chosen by the settings flange type. Normal, Doubler and any
                    // unrecognised value fall through to the last branch, and only that branch can
                    // produce an inner flange.
                    if (Properties.Settings.Default.flangeType == "Thru-hull")
                    {
                        thruhullFlangeObj = repoThruhullFlange.GetObject(pipeType,
                            Properties.Settings.Default.flangeMaterial,
                            Properties.Settings.Default.flangeStandard, 
                            Properties.Settings.Default.flangeConnType,
                            Properties.Settings.Default.flangePressureNominale);
                        flangeInsDef = BuildThruhullFlangeGeometry(thruhullFlangeObj, outerDiameter);
                        flangeObj.PressureNominale = thruhullFlangeObj.PressureNominale;
                    }
                    else if (Properties.Settings.Default.flangeType == "ShoreConnection")
                    {
                        csShoreConnectionFlange shoreConnFlangeObj = repoShoreConnectionFlange.GetObject(pipeType,
                            Properties.Settings.Default.flangeMaterial,
                            Properties.Settings.Default.flangeStandard, 
                            Properties.Settings.Default.flangeConnType,
                            Properties.Settings.Default.flangePressureNominale);
                        flangeInsDef = BuildShoreConnFlangeGeometry(shoreConnFlangeObj, outerDiameter);
                        flangeObj.PressureNominale = shoreConnFlangeObj.PressureNominale;
                    }
                    else if (Properties.Settings.Default.flangeType == "Square")
                    {
                        csSquareFlange objSquareFlange = repoSquareFlange.GetObject(pipeType, 
                            Properties.Settings.Default.flangeMaterial, 
                            Properties.Settings.Default.flangeStandard,
                            Properties.Settings.Default.flangePressureNominale,
                            Properties.Settings.Default.flangeConnType);
                        flangeInsDef = BuildSquareFlangeGeometry(objSquareFlange, outerDiameter);
                        flangeObj.PressureNominale = objSquareFlange.PressureNominale;
                    }
                    else
                    {
                        // Note the argument order: Square passes nominal pressure before
                        // connection type, while these lookups pass connection type first.
                        flangeObj = repoFlange.GetObject(pipeType,
                            Properties.Settings.Default.flangeMaterial,
                            Properties.Settings.Default.flangeStandard, 
                            Properties.Settings.Default.flangeConnType,
                            Properties.Settings.Default.flangePressureNominale);

                        // The inner flange record is keyed by the flange record's dimension,
                        // standard and material, not by the pipe's values.
                        var innerFlangeObj = repoInnerFlange.GetObject(flangeObj.Dimension,
                            flangeObj.Standard,
                            flangeObj.Material);
                        flangeInsDef = BuildFlangeGeometry(flangeObj, pipeType);
                        // The inner flange block is built only when one is needed and a record was
                        // found; otherwise innerFlangeInsDef is null, which later blocks its
                        // insertion.
                        innerFlangeInsDef = BuildInnerFlangeGeo(addInnerFlange && innerFlangeObj != null, flangeObj.Dimension, flangeObj.Standard, flangeObj.Material, innerFlangeObj);
                        if (innerFlangeObj != null) innerFlangePressureNominale = innerFlangeObj.PressureNominale;
                    }
                    // addFlangeToDoc reads the flange type and blind state from settings again to
                    // build the display name. Those settings must not change between the lookup
                    // above and this call.
                    var flangeGuid = addFlangeToDoc(flangeInsDef, flangePlane, t, pipeCurve, pipeGuidStr, pipeType, doc, layerIndex, flangeObj, thruhullFlangeObj);
                    Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
                    Guid innerFlangeGuid = Guid.Empty;
                    // innerFlangeGuid stays Guid.Empty unless an inner flange was really inserted.
                    // flipFlange checks it before moving a second block.
                    if (Properties.Settings.Default.flangeType != "Thru-hull" & addInnerFlange && innerFlangeInsDef != null) innerFlangeGuid = addInnerFlangeToDoc(innerFlangeInsDef, doc, flangePlane, pipeGuidStr, pipeCurve, t, pipeType, layerIndex, pipeMaterial, flangeGuid, innerFlangePressureNominale);

                    // Auto flip applies only when the pick is within 0.1 of a curve end and the
                    // flange body hangs past that end. The 0.1 serves as both distance tolerance
                    // and off-curve threshold.
                    if (EndPtAutoFlip(pipeCurve, flPt, flangeGuid, .1))
                    {
                        flangePlane = flipFlange(flangePlane, flangeGuid, addInnerFlange, innerFlangeGuid, doc, pipeCurve, padding);
                    }
                    // Offers Flip repeatedly, so each choice mirrors the flange again. Any result
                    // other than the option ends the loop and lets the outer loop ask for the next
                    // flange point.
                    while (true)
                    {
                        GetOption getFlipOption = new GetOption();
                        getFlipOption.SetCommandPrompt("");
                        getFlipOption.AcceptNothing(false);
                        getFlipOption.AddOption("Flip");
                        GetResult getRes = getFlipOption.Get();
                        if (getRes == GetResult.Option)
                        {
                            flangePlane = flipFlange(flangePlane, flangeGuid, addInnerFlange, innerFlangeGuid, doc, pipeCurve, padding);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Runs after each placed flange and is given the originally picked object, not
                    // the resolved curve.
                    csEventHandler.controlWarnForSpools(pipeRef.Object());
                }
                else if (flGetRes == GetResult.Option)
                {
                    // List options show a modal picker filled from the database. They seed
                    // FormListSelect.selectedItem with the current value first, so closing the
                    // dialog without a choice keeps that value.
                    switch (gp.OptionIndex())
                    {
                        case 1:
                            FormListSelect flangeStandardForm = new FormListSelect(getTableNameList("Standard"));
                            FormListSelect.selectedItem = Properties.Settings.Default.flangeStandard;
                            flangeStandardForm.TopMost = true;
                            flangeStandardForm.BringToFront();
                            flangeStandardForm.ShowDialog();
                            var flPrevStdSelectedItem = FormListSelect.selectedItem;
                            Properties.Settings.Default.flangeStandard = flPrevStdSelectedItem;
                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            var flMatForm = new FormListSelect(getTableNameList("Material"));
                            FormListSelect.selectedItem = Properties.Settings.Default.flangeMaterial;
                            flMatForm.TopMost = true;
                            flMatForm.BringToFront();
                            flMatForm.ShowDialog();
                            var flMatSelectedItem = FormListSelect.selectedItem;
                            Properties.Settings.Default.flangeMaterial = flMatSelectedItem;
                            Properties.Settings.Default.Save();
                            break;
                        // ConnType toggles between Welded and Pressed. Any other stored value
                        // becomes Welded.
                        case 3:
                            if (Properties.Settings.Default.flangeConnType == "Welded") Properties.Settings.Default.flangeConnType = "Pressed";
                            else Properties.Settings.Default.flangeConnType = "Welded";
                            break;
                        // Type cycles Normal → Doubler → Thru-hull → ShoreConnection → Square →
                        // Normal. An unrecognised stored value resets to Normal.
                        case 4:
                            if (Properties.Settings.Default.flangeType == "Normal") Properties.Settings.Default.flangeType = "Doubler";
                            else if (Properties.Settings.Default.flangeType == "Doubler") Properties.Settings.Default.flangeType = "Thru-hull";
                            else if (Properties.Settings.Default.flangeType == "Thru-hull") Properties.Settings.Default.flangeType = "ShoreConnection";
                            else if (Properties.Settings.Default.flangeType == "ShoreConnection") Properties.Settings.Default.flangeType = "Square";
                            else Properties.Settings.Default.flangeType = "Normal";
                            break;
                        // Blind toggles Yes/No. Any value other than Yes becomes Yes.
                        case 5:
                            if (Properties.Settings.Default.flangeBlind == "Yes") Properties.Settings.Default.flangeBlind = "No";
                            else Properties.Settings.Default.flangeBlind = "Yes";
                            break;
                        case 6:
                            FormListSelect flangePressureNominaleForm = new FormListSelect(getTableNameList("Pressure Nominale"));
                            FormListSelect.selectedItem = Properties.Settings.Default.flangePressureNominale;
                            flangePressureNominaleForm.TopMost = true;
                            flangePressureNominaleForm.BringToFront();
                            flangePressureNominaleForm.ShowDialog();
                            var flangePressNSelectedItem = FormListSelect.selectedItem;
                            Properties.Settings.Default.flangePressureNominale = flangePressNSelectedItem;
                            Properties.Settings.Default.Save();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds or reuses a square flange block. The outline is a square of side L whose corners
        /// are cut off by the circle of diameter D. It has four diagonal bolt holes and a bore, and
        /// is made solid by offsetting thickness b. The outline needs each side to cross the circle
        /// twice, that is L &lt; D &lt; L·√2. Example: L=100 and D=120 make the side x=-50 meet the
        /// circle at y=±33.2, keeping a 66.3-long straight piece per side.
        /// </summary>
        private static InstanceDefinition BuildSquareFlangeGeometry(csSquareFlange fl, string outerDiameter)
        {
            //1.create outline curves
            var straightLnCrvs = new List<Curve>
            {
                new Line(new Point3d(-fl.L/2, -fl.L/2, 0),
                    new Point3d(-fl.L/2, fl.L/2, 0)).ToNurbsCurve(),
                new Line(new Point3d(-fl.L/2, fl.L/2, 0),
                    new Point3d(fl.L/2, fl.L/2, 0)).ToNurbsCurve(),
                new Line(new Point3d(fl.L/2, fl.L/2, 0),
                    new Point3d(fl.L/2, -fl.L/2, 0)).ToNurbsCurve(),
                new Line(new Point3d(fl.L/2, -fl.L/2, 0),
                     new Point3d(-fl.L/2, -fl.L/2, 0)).ToNurbsCurve()
            };
            // The D circle supplies the corner arcs that join the trimmed sides.
            var fiCrv = new Circle(Plane.WorldXY, Point3d.Origin, fl.D / 2).ToNurbsCurve();  //od circle
            List<Curve> cntrlCrvs = new List<Curve>();
            // Each pass adds one trimmed side and the arc joining it to the next side. i=3 wraps
            // to side 0 so the fourth corner is closed as well.
            for (int i = 0; i < 4; i++)
            {
                Curve otherLn;
                if (i == 3) otherLn = straightLnCrvs[0];
                else otherLn = straightLnCrvs[i + 1];
                // Splitting a side at its two circle crossings gives three pieces. The middle
                // piece's midpoint coincides with the side's midpoint, so sorting by that distance
                // keeps the part inside the circle.
                CurveIntersections slInts = Intersection.CurveCurve(straightLnCrvs[i], fiCrv, .1, .1);  //intersection points
                Curve sortedTanCrv = straightLnCrvs[i].Split(new[] { slInts[0].ParameterA, slInts[1].ParameterA })
                    .OrderBy(r => r.PointAtNormalizedLength(.5).DistanceTo(straightLnCrvs[i].PointAtNormalizedLength(.5)))
                    .First();
                cntrlCrvs.Add(sortedTanCrv);
                CurveIntersections olInts = Intersection.CurveCurve(otherLn, fiCrv, .1, .1);
                Curve sortedOLnTanCrv = otherLn.Split(new[] { olInts[0].ParameterA, olInts[1].ParameterA })
                    .OrderBy(r => r.PointAtNormalizedLength(.5).DistanceTo(otherLn.PointAtNormalizedLength(.5)))
                    .First();
                // The point of the next side's kept piece nearest this side's midpoint is its end
                // at the shared corner. Projecting it onto this side's piece gives this piece's
                // corner end, so the two corner ends are found without knowing curve directions.
                double pomOLX;
                sortedOLnTanCrv.ClosestPoint(straightLnCrvs[i].PointAtNormalizedLength(.5), out pomOLX);
                sortedTanCrv.ClosestPoint(sortedOLnTanCrv.PointAt(pomOLX), out double lnTanPar);
                double paramToCircA, paramToCircB;
                fiCrv.ClosestPoint(sortedTanCrv.PointAt(lnTanPar), out paramToCircA);
                fiCrv.ClosestPoint(sortedOLnTanCrv.PointAt(pomOLX), out paramToCircB);
                // The two corner ends split the circle into a short arc at the corner and a long
                // arc. The short arc lies nearer the chord midpoint, so it is the one kept.
                Point3d circMidPt = (fiCrv.PointAt(paramToCircA) + fiCrv.PointAt(paramToCircB)) / 2;
                cntrlCrvs.Add(fiCrv.Split(new[] { paramToCircA, paramToCircB })
                    .OrderBy(r => r.PointAtNormalizedLength(.5).DistanceTo(circMidPt))
                    .First());
            }
            //bolt holes
            cntrlCrvs.Add(new Circle(Plane.WorldXY, new Point3d(-fl.K / 2 / Math.Sqrt(2), -fl.K / 2 / Math.Sqrt(2), 0), fl.f / 2).ToNurbsCurve());
            // Hole centres sit at (±K/2/√2, ±K/2/√2), which puts them on the diagonals at distance
            // K/2 from the centre, with diameter f.
            cntrlCrvs.Add(new Circle(Plane.WorldXY, new Point3d(-fl.K / 2 / Math.Sqrt(2), fl.K / 2 / Math.Sqrt(2), 0), fl.f / 2).ToNurbsCurve());
            cntrlCrvs.Add(new Circle(Plane.WorldXY, new Point3d(fl.K / 2 / Math.Sqrt(2), fl.K / 2 / Math.Sqrt(2), 0), fl.f / 2).ToNurbsCurve());
            cntrlCrvs.Add(new Circle(Plane.WorldXY, new Point3d(fl.K / 2 / Math.Sqrt(2), -fl.K / 2 / Math.Sqrt(2), 0), fl.f / 2).ToNurbsCurve());
            cntrlCrvs.Add(new Circle(Plane.WorldXY, Point3d.Origin, fl.InnerDiameter / 2).ToNurbsCurve());  //inner od
            RhinoDoc actDoc = RhinoDoc.ActiveDoc;

            Guid socketGuid = Guid.Empty;
            // The outline curves and the hole circles together form one planar face with holes.
            // Only the first face of the first brep is used.
            Brep[] flangeProfile = Brep.CreatePlanarBreps(cntrlCrvs, .1);
            // Blocks are shared by name, so two flanges with equal dimension, pressure, standard,
            // material and connection type reuse one definition.
            string flInsDefName = "SQRFL_" + fl.Dimension + "_" + fl.PressureNominale + "_" + fl.Standard + "_" + fl.Material + "_" + fl.ConnectionType;
            // Convert.ToInt32 rounds the thickness to a whole number, with halves going to even:
            // b=12.6 gives 13 and b=12.5 gives 12.
            List<GeometryBase> instObjChildGeometry = new List<GeometryBase>
                {
                    Brep.CreateFromOffsetFace(flangeProfile[0].Faces[0], Convert.ToInt32(fl.b), .1, false, true).Duplicate(),
                };
            List<ObjectAttributes> instObjChildAttributes = new List<ObjectAttributes>();
            for (int i = 0; i < instObjChildGeometry.Count; i++)
            {
                instObjChildAttributes.Add(new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = csLayerHandler.getLayerIndex() });
            }
            // When a definition with this name already exists it is returned unchanged. The
            // geometry just built is dropped, so geometry changes only show for names not yet in
            // the document.
            InstanceDefinition idef = actDoc.InstanceDefinitions.Find(flInsDefName);
            if (idef == null)
            {
                var idefIndex = actDoc.InstanceDefinitions.Add(flInsDefName, "", Point3d.Origin, instObjChildGeometry, instObjChildAttributes);
                idef = actDoc.InstanceDefinitions.Find(flInsDefName);
            }

            return idef;
        }

        /// <summary>
        /// Builds or reuses a shore connection flange block: outer circle D1, an inner outline
        /// formed from circle D and the bolt hole circles, and thickness A. Unlike the other
        /// builders it checks for an existing definition before building any geometry.
        /// </summary>
        internal static InstanceDefinition BuildShoreConnFlangeGeometry(csShoreConnectionFlange fl, string outerDiameter)
        {
            RhinoDoc actDoc = RhinoDoc.ActiveDoc;
            string flInsDefName = "ISCFL_" + fl.Dimension + "_" + fl.PressureNominale + "_" + fl.Standard + "_" + fl.Material + "_" + fl.ConnectionType;
            InstanceDefinition idef = actDoc.InstanceDefinitions.Find(flInsDefName);
            if (idef != null)
            {
                return idef;
            }
            List<Curve> cntrlCrvs = new List<Curve>();
            Curve odCrv = new Circle(Plane.WorldXY, Point3d.Origin, fl.D1 / 2).ToNurbsCurve();
            cntrlCrvs.Add(odCrv);

            Curve innerCrv = new Circle(Plane.WorldXY, Point3d.Origin, fl.D / 2).ToNurbsCurve();  //od circle
            Curve circCrvForBolts = new Circle(Plane.WorldXY, Point3d.Origin, fl.K / 2).ToNurbsCurve();  //bolts circle
            // a = 2π/boltN. Each loop pass places a hole and its opposite. With boltN=8, a=π/4 and
            // i=1..4 give 45°, 90°, 135° and 180°, plus 225° to 360° for the opposites: eight
            // evenly spaced holes on radius K/2.
            double a = Math.PI / (fl.boltN / 2);
            #region bolts
            List<Point3d> boltPts = new List<Point3d>();
            for (int i = 1; i <= fl.boltN / 2; i++)
            {
                Point3d boltPtA = new Point3d(-fl.K / 2, 0, 0);
                boltPtA.Transform(Transform.Rotation((a) * i, Vector3d.ZAxis, Point3d.Origin));
                Point3d boltPtB = new Point3d(-fl.K / 2, 0, 0); //opposite side of the bolt circle
                boltPtB.Transform(Transform.Rotation(((a) * i) + Math.PI, Vector3d.ZAxis, Point3d.Origin));
                boltPts.Add(boltPtA);
                boltPts.Add(boltPtB);
            }
            List<Curve> boltHoleCrvs = new List<Curve>();
            foreach (Point3d boltPoint in boltPts)
            {
                Circle boltCircle = new Circle(Plane.WorldXY, boltPoint, fl.boltD / 2);
                boltHoleCrvs.Add(boltCircle.ToNurbsCurve());
            }
            #endregion
            List<Point3d> circMidPts = new List<Point3d>();
            List<Point3d> circSortedMidPts = new List<Point3d>();
            foreach (var boltCrv in boltHoleCrvs)
            {
                // A hole circle centred on the bolt circle crosses it twice. Splitting at those
                // crossings and keeping the half whose midpoint is nearest the origin gives the
                // half of each hole facing the centre.
                CurveIntersections slInts = Intersection.CurveCurve(boltCrv, circCrvForBolts, .1, .1);  //intersection points
                boltCrv.ClosestPoint(slInts[0].PointA, out double paramA);
                boltCrv.ClosestPoint(slInts[1].PointA, out double paramB);
                Curve sortedTanCrv = boltCrv.Split(new[] { paramA, paramB })
                    .OrderBy(r => r.PointAtNormalizedLength(.5).DistanceTo(Point3d.Origin))
                    .First();
                cntrlCrvs.Add(sortedTanCrv);
                double outerStart, outerEnd;
                // The half-hole ends are projected onto circle D, and radial lines join each
                // projection to its end.
                innerCrv.ClosestPoint(sortedTanCrv.PointAtEnd, out outerEnd);
                innerCrv.ClosestPoint(sortedTanCrv.PointAtStart, out outerStart);
                circMidPts.Add(innerCrv.PointAt(outerStart));
                circMidPts.Add(innerCrv.PointAt(outerEnd));
                circSortedMidPts.Add((innerCrv.PointAt(outerStart) + innerCrv.PointAt(outerEnd)) / 2);
                cntrlCrvs.Add(new Line(innerCrv.PointAt(outerStart), sortedTanCrv.PointAtStart).ToNurbsCurve());
                cntrlCrvs.Add(new Line(innerCrv.PointAt(outerEnd), sortedTanCrv.PointAtEnd).ToNurbsCurve());
            }
            // Each hole adds two projected points, so circle D is cut into two arcs per hole. The
            // arc between each hole's two radial lines is removed next.
            List<double> crvParams = new List<double>();
            foreach (Point3d pt in circMidPts)
            {
                innerCrv.ClosestPoint(pt, out double param);
                crvParams.Add(param);
            }
            var outerCrvSegs = innerCrv.Split(crvParams).ToList();

            //split odCirc to segs by saved params
            foreach (Point3d boltPoint in circSortedMidPts)
            {
                // For each hole, the arc whose midpoint is closest to the midpoint of that hole's
                // two projected points is dropped. The remaining arcs, the radial lines and the
                // half holes then join into one closed inner boundary.
                outerCrvSegs = outerCrvSegs.Except<Curve>(new List<Curve>{
                    outerCrvSegs.OrderBy(r => r.PointAtNormalizedLength(.5).DistanceTo(boltPoint)).First()})
                    .ToList();
            }
            cntrlCrvs.AddRange(outerCrvSegs);

            // The D1 circle is first in the list and is the outer boundary. The joined inner
            // pieces form the hole of the planar face.
            Brep[] flangeProfile = Brep.CreatePlanarBreps(cntrlCrvs, .1);
            List<GeometryBase> instObjChildGeometry = new List<GeometryBase>
                {
                    Brep.CreateFromOffsetFace(flangeProfile[0].Faces[0], Convert.ToInt32(fl.A), .1, false, true).Duplicate(),
                };
            List<ObjectAttributes> instObjChildAttributes = new List<ObjectAttributes>();
            for (int i = 0; i < instObjChildGeometry.Count; i++)
            {
                instObjChildAttributes.Add(new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = csLayerHandler.getLayerIndex() });
            }

            var idefIndex = actDoc.InstanceDefinitions.Add(flInsDefName, "", Point3d.Origin, instObjChildGeometry, instObjChildAttributes);
            idef = actDoc.InstanceDefinitions.Find(flInsDefName);

            return idef;
        }
        /// <summary>
        /// Builds or reuses a thru-hull flange block by revolving a stepped profile in the XZ plane
        /// around Z from height 0 to H. The definition name leaves out the connection type, so
        /// thru-hull variants that differ only in connection type share one block.
        /// </summary>
        internal static InstanceDefinition BuildThruhullFlangeGeometry(csThruhullFlange fl, string outerDiameter)
        {
            var doc = RhinoDoc.ActiveDoc;
            // A pipe outer diameter, parsed with invariant culture, replaces the record's fiB so
            // the body matches the actual pipe.
            var fiBtoPipe = string.IsNullOrWhiteSpace(outerDiameter) ? fl.fiB : double.Parse(outerDiameter, CultureInfo.InvariantCulture);
            // Profile heights come from H and C. Example: H=40 and C=21 give steps at z=0, 19, 26,
            // 27, 29 and 40, at radii fiQ/2, then the body radius, fiR/2, SW/2, back to the body
            // radius, and closing on the axis.
            var rectProfile = new Polyline(new Point3d[] {
                new Point3d(0,0,0),
                new Point3d(fl.fiQ/2,0,0),
                new Point3d(fiBtoPipe/2,0,fl.H-fl.C),
                new Point3d(fiBtoPipe/2,0,fl.H-fl.C+(fl.C/3)),
                new Point3d(fl.fiR/2,0,fl.H-fl.C+(fl.C/3)),
                new Point3d(fl.fiR/2,0,fl.H-fl.C+(fl.C/3)+(fl.C/21)),
                new Point3d(fl.SW/2,0,fl.H-fl.C+(fl.C/3)+(fl.C/21)),
                new Point3d(fl.SW/2,0,fl.H-fl.C+(fl.C/3)+(fl.C/7)),
                new Point3d(fiBtoPipe/2,0,fl.H-fl.C+(fl.C/3)+(fl.C/7)),
                new Point3d(fiBtoPipe/2,0,fl.H),
                new Point3d(0,0,fl.H)});
            // The rail circle has the same radius as the profile's first outer point, so the
            // rail-revolved surface keeps the profile's proportions.
            var rectProfileCrv = new Circle(Plane.WorldXY, Point3d.Origin, fl.fiQ / 2);
            var baseCrv = new Line(Point3d.Origin, new Point3d(0, 0, fl.H));
            var srf = NurbsSurface.CreateRailRevolvedSurface(rectProfile.ToNurbsCurve(), rectProfileCrv.ToNurbsCurve(), baseCrv, true);
            Brep brep = srf.ToBrep();

            var insDefName = "THRFL_" + fl.Dimension + "_" + fl.PressureNominale + "_" + fl.Standard + "_" + fl.Material;

            // As with the other builders, an existing definition of this name wins and the freshly
            // built brep is not used.
            var idef = doc.InstanceDefinitions.Find(insDefName);
            if (idef == null)
            {
                var idefIndex = doc.InstanceDefinitions.Add(insDefName, "", Point3d.Origin, brep, new ObjectAttributes());
                idef = doc.InstanceDefinitions.Find(insDefName);
            }
            return idef;
        }

        /// <summary>
        /// Opens the form for adding a flange without a pipe, as a modeless window. It does nothing
        /// if such a form is already open, so repeated runs do not stack windows.
        /// </summary>
        private void noPipeConfig()
        {
            bool isOpen;
            csFormHandler.CheckOpenForm("FormAddFlangeWithoutPipe", out isOpen);
            if (isOpen) return;
            FormAddFlangeWithoutPipe formPC = new FormAddFlangeWithoutPipe(false, "");
            formPC.BringToFront();
            formPC.Show();
        }
        /// <summary>
        /// Decides whether a flange placed at a curve end points the wrong way. If the pick is not
        /// within tol of either end it returns false. Otherwise the flange's bounding-box centre is
        /// tested: lying on the curve means the body sits over the pipe, while lying more than tol
        /// off the curve means it hangs past the end.
        /// </summary>
        internal static bool EndPtAutoFlip(Curve pipeCurve, Point3d ptOnPipe, Guid guid, double tol)
        {
            if (!(pipeCurve.PointAtStart.DistanceTo(ptOnPipe) < tol || pipeCurve.PointAtEnd.DistanceTo(ptOnPipe) < tol)) return false;
            RhinoObject flangeObj = new ObjRef(guid).Object();
            // Uses the accurate bounding box of the placed instance. For a body that is symmetric
            // about the pipe axis, its centre lies on the axis.
            Point3d flangeCenter = flangeObj.Geometry.GetBoundingBox(true).Center;
            pipeCurve.ClosestPoint(flangeCenter, out double t);

            return pipeCurve.PointAt(t).DistanceTo(flangeCenter) > tol;
        }
        /// <summary>
        /// Mirrors a placed flange, and its inner flange if present, across the pipe. It moves the
        /// blocks and rewrites their position user strings. The returned plane has the same origin
        /// as the input plane and a reversed normal, and the caller passes it to the next flip.
        /// </summary>
        internal static Plane flipFlange(Plane flangePlane, Guid guid, bool addInnerFlange, Guid innerFlangeGuid, RhinoDoc doc, Curve pipeCurve, double padding)
        {
            // The replace handler is detached while the blocks are moved and their attributes
            // committed, so these edits do not trigger it. It is attached again at the end.
            RhinoDoc.ReplaceRhinoObject -= csEventHandler.onReplaceObjects;
            // Reversing the normal and then moving 2·padding along the new Z places the origin at
            // picked point − padding·oldZ. With padding 5, an origin at +5 ends at −5.
            var newPlane = new Plane(flangePlane.Origin, -flangePlane.Normal);
            newPlane.Translate(2 * padding * newPlane.ZAxis);
            RhinoObject flangeObj = new ObjRef(guid).Object();
            // The onPipe user string written by addFlangeToDoc holds the id of the curve the
            // flange sits on.
            Curve onCurve = new ObjRef(new Guid(flangeObj.Attributes.GetUserString("onPipe"))).Curve();

            // The curve parameter is recomputed from the first crossing of the curve with the new
            // plane. SegPointParam, NPPlaneNormal and SegNum then match the new position.
            onCurve.ClosestPoint(Intersection.CurvePlane(onCurve, newPlane, .1)[0].PointA, out var t);
            // The inner flange is moved with the same plane-to-plane transform, so both blocks
            // stay together.
            doc.Objects.Transform(guid, Transform.PlaneToPlane(flangePlane, newPlane), true);
            flangeObj.Attributes.SetUserString("SegPointParam", t.ToString(CultureInfo.InvariantCulture));
            flangeObj.Attributes.SetUserString("NPPlaneNormal", pipeCurve.TangentAt(t).ToString());
            flangeObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(pipeCurve, t).ToString());
            flangeObj.CommitChanges();
            if (addInnerFlange && innerFlangeGuid != Guid.Empty)
            {
                doc.Objects.Transform(innerFlangeGuid, Transform.PlaneToPlane(flangePlane, newPlane), true);
                RhinoObject innerFlangeObj = new ObjRef(innerFlangeGuid).Object();
                innerFlangeObj.Attributes.SetUserString("SegPointParam", t.ToString(CultureInfo.InvariantCulture));
                innerFlangeObj.Attributes.SetUserString("NPPlaneNormal", pipeCurve.TangentAt(t).ToString());
                innerFlangeObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(pipeCurve, t).ToString());
                innerFlangeObj.CommitChanges();
            }

            flangePlane = new Plane(flangePlane.Origin, -flangePlane.Normal);
            doc.Views.Redraw();
            RhinoDoc.ReplaceRhinoObject += csEventHandler.onReplaceObjects;
            return flangePlane;
        }

        /// <summary>
        /// Inserts the flange block at flangePlane and writes the user strings other code reads
        /// back: standard, pressure, material, connection type, curve parameter and segment,
        /// orientation, owning curve, dimension, thickness and a display name. It returns the new
        /// instance id.
        /// </summary>
        internal static Guid addFlangeToDoc(InstanceDefinition flangeInsDef,
            Plane flangePlane, double t, Curve pipeCurve,
            string plkStr, string pipeType, RhinoDoc doc, int layerIndex,
            csFlange flange,
            csThruhullFlange thruhullFlange)
        {
            // The blocks are modelled in WorldXY, so WorldXY-to-flangePlane places the block's Z
            // axis along the pipe tangent.
            var flangeGuid = doc.Objects.AddInstanceObject(flangeInsDef.Index, Transform.PlaneToPlane(Plane.WorldXY, flangePlane));
            RhinoObject flangeObj = RhinoDoc.ActiveDoc.Objects.FindId(flangeGuid);
            flangeObj.Attributes.SetUserString("NPStandard", flange.Standard);
            flangeObj.Attributes.SetUserString("NPPressureNominale", flange.PressureNominale);
            flangeObj.Attributes.SetUserString("Material", flange.Material);
            flangeObj.Attributes.SetUserString("NPConnType", flange.ConnectionType);
            // For thru-hull flanges the connection type from the thru-hull record replaces the one
            // from settings.
            if(thruhullFlange != null) flangeObj.Attributes.SetUserString("NPConnType", thruhullFlange.ConnectionType);
            // The parameter is written with invariant culture so it parses back the same under any
            // locale.
            flangeObj.Attributes.SetUserString("SegPointParam", t.ToString(CultureInfo.InvariantCulture));
            if (pipeCurve != null) flangeObj.Attributes.SetUserString("NPPlaneNormal", pipeCurve.TangentAt(t).ToString());
            flangeObj.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(pipeCurve, t).ToString());

            flangeObj.Attributes.SetUserString("Angle", "0");
            flangeObj.Attributes.SetUserString("AngleRefAxis", flangePlane.XAxis.ToString());
            // The instance transform is the same plane-to-plane mapping, so this Y axis matches
            // flangePlane's Y axis and the stored angle starts near zero.
            Plane tempPlane = Plane.WorldXY;
            tempPlane.Transform(((InstanceObject)flangeObj).InstanceXform);
            flangeObj.Attributes.SetUserString("AngleWithYAx", Vector3d.VectorAngle(flangePlane.YAxis, tempPlane.YAxis).ToString());
            // The curve id is stored so flipFlange can find the curve again.
            flangeObj.Attributes.SetUserString("onPipe", plkStr);
            flangeObj.Attributes.SetUserString("isNPBlock", "true");
            flangeObj.Attributes.SetUserString("NPDimension", pipeType);
            flangeObj.Attributes.SetUserString("NPMaterial", flange.Material);
            // For Thru-hull, ShoreConnection and Square, flange is the settings-seeded object and
            // not a repository record, so its b is whatever that object holds.
            flangeObj.Attributes.SetUserString("NPThickness", flange.b.ToString(CultureInfo.InvariantCulture));

            string flangeName;
            // The third underscore-separated token of the block name is the nominal pressure in
            // every builder's naming scheme. For example FL_50_PN16_… yields PN16, provided the
            // dimension contains no underscore.
            if (Properties.Settings.Default.flangeType == "Thru-hull") flangeName = "Thru-hull Flange, " + flangeInsDef.Name.Split("_".ToCharArray())[2] + ", " + flange.Standard + ", " + (thruhullFlange is null ? flange.ConnectionType : thruhullFlange.ConnectionType);
            else if (Properties.Settings.Default.flangeType == "ShoreConnection") flangeName = "ShoreConnection Flange, " + flangeInsDef.Name.Split("_".ToCharArray())[2] + ", " + flange.Standard + ", " + flange.ConnectionType;
            else if (Properties.Settings.Default.flangeType == "Normal") flangeName = "Flange, " + flangeInsDef.Name.Split("_".ToCharArray())[2] + ", " + flange.Standard + ", " + flange.ConnectionType;
            else if (Properties.Settings.Default.flangeType == "Square") flangeName = "Square Flange, " + flangeInsDef.Name.Split("_".ToCharArray())[2] + ", " + flange.Standard + ", " + flange.ConnectionType;
            else flangeName = "Doubler Flange, " + flangeInsDef.Name.Split("_".ToCharArray())[2] + ", " + flange.Standard + ", " + flange.ConnectionType;
            // Thru-hull names never get the Blind suffix, which matches the Blind option showing
            // "No" for that type.
            if (Properties.Settings.Default.flangeType != "Thru-hull" && Properties.Settings.Default.flangeBlind == "Yes") flangeName += ", Blind";
            flangeObj.Attributes.SetUserString("NPType", flangeName);

            flangeObj.Attributes.LayerIndex = layerIndex;
            flangeObj.CommitChanges();
            return flangeGuid;
        }

        /// <summary>
        /// Inserts an inner flange block at the same plane as its flange and tags it like a flange.
        /// Material comes from the pipe, standard and connection type from settings, and it stores
        /// the outer flange's id in NPLinkedFlangeGuid so the two stay linked.
        /// </summary>
        internal static Guid addInnerFlangeToDoc(InstanceDefinition innerFlangeDef, RhinoDoc doc,
            Plane flangePlane, string plkStr, Curve pipeCurve, double t, string pipeType, int layerIndex, string pipeMaterial,
            Guid flangeGuid, string innerFlangePressureNominale)
        {
            var innerFlangeGuid = doc.Objects.AddInstanceObject(innerFlangeDef.Index, Transform.PlaneToPlane(Plane.WorldXY, flangePlane));
            RhinoObject innerFlange = RhinoDoc.ActiveDoc.Objects.FindId(innerFlangeGuid);
            innerFlange.Attributes.SetUserString("NPStandard", Properties.Settings.Default.flangeStandard);
            innerFlange.Attributes.SetUserString("NPPressureNominale", innerFlangePressureNominale);
            innerFlange.Attributes.SetUserString("Material", pipeMaterial);
            innerFlange.Attributes.SetUserString("NPConnType", Properties.Settings.Default.flangeConnType);
            innerFlange.Attributes.SetUserString("SegPointParam", t.ToString(CultureInfo.InvariantCulture));
            innerFlange.Attributes.SetUserString("NPPlaneNormal", pipeCurve.TangentAt(t).ToString());
            innerFlange.Attributes.SetUserString("SegNum", csMethods.getSegFromPt(pipeCurve, t).ToString());

            innerFlange.Attributes.SetUserString("Angle", "0");
            innerFlange.Attributes.SetUserString("AngleRefAxis", flangePlane.XAxis.ToString());
            Plane tempPlane = Plane.WorldXY;
            tempPlane.Transform(((InstanceObject)innerFlange).InstanceXform);
            innerFlange.Attributes.SetUserString("AngleWithYAx", Vector3d.VectorAngle(flangePlane.YAxis, tempPlane.YAxis).ToString());
            innerFlange.Attributes.SetUserString("onPipe", plkStr);
            innerFlange.Attributes.SetUserString("isNPBlock", "true");
            innerFlange.Attributes.SetUserString("NPDimension", pipeType);
            innerFlange.Attributes.SetUserString("NPMaterial", pipeMaterial);
            // The display type is fixed at PN16, as is the PN16 part of BuildInnerFlangeGeo's
            // block name.
            innerFlange.Attributes.SetUserString("NPType", "Inner Flange, PN16");
            innerFlange.Attributes.SetUserString("NPLinkedFlangeGuid", flangeGuid.ToString());
            innerFlange.Attributes.LayerIndex = layerIndex;

            innerFlange.CommitChanges();
            return innerFlangeGuid;
        }

        /// <summary>
        /// Returns the names from one lookup table for the list pickers. Only rows whose ShowTo is
        /// 1 or the configured company code id are included.
        /// </summary>
        internal static List<string> getTableNameList(string tableName)
        {
            List<string> resultList;
            using (var ctx = new pipingEntities())
            {
                switch (tableName)
                {
                    case "Material":
                        resultList = ctx.HousingMaterial.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).Select(r => r.Name).ToList();
                        break;
                    case "Standard":
                        resultList = ctx.Standard.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).Select(r => r.Name).ToList();
                        break;
                    case "Pressure Nominale":
                        resultList = ctx.PressureNominale.Where(r => r.ShowTo == 1 | r.ShowTo == csDbConfig.companyCodeID).Select(r => r.Name).ToList();
                        break;
                    // An unknown table name gives an empty list instead of an error.
                    default:
                        resultList = new List<string>();
                        break;
                }

            }
            return resultList;
        }

        /// <summary>
        /// Builds or reuses the inner flange block, or returns null when no inner flange is wanted.
        /// It revolves a stepped profile around Z. The pipeType argument receives the flange
        /// record's dimension.
        /// </summary>
        internal static InstanceDefinition BuildInnerFlangeGeo(bool addInnerFlange, string pipeType, string standard, string pipeMaterial, csInnerFlange innerFlange)
        {
            if (!addInnerFlange)
            {
                return null;
            }
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // d4 and d are radii, already halved from the record's diameters.
            var d4 = innerFlange.d4 / 2;   //outer hole D
            var h1 = innerFlange.h1;
            // The profile runs from z=−h1 to z=h, so its full height is h3. For example h1=4 and
            // h3=10 give h=6 and a span from −4 to 6.
            var h = innerFlange.h3 - innerFlange.h1;  //total thickness
            var d = innerFlange.d2 / 2;
            // The profile goes from the axis at the bottom out to radius d4, up to z=0, in to
            // radius d, up to z=h and back to the axis, giving a wide lower collar and a narrower
            // upper part.
            var pNi = new Polyline(new Point3d[] {
                new Point3d(0,0,-h1),
                new Point3d(d4,0,-h1),
                new Point3d(d4,0,0),
                new Point3d(d,0,0),
                new Point3d(d,0,h),
                new Point3d(0,0,h)});

            var prCrvi = new Circle(Plane.WorldXY, Point3d.Origin, d4);
            var baseCrvi = new Line(Point3d.Origin, new Point3d(0, 0, h));

            var srfi = NurbsSurface.CreateRailRevolvedSurface(pNi.ToNurbsCurve(), prCrvi.ToNurbsCurve(), baseCrvi, true);
            Brep bi = srfi.ToBrep();

            // The name fixes PN16 and Pressed, so inner flanges differ in their block only by
            // dimension, standard and material.
            var insDefName = "IFL_" + pipeType + "_PN16_" + standard + "_" + pipeMaterial + "_Pressed";

            var idef = doc.InstanceDefinitions.Find(insDefName);
            if (idef == null)
            {
                var idefIndex = doc.InstanceDefinitions.Add(insDefName, "", Point3d.Origin, bi, new ObjectAttributes());
                idef = doc.InstanceDefinitions.Find(insDefName);
            }
            return idef;
        }

        /// <summary>
        /// Builds or reuses a Normal or Doubler flange block. It makes a disc of diameter D with a
        /// bore of diameter d5 and a ring of bolt holes of diameter d2 on radius k/2, offset to
        /// thickness b, and adds a pipe stub when the record gives both Z and L.
        /// </summary>
        internal static InstanceDefinition BuildFlangeGeometry(csFlange flange, string pipeDim)
        {
            Circle onFl = new Circle(Plane.WorldXY, Point3d.Origin, flange.D / 2);
            Circle itFl = new Circle(Plane.WorldXY, Point3d.Origin, flange.d5 / 2);
            // a = 2π/boltNumber, and each loop pass adds one hole and the hole opposite it. With
            // boltNumber=6, a=π/3 and holes fall every 60°.
            var a = Math.PI / (flange.boltNumber / 2);
            #region bolts

            List<Curve> flTrimCrvs = new List<Curve>();
            flTrimCrvs.Add(onFl.ToNurbsCurve());
            // A blind flange omits the bore circle, so the planar face is a solid disc pierced
            // only by bolt holes.
            if (Properties.Settings.Default.flangeBlind == "No") flTrimCrvs.Add(itFl.ToNurbsCurve());
            List<Point3d> boltPts = new List<Point3d>();
            for (int i = 1; i <= flange.boltNumber / 2; i++)
            {
                Point3d boltPtA = new Point3d(-flange.k / 2, 0, 0);
                boltPtA.Transform(Transform.Rotation((a) * i, Vector3d.ZAxis, Point3d.Origin));
                Point3d boltPtB = new Point3d(-flange.k / 2, 0, 0); //opposite side of the bolt circle
                boltPtB.Transform(Transform.Rotation(((a) * i) + Math.PI, Vector3d.ZAxis, Point3d.Origin));
                boltPts.Add(boltPtA);
                boltPts.Add(boltPtB);
            }
            foreach (Point3d boltPoint in boltPts)
            {
                Circle boltCircle = new Circle(Plane.WorldXY, boltPoint, flange.d2 / 2);
                flTrimCrvs.Add(boltCircle.ToNurbsCurve());
            }
            #endregion
            RhinoDoc actDoc = RhinoDoc.ActiveDoc;

            Guid socketGuid = Guid.Empty;
            Brep[] flangeProfile = Brep.CreatePlanarBreps(flTrimCrvs, .1);
            string flInsDefName;
            // Normal gets the FL_ prefix. Doubler, and any other type routed here, gets DFL_. The
            // blind state is added to the name so blind and open flanges never share a definition.
            if (Properties.Settings.Default.flangeType == "Normal") flInsDefName = "FL_" + pipeDim + "_" + flange.PressureNominale + "_" + flange.Standard + "_" + flange.Material + "_" + flange.ConnectionType;
            else flInsDefName = "DFL_" + pipeDim + "_" + flange.PressureNominale + "_" + flange.Standard + "_" + flange.Material + "_" + flange.ConnectionType;
            if (Properties.Settings.Default.flangeBlind == "Yes") flInsDefName += "_Blind";
            List<GeometryBase> instObjChildGeometry = new List<GeometryBase>
                {
                    Brep.CreateFromOffsetFace(flangeProfile[0].Faces[0], Convert.ToInt32(flange.b), .1, false, true).Duplicate(),
                };
            // The stub is added only when Z and L are both non-zero. A record with either at zero
            // gives a plain disc.
            if(!(flange.Z == 0 | flange.L == 0))
            {
                GeometryBase pipeGeo = getPFPipeGeometry(flange.Z, flange.L, flange.d5);
                instObjChildGeometry.Add(pipeGeo);
            }
            List<ObjectAttributes> instObjChildAttributes = new List<ObjectAttributes>();
            for (int i = 0; i < instObjChildGeometry.Count; i++)
            {
                instObjChildAttributes.Add(new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = csLayerHandler.getLayerIndex() });
            }
            // An existing definition with this name is reused and the geometry built above is
            // dropped.
            InstanceDefinition idef = actDoc.InstanceDefinitions.Find(flInsDefName);
            if (idef == null)
            {
                var idefIndex = actDoc.InstanceDefinitions.Add(flInsDefName, "", Point3d.Origin, instObjChildGeometry, instObjChildAttributes);
                idef = actDoc.InstanceDefinitions.Find(flInsDefName);
            }
            
            return idef;
        }

        /// <summary>
        /// Builds a revolved pipe stub of bore d5 reaching from z=0 to z=l, with small steps
        /// outward near z and near the top. It returns a surface, not a closed solid.
        /// </summary>
        internal static GeometryBase getPFPipeGeometry(double z, double l, double d5)
        {
            var pfPipeLn = new Point3d(0, 0, l) - Point3d.Origin;
            // Example: z=24, l=100 and d5=60 give profile points at radius 30 (z=0 and 22), 33
            // (z=24 and 90) and 36 (z=95 and 100).
            var crvPt1 = new Point3d(d5 / 2, 0, 0);
            var crvPt2 = new Point3d(d5 / 2, 0, z - (z / 12));
            var crvPt3 = new Point3d(d5 / 2 + (d5 / 20), 0, z);
            var crvPt4 = new Point3d(d5 / 2 + (d5 / 20), 0, l - (l / 10));
            var crvPt5 = new Point3d(d5 / 2 + (d5 / 10), 0, l - (l / 20));
            var crvPt6 = new Point3d(d5 / 2 + (d5 / 10), 0, l);
            var pfPipePolyline = new Polyline(new Point3d[] {
                crvPt1, crvPt2, crvPt3, crvPt4, crvPt5, crvPt6});
            // The rail circle has the radius of the profile's first point, and the axis runs up Z
            // to l, matching the flange's thickness direction.
            var srf = NurbsSurface.CreateRailRevolvedSurface(pfPipePolyline.ToNurbsCurve(),
                new Circle(Plane.WorldXY, Point3d.Origin, d5 / 2).ToNurbsCurve(),
                new Line(Point3d.Origin, new Point3d(0, 0, l)), true);

            return srf.Duplicate();
        }
    }
}
