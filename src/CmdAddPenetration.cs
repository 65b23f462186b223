/*
 * Places a sleeve block where selected pipes, cable trays or hoses cross a picked structure, or,
 * in Roxtec mode, picks a point on a structure and opens a Roxtec form there. RunCommand gathers
 * the crossing objects and then loops over an option prompt, whose values live in application
 * settings, until a structure is picked. It then measures the crossing in a plane across the
 * structure's thickness and orients the result along the object's reference curve through
 * getPenetrationPlane and getClosestAxis. GetPenetration picks a library size or uses the typed
 * sizes and calls one of three generators, which build a solid, keep it as a block definition
 * reused by name, and insert it on a layer from getPenLayer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using GarvaVan.View.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Command class whose name is given by EnglishName; the geometry helpers are internal static,
    /// so they can run without a command instance.
    /// </summary>
    public class CmdAddPenetration : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance; it stays null until the constructor has
        /// run.
        /// </summary>
        static CmdAddPenetration _instance;
        public CmdAddPenetration()
        {
            _instance = this;
        }

        public static CmdAddPenetration Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Name used to start the command in Rhino.
        /// </summary>
        public override string EnglishName
        {
            get { return "npAddPenetration"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] structureRefs;
            // First stage: the AddRoxtec option is a Yes/No toggle saved in settings, and each
            // toggle restarts the loop so the prompt text matches the new mode.
            while (true)
            {
                GetObject go = new GetObject();
                if (Properties.Settings.Default.penAddRoxtec == "No")
                    go.SetCommandPrompt("Select pipes & cabletrays & hoses");
                else
                    go.SetCommandPrompt("Select structure to penetrate");
                go.AddOption("AddRoxtec", Properties.Settings.Default.penAddRoxtec);
                go.AcceptNothing(false);
                go.GeometryFilter = ObjectType.PolysrfFilter;
                // GetMultiple(1, 0) asks for at least one polysurface with no upper limit.
                GetResult getPS = go.GetMultiple(1, 0);
                if (getPS == GetResult.Option)
                {
                    if (Properties.Settings.Default.penAddRoxtec == "Yes")
                        Properties.Settings.Default.penAddRoxtec = "No";
                    else
                        Properties.Settings.Default.penAddRoxtec = "Yes";
                    Properties.Settings.Default.Save();
                }
                else if (getPS == GetResult.Object)
                {
                    // In Roxtec mode only the selection goes on, to AddRoxtecToStructure, and the
                    // sizing stage below is skipped.
                    if (Properties.Settings.Default.penAddRoxtec == "Yes")
                    {
                        AddRoxtecToStructure(go.Objects());
                        return Result.Success;
                    }
                    else
                        structureRefs = go.Objects();
                    break;
                }
                else
                    return Result.Cancel;
            }
            // Clears the first selection so that picking the structure next does not include the
            // pipes already chosen.
            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            var penLengthList = DataAccessLayer.repoPenetration.GetPenLengths();
            var materialList = DataAccessLayer.repoPenetration.GetPenMaterials();
            string pipeGuids = "";
            string penStructureGuid = "";
            // A stored material of STEEL is rewritten and saved as ST before the material index is
            // looked up below; any other value is kept as it is.
            Properties.Settings.Default.penMat = Properties.Settings.Default.penMat == "STEEL" ? "ST" : Properties.Settings.Default.penMat;
            Properties.Settings.Default.Save();
            // Second stage: each pass rebuilds the prompt from the current settings, so an option
            // changed on one pass shows its new value on the next.
            while (true)
            {
                int inputAddWidthSpace = Properties.Settings.Default.penWSpace;
                int inputAddHeightSpace = Properties.Settings.Default.penHSpace;
                int inputWidth = Properties.Settings.Default.penInputWidth;
                int inputHeight = Properties.Settings.Default.penInputHeight;
                // Falls back to the first length in the list when the saved length has no matching
                // entry.
                int inputLengthIndex = getPenLengthIndex(penLengthList);
                int matIndex = 0;
                // The same fallback applies to the material: index 0 is used when the saved
                // material is not in the list.
                for (int i = 0; i < materialList.Count(); i++)
                    if (materialList[i] == Properties.Settings.Default.penMat)
                    {
                        matIndex = i;
                        break;
                    }

                GetObject go1 = new GetObject();
                go1.SetCommandPrompt("Select structure to penetrate");
                go1.GeometryFilter = ObjectType.PolysrfFilter;
                go1.AcceptNothing(false);
                go1.AddOption("Type", Properties.Settings.Default.penType);
                // Only one pair of size options is shown: spacing around the measured crossing in
                // Library mode, or fixed width and height in Parameters mode. Both pairs take
                // option slots 2 and 3.
                if (Properties.Settings.Default.AddPenCreateFrom == "Library")
                {
                    go1.AddOption("WidthSpace", inputAddWidthSpace.ToString());
                    go1.AddOption("HeightSpace", inputAddHeightSpace.ToString());
                }
                else
                {
                    go1.AddOption("Width", inputWidth.ToString());
                    go1.AddOption("Height", inputHeight.ToString());
                }
                go1.AddOptionList("Length", penLengthList, inputLengthIndex);
                go1.AddOptionList("Material", materialList, matIndex);
                go1.AddOption("Thickness", Properties.Settings.Default.AddPenThk.ToString());
                go1.AddOption("CreateFrom", Properties.Settings.Default.AddPenCreateFrom);

                GetResult getObj1 = go1.Get();

                // A cancelled or failed prompt ends the whole command with Failure.
                if (go1.CommandResult() != Result.Success) return Result.Failure;

                if (getObj1 == GetResult.Option)
                {
                    // Option indexes are 1-based and follow the order in which options were added:
                    // Type, the two size options, Length, Material, Thickness and CreateFrom.
                    switch (go1.OptionIndex())
                    {
                        case 1:
                            if (Properties.Settings.Default.penType == "Normal")
                                Properties.Settings.Default.penType = "CornerRadius";
                            else
                                Properties.Settings.Default.penType = "Normal";
                            Properties.Settings.Default.Save();
                            break;
                        case 2:
                            // Slot 2 can hold either WidthSpace or Width, so the option's English
                            // name decides which setting is updated.
                            if (go1.Option().EnglishName == "WidthSpace")
                            {
                                RhinoGet.GetInteger("WidthSpace", true, ref inputAddWidthSpace);
                                Properties.Settings.Default.penWSpace = inputAddWidthSpace;
                                Properties.Settings.Default.Save();
                            }
                            else
                            {
                                RhinoGet.GetInteger("Width", true, ref inputWidth);
                                Properties.Settings.Default.penInputWidth = inputWidth;
                                Properties.Settings.Default.Save();
                            }
                            break;
                        case 3:
                            if (go1.Option().EnglishName == "HeightSpace")
                            {
                                RhinoGet.GetInteger("HeightSpace", true, ref inputAddHeightSpace);
                                Properties.Settings.Default.penHSpace = inputAddHeightSpace;
                                Properties.Settings.Default.Save();
                            }
                            else
                            {
                                RhinoGet.GetInteger("Height", true, ref inputHeight);
                                Properties.Settings.Default.penInputHeight = inputHeight;
                                Properties.Settings.Default.Save();
                            }
                            break;
                        case 4:
                            // The list entry is turned into a number by removing "mm", so an entry
                            // such as "mm300" is saved as 300. getPenLengthIndex looks for this
                            // same "mm" form when the prompt is rebuilt.
                            Properties.Settings.Default.penLength = Convert.ToInt32(penLengthList[go1.Option().CurrentListOptionIndex].Replace("mm", ""));
                            Properties.Settings.Default.Save();
                            break;
                        case 5:
                            Properties.Settings.Default.penMat = materialList[go1.Option().CurrentListOptionIndex];
                            Properties.Settings.Default.Save();
                            break;
                        case 6:
                            int panThk = Properties.Settings.Default.AddPenThk;
                            RhinoGet.GetInteger("Thickness", true, ref panThk);
                            Properties.Settings.Default.AddPenThk = panThk;
                            Properties.Settings.Default.Save();
                            break;

                        case 7:
                            if (Properties.Settings.Default.AddPenCreateFrom == "Library")
                                Properties.Settings.Default.AddPenCreateFrom = "Parameters";
                            else
                                Properties.Settings.Default.AddPenCreateFrom = "Library";
                            Properties.Settings.Default.Save();
                            break;
                    }

                }

                else if (getObj1 == GetResult.Object)
                {
                    // Only the first picked object is used as the structure to penetrate.
                    var pipeRef = go1.Object(0);
                    penStructureGuid = pipeRef.ObjectId.ToString();
                    Brep penStructureBrep = pipeRef.Brep();
                    List<Curve> penStructureFaceToPipes = new List<Curve>();
                    // Each crossing object's id is added to a comma-terminated list, and its
                    // intersection curves with the structure, at 0.1 tolerance, are collected in
                    // one list.
                    foreach (var pipeRef2 in structureRefs)
                    {
                        pipeGuids += pipeRef2.ObjectId.ToString() + ",";
                        Brep pipeBrep = pipeRef2.Brep();
                        Rhino.Geometry.Intersect.Intersection.BrepBrep(penStructureBrep, pipeBrep, 0.1, out Curve[] intersections, out Point3d[] points);
                        foreach (Curve intCurve in intersections)
                            penStructureFaceToPipes.Add(intCurve);
                    }
                    double param1;
                    // A single intersection curve means the structure was hit on only one face.
                    // With no intersections at all, the count is zero and the same warning is
                    // shown.
                    if (penStructureFaceToPipes.Count < 2)
                    {
                        csLogger.msgBox("Selected structure must have thickness!");
                        doc.Objects.UnselectAll();
                    }


                    else
                    {
                        // Finds the point on the second intersection curve closest to the start of
                        // the first one. The vector between them, yAx, runs from one face of the
                        // structure to the other.
                        penStructureFaceToPipes[1].ClosestPoint(penStructureFaceToPipes[0].PointAtStart, out param1);
                        var yAx = new Vector3d(penStructureFaceToPipes[0].PointAtStart - penStructureFaceToPipes[1].PointAt(param1));
                        // With yAx as the normal, this plane lies along the structure's face, so
                        // its X and Y extents measure the opening and not the wall thickness.
                        var tempPlane = new Plane(penStructureFaceToPipes[0].PointAtStart, yAx);
                        var bbox1 = penStructureFaceToPipes[0].GetBoundingBox(tempPlane);
                        foreach (var item in penStructureFaceToPipes)
                            bbox1.Union(item.GetBoundingBox(tempPlane));

                        // A second, world-aligned box of the same curves is used only to locate
                        // and orient the penetration plane.
                        var bbox2 = penStructureFaceToPipes[0].GetBoundingBox(true);
                        foreach (var item in penStructureFaceToPipes)
                            bbox2.Union(item.GetBoundingBox(true));

                        doc.Views.Redraw();
                        // The crossing direction comes from the first selected object's
                        // NPCurveGuid user string. If that is blank, the HosePLK string is used
                        // instead. If neither one is a valid GUID, the command stops with a message.
                        string curveGuid = structureRefs[0].Object().Attributes.GetUserString("NPCurveGuid");
                        if (string.IsNullOrWhiteSpace(curveGuid))
                            curveGuid = structureRefs[0].Object().Attributes.GetUserString("HosePLK");
                        if (!Guid.TryParse(curveGuid, out _))
                        {
                            csLogger.msgBox("Selected object has no valid curve reference!");
                            return Result.Failure;
                        }
                        // The plane is centred on the world box of the crossing and its normal
                        // follows the reference curve's tangent there.
                        var penetrationPlane = getPenetrationPlane(curveGuid, doc, bbox2);
                        // GetCorners lists min corner 0, then +X as 1 and +Y as 3, so these are
                        // the plane-X and plane-Y extents of the crossing.
                        double height = bbox1.GetCorners()[0].DistanceTo(bbox1.GetCorners()[1]);
                        double width = bbox1.GetCorners()[0].DistanceTo(bbox1.GetCorners()[3]);
                        double penHeight, penWidth;
                        // The larger extent always becomes penHeight. For example, extents of 80
                        // by 120 give penHeight 120 and penWidth 80.
                        if (width > height)
                        {
                            penHeight = width;
                            penWidth = height;
                        }
                        else
                        {
                            penHeight = height;
                            penWidth = width;
                        }
                        // Adds spacing and wall thickness on both sides, then rounds to a whole
                        // number. With 120 x 80, WidthSpace 10, HeightSpace 5 and thickness 4,
                        // this gives 120+20+8 = 148 and 80+10+8 = 98.
                        penHeight = Convert.ToInt32(penHeight + 2 * inputAddWidthSpace + 2 * Properties.Settings.Default.AddPenThk);
                        penWidth = Convert.ToInt32(penWidth + 2 * inputAddHeightSpace + 2 * Properties.Settings.Default.AddPenThk);
                        // In Parameters mode the measured sizes are replaced by the typed Width
                        // and Height, with no spacing or thickness added.
                        if (Properties.Settings.Default.AddPenCreateFrom == "Parameters")
                        {
                            penHeight = inputWidth;
                            penWidth = inputHeight;
                        }
                        csLogger.log("Smallest penetration dimensions : " + penHeight.ToString() + " x " + penWidth.ToString());
                        // The first argument lands in GetPenetration's pWidth parameter, so the
                        // larger measured size is passed as the width there.
                        GetPenetration(penHeight, penWidth, penetrationPlane, Properties.Settings.Default.penLength, pipeGuids, penStructureGuid);
                        return Result.Success;
                    }

                }
            }
        }

        /// <summary>
        /// Uses only the first selected object. The user picks a point on its face with the largest
        /// perimeter, and a Roxtec form opens at a plane through the wall at that point.
        /// </summary>
        void AddRoxtecToStructure(ObjRef[] structureRefs)
        {
            var structureFaces = structureRefs[0].Brep().Faces;
            // The faces are sorted descending by perimeter, so the first face taken has the
            // largest perimeter.
            var largestSurfaces = structureFaces.OrderByDescending(r => r.DuplicateFace(true).Edges.Select(e => e.GetLength()).Sum()).Take(2).ToList();
            var surface = largestSurfaces[0];
            Point3d selectedPt;
            // Results other than a point or a cancel, such as pressing Enter, repeat the prompt.
            while (true)
            {
                GetPoint getPt = new GetPoint();
                getPt.SetCommandPrompt("Select center point on structure");
                getPt.Constrain(surface, true);
                GetResult getr = getPt.Get();
                if (getr == GetResult.Point)
                {
                    selectedPt = getPt.Point();
                    break;
                }
                else if (getr == GetResult.Cancel)
                    return;
            }

            // Measures, for each face, the distance from the picked point to the closest point on
            // that face.
            List<(BrepFace, double)> dist = new List<(BrepFace, double)>();
            foreach (var item in structureRefs[0].Brep().Faces)
            {
                item.ClosestPoint(selectedPt, out var u, out var v);
                var p = item.PointAt(u, v);
                dist.Add((item, p.DistanceTo(selectedPt)));
            }

            // Despite its name, this sorts by ascending distance, so it holds the two nearest
            // faces. The first is the face the point was picked on, at about zero distance.
            var farestFaces = dist.OrderBy(r => r.Item2).Take(2).Select(r => r.Item1).ToList();

            farestFaces[0].ClosestPoint(selectedPt, out var u1, out var v1);
            var pt1 = farestFaces[0].PointAt(u1, v1);
            Plane penetrationPlane;
            // With two faces, the plane sits halfway between the two closest points; its normal is
            // taken from the picked face.
            if (farestFaces.Count > 1)
            {
                farestFaces[1].ClosestPoint(selectedPt, out var u2, out var v2);
                var pt2 = farestFaces[1].PointAt(u2, v2);
                penetrationPlane = new Plane((pt1 + pt2) / 2, farestFaces[0].NormalAt(u1, v1));
            }
            else
            {
                penetrationPlane = new Plane(pt1, farestFaces[0].NormalAt(u1, v1));
            }

            // The form is shown without blocking and kept above other windows, so this method
            // returns before the user finishes with it.
            FormAddRoxtec form = new FormAddRoxtec(penetrationPlane);
            form.BringToFront();
            form.TopMost = true;
            form.Show();
        }
        /// <summary>
        /// Builds the placement plane at the centre of accBbox. Its normal follows the tangent of
        /// the curve named by curveGuid at the point closest to that centre, and its X axis follows
        /// the box's longest side across that tangent.
        /// </summary>
        internal static Plane getPenetrationPlane(string curveGuid, RhinoDoc doc, BoundingBox accBbox)
        {
            Point3d midPt = new Point3d((accBbox.Min + accBbox.Max) / 2);
            // The GUID was checked by the caller with TryParse; here the object is looked up and
            // used as a Curve.
            var crv = doc.Objects.FindId(new Guid(curveGuid));
            (crv.Geometry as Curve).ClosestPoint(midPt, out var par);
            var xmm = Math.Abs(accBbox.Max.X - accBbox.Min.X);
            var ymm = Math.Abs(accBbox.Max.Y - accBbox.Min.Y);
            var zmm = Math.Abs(accBbox.Max.Z - accBbox.Min.Z);
            var mmArr = new double[3] { xmm, ymm, zmm };
            var zAx = (crv.Geometry as Curve).TangentAt(par);
            // Picks the world axis nearest the tangent. The box side used for the X axis must be
            // one of the other two axes.
            string closestAxis = getClosestAxis(zAx, accBbox);
            Vector3d otherVec = Vector3d.Unset;
            // For each axis, otherVec runs along the longer of the two remaining box sides, with
            // that side's length. For example, with closestAxis X and extents y 200, z 100,
            // otherVec is (0,200,0).
            if (closestAxis == "X")
            {
                if (ymm > zmm)
                    otherVec = new Point3d(accBbox.Min.X, accBbox.Max.Y, accBbox.Min.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);
                else
                    otherVec = new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Max.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);
            }
            else if (closestAxis == "Y")
            {
                if (xmm > zmm)
                    otherVec = new Point3d(accBbox.Max.X, accBbox.Min.Y, accBbox.Min.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);
                else
                    otherVec = new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Max.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);

            }
            else if (closestAxis == "Z")
            {
                if (xmm > ymm)
                    otherVec = new Point3d(accBbox.Max.X, accBbox.Min.Y, accBbox.Min.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);
                else
                    otherVec = new Point3d(accBbox.Min.X, accBbox.Max.Y, accBbox.Min.Z) - new Point3d(accBbox.Min.X, accBbox.Min.Y, accBbox.Min.Z);
            }
            // Projecting the box side onto the plane normal to the tangent keeps the resulting X
            // axis at right angles to the curve even when the curve is not aligned with a world
            // axis.
            Plane pl = new Plane(midPt, zAx);
            var line = new Line(midPt, midPt + new Point3d(otherVec)).ToNurbsCurve();
            line = Curve.ProjectToPlane(line, pl).ToNurbsCurve();
            Vector3d rotVec = new Vector3d(line.TangentAtStart);
            // Turning the X direction by 90 degrees about the tangent gives a Y axis in the same
            // plane, so the returned plane's normal points along the tangent.
            rotVec.Rotate(Math.PI / 2, zAx);
            return new Plane(midPt, line.TangentAtStart, rotVec);
        }
        /// <summary>
        /// Returns "X", "Y" or "Z" for the world axis closest in direction to zAx, ignoring sign,
        /// so each angle is between 0 and pi/2.
        /// </summary>
        static string getClosestAxis(Vector3d zAx, BoundingBox accBbox)
        {
            double ang1 = new double[] { Math.Abs(Vector3d.VectorAngle(zAx, Vector3d.XAxis)), Math.Abs(Vector3d.VectorAngle(zAx, -Vector3d.XAxis)) }.Min();
            double ang2 = new double[] { Math.Abs(Vector3d.VectorAngle(zAx, Vector3d.YAxis)), Math.Abs(Vector3d.VectorAngle(zAx, -Vector3d.YAxis)) }.Min();
            double ang3 = new double[] { Math.Abs(Vector3d.VectorAngle(zAx, Vector3d.ZAxis)), Math.Abs(Vector3d.VectorAngle(zAx, -Vector3d.ZAxis)) }.Min();
            var angleMin = new double[] { ang1, ang2, ang3 }.Min();
            // When two axes are within 0.01 radians of the best angle, the one along which the box
            // is smaller or equal is returned. For a tangent of (1,1,0) the X and Y angles are
            // both 45 degrees; with an X extent of 300 and a Y extent of 20, the result is "Y".
            if (Math.Abs(angleMin - ang1) < 0.01 && Math.Abs(angleMin - ang2) < 0.01)
            {
                if (accBbox.Max.X - accBbox.Min.X > accBbox.Max.Y - accBbox.Min.Y)
                    return "Y";
                else
                    return "X";
            }
            else if (Math.Abs(angleMin - ang1) < 0.01 && Math.Abs(angleMin - ang3) < 0.01)
            {
                if (accBbox.Max.X - accBbox.Min.X > accBbox.Max.Z - accBbox.Min.Z)
                    return "Z";
                else
                    return "X";
            }
            else if (Math.Abs(angleMin - ang2) < 0.01 && Math.Abs(angleMin - ang3) < 0.01)
            {
                if (accBbox.Max.Y - accBbox.Min.Y > accBbox.Max.Z - accBbox.Min.Z)
                    return "Z";
                else
                    return "Y";
            }

            // With no near tie, the exact match of the minimum picks the axis, checked in X, Y, Z
            // order.
            if (angleMin == ang1)
                return "X";
            else if (angleMin == ang2)
                return "Y";
            else
                return "Z";
        }
        /// <summary>
        /// Returns the index of the entry equal to "mm" followed by the saved length, or 0 when no
        /// entry matches or the list is empty.
        /// </summary>
        internal static int getPenLengthIndex(string[] penLengthList)
        {
            for (int i = 0; i < penLengthList.Count(); i++)
            {
                if (penLengthList[i] == "mm" + Properties.Settings.Default.penLength.ToString())
                    return i;
            }
            return 0;
        }


        /// <summary>
        /// Chooses the final size and shape and calls a generator, then tags the new block with the
        /// crossing objects' ids and the structure's id. When a library match is declined or none
        /// exists, nothing is placed.
        /// </summary>
        internal static void GetPenetration(double pWidth, double pHeight, Plane penetrationPlane, int penetrationLength, string pipeGuids, string structureGuid)
        {
            var doc = RhinoDoc.ActiveDoc;
            double tolerance = 3; //in mm
            using (var context = new pipingEntities())
            {
                List<Penetration> relRoxtecs = new List<Penetration>();
                // Sizes less than 3 apart count as round. For example, 100 and 101 are round,
                // while 148 and 98 are oval.
                bool isRound = Math.Abs(pWidth - pHeight) < 3;
                // Library rows are filtered by shape, exact length and the saved material, and
                // ordered by height and then width. In Parameters mode the list stays empty.
                if (Properties.Settings.Default.AddPenCreateFrom == "Library")
                {
                    if (Properties.Settings.Default.penType == "Normal")
                    {
                        if (isRound)
                        {
                            relRoxtecs = context.Penetration.Where(r => r.PenType == "ROUND" & r.PenLength == penetrationLength & r.Material == Properties.Settings.Default.penMat).OrderBy(r => r.Height).ThenBy(r => r.Width).ToList();
                        }
                        else
                        {
                            relRoxtecs = context.Penetration.Where(r => r.PenType == "OVAL" & r.PenLength == penetrationLength & r.Material == Properties.Settings.Default.penMat).OrderBy(r => r.Height).ThenBy(r => r.Width).ToList();
                        }
                    }
                    else
                    {
                        relRoxtecs = context.Penetration.Where(r => r.PenType == "CORNER_RADIUS" & r.PenLength == penetrationLength & r.Material == Properties.Settings.Default.penMat).OrderBy(r => r.Height).ThenBy(r => r.Width).ToList();
                    }
                }


                double rad = 0;
                double thk = 0;
                double closestWidth = -1;
                double closestHeight = -1;
                double penX = 0;
                double penY = 0;
                double penLen = penetrationLength;
                if (Properties.Settings.Default.AddPenCreateFrom == "Library")
                {
                    if (closestHeight == -1)
                    {
                        #region Closest Height
                        csLogger.log("Placing closest penetration");
                        // Among rows that are at least as large in both sizes, takes the one
                        // closest in width and then in height. For 148 x 98, the rows 150x100,
                        // 150x120 and 160x100 qualify, and 150x100 wins.
                        var selectedPen = relRoxtecs.Where(r => r.Width >= pWidth & r.Height >= pHeight).OrderBy(r => Math.Abs(pWidth - r.Width)).ThenBy(r => Math.Abs(pHeight - r.Height)).FirstOrDefault();

                        if (selectedPen != null)
                        {
                            // An exact size match is placed without a question. Any other match
                            // needs the user's Yes, and No returns without placing anything.
                            if (!(selectedPen.Width == pWidth && selectedPen.Height == pHeight))
                            {
                                var dr = csLogger.ask($"Failed to find a penetration with Width:{pWidth} | Height:{pHeight} in the library.\n\n Do you want to add the penetration with Width:{selectedPen.Width} | Height:{selectedPen.Height} ?");
                                if (dr == DialogResult.Yes)
                                {
                                    closestHeight = selectedPen.Height;
                                    closestWidth = selectedPen.Width;
                                    rad = selectedPen.Radius;
                                    thk = Properties.Settings.Default.AddPenThk;
                                }
                                else
                                    return;
                            }
                            else
                            {
                                closestHeight = selectedPen.Height;
                                closestWidth = selectedPen.Width;
                                rad = selectedPen.Radius;
                                thk = Properties.Settings.Default.AddPenThk;
                            }
                        }
                        #endregion

                    }

                    // Still -1 here means no library row was large enough.
                    if (closestHeight == -1)
                    {
                        string penType = isRound == true ? "ROUND" : "OVAL";
                        if (Properties.Settings.Default.penType == "CornerRadius")
                            penType = "CORNER_RADIUS";
                        csLogger.msgBox(string.Format("There is no available penetration for selected area " +
                                                      "with Type:{0}, Length:{1}, Material:{2} ! Use npLibraryManager command to add penetration to library.",
                                                        penType, penetrationLength, Properties.Settings.Default.penMat));
                        return;
                    }
                }
                else
                {
                    closestHeight = pHeight;
                    closestWidth = pWidth;
                    // Parameters mode uses a corner radius of half the smaller size, so the ends
                    // become full semicircles.
                    rad = new double[] { pWidth, pHeight }.Min() / 2;
                    thk = Properties.Settings.Default.AddPenThk;
                }

                // The corner-radius type takes priority over the round/oval test. Round shapes use
                // only closestHeight as the diameter.
                if (Properties.Settings.Default.penType == "CornerRadius")
                {
                    GenPenCornerRadius(closestHeight, closestWidth, penLen, thk, Properties.Settings.Default.penMat, rad, penetrationPlane);
                }
                else
                {
                    if (isRound)
                        GenPenCirc(closestHeight, penLen, thk, Properties.Settings.Default.penMat, penetrationPlane);
                    else
                        GenPen(closestHeight, closestWidth, penLen, thk, Properties.Settings.Default.penMat, rad, penetrationPlane);
                }
                // The generators add the block instance as their last object, which is why the
                // most recent object is the one tagged here.
                var pen = doc.Objects.MostRecentObject();
                pen.Attributes.SetUserString("NPPipeGuids", pipeGuids);
                pen.Attributes.SetUserString("NPStrucGuid", structureGuid);
                pen.CommitChanges();
            }
        }

        /// <summary>
        /// Builds a rounded-rectangle sleeve of the given outer size, wall thickness and length,
        /// centred on the origin in WorldXY. It is stored as a block named after its sizes and
        /// inserted at penetrationPlane.
        /// </summary>
        internal static void GenPenCornerRadius(double penHeight, double penWidth, double length, double thickness, string material, double radius, Plane penetrationPlane, bool fromChangePenThk = false)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;

            //create refrence curves
            var pt1 = new Point3d(0, -penHeight / 2, 0);
            // The points trace the left half of the profile: from the bottom middle, around the
            // lower-left arc, up the left side, around the upper-left arc, and on to the top
            // middle. pt22 and pt42 are the 45-degree midpoints of the arcs, offset from each arc
            // centre by the radius.
            var pt2 = new Point3d(-penWidth / 2 + radius, -penHeight / 2, 0);
            var pt22 = new Point3d(-penWidth / 2 + radius, -penHeight / 2 + radius, 0) + new Point3d(-radius / Math.Sqrt(2), -radius / Math.Sqrt(2), 0);
            var pt3 = new Point3d(-penWidth / 2, -penHeight / 2 + radius, 0);
            var pt4 = new Point3d(-penWidth / 2, penHeight / 2 - radius, 0);
            var pt42 = new Point3d(-penWidth / 2 + radius, penHeight / 2 - radius, 0) + new Point3d(-radius / Math.Sqrt(2), radius / Math.Sqrt(2), 0);
            var pt5 = new Point3d(-penWidth / 2 + radius, penHeight / 2, 0);
            var pt6 = new Point3d(0, penHeight / 2, 0);


            var recs = new List<Curve>() {  new Line(pt1, pt2).ToNurbsCurve(),
                                      new Arc(pt2,pt22,pt3).ToNurbsCurve(),
                                      new Line(pt3, pt4).ToNurbsCurve(),
                                      new Arc(pt4,pt42,pt5).ToNurbsCurve(),
                                      new Line(pt5, pt6).ToNurbsCurve()};
            var crv = Curve.JoinCurves(recs, 0.1)[0];
            var curveCopy = crv.DuplicateCurve();
            // Mirroring across the YZ plane flips x, giving the right half; joining both halves
            // closes the profile.
            curveCopy.Transform(Transform.Mirror(Plane.WorldYZ));
            var fullCrv = Curve.JoinCurves(new Curve[] { crv, curveCopy }, 0.1)[0];
            var cutOut = fullCrv.Offset(Plane.WorldXY, thickness, 0.1, CurveOffsetCornerStyle.None)[0];

            var crvPls = new List<Curve>();
            crvPls.Add(fullCrv);
            crvPls.Add(cutOut);
            // The planar region between the profile and its offset forms the wall. It is then
            // thickened by half the length to each side, so the solid is centred on the plane.
            var planarBrep = Brep.CreatePlanarBreps(crvPls, 0.1)[0];
            var brep = Brep.CreateFromOffsetFace(planarBrep.Faces[0], length / 2, 0.1, true, true);
            //create block

            var penName = "PCR" + Convert.ToInt32(penWidth).ToString() + "x" + Convert.ToInt32(penHeight).ToString() + "x" + Convert.ToInt32(length).ToString() + "R" + radius.ToString() + material + "-T" + thickness.ToString();
            var iDefPen = doc.InstanceDefinitions.Find(penName);
            var breps = new List<GeometryBase>();
            breps.Add(brep);

            var penLayerIdx = getPenLayer(penName);


            // A definition that already has this name is reused, and the solid just built is not
            // stored.
            if (iDefPen == null)
                doc.InstanceDefinitions.Add(penName, string.Empty, Point3d.Origin, breps, new ObjectAttributes[] { new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = penLayerIdx } });


            var newDef = doc.InstanceDefinitions.Find(penName);
            // Maps the WorldXY-built block onto the penetration plane, so the block's Z axis
            // follows the plane normal.
            var xform = Transform.PlaneToPlane(Plane.WorldXY, penetrationPlane);
            var nguid = doc.Objects.AddInstanceObject(newDef.Index, xform);
            var objRef = new ObjRef(nguid);
            var obj = objRef.Object();

            obj.Attributes.LayerIndex = penLayerIdx;
            // The plane axes and the material are stored as text on the instance, so they can be
            // read back from the object later.
            obj.Attributes.SetUserString("NPPlaneXAx", penetrationPlane.XAxis.ToString());
            obj.Attributes.SetUserString("NPPlaneYAx", penetrationPlane.YAxis.ToString());
            obj.Attributes.SetUserString("NPMaterial", material);

            obj.CommitChanges();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Same construction as GenPenCornerRadius, but the radius is first capped at half the
        /// smaller size and the block name starts with "P" and has no radius part.
        /// </summary>
        internal static void GenPen(double penHeight, double penWidth, double length, double thickness, string material, double radius, Plane penetrationPlane, bool fromChangePenThk = false)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            var minHalf = new double[] { penHeight / 2, penWidth / 2 }.Min();
            // For example, a height of 98 and a radius of 60 cap the radius at 49, so the short
            // sides become semicircles.
            if (radius > minHalf)
                radius = minHalf;

            //create refrence curves
            var pt1 = new Point3d(0, -penHeight / 2, 0);
            var pt2 = new Point3d(-penWidth / 2 + radius, -penHeight / 2, 0);
            var pt22 = new Point3d(-penWidth / 2 + radius, -penHeight / 2 + radius, 0) + new Point3d(-radius / Math.Sqrt(2), -radius / Math.Sqrt(2), 0);
            var pt3 = new Point3d(-penWidth / 2, -penHeight / 2 + radius, 0);
            var pt4 = new Point3d(-penWidth / 2, penHeight / 2 - radius, 0);
            var pt42 = new Point3d(-penWidth / 2 + radius, penHeight / 2 - radius, 0) + new Point3d(-radius / Math.Sqrt(2), radius / Math.Sqrt(2), 0);
            var pt5 = new Point3d(-penWidth / 2 + radius, penHeight / 2, 0);
            var pt6 = new Point3d(0, penHeight / 2, 0);


            var recs = new List<Curve>() {  new Line(pt1, pt2).ToNurbsCurve(),
                                      new Arc(pt2,pt22,pt3).ToNurbsCurve(),
                                      new Line(pt3, pt4).ToNurbsCurve(),
                                      new Arc(pt4,pt42,pt5).ToNurbsCurve(),
                                      new Line(pt5, pt6).ToNurbsCurve()};
            var crv = Curve.JoinCurves(recs, 0.1)[0];
            var curveCopy = crv.DuplicateCurve();
            curveCopy.Transform(Transform.Mirror(Plane.WorldYZ));
            var fullCrv = Curve.JoinCurves(new Curve[] { crv, curveCopy }, 0.1)[0];
            var cutOut = fullCrv.Offset(Plane.WorldXY, thickness, 0.1, CurveOffsetCornerStyle.None)[0];

            var crvPls = new List<Curve>();
            crvPls.Add(fullCrv);
            crvPls.Add(cutOut);
            var planarBrep = Brep.CreatePlanarBreps(crvPls, 0.1)[0];
            var brep = Brep.CreateFromOffsetFace(planarBrep.Faces[0], length / 2, 0.1, true, true);
            //create block

            var penName = "P" + Convert.ToInt32(penWidth).ToString() + "x" + Convert.ToInt32(penHeight).ToString() + "x" + Convert.ToInt32(length).ToString() + material + "-T" + thickness.ToString();
            var iDefPen = doc.InstanceDefinitions.Find(penName);
            var breps = new List<GeometryBase>();
            breps.Add(brep);


            var penLayerIdx = getPenLayer(penName);

            if (iDefPen == null)
                doc.InstanceDefinitions.Add(penName, string.Empty, Point3d.Origin, breps, new ObjectAttributes[] { new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = penLayerIdx } });


            var newDef = doc.InstanceDefinitions.Find(penName);
            var xform = Transform.PlaneToPlane(Plane.WorldXY, penetrationPlane);
            var nguid = doc.Objects.AddInstanceObject(newDef.Index, xform);
            var objRef = new ObjRef(nguid);
            var obj = objRef.Object();

            obj.Attributes.LayerIndex = penLayerIdx;
            obj.Attributes.SetUserString("NPPlaneXAx", penetrationPlane.XAxis.ToString());
            obj.Attributes.SetUserString("NPPlaneYAx", penetrationPlane.YAxis.ToString());
            obj.Attributes.SetUserString("NPMaterial", material);

            obj.CommitChanges();
            doc.Views.Redraw();
        }

        /// <summary>
        /// Ensures the layer path "PIPING MODEL::Penetrations::&lt;name&gt;" exists, creating any
        /// missing levels under the deepest one found. The index is looked up by path again at the
        /// end.
        /// </summary>
        internal static int getPenLayer(string idefName)
        {
            var doc = RhinoDoc.ActiveDoc;
            // -2 is passed as the value returned when the path does not exist, and every check
            // below compares against it.
            int penLayer = doc.Layers.FindByFullPath(@"PIPING MODEL::Penetrations::" + idefName, -2);
            int penLayerParent = doc.Layers.FindByFullPath(@"PIPING MODEL::Penetrations", -2);
            int pipLayer = doc.Layers.FindByFullPath("PIPING MODEL", -2);
            int penIdxToUse = -2;

            if (penLayer != -2)
                penIdxToUse = penLayer;
            else if (penLayerParent != -2)
                penIdxToUse = csMethods.addChildLayer(idefName, penLayerParent, System.Drawing.Color.Black);
            else if (pipLayer != -2)
            {
                var tmp = csMethods.addChildLayer("Penetrations", pipLayer, System.Drawing.Color.Black);
                penIdxToUse = csMethods.addChildLayer(idefName, tmp, System.Drawing.Color.Black);
            }
            else
            {
                var tmp = csMethods.addChildLayer("PIPING MODEL", -2, System.Drawing.Color.Black);
                tmp = csMethods.addChildLayer("Penetrations", tmp, System.Drawing.Color.Black);
                penIdxToUse = csMethods.addChildLayer(idefName, tmp, System.Drawing.Color.Black);
            }

            // The return comes from this final lookup and not from penIdxToUse, so it is -2 if no
            // layer exists at this full path after the steps above.
            return doc.Layers.FindByFullPath(@"PIPING MODEL::Penetrations::" + idefName, -2);


        }

        /// <summary>
        /// Builds a round sleeve whose diameter is penHeight, with the given wall thickness and
        /// length, and inserts it as a block in the same way as GenPen.
        /// </summary>
        internal static void GenPenCirc(double penHeight, double length, double thickness, string material, Plane penetrationPlane, bool fromChangePenThk = false)
        {
            var doc = Rhino.RhinoDoc.ActiveDoc;
            // The circle is centred on the origin in WorldXY, so PlaneToPlane later centres it on
            // the penetration plane.
            var orignalCrv = new Circle(penHeight / 2).ToNurbsCurve();
            var cutOut = orignalCrv.Offset(Plane.WorldXY, -thickness, 0.1, CurveOffsetCornerStyle.None)[0];

            var crvPls = new List<Curve>();
            crvPls.Add(orignalCrv);
            crvPls.Add(cutOut);
            var planarBrep = Brep.CreatePlanarBreps(crvPls, 0.1)[0];
            var brep = Brep.CreateFromOffsetFace(planarBrep.Faces[0], length / 2, 0.1, true, true);
            //create block

            var penName = "PD" + Convert.ToInt32(penHeight).ToString() + "x" + Convert.ToInt32(length).ToString() + material + "-T" + thickness.ToString();
            var iDefPen = doc.InstanceDefinitions.Find(penName);
            var breps = new List<GeometryBase>();
            breps.Add(brep);

            var penLayerIdx = getPenLayer(penName);


            // As in the other generators, a definition with this name is reused, so blocks with
            // equal sizes and material share one geometry.
            if (iDefPen == null)
                doc.InstanceDefinitions.Add(penName, string.Empty, Point3d.Origin, breps, new ObjectAttributes[] { new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromParent, LayerIndex = penLayerIdx } });


            var newDef = doc.InstanceDefinitions.Find(penName);
            var xform = Transform.PlaneToPlane(Plane.WorldXY, penetrationPlane);
            var nguid = doc.Objects.AddInstanceObject(newDef.Index, xform);
            var objRef = new ObjRef(nguid);
            var obj = objRef.Object();

            // Sets the instance's own layer to the per-size layer, matching the layer given to the
            // definition's geometry.
            obj.Attributes.LayerIndex = penLayerIdx;
            obj.Attributes.SetUserString("NPPlaneXAx", penetrationPlane.XAxis.ToString());
            obj.Attributes.SetUserString("NPPlaneYAx", penetrationPlane.YAxis.ToString());
            obj.Attributes.SetUserString("NPMaterial", material);

            obj.CommitChanges();
            doc.Views.Redraw();
        }

    }
}
