/*
 * Lays out an isometric spool drawing on a new Rhino page. createIsoSpoolLayout adds the page and
 * a shaded detail, then calls CreateIsoSpoolDiagram to build the spool geometry, bevel and
 * location annotations and axis objects at destiationPt. It then fits, scales and locks the detail
 * and adds a header table, a legend and extra details. CreateIsoSpoolDiagram adds bevel markers
 * for each segment of the main curves through GetBevelSegmentDetails and swaps location points for
 * leaders. It moves the result by destiationPt and turns bevel marker points into text through
 * AddBevelDetailTexts; destiationPt is passed by reference and shifted after each layout.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
        /// <summary>
        /// Create iso spool layout.
        /// </summary>
        /// <param name="crvRefs"></param>
        /// <param name="penRefs"></param>
        /// <param name="spools"></param>
        /// <param name="doc"></param>
        /// <param name="destiationPt"></param>
        /// <returns></returns>
        internal static Rhino.Display.RhinoPageView createIsoSpoolLayout(Rhino.DocObjects.ObjRef[] crvRefs, List<Rhino.DocObjects.ObjRef> penRefs, List<csSpool> spools, Rhino.RhinoDoc doc, ref Point3d destiationPt)
        {
            // Annotation scaling is on for model space and off for layout space, and page units
            // become millimetres, so the page size and the detail scale set below are read in mm.
            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;
            var main = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);
            doc.PageUnitSystem = UnitSystem.Millimeters;
            var views = doc.Views.GetPageViews();
            // The page number is one more than the count of existing page views, e.g. with 3 pages
            // the new one is named "<layout>_4"; when GetPageViews returns null it starts at 1.
            var idd = views == null ? 1 : views.Length + 1;
            var (width, height) = getPageSize(GarvaVan.Properties.Settings.Default.isoSpoolLayout);
            RhinoPageView view = doc.Views.AddPageView($"{GarvaVan.Properties.Settings.Default.isoSpoolLayout}_{idd}", width, height);
            /*Page view is created.*/
            Point2d corner1, corner2;
            DetailViewObject detail;
            List<RhinoObject> make2D, otherAdded, partslist;
            bool success, commit;
            BoundingBox box;
            double scale;
            int drawScale;
            bool fit;
            List<Guid> textGuids;



            if (view != null)
            {
                (corner1, corner2) = getCornerPts(GarvaVan.Properties.Settings.Default.isoSpoolLayout);
                // The detail is placed between the corners taken from the layout setting and
                // starts as a Top projection; it is turned to the isometric direction only after
                // the diagram exists.
                detail = view.AddDetailView("SpoolIsoView", corner1, corner2, DefinedViewportProjection.Top);
                detail.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
                detail.CommitViewportChanges();
                detail.CommitChanges();
                // otherAdded and partslist start as null, so these are the values
                // AddAdditionalDetail receives when the inner block is skipped.
                otherAdded = partslist = null;
                if (detail != null)
                {
                    view.SetPageAsActive();
                    view.SetActiveDetail(detail.Id);
                    doc.Objects.UnselectAll();
                    (make2D, otherAdded, partslist) = CreateIsoSpoolDiagram(spools, penRefs, doc, destiationPt);
                    // A camera direction of (1,1,-1) looks diagonally down toward +X and +Y,
                    // giving the isometric view.
                    detail.Viewport.SetCameraDirection(new Vector3d(1, 1, -1), true);
                    success = detail.CommitViewportChanges();
                    commit = detail.CommitChanges();

                    //Dim window so that all piping geometery is visible.
                    box = BoundingBox.Empty;
                    //Add line geometery to bounding box.
                    foreach (RhinoObject r in make2D.Where(r => r.Geometry is Curve))
                        box.Union(r.Geometry.GetBoundingBox(true));
                    //Add non-line geometery to bounding box.
                    foreach (RhinoObject r in make2D.Where(r => (r.Geometry as Curve) == null))
                    {
                        // Non-curve objects add only their box corners, and any object whose box
                        // throws is skipped, so the box can end up covering only the curves.
                        try
                        {
                            var bb = r.Geometry.GetBoundingBox(true);
                            box.Union(bb.Min);
                            box.Union(bb.Max);
                        }
                        catch { }
                    }
                    // scale is the larger of the box's Y and X extents, e.g. a box 1200 wide and
                    // 800 tall gives 1200.
                    scale = new[] { box.Max.Y - box.Min.Y, box.Max.X - box.Min.X }.Max();
                    // drawScale is scale × 6 / getDivideFactor(corner1, corner2), rounded to the
                    // nearest integer; with scale 1200 and a factor of 100 it is 72, so SetScale
                    // shows 72 model units per 1 mm on the page.
                    drawScale = System.Convert.ToInt32(scale * (6d / getDivideFactor(corner1, corner2)));
                    detail.DetailGeometry.SetScale(drawScale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                    detail.CommitViewportChanges();
                    detail.CommitChanges();
                    // Zooming after SetScale recentres the view on the piping, and the scale is set
                    // again afterwards because the zoom changes it; each step is committed separately.
                    fit = detail.Viewport.ZoomBoundingBox(box);
                    detail.DetailGeometry.SetScale(drawScale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                    success = detail.CommitViewportChanges();
                    commit = detail.CommitChanges();


                    //Create Spool Layout Header
                    createIsoSpoolTable(doc, view, spools.OrderBy(r => r.Code).ToList());

                    //Legend
                    textGuids = AddLegendToLayout(doc, view, GarvaVan.Properties.Settings.Default.isoSpoolLayout);

                    //Scale the legend
                    ScaleAndAddSeparatorLineToLayout(doc, view, GarvaVan.Properties.Settings.Default.isoSpoolLayout, textGuids, true);
                    // The title uses the first spool's Code up to its first underscore, e.g.
                    // "A12_3" gives "ISO SPOOL A12", so spools must hold at least one item.
                    SetTextsOfLegend(textGuids, $"ISO SPOOL {spools[0].Code.Split('_').First()}", drawScale, GarvaVan.Properties.Settings.Default.isoSpoolLayout);
                    // Locking the projection after the last scale keeps the fitted isometric view
                    // from being changed by navigating inside the detail.
                    detail.DetailGeometry.IsProjectionLocked = true;
                    success = detail.CommitViewportChanges();
                    commit = detail.CommitChanges();
                }
                // These steps run whether or not the detail was created.
                view.SetPageAsActive();
                view.Redraw();
                doc.Views.ActiveView = view;
                // The axis objects and the material objects each go to their own additional
                // detail, differing in the last flag.
                AddAdditionalDetail(doc, view, otherAdded, true, true);
                AddAdditionalDetail(doc, view, partslist, true, false);
                /*Additional details are created.*/
            }
            // The destination moves 40000 units down in Y after every call, even when no page was
            // added, so the next layout's geometry is built clear of this one.
            destiationPt = destiationPt + new Point3d(0, -40000, 0);
            return view;
        }

        /// <summary>
        /// Create iso spool header info.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pageview"></param>
        /// <param name="spools"></param>
        internal static void createIsoSpoolTable(Rhino.RhinoDoc doc, RhinoPageView pageview, List<csSpool> spools)
        {
            // The page is made active first because AddLegendTableRow is given no view to draw
            // into.
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;
            var plantAreaInfo = GarvaVan.Properties.Settings.Default.projectName;
            var (c1, c2) = getCornerPts(GarvaVan.Properties.Settings.Default.isoSpoolLayout);
            // Rows start at the first corner of the detail area, rounded to whole units; each
            // AddLegendTableRow call returns the y for the next row, so the rows stack one per
            // spool in list order.
            int yC = System.Convert.ToInt32(c1.Y), xC = System.Convert.ToInt32(c1.X);
            foreach (var spool in spools)
                yC = AddLegendTableRow($"Spool Number: {spool.Code}", xC, yC, false, false, true);
        }

        /// <summary>
        /// Create isometric diagram for spools, including bevel legend callouts. 
        /// </summary>
        /// <param name="spools"></param>
        /// <param name="penRefs"></param>
        /// <param name="doc"></param>
        /// <param name="destiationPt"></param>
        /// <returns></returns>
        internal static (List<RhinoObject> make2DObjs, List<RhinoObject> otherAdded, List<RhinoObject> materials) CreateIsoSpoolDiagram(List<csSpool> spools, List<ObjRef> penRefs, RhinoDoc doc, Point3d destiationPt)
        {
            //Get Model Guids
            var (mainAdded, materialsGuids) = GetIsoSpoolModelGuids(doc, spools, penRefs, destiationPt);
            // mainObjs is the same list object as mainAdded, so the additions below also change
            // it.
            List<Guid> mainObjs = mainAdded;
            //Add Bevel Details.
            List<Guid> bvlDetails = new List<Guid>();
            // Each main curve from the spools yields its bevel marker objects, which join the main
            // set.
            var mainCurve = GetMainCurve(spools, destiationPt);
            foreach (var crv in mainCurve)
                bvlDetails.AddRange(GetBevelSegmentDetails(crv, doc));
            mainObjs.AddRange(bvlDetails);
            //Unit Axis and header info.

            var (eAxisObjs, otherAdded) = GetDiagramAxisObjects(doc, destiationPt);
            var eAxisObjIds = eAxisObjs.Select(r => r.Id).ToList();
            eAxisObjIds.AddRange(otherAdded.Select(r => r.Id));
            //Locations.
            var locations = mainObjs.Select(r => new ObjRef(r).Object()).Where(r => r is PointObject).Where(r => r.Attributes.GetUserString("NPLocationInfo") != null).ToList();
            mainObjs = mainObjs.Except(locations.Select(r => r.Id)).ToList();
            var locGuids = PlaceLocationLeaders(locations, doc, mainObjs, false);
            mainObjs.AddRange(locGuids);

            // Main objects, including bevel markers and leaders, and axis objects are moved by the
            // vector from the origin to destiationPt; material objects are not moved here.
            foreach (var go in mainObjs)
                doc.Objects.Transform(go, Transform.Translation(new Vector3d(destiationPt)), true);
            foreach (var go in eAxisObjIds)
                doc.Objects.Transform(go, Transform.Translation(new Vector3d(destiationPt)), true);
            // The objects are looked up again by Guid after the move.
            List<RhinoObject> make2DobjectsList = mainObjs.Select(r => new ObjRef(r).Object()).ToList();
            // AddBevelDetailTexts takes the bevel text markers out of the list through the ref
            // argument and returns the Guids of the texts that replace them.
            var lst1 = AddBevelDetailTexts(ref make2DobjectsList, Plane.Unset, doc);
            make2DobjectsList.AddRange(lst1.Select(r => new ObjRef(r).Object()));
            List<RhinoObject> otherObjs = eAxisObjIds.Select(r => new ObjRef(r).Object()).ToList();
            // The first list is what createIsoSpoolLayout fits its bounding box to, the second
            // holds axis and header objects, the third holds materials.
            var report = (make2DobjectsList, otherObjs, materialsGuids.Select(r => new ObjRef(r).Object()).ToList());
            return report;
        }

        internal static List<Guid> AddBevelDetailTexts(ref List<RhinoObject> make2DObjs, Plane pln, RhinoDoc doc)
        {
            // Markers are objects carrying an NPBevelDetailText user string, whose value becomes
            // the text.
            var bvTxtObjs = make2DObjs.Where(r => r.Attributes.GetUserString("NPBevelDetailText") != null).ToList();
            // The ref list is replaced with a new list lacking the markers, so the caller no
            // longer sees them.
            make2DObjs = make2DObjs.Except(bvTxtObjs).ToList();
            List<Guid> textGuids = new List<Guid>();
            foreach (var bv in bvTxtObjs)
            {
                // Markers must be point objects; their location is the text anchor.
                Point3d pt = (bv as PointObject).PointGeometry.Location;
                Plane textPln = new Plane(pt, new Vector3d(1, 1, -1));
                // Only the exact value "TopCenter" gives top-centred text; any other value, or
                // none, gives BottomCenter.
                var just = bv.Attributes.GetUserString("NPBevelDetailTextJustification") == "TopCenter" ? TextJustification.TopCenter : (TextJustification.BottomCenter);
                // The text lies flat on a world-XY plane at the marker, 2 units high in Arial,
                // neither bold nor italic.
                var textGuid = doc.Objects.AddText(bv.Attributes.GetUserString("NPBevelDetailText") ,new Plane(pt, Vector3d.XAxis, Vector3d.YAxis), 2, "Arial", false, false, just);
                var textObj = new ObjRef(textGuid).Object();
                (textObj as TextObject).TextGeometry.DimensionScale = 25;
                textObj.CommitChanges();
                textGuids.Add(textGuid);
            }
            // Markers are deleted only after all texts exist, since each text reads its marker's
            // attributes.
            foreach (var bvState in bvTxtObjs)
                doc.Objects.Delete(bvState, true, true);
            return textGuids;
        }

        internal static List<Guid> GetBevelSegmentDetails(Curve mainCurve, RhinoDoc doc, bool fromSpoolLayout=false)
        {
            // Each segment of a polycurve is checked on its own; a curve that yields no segments
            // is used whole.
            var crvs = mainCurve.DuplicateSegments();
            if (crvs == null)
                crvs = new[] { mainCurve };
            // One square face ±999999 wide on world XY is built once and copied for every cutting
            // plane, so it covers any segment lying within that distance of its midpoint.
            var plane = Brep.CreatePlanarBreps(new Polyline(new[] {new Point3d(-999999, -999999, 0),
        new Point3d(999999, -999999, 0),
                                    new Point3d(999999, 999999, 0),
                                                new Point3d(-999999, 999999, 0),
                                                            new Point3d(-999999, -999999, 0) }).ToNurbsCurve(),
                                                                                               0.1)[0];
            List<Guid> returnObjs = new List<Guid>();
            for (int i = 0; i < crvs.Length; i++)
            {
                //X Axis
                int xBev = crvs[i].TangentAtEnd.IsParallelTo(Vector3d.XAxis);
                int yBev = crvs[i].TangentAtEnd.IsParallelTo(Vector3d.YAxis);
                int zBev = crvs[i].TangentAtEnd.IsParallelTo(Vector3d.ZAxis);
                // IsParallelTo gives 1 or -1 along an axis and 0 otherwise, so only segments whose
                // end tangent follows none of X, Y or Z get bevel objects.
                if (xBev == 0 && yBev == 0 && zBev == 0)
                {
                    var xBevPlane = plane.DuplicateBrep();
                    // Planes through the segment midpoint: this one is horizontal (normal Z), the
                    // next is the YZ plane (normal X), the third the XZ plane (normal Y);
                    // PlaneToPlane moves the square from world XY onto each.
                    var xBevelPlane = new Plane(crvs[i].PointAtNormalizedLength(0.5),
                                                Vector3d.XAxis,
                                                Vector3d.YAxis);
                    xBevPlane.Transform(Transform.PlaneToPlane(Plane.WorldXY, xBevelPlane));
                    //Y Axis
                    var yBevPlane = plane.DuplicateBrep();
                    var yBevelPlane = new Plane(crvs[i].PointAtNormalizedLength(0.5),
                                                Vector3d.YAxis,
                                                Vector3d.ZAxis);
                    yBevPlane.Transform(Transform.PlaneToPlane(Plane.WorldXY, yBevelPlane));
                    //Z Axis
                    var zBevPlane = plane.DuplicateBrep();
                    var zBevelPlane = new Plane(crvs[i].PointAtNormalizedLength(0.5),
                                                Vector3d.XAxis,
                                                Vector3d.ZAxis);
                    zBevPlane.Transform(Transform.PlaneToPlane(Plane.WorldXY, zBevelPlane));

                    //Vertical Plane cutting at vertical
                    var xzBevPlane = plane.DuplicateBrep();
                    Curve[] xzOverlapping = null;
                    Plane xzBevelPlane = Plane.Unset;

                    // This vertical plane passes through the segment's start, its end, and the end
                    // point dropped to the start's height; for a horizontal segment the last two
                    // coincide, but such a segment lies in the horizontal plane checked first.
                    xzBevelPlane = new Plane(crvs[i].PointAtStart,
                                             crvs[i].PointAtEnd,
                                             new Point3d(crvs[i].PointAtEnd.X, crvs[i].PointAtEnd.Y, crvs[i].PointAtStart.Z));

                    xzBevPlane.Transform(Transform.PlaneToPlane(Plane.WorldXY, xzBevelPlane));
                    Point3d[] oP1Pts;
                    // Intersections use a 0.1 tolerance; overlap curves mean the segment runs
                    // inside the plane, while points alone mean it only crosses it.
                    Intersection.CurveBrep(crvs[i], xzBevPlane, 0.1, out xzOverlapping, out oP1Pts);
                    Curve[] xOverlapping, yOverlapping, zOverlapping;
                    Point3d[] xP1Pts, yP1Pts, zP1Pts;
                    Intersection.CurveBrep(crvs[i], xBevPlane, 0.1, out xOverlapping, out xP1Pts);
                    Intersection.CurveBrep(crvs[i], yBevPlane, 0.1, out yOverlapping, out yP1Pts);
                    Intersection.CurveBrep(crvs[i], zBevPlane, 0.1, out zOverlapping, out zP1Pts);
                    // Null overlap arrays become empty so the counts below work when an
                    // intersection finds nothing.
                    if (xOverlapping == null)
                        xOverlapping = new Curve[0];
                    if (yOverlapping == null)
                        yOverlapping = new Curve[0];
                    if (zOverlapping == null)
                        zOverlapping = new Curve[0];
                    if (xzOverlapping == null)
                        xzOverlapping = new Curve[0];
                    // The first plane containing the segment wins, in the order horizontal, YZ,
                    // XZ, custom vertical; e.g. a segment rising with constant X uses yBevelPlane,
                    // and a segment in none gets nothing.
                    if (xOverlapping.Count() > 0)
                    {
                        AddBevelObjsForSegment(crvs[i], xBevelPlane, ref returnObjs, doc, fromSpoolLayout);
                    }
                    else if (yOverlapping.Count() > 0)
                    {
                        AddBevelObjsForSegment(crvs[i], yBevelPlane, ref returnObjs, doc, fromSpoolLayout);
                    }
                    else if (zOverlapping.Count() > 0)
                    {
                        AddBevelObjsForSegment(crvs[i], zBevelPlane, ref returnObjs, doc, fromSpoolLayout);
                    }
                    else if (xzOverlapping.Count() > 0)
                    {
                        AddBevelObjsForSegmentOnCustomPlane(crvs[i], xzBevelPlane, ref returnObjs, doc, fromSpoolLayout);
                    }

                }
            }
            // Holds the Guids added for all qualifying segments; empty when every segment follows
            // an axis.
            return returnObjs;
        }
    }
}
