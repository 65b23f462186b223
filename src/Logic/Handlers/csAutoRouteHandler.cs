/*
 * Turns the document's safe-area solids into a stored grid of points near their skin. CreateGrid
 * unions the solids and samples a 100 mm lattice inside the first union result. It keeps points
 * that lie within the shell distance of a face or of a tube around an edge, drops points inside
 * existing pipes, and passes the rest to csPointCloudHandler.Store. GetPipeBreps rebuilds the pipe
 * solids from tagged objects, rounding each polyline with RemoveDuplicatePoints and
 * PolylineToRoundedCurve before sweeping it.
 */
using Microsoft.SqlServer.Server;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using GarvaVan.Logic.Conduits;
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csAutoRouteHandler
    {
        // Main Function for the Grid-Generation
        internal static void CreateGrid(List<Rhino.Geometry.Brep> breps)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // A non-blank stored value under the point-cloud key means a grid already exists, so
            // no new grid is computed.
            if (!String.IsNullOrWhiteSpace(doc.Strings.GetValue(csPointCloudHandler.StorageKey))) 
            {
                csPointCloudHandler.Load(doc, out var pointCloud);
                return;
            }

            // === User Parameters ===
           
            Brep[] mergedBrep = Brep.CreateBooleanUnion(breps.Where(r => r.IsSolid), 0.1);

            // CreateBooleanUnion returns null when the union fails, and the fallback takes the
            // input list as given, including non-solid breps.
            if (mergedBrep == null)
            {
                csLogger.log("Merge failed, continuing with first safe area.");
                mergedBrep = breps.ToArray();
            }
            // Only the first union result is used, so disjoint safe areas that union into several
            // breps lose all but one. Without safe areas no grid is stored.
            Brep brep = mergedBrep.FirstOrDefault();
            if (brep == null) return;
            double gridRaster = 100.0; // Gridsize in mm / Can be adjusted by Design
            double shellThickness = AutoRouteSettings.Default.safeAreaPipeDistance; // Thickness of the surface shell in mm
            bool parallel = true;
            bool addFullCloud = true; // also return the complete grid
            var tol = doc.ModelAbsoluteTolerance;

            var bb = brep.GetBoundingBox(true);

            // === Grid generation ===
            double spacing = gridRaster;

            // Start values are snapped up to the next multiple of the spacing, so lattice points
            // sit on fixed world coordinates whatever the box; for example, Min.X = 35 gives 100
            // and Min.X = -250 gives -200.
            double startX = Math.Ceiling(bb.Min.X / spacing) * spacing;
            double startY = Math.Ceiling(bb.Min.Y / spacing) * spacing;
            double startZ = Math.Ceiling(bb.Min.Z / spacing) * spacing;

            // Counts the lattice points from the snapped start to the box maximum, both ends
            // included; for example, startX = 100 and Max.X = 420 give floor(3.2) + 1 = 4 points:
            // 100, 200, 300 and 400.
            int nx = (int)Math.Floor((bb.Max.X - startX) / spacing) + 1;
            int ny = (int)Math.Floor((bb.Max.Y - startY) / spacing) + 1;
            int nz = (int)Math.Floor((bb.Max.Z - startZ) / spacing) + 1;

            if (nx <= 0 || ny <= 0 || nz <= 0)
            {
                csLogger.log("Grid bounds are empty.");
            }

            // === Edge info ===
            double edgeRadius = 0.25 * gridRaster; // Offset-Distanz für zylindrische Kantenkonstruktion
            // Half-width used to inflate each edge box: the edge-tube radius (25 mm for a 100 mm
            // raster) plus the shell distance plus the model tolerance, so any point that can pass
            // the shell test near an edge is still inside that edge's box.
            double toleranceZ = edgeRadius+shellThickness+tol;


            // Edge data is computed once here and then read, never written, by the parallel
            // slices, so the distance lambda can share it without locking.
            var edgeInfos = new List<EdgeInfo>(brep.Edges.Count);
            foreach (var e in brep.Edges)
            {
                var c = e.EdgeCurve;
                if (c is null) continue;

                var dom = c.Domain;
                var bbInf = e.GetBoundingBox(true);
                bbInf.Inflate(toleranceZ); // Toleranzraum um die Kante herum

                edgeInfos.Add(new EdgeInfo
                {
                    Edge = e,
                    Curve = c,
                    Domain = dom,
                    BBoxInf = bbInf
                });
            }

            var pcAll = new Rhino.Geometry.PointCloud();
            var pcSkin = new Rhino.Geometry.PointCloud();
            

            // === Function for distance calculation from faces ===
            Func<Point3d, double> FaceDistance = (Point3d p) =>
            {
                // Returns double.MaxValue when no face yields a closest point, which then never
                // passes the shell test.
                double minD = double.MaxValue;
                foreach (var face in brep.Faces)
                {
                    if (face.ClosestPoint(p, out double u, out double v))
                    {
                        var cp = face.PointAt(u, v);
                        double d = p.DistanceTo(cp);
                        if (d < minD) minD = d;
                    }
                }
                return minD;
            };

            // === Function for distance calculation to the edges === 
            Func<Point3d, double> EdgeCylSurfaceDistance = (Point3d p) =>
            {
                double best = double.MaxValue;

                foreach (var ei in edgeInfos)
                {
                    // The cheap box test drops far edges before the costlier closest-point search
                    // on the curve.
                    if (!ei.BBoxInf.Contains(p)) continue;

                    if (!ei.Curve.ClosestPoint(p, out double t)) continue;
                    if (t < ei.Domain.Min || t > ei.Domain.Max) continue;

                    var cp = ei.Curve.PointAt(t);
                    double d = p.DistanceTo(cp);
                    // Measures how far the point is from a tube of radius edgeRadius around the
                    // edge, not from the edge itself; a point exactly 25 mm from an edge scores 0
                    // and counts as skin.
                    double dev = Math.Abs(d - edgeRadius);

                    if (dev < best) best = dev;
                }
                return best;
            };

            // === Sammeln: alle Punkte in shellThickness UND gefilterte 'Hautpunkte' ===
            Action<int> perSlice = zi =>
            {
                double z = startZ + zi * spacing;

                for (int yi = 0; yi < ny; yi++)
                {
                    double y = startY + yi * spacing;

                    for (int xi = 0; xi < nx; xi++)
                    {
                        double x = startX + xi * spacing;
                        var p = new Point3d(x, y, z);


                        // Only lattice points inside the solid are considered at all; points on
                        // the boundary within tolerance are accepted because strict inclusion is
                        // off.
                        if (!brep.IsPointInside(p, tol, false)) continue;

                        // Treffer für "alles"
                        if (addFullCloud)
                        {
                            // The point clouds are shared by all z-slices running on parallel
                            // threads, so each Add is locked; as a result, the point order in the
                            // clouds differs from run to run.
                            lock (pcAll) { pcAll.Add(p); }
                        }

                        double dFaces = FaceDistance(p);               // Abstand zu planen Flächen
                        double dSurface = EdgeCylSurfaceDistance(p);   // Abstand zum Zylinder
                        double d = Math.Min(dFaces, dSurface);

                        // A point is skin if either distance, to a face or to an edge tube, is
                        // within the shell thickness plus tolerance.
                        if (d <= shellThickness + tol)
                        {
                            lock (pcSkin) { pcSkin.Add(p); }
                        }
                    }
                }
            };

            // Each z index is one independent slice; when the computed counts are zero or
            // negative, neither loop runs and the clouds stay empty.
            if (parallel)
                Parallel.For(0, nz, perSlice);
            else
                for (int zi = 0; zi < nz; zi++) perSlice(zi);

            // Pipe removal has to happen before storing, so the stored grid holds only points
            // outside existing pipes.
            pcSkin = RemovePipeIntersectionsFromPC(pcSkin, doc);
            csPointCloudHandler.Store(doc, pcSkin);

        }


        /// <summary>
        /// Builds a new cloud holding only the locations of points outside every pipe solid; each
        /// point is tested against the pipes in turn and the search stops at the first hit, and any
        /// other point data is not carried over.
        /// </summary>
        private static Rhino.Geometry.PointCloud RemovePipeIntersectionsFromPC(Rhino.Geometry.PointCloud pc, RhinoDoc doc)
        {
            var pipes = GetPipeBreps(doc);

            var result = new Rhino.Geometry.PointCloud();
            foreach (PointCloudItem item in pc)
            {

                bool isInPipe = false;
                foreach (var pipe in pipes)
                {
                    // Strict inclusion with tolerance 0.1 means points lying on a pipe surface are
                    // kept.
                    if (pipe.IsPointInside(item.Location, 0.1, true))
                    {
                        isInPipe = true;
                        break;
                    }
                }
                if (!isInPipe) result.Add(item.Location);
            }

            return result;
        }

        private static List<Brep> GetPipeBreps(RhinoDoc doc)
        {
            // Finds objects whose NPType is exactly PIPE (case-sensitive) and that carry an outer
            // diameter, then keeps each distinct curve-guid and diameter pair, so several objects
            // tagged for the same curve yield one pipe.
            var pipeInfo = doc.Objects.FindByUserString("NPType", "PIPE", true)
                .Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPOuterDiameter")))
                .Select(r => (
                    guid: r.Attributes.GetUserString("NPCurveGuid"),
                    outerDiameter: r.Attributes.GetUserString("NPOuterDiameter")
                ))
                .Distinct()
                .ToList();

            var result = new List<Brep>();

            foreach (var pipe in pipeInfo)
            {
                // The Guid constructor throws on a malformed NPCurveGuid string, and geometry that
                // is not a curve becomes null here.
                var curve = new ObjRef(new Guid(pipe.guid)).Geometry() as Curve;
                // The stored outer diameter is halved, and that half is used below as the fillet
                // radius and as the pipe radius.
                var outerDiameter = pipe.outerDiameter.ToNum() / 2;
                // Curves that are not PolylineCurve reach this call as null and come back null, so
                // they are skipped.
                curve = PolylineToRoundedCurve(curve as PolylineCurve, outerDiameter);
                if (curve == null) continue;
                // Sweeps a constant-radius pipe with flat caps over the whole curve domain, using
                // the document tolerances.
                var pipeBrep = Brep.CreatePipe(
                    curve,
                    new[] { curve.Domain.T0, curve.Domain.T1 },
                    new[] { outerDiameter, outerDiameter },
                    true,
                    PipeCapMode.Flat,
                    true,
                    doc.ModelAbsoluteTolerance,
                    doc.ModelAngleToleranceDegrees);
                if (pipeBrep == null) continue;
                if (pipeBrep.Length == 0) continue;
               result.AddRange(pipeBrep);
            }
            return result;
        }
        /// <summary>
        /// Samples a grid over the box, starting at bbox.Min without snapping, and keeps points
        /// inside the mesh whose closest mesh point is within the band. If an attempt finds
        /// nothing, the band is multiplied by bandGrow, up to maxBandAttempts + 1 tries; for
        /// example, 50 with a factor of 2 and 2 attempts tries 50, 100 and 200. After that, the
        /// spacing shrinks and the band starts over, until the spacing reaches 10 × tol. The method
        /// returns the first non-empty result, or an empty list.
        /// </summary>
        private static List<Point3d> GenerateShellPointsAdaptive(
        Mesh m,
        BoundingBox bbox,
        double spacingInit,
        double bandInit,
        double tol,
        int maxBandAttempts,
        double bandGrow,
        int maxSpacingAttempts,
        double spacingShrink,
        int pointCapPerAttempt = 1_000_000)
        {
            List<Point3d> outPts = new List<Point3d>(1024 * 64);

            double spacing = spacingInit;

            for (int outerTry = 0; outerTry <= maxSpacingAttempts; outerTry++)
            {
                double band = bandInit;

                for (int bandTry = 0; bandTry <= maxBandAttempts; bandTry++)
                {
                    // The list is reused across attempts, so each attempt starts empty.
                    outPts.Clear();
                    object locker = new object();

                    // Parallelisiere über Z-Scheiben (große Unabhängigkeit)
                    double z0 = bbox.Min.Z;
                    double z1 = bbox.Max.Z;
                    int zCount = (int)Math.Floor((z1 - z0) / spacing) + 1;

                    Parallel.For(0, zCount, zi =>
                    {
                        double z = z0 + zi * spacing;
                        var localPts = new List<Point3d>(1024 * 8);

                        // The 1e-9 slack keeps the last grid line at bbox.Max from being lost to
                        // floating-point drift in the repeated additions.
                        for (double x = bbox.Min.X; x <= bbox.Max.X + 1e-9; x += spacing)
                            for (double y = bbox.Min.Y; y <= bbox.Max.Y + 1e-9; y += spacing)
                            {
                                var p = new Point3d(x, y, z);
                                if (!m.IsPointInside(p, tol, true))
                                    continue;

                                var c = m.ClosestPoint(p);

                                double d = p.DistanceTo(c);
                                if (d <= band+tol) localPts.Add(p);
                            }
                        if (localPts.Count > 0)
                        {
                            lock (locker)
                            {
                                // Space left under the per-attempt cap; once it reaches zero,
                                // later slices add nothing, and which slices fill the cap depends
                                // on thread timing.
                                int cap = Math.Max(0, pointCapPerAttempt - outPts.Count);
                                if (localPts.Count > cap) localPts.RemoveRange(cap, localPts.Count - cap);
                                outPts.AddRange(localPts);
                            }
                        }
                    });

                    if (outPts.Count > 0) return outPts;
                    band *= bandGrow;
                }

                spacing *= spacingShrink;
                if (spacing <= tol * 10.0)
                {
                    break;
                }
            }
            return outPts;
        }



        internal static List<Brep> GetSafeAreaBreps()
        {
            // Objects whose geometry is not a Brep become null entries in the returned list.
            return GetSafeAreaObjects().Select(r => r.Geometry as Brep).ToList();
        }
        internal static List<RhinoObject> GetSafeAreaObjects()
        {
            var doc = RhinoDoc.ActiveDoc;
            // Safe areas are objects whose NPIsSafeAreaObj user string equals "true", compared
            // case-insensitively.
            return doc.Objects.FindByUserString("NPIsSafeAreaObj", "true", false).ToList();
        }

        /// <summary>
        /// Rounds every interior corner of a polyline with a fillet arc of the given radius and
        /// joins the pieces. If the vertices cannot be read as a polyline, the de-duplicated curve
        /// is returned; null, invalid or single-point input returns null.
        /// </summary>
        public static Curve PolylineToRoundedCurve(PolylineCurve plc, double radius)
        {
            if (plc == null || !plc.IsValid || plc.PointCount < 2) return null;

            // Near-coincident vertices are removed first, because a zero-length segment cannot be
            // filleted.
            plc = RemoveDuplicatePoints(plc, 0.1);

            // With only two vertices the loop below is skipped and the result is a single straight
            // line.
            if (!plc.TryGetPolyline(out Polyline pl)) return plc;

            List<Curve> curves = new List<Curve>();
            double tol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            for (int i = 1; i < pl.Count - 1; i++)
            {
                var p1 = pl[i - 1];
                var pMid = pl[i];
                var p2 = pl[i + 1];

                var seg1 = new Line(p1, pMid).ToNurbsCurve();
                var seg2 = new Line(pMid, p2).ToNurbsCurve();

                // Fillets the two segments that meet at pMid, using their midpoints as pick
                // points, and trims the segments to the arc.
                Curve[] fillet = Curve.CreateFilletCurves(seg1, seg1.PointAtNormalizedLength(.5), seg2, seg2.PointAtNormalizedLength(.5), radius, false, true, true, tol, Rhino.RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);

                var arc = fillet?.FirstOrDefault(r => r.IsArc(.1));

                if (fillet != null && fillet.Length > 0 && arc != null)
                {
                    // Each corner adds the straight run from the previous point to the arc start,
                    // then the arc. For A(0,0), B(100,0), C(100,100) and radius 10, that is the
                    // line A to (90,0) and the arc from (90,0) to (100,10).
                    Line geradenSekA = new Line(p1, arc!.PointAtStart);
                    curves.Add(geradenSekA.ToNurbsCurve());
                    curves.Add(arc);
                    // Replacing the corner vertex with the arc end makes the next segment start
                    // where the arc ends; in the example, the last line then runs from (100,10) to
                    // C.
                    pl[i] = arc.PointAtEnd;
                }
                else
                {
                    // When no arc comes back, the corner stays sharp and only the incoming segment
                    // is added.
                    var line = new Line(p1, pMid);
                    curves.Add(line.ToNurbsCurve());
                }
                }
                var lastLine = new Line(pl[pl.Count - 2], pl[pl.Count - 1]);
                curves.Add(lastLine.ToNurbsCurve());

            // Only the first joined piece is returned, and null is returned if joining yields
            // nothing.
            Curve[] joinedCurves = Curve.JoinCurves(curves, tol);
            if (joinedCurves != null && joinedCurves.Length > 0)
            {
                return joinedCurves[0];
            }
            return null;
        }


        /// <summary>
        /// Each point is compared with the last kept point, not with its direct neighbour, so a run
        /// of points all within tolerance of one kept point collapses into it.
        /// </summary>
        public static PolylineCurve RemoveDuplicatePoints(PolylineCurve plc, double tolerance = 0.1)
        {
            if (plc == null || !plc.IsValid || plc.PointCount < 2) return plc;

            if (!plc.TryGetPolyline(out Polyline pl)) return plc;

            var result = new List<Point3d>();
            result.Add(pl[0]);
            for (int i = 1; i < pl.Count; i++)
            {
                if (pl[i].DistanceTo(result[result.Count - 1]) > tolerance)
                {
                    result.Add(pl[i]);
                }
            }

            // Curve schließen falls notwendig
            if (plc.IsClosed && result.Count > 1)
            {
                // For a closed curve, a final point within tolerance of the first is dropped and
                // the exact first point is appended. For example, (0,0), (0.05,0), (10,0),
                // (10,10), (0,0) becomes (0,0), (10,0), (10,10), (0,0).
                if (result[0].DistanceTo(result[result.Count - 1]) <= tolerance)
                    result.RemoveAt(result.Count - 1);
                result.Add(result[0]);
            }


            return new PolylineCurve(result);
        }
        /// <summary>
        /// Per-edge data for the edge-distance test: the curve, its domain, and the edge box
        /// inflated by toleranceZ for quick rejection.
        /// </summary>
        private class EdgeInfo
        {
            public BrepEdge Edge;
            public Curve Curve;
            public Interval Domain;
            public BoundingBox BBoxInf;
        }

    }
}
