/*
 * Copies spool pipe curves, components, penetrations and attached 3D parts into the document at an
 * offset given by a destination point, and tags the copied points with location text built from
 * the untranslated model coordinates. GetIsoSpoolModelGuids runs the whole copy and delegates the
 * attached parts to AddIso3DObjects and the penetrations to AddPenIso3DObjects. It returns two
 * Guid lists: labelled model objects, and plain 3D copies. getLocationString turns a point into a
 * frame, Y and Z label using the stored Settings values. createSpoolLayout builds one drawing page
 * for a spool and then shifts the destination point by -40000 in Y, so successive calls place
 * spools apart.
 */
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Requires at least one spool and a first spool with at least one main pipe guid, because
        /// spools[0].MainPipeGuids[0] is read unguarded later. The destination point is used as a
        /// translation vector throughout, so each copy moves by its X, Y and Z.
        /// </summary>
        internal static (List<Guid>, List<Guid>) GetIsoSpoolModelGuids(
            RhinoDoc doc,
            List<csSpool> spools,
            List<ObjRef> penRefs,
            Point3d destiationPt)
        {
            List<Guid> modelGuids = new List<Guid>();

            for (int sC = 0; sC < spools.Count; sC++)
            {
                // Works on duplicates so the spool's own curves stay where they are; only the
                // copies are translated and added.
                List<Curve> curves = spools[sC].Curves.Select(r => r.DuplicateCurve()).ToList();

                foreach (Curve curv in curves)
                {
                    curv.Translate(new Vector3d(destiationPt));
                    Curve[] segments;
                    segments = curv.DuplicateSegments();
                    // DuplicateSegments can return null here, so the whole curve then counts as a
                    // single segment, and the loops below still find a first and last segment.
                    if (segments == null)
                        segments = new Curve[] { curv };

                    int eachCount = Convert.ToInt32(Math.Floor((double)segments.Count() / 2));

                    // One leader point per curve, at the middle of its first segment, carries the
                    // spool code and the leader flag instead of a coordinate label.
                    Guid test = doc.Objects.AddPoint(segments[0].PointAtNormalizedLength(0.5));
                    var objtest = new ObjRef(test).Object();
                    objtest.Attributes.SetUserString("NPLocationInfo", spools[sC].Code);
                    objtest.Attributes.SetUserString("NPIsSpoolLeaderPt", "true");
                    objtest.CommitChanges();
                    modelGuids.Add(test);

                    // The X, Y and Z user strings record the applied offset in invariant culture,
                    // so the move can be read back as numbers whatever the machine locale.
                    Guid mCurv = doc.Objects.AddCurve(curv, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 });
                    var mobj = new ObjRef(mCurv).Object();
                    mobj.Attributes.SetUserString("NPXMovement", destiationPt.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    mobj.Attributes.SetUserString("NPYMovement", destiationPt.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    mobj.Attributes.SetUserString("NPZMovement", destiationPt.Z.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    mobj.CommitChanges();
                    modelGuids.Add(mCurv);

                    // Labels each segment's start and the curve's final end. For two spools of two
                    // segments each: spool 0 gives start0, start1, end with the split flag; spool
                    // 1 gives start1 and a plain end. Spool 1's first start is skipped because it
                    // is taken to match the split point already placed.
                    for (int i = 0; i < segments.Count(); i++)
                    {
                        // Only the end of the very last spool's curves gets a plain label. The end
                        // of every earlier spool is flagged as a split leader point.
                        if (i == segments.Count() - 1 && sC == spools.Count - 1)
                        {
                            Guid gd4 = doc.Objects.AddPoint(segments[i].PointAtEnd);
                            var iObjRef4 = new ObjRef(gd4).Object();
                            iObjRef4.Attributes.SetUserString("NPLocationInfo", getLocationString(segments[i].PointAtEnd, -new Vector3d(destiationPt)));
                            iObjRef4.CommitChanges();
                            modelGuids.Add(gd4);
                        }
                        else if (i == segments.Count() - 1)
                        {
                            Guid gd4 = doc.Objects.AddPoint(segments[i].PointAtEnd);
                            var iObjRef4 = new ObjRef(gd4).Object();
                            iObjRef4.Attributes.SetUserString("NPLocationInfo", getLocationString(segments[i].PointAtEnd, -new Vector3d(destiationPt)));
                            iObjRef4.Attributes.SetUserString("NPIsSpoolSplitLeaderPt", "true");
                            iObjRef4.CommitChanges();
                            modelGuids.Add(gd4);
                        }

                        // Skips the first start point of every spool after the first; that point's
                        // label comes from the previous spool's split end.
                        if (i == 0 && sC != 0) { }
                        else
                        {
                            Guid gd3 = doc.Objects.AddPoint(segments[i].PointAtStart);
                            var iObjRef3 = new ObjRef(gd3).Object();
                            iObjRef3.Attributes.SetUserString("NPLocationInfo", getLocationString(segments[i].PointAtStart, -new Vector3d(destiationPt)));
                            iObjRef3.CommitChanges();
                            modelGuids.Add(gd3);
                        }
                    }
                }

                // Each non-elbow component gets one label point projected onto the nearest main
                // pipe curve. Valves get a second point at the same place holding the block
                // definition name.
                foreach (RhinoObject part in spools[sC].Components)
                {
                    // Rebuilt for every component, resolving each main pipe guid to its curve in
                    // the document.
                    var mainCurves = spools[sC].MainPipeGuids.Select(r => new ObjRef(r).Curve()).ToList();
                    // Any component whose NPType contains "' Elbow" is skipped here; elbow points
                    // come from PlaceElbowEndPoints further down.
                    if (part.Attributes.GetUserString("NPType") != null)
                        if (part.Attributes.GetUserString("NPType").Contains("' Elbow"))
                            continue;
                    Point3d bbox = part.Geometry.GetBoundingBox(true).Center;
                    // For valves the block insertion point replaces the bounding box centre as the
                    // point to project, and the cast assumes valves are InstanceObjects.
                    if (!string.IsNullOrWhiteSpace(part.Attributes.GetUserString("NPValveType")))
                        bbox = (part as InstanceObject).InsertionPoint;
                    List<(double, Point3d)> distancePts = new List<(double, Point3d)>();
                    foreach (Curve curve in mainCurves)
                    {
                        double t;
                        curve.ClosestPoint(bbox, out t);
                        Point3d cpt = curve.PointAt(t);
                        distancePts.Add((cpt.DistanceTo(bbox), cpt));
                    }
                    // Picks the closest point over all main pipes; with no main pipes First
                    // throws.
                    Point3d pt = distancePts.OrderBy(r => r.Item1).First().Item2;
                    // The projection ran on untranslated pipes, so the result is moved to the
                    // destination before adding. The label below undoes the move, so the text
                    // shows the original position.
                    pt.Transform(Transform.Translation(new Vector3d(destiationPt)));

                    Guid gd2 = doc.Objects.AddPoint(pt);
                    var iObjRef2 = new ObjRef(gd2).Object();
                    iObjRef2.Attributes.SetUserString("NPLocationInfo", getLocationString(pt, -new Vector3d(destiationPt)));
                    iObjRef2.CommitChanges();
                    modelGuids.Add(gd2);
                    if (!string.IsNullOrWhiteSpace(part.Attributes.GetUserString("NPValveType")))
                    {
                        Guid pptGuid = doc.Objects.AddPoint(pt);
                        var pptObj = new ObjRef(pptGuid).Object();
                        pptObj.Attributes.SetUserString("NPLocationInfo", (part as InstanceObject).InstanceDefinition.Name);
                        pptObj.CommitChanges();
                        modelGuids.Add(pptGuid);
                    }
                }
            }
            List<Guid> iso3dguids = new List<Guid>();

            // Distinct keeps a main pipe shared by several spools from being copied more than
            // once.
            foreach (Guid mainPipe in spools.SelectMany(r => r.MainPipeGuids).Distinct().ToList())
            {
                iso3dguids.AddRange(AddIso3DObjects(mainPipe, doc, destiationPt));
            }

            // Uses translated segments, while the elbow pass below feeds untranslated segments and
            // moves the resulting objects afterwards. Both end up at the same offset.
            List<Curve> plannerCurves = new List<Curve>();
            foreach (Curve c in spools.SelectMany(r => r.Curves).ToArray())
            {
                Curve newCurve = c.DuplicateCurve();
                newCurve.Translate(new Vector3d(destiationPt));
                Curve[] segments;
                segments = newCurve.DuplicateSegments();
                if (segments == null)
                    segments = new Curve[] { newCurve };
                plannerCurves.AddRange(segments);
            }

            // The first main pipe of the first spool stands in for the whole set. The final true
            // argument is passed through to Place2DSymbols as given.
            List<Guid> gdsToUse = Place2DSymbols(plannerCurves.ToArray(), spools.SelectMany(r => r.Components).ToList(), penRefs.Select(r => r.Object()).ToList(), spools[0].MainPipeGuids[0], destiationPt, doc, true);
            modelGuids.AddRange(gdsToUse);

            foreach (Curve c in spools.SelectMany(r => r.Curves).ToList())
            {
                Curve[] segments;
                segments = c.DuplicateSegments();
                if (segments == null)
                    segments = new Curve[] { c };
                // PlaceElbowEndPoints works on the untranslated geometry, so each returned object
                // is moved by the destination vector in the document.
                List<Guid> elbows = PlaceElbowEndPoints(segments, doc);
                foreach (Guid guid in elbows)
                    doc.Objects.Transform(guid, Transform.Translation(new Vector3d(destiationPt)), true);
                modelGuids.AddRange(elbows);
            }

            List<Guid> iso3dguidsSpoolLayout = new List<Guid>();
            List<Guid> iso3dguidss = new List<Guid>();
            bool penCopied = false;
            // AddPenIso3DObjects copies every penetration on each call. Only the first main pipe's
            // copies are kept; the copies from later pipes are deleted at once, which leaves one
            // set of penetration geometry. The projected label points from every pipe are kept.
            foreach (Guid mainPipe in spools.SelectMany(r => r.MainPipeGuids).Distinct().ToList())
            {
                var resp = AddPenIso3DObjects(mainPipe, penRefs, doc, destiationPt);
                if (penCopied)
                    doc.Objects.Delete(resp.Item1, true);
                else
                    iso3dguidsSpoolLayout.AddRange(resp.Item1);
                penCopied = true;
                iso3dguidss.AddRange(resp.Item2);
            }
            // Kept penetration copies go to the plain 3D list, while their label points join the
            // model list.
            iso3dguids.AddRange(iso3dguidsSpoolLayout);
            modelGuids.AddRange(iso3dguidss);

            return (modelGuids, iso3dguids);
        }

        /// <summary>
        /// For each penetration, adds a labelled point at the closest spot on the main pipe to the
        /// penetration's bounding box centre, and adds a copy of its geometry. Returns (geometry
        /// copies, label points), both already at the destination offset.
        /// </summary>
        internal static (List<Guid>, List<Guid>) AddPenIso3DObjects(Guid mainPipeGuid, List<ObjRef> penRefs, RhinoDoc doc, Point3d destiationPt)
        {
            var mainPipe = new ObjRef(mainPipeGuid).Curve();

            List<Guid> objsToCopy = new List<Guid>();
            List<Guid> modelGuids = new List<Guid>();
            foreach (var objRef in penRefs)
            {
                var pen = objRef.Object();
                double t;
                mainPipe.ClosestPoint(pen.Geometry.GetBoundingBox(true).Center, out t);
                var cpt = mainPipe.PointAt(t);
                cpt.Transform(Transform.Translation(new Vector3d(destiationPt)));
                Guid gd5 = doc.Objects.AddPoint(cpt);
                var iObjRef5 = new ObjRef(gd5).Object();
                iObjRef5.Attributes.SetUserString("NPLocationInfo", getLocationString(cpt, -new Vector3d(destiationPt)));
                iObjRef5.CommitChanges();
                modelGuids.Add(gd5);


                if (pen is InstanceObject)
                {
                    // Only the block's non-block sub-objects are copied, so nested blocks are not
                    // carried into the copy.
                    List<RhinoObject> subobjects = (pen as InstanceObject).GetSubObjects().Where(r => (r as InstanceObject) == null).ToList();

                    foreach (RhinoObject subobject in subobjects)
                        objsToCopy.Add(doc.Objects.Add(subobject.Geometry, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 }));
                }
                else
                    objsToCopy.Add(doc.Objects.Add(pen.Geometry, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5 }));
            }

            // Copies are added at their original place and then moved in one step. The true
            // argument deletes the original of each copy, so only the moved geometry stays.
            foreach (var objToCopy in objsToCopy)
                doc.Objects.Transform(objToCopy, Transform.Translation(new Vector3d(destiationPt)), true);
            return (objsToCopy, modelGuids);
        }

        /// <summary>
        /// Collects every non-curve object tagged with this pipe under NPCurveGuid, plus objects
        /// tagged onPipe with it. They are copied as blue geometry with plot weight 0.5 and moved
        /// to the destination.
        /// </summary>
        internal static List<Guid> AddIso3DObjects(Guid mainPipeGuid, RhinoDoc doc, Point3d destiationPt)
        {
            // Curves are filtered out so the pipe's own curve geometry is not copied with its
            // attachments. The onPipe lookup is not filtered this way.
            var strObjs = doc.Objects.FindByUserString("NPCurveGuid", mainPipeGuid.ToString(), true).Where(r => r.Geometry as Curve == null).ToArray();
            strObjs = strObjs.Union(doc.Objects.FindByUserString("onPipe", mainPipeGuid.ToString(), true)).ToArray();
            List<Guid> guidsToUse = new List<Guid>();

            foreach (RhinoObject strObj in strObjs)
            {
                if (strObj is InstanceObject)
                {
                    List<RhinoObject> subobjects = (strObj as InstanceObject).GetSubObjects().Where(r => (r as InstanceObject) == null).ToList();

                    foreach (RhinoObject subobject in subobjects)
                        guidsToUse.Add(doc.Objects.Add(subobject.Geometry, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5, ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Blue }));
                }
                else
                    guidsToUse.Add(doc.Objects.Add(strObj.Geometry, new ObjectAttributes() { PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject, PlotWeight = 0.5, ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Blue }));
            }

            foreach (var objToCopy in guidsToUse)
                doc.Objects.Transform(objToCopy, Transform.Translation(new Vector3d(destiationPt)), true);
            return guidsToUse;
        }

        /// <summary>
        /// Builds a three-line label: an X part, then "Y:CL" with the rounded Y, then the Z part.
        /// Callers pass the negated destination vector, so the text describes where the point sits
        /// in the model before the offset.
        /// </summary>
        internal static string getLocationString(Point3d pt, Vector3d vector3d)
        {
            int hek = 0;
            // Passing Vector3d.Unset labels the point as it is, with no translation.
            if (vector3d != Vector3d.Unset)
                pt.Transform(Transform.Translation(vector3d));
            string lk = "";
            string pp;
            // Stored frame positions take priority, and the rounded X is passed to
            // csFramePositionHandler for the frame text.
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.framePositions))
            {
                var frameStart = Convert.ToInt32(pt.X);
                lk = "FR" + csFramePositionHandler.GetPositionString(frameStart);
            }
            else if (Properties.Settings.Default.showDimFrameSpace != 0)
            {
                // With spacing 600 and X -250: floor(-0.4167) gives frame -1, and -250 % 600 gives
                // -250. The check below adds 600 to make it 350, giving "FR-1+350", because -600 +
                // 350 = -250.
                int frameno = Convert.ToInt32(Math.Floor(pt.X / Properties.Settings.Default.showDimFrameSpace));
                hek = Convert.ToInt32(pt.X) % Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);
                // C# remainder keeps the dividend's sign, so negative X would give a negative
                // offset without this correction.
                if (hek < 0)
                    hek += Convert.ToInt32(Properties.Settings.Default.showDimFrameSpace);
                lk = "FR" + frameno.ToString() + "+" + hek.ToString();
            }
            else
            {
                lk = "X:" + Convert.ToInt32(pt.X).ToString();
            }
            // A nonzero Z reference makes Z relative to it, so Z 1500 with reference 1000 gives
            // "Z:500@BL1000".
            if (Properties.Settings.Default.showDimZReference != 0)
            {
                pp = "Z:" + (Convert.ToInt32(pt.Z) - Properties.Settings.Default.showDimZReference).ToString() + "@BL" + Properties.Settings.Default.showDimZReference.ToString();
            }
            else
            {
                pp = "Z:" + Convert.ToInt32(pt.Z).ToString();
            }
            // Convert.ToInt32 rounds to nearest with ties to even, so 2.5 prints as 2 and 3.5 as
            // 4.
            string text = lk + "\n" + "Y:CL" + Convert.ToInt32(pt.Y).ToString() + "\n" + pp;
            return text;
        }

        /// <summary>
        /// Adds a page named after the spool layout setting and the next page number, puts a shaded
        /// isometric detail on it, and draws the spool diagram at destiationPt. It fills the page
        /// with BOM, cut length table and legend. Before returning it moves destiationPt by -40000
        /// in Y through the ref, so the next spool is drawn clear of this one.
        /// </summary>
        internal static RhinoPageView createSpoolLayout(csSpool spool, RhinoDoc doc, ref Point3d destiationPt)
        {
            // Annotations scale in model space and not in layout space, so the detail scale set
            // below decides how diagram annotations appear on the page.
            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;

            ViewportInfo activeViewport = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);
            doc.PageUnitSystem = UnitSystem.Millimeters;
            RhinoPageView[] pageViews = doc.Views.GetPageViews();
            // Page numbers follow the count of existing pages, so a page is named
            // <layout>_<count+1> even if earlier pages were deleted or renamed.
            int pageNumber = ((pageViews == null) ? 1 : (pageViews.Length + 1));
            var pageSize = getPageSize(Settings.Default.spoolLayout);
            int width = pageSize.Item1;
            int height = pageSize.Item2;
            RhinoPageView rhinoPageView = doc.Views.AddPageView(string.Format("{0}_{1}", Settings.Default.spoolLayout, pageNumber), width, height);
            if (rhinoPageView != null)
            {
                var cornerPts = getCornerPts(Settings.Default.spoolLayout);
                Point2d corner1 = cornerPts.Item1;
                Point2d corner2 = cornerPts.Item2;
                // The detail corners and page size both come from the layout setting, so the sizes
                // used by the legend and tables match the same template.
                DetailViewObject detailViewObject = rhinoPageView.AddDetailView("ModelView", corner1, corner2, DefinedViewportProjection.Perspective);
                detailViewObject.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
                detailViewObject.CommitViewportChanges();
                detailViewObject.CommitChanges();
                List<RhinoObject> axisLines = null;
                List<RhinoObject> spool3DObjs = null;
                if (detailViewObject != null)
                {
                    rhinoPageView.SetPageAsActive();
                    rhinoPageView.SetActiveDetail(detailViewObject.Id);
                    doc.Objects.UnselectAll();
                    // CreateSpoolDiagram gets the spool by ref and returns the diagram lines, axis
                    // lines, 3D objects and the cut lengths keyed by int.
                    var layoutItems = CreateSpoolDiagram(ref spool, doc, destiationPt);
                    List<RhinoObject> spoolLines = layoutItems.Item1;
                    axisLines = layoutItems.Item2;
                    spool3DObjs = layoutItems.Item3;
                    Dictionary<int, double> cutLengths = layoutItems.Item4;
                    // The direction (1, 1, -1) gives an isometric view looking down from the +X +Y
                    // side.
                    detailViewObject.Viewport.SetCameraDirection(new Vector3d(1.0, 1.0, -1.0), updateTargetLocation: true);
                    detailViewObject.CommitViewportChanges();
                    detailViewObject.CommitChanges();
                    // The fit box is built from the diagram only; axis lines and 3D objects are
                    // added later as separate details.
                    BoundingBox box = BoundingBox.Empty;
                    foreach (RhinoObject spoolObj in spoolLines.Where(r => r.Geometry is Curve))
                    {
                        box.Union(spoolObj.Geometry.GetBoundingBox(accurate: true));
                    }
                    // Non-curve items add only their box corners, and any exception from one item
                    // is swallowed so one bad object does not stop the fit.
                    foreach (RhinoObject spoolObj in spoolLines.Where(r => r.Geometry as Curve == null))
                    {
                        try
                        {
                            BoundingBox bndBox = spoolObj.Geometry.GetBoundingBox(accurate: true);
                            box.Union(bndBox.Min);
                            box.Union(bndBox.Max);
                        }
                        catch (Exception)
                        {
                        }

                    }
                    double extent = Math.Max(box.Max.Y - box.Min.Y, box.Max.X - box.Min.X);
                    // The scale grows with the larger of the X and Y extents of the diagram. Z is
                    // ignored, and getDivideFactor relates the value to the detail's corner
                    // points.
                    int drawScale = Convert.ToInt32(extent * (6.0 / getDivideFactor(corner1, corner2)));
                    detailViewObject.DetailGeometry.SetScale(drawScale, doc.ModelUnitSystem, 1.0, doc.PageUnitSystem);
                    detailViewObject.CommitViewportChanges();
                    detailViewObject.CommitChanges();
                    box.Inflate(10.0);
                    detailViewObject.Viewport.ZoomBoundingBox(box);
                    // The zoom changes the scale, so it is set again for the legend's scale to hold.
                    detailViewObject.DetailGeometry.SetScale(drawScale, doc.ModelUnitSystem, 1.0, doc.PageUnitSystem);
                    detailViewObject.CommitViewportChanges();
                    detailViewObject.CommitChanges();

                    // The BOM table returns the vertical offset at which it ends, and the cut
                    // length table is placed below it.
                    int yOffset = createBOMTable(doc, rhinoPageView, spool, Settings.Default.spoolLayout);
                    createCutLengthTable(doc, rhinoPageView, cutLengths, Settings.Default.spoolLayout, yOffset);
                    List<Guid> legendGuids = AddLegendToLayout(doc, rhinoPageView, Settings.Default.spoolLayout);
                    ScaleAndAddSeparatorLineToLayout(doc, rhinoPageView, Settings.Default.spoolLayout, legendGuids, false);
                    SetTextsOfLegend(legendGuids, "SPOOL NR_" + spool.Code, drawScale, Settings.Default.spoolLayout);
                    // Locking the projection after the final zoom and scale keeps the page view
                    // from being panned or zoomed away from the set scale.
                    detailViewObject.DetailGeometry.IsProjectionLocked = true;
                    detailViewObject.CommitViewportChanges();
                    detailViewObject.CommitChanges();
                }
                rhinoPageView.SetPageAsActive();
                rhinoPageView.Redraw();
                doc.Views.ActiveView = rhinoPageView;
                // Both extra details are added after the page is active and redrawn. axisLines and
                // spool3DObjs stay null if no detail view was made.
                AddAdditionalDetail(doc, rhinoPageView, axisLines, false, true);
                AddAdditionalDetail(doc, rhinoPageView, spool3DObjs, false, false);
            }
            // Moves the caller's point 40 m down in Y in model millimetres, so the next spool's
            // copies do not overlap this one.
            destiationPt = destiationPt + new Point3d(0, -40000, 0);
            return rhinoPageView;
        }
    }
}
