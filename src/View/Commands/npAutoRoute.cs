/*
 * Routes an axis-aligned pipe through a point cloud between two user-chosen ends, then deletes the
 * used points and adds the route curve. RunCommand loads the combined cloud with its stored owner
 * map and takes each end either as a point or as an outward line from a circular edge. It then
 * runs a best-first search over per-axis grid neighbours, ranked by fewest turns and then by
 * shortest length. The path is cut to its bends, joined to the ends, cleared of short segments
 * inside the safe-area breps, and previewed as a pipe until accepted. The s_modeEdge flag persists
 * across picks and runs, and the stored cloud and map must stay index-aligned.
 */
using GarvaVan.Logic.Extensions;
using GarvaVan.Logic.Handlers;
using GarvaVan.Properties;
using Rhino;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace GarvaVan.View.Commands;

[CommandStyle(Style.NotFileAction)]
public class npAutoRoute : Command
{
    /// <summary>
    /// Length of the line drawn outward from the centre of a picked circular edge; its far end
    /// becomes the routing start or end. 4 * 30 gives 120 model units.
    /// </summary>
    private const double OffsetLen = 4 * 30;
    /// <summary>
    /// Multiplier on the model absolute tolerance for the line-grouping tolerance axEps; a
    /// tolerance of 0.01 gives 0.05 unless the step-based floor is larger.
    /// </summary>
    private const double AlignTolFactor = 5;
    /// <summary>
    /// Fraction of each axis step accepted as deviation when deciding whether two points on a line
    /// are one grid step apart; a step of 100 gives a window of 88 to 112.
    /// </summary>
    private const double StepSnapTolRatio = 0.12;
    
    /// <summary>
    /// Records the instance Rhino creates so that Instance can reach it.
    /// </summary>
    public npAutoRoute()
    {
        Instance = this;
    }

    public static npAutoRoute Instance { get; private set; }

    public override string EnglishName => nameof(npAutoRoute);

    /// <summary>
    /// Runs in stages whose order matters: safe area and grid, cloud and map, end picks, search,
    /// curve clean-up, preview and acceptance, point removal, and curve creation. Every exit,
    /// including cancel and failure, passes through the finally block.
    /// </summary>
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
        try
        {
            // Redraw stays off while the cloud is prepared and is turned back on just before the
            // picks, so the user sees the view while choosing ends.
            doc.Views.RedrawEnabled = false;
            
            // sb holds the safe-area breps. They are shown, passed to CreateGrid before the cloud
            // is loaded, reused when the safe-area display is toggled, and used later as the
            // containment test for shifted route vertices.
            var sb = csAutoRouteHandler.GetSafeAreaBreps();
            if (AutoRouteSettings.Default.showSafeArea == "Yes")
                csSafeAreaConduitHandler.Update(sb);
            csAutoRouteHandler.CreateGrid(sb);

            var globals = new List<GlobalPt>();
            // The stored map is used only when it has exactly one entry per cloud point. An
            // unreadable map, a count mismatch, or fewer than two points sends the run to the
            // rebuild branch.
            if (csPointCloudHandler.Load(doc, out var pc) == Result.Success
                && pc != null
                && pc.Count > 1
                && LoadHiddenPcMap(doc, out var map)
                && map.Count == pc.Count)
            {
                // globals[i] describes cloud point i, so indices returned by pc.ClosestPoint also
                // index globals and pts.
                for (int i = 0; i < pc.Count; i++)
                {
                    var (ownerId, localIndex) = map[i];
                    globals.Add(new GlobalPt { P = pc[i].Location, OwnerId = ownerId, LocalIndex = localIndex });
                }
            }
            else
            {
                // Rebuild branch: copies the locations from whatever cloud was loaded (or none)
                // and pairs each point with Guid.Empty and its own position as local index.
                var srcPc = pc ?? new PointCloud();
                pc = new PointCloud();
                map = new List<(Guid ownerId, int localIndex)>(4096);
                for (int i = 0; i < srcPc.Count; i++)
                {
                    pc.Add(srcPc[i].Location);
                    map.Add((Guid.Empty, i));
                }
                // With fewer than two points there is nothing to route between, so the command
                // fails before storing anything.
                if (pc.Count < 2)
                    return Result.Failure;

                // The cloud and its map are stored together so that their lengths match when they
                // are read back.
                csPointCloudHandler.Store(doc, pc);
                SaveHiddenPcMap(doc, map);
                for (int i = 0; i < pc.Count; i++)
                {
                    var (ownerId, localIndex) = map[i];
                    globals.Add(new GlobalPt { P = pc[i].Location, OwnerId = ownerId, LocalIndex = localIndex });
                }
            }
            csPointCloudHandler.HidePointSets();

            doc.Views.RedrawEnabled = true;
            // Each pick yields either a point or an outward line, never both. A false return
            // cancels the command.
            if (!PickPoint(doc, "START", sb, out var s_, out var startLine))
                return Result.Cancel;
            // The start line is drawn at once. After the end pick both lines are drawn, and the
            // null start is dropped when the start was a point.
            if (startLine.HasValue)
                csEdgeLineConduitHandler.Update(new List<Curve> { startLine.Value.ToNurbsCurve() });
            if (!PickPoint(doc, "END", sb, out var e_, out var endLine))
                return Result.Cancel;
            if (endLine.HasValue)
                csEdgeLineConduitHandler.Update(new List<Curve> { startLine?.ToNurbsCurve(), endLine.Value.ToNurbsCurve() }.Where(c => c != null).ToList());
            // Only lines from edge picks are kept as curves; they are joined onto the route ends
            // later.
            Curve newStartLineCrv = null;
            Curve newEndLineCrv = null;
            Point3d s, e;
            // A picked start point is used directly. An edge start uses the far end of its outward
            // line, so the search begins OffsetLen away from the edge centre. The end is chosen
            // the same way.
            if (s_ != null)
            {
                s = s_.Value;
                e = e_ ?? endLine.Value.To;
                newEndLineCrv = endLine?.ToNurbsCurve();
            }
            else if (startLine != null)
            {
                s = startLine.Value.To;
                e = e_ ?? endLine.Value.To;
                newStartLineCrv = startLine.Value.ToNurbsCurve();
                newEndLineCrv = endLine?.ToNurbsCurve();
            }
            else
                return Result.Cancel;
            // Both ends snap to the nearest cloud point, and these indices become the search's
            // source and target.
            int si = pc.ClosestPoint(s);
            int ei = pc.ClosestPoint(e);

            // pts is a plain copy of the globals' locations in the same order, used by every
            // geometric helper below.
            int n = globals.Count;
            var pts = new Point3d[n];
            for (int i = 0; i < n; i++)
                pts[i] = globals[i].P;
            
            // When both ends snap to one cloud point there is no path to search, so that point is
            // added and the command ends successfully.
            if (si == ei)
            {
                doc.Objects.AddPoint(pts[si]);
                doc.Views.Redraw();
                csLogger.log("Start and end snapped to the same point.");
                return Result.Success;
            }

            // Typical grid spacing along each axis, used to tell real neighbours apart from gaps.
            var steps = EstimateAxisSteps(pts);

            // Average of the positive axis steps, or 1 when every step is zero; for example, steps
            // 100, 100 and 0 give 100.
            double stepMed = new[] { steps.sx, steps.sy, steps.sz }
                .Where(v => v > 0).DefaultIfEmpty(1).Average();

            double mpt = doc.ModelAbsoluteTolerance;
            // axEps groups points into lines. A tolerance of 0.01 and an average step of 100 give
            // max(0.05, 0.01) = 0.05.
            double axEps = Math.Max(mpt * AlignTolFactor, stepMed * 1E-4);
            // Each axis gets its own snap window, never smaller than the model tolerance.
            double stepTolX = Math.Max(mpt, steps.sx * StepSnapTolRatio);
            double stepTolY = Math.Max(mpt, steps.sy * StepSnapTolRatio);
            double stepTolZ = Math.Max(mpt, steps.sz * StepSnapTolRatio);

            // Builds one set of lines per axis. X lines group points with the same rounded Y and Z
            // and are sorted by X, and likewise for Y and Z. posX and listX give each point's
            // place in its X line and the list that line owns.
            var linesX = BuildAxisLines(pts, 1, 2, 0, axEps, out var posX, out var listX);
            var linesY = BuildAxisLines(pts, 0, 2, 1, axEps, out var posY, out var listY);
            var linesZ = BuildAxisLines(pts, 0, 1, 2, axEps, out var posZ, out var listZ);

            // INF marks unreached states; any real cost compares lower.
            var INF = new Cost(int.MaxValue, double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
            // Search state is (point, axis of the last move). Axis tags 0 to 2 are X, Y and Z, and
            // tag 3 means no move yet. prev stores the state each best cost came from, and (-1,
            // -1) ends the chain.
            var dist = new Cost[n, 4];
            var prev = new (int idx, int lastAxis)[n, 4];
            for (var i = 0; i < n; i++)
                for (var j = 0; j < 4; j++)
                {
                    dist[i, j] = INF;
                    prev[i, j] = (-1, -1);
                }

            var pq = new Pq<(int, int)>();
            // The start is seeded in all four tags with zero actual cost and the heuristic as
            // priority. Tag 3 lets the first move along any axis avoid a turn.
            for (var axTag = 0; axTag < 4; axTag++)
            {
                var h = Heuristic(pts[si], pts[ei]);
                var first = new Cost(0, 0, h.Item1, h.Item2);
                dist[si, axTag] = first;
                pq.Push(first, (si, axTag));
            }

            // Best-first search in priority order. Entries are never updated in place: a better
            // cost pushes a new entry, and outdated ones are dropped when popped.
            while (pq.Count > 0)
            {
                var (curC, (u, lastA)) = pq.Pop();
                // Skips entries whose priority is worse than the best stored for that state,
                // comparing turns first and then, on equal turns, distance.
                if (curC.PriTurns > dist[u, lastA].PriTurns + 1e-12)
                    continue;
                if (Math.Abs(curC.PriTurns - dist[u, lastA].PriTurns) <= 1e-12
                    && curC.PriDist > dist[u, lastA].PriDist + 1e-9)
                    continue;
                // Stops when the target is first popped, in whichever axis tag.
                if (u == ei)
                    break;
                // Neighbours are only the previous and next points on this point's line along each
                // axis, and only when they are one grid step away, so every move is axis-aligned.
                foreach (var v in AxisNeighbors(u, 0, listX, posX, pts, steps.sx, stepTolX))
                    Relax(u, v, 0, lastA, curC, pts, ei, dist, prev, pq);
                foreach (var v in AxisNeighbors(u, 1, listY, posY, pts, steps.sy, stepTolY))
                    Relax(u, v, 1, lastA, curC, pts, ei, dist, prev, pq);
                foreach (var v in AxisNeighbors(u, 2, listZ, posZ, pts, steps.sz, stepTolZ))
                    Relax(u, v, 2, lastA, curC, pts, ei, dist, prev, pq);
            }

            // Chooses the cheapest of the target's four tag states. At the target the heuristic is
            // zero, so this compares actual turns and then length.
            int bestTag = -1;
            var best = INF;
            for (int a = 0; a < 4; a++)
                if (dist[ei, a].CompareTo(best) < 0)
                {
                    best = dist[ei, a];
                    bestTag = a;
                }

            // No reached tag means the cloud offers no step-connected path between the ends.
            if (bestTag == -1 || double.IsInfinity(best.PriDist))
                return Result.Nothing;

            // Walks prev back from the target to the seed, whose prev is (-1, -1), collecting
            // cloud indices.
            var pathIndices = new List<int>();
            var state = (idx: ei, axis: bestTag);
            while (state.idx != -1)
            {
                pathIndices.Add(state.idx);
                state = prev[state.idx, state.axis];
            }

            pathIndices.Reverse();
            // Keeps only bend points, so a straight run of many grid points becomes one segment.
            var simplified = SimplifyByAxisRuns(pts, pathIndices, mpt);
            var pline = new Polyline(simplified);
            var plineCrv = pline.ToPolylineCurve();
            // Minimum segment length passed to the end connectors.
            double minorSeg = 1;
            // Adds axis-aligned legs from the route ends to the picked ends s and e.
            var connected = ConnectPolylineToPoints(plineCrv, s, e, newStartLineCrv, newEndLineCrv, minorSeg);
            // In edge mode the outward edge lines are joined on, so the route reaches back to each
            // edge centre. The longest joined piece is kept, and Simplify merges collinear spans.
            if (s_modeEdge)
            {
                connected = Curve.JoinCurves(new Curve[] { newStartLineCrv, connected, newEndLineCrv }, 0.1).OrderByDescending(r => r.GetLength()).First();
                connected = connected.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? connected;
            }
            // The curve is taken back as a polyline so that short segments can be shifted vertex
            // by vertex inside the safe area.
            connected.TryGetPolyline(out var sPoly);
            connected = FixAllShortSegs(doc, sPoly, sb);
            connected = connected.Simplify(CurveSimplifyOptions.All, 0.1, doc.ModelAngleToleranceRadians) ?? connected;
            // Rounds the straight route by passing 40 to PolylineToRoundedCurve.
            var newCrv = csAutoRouteHandler.PolylineToRoundedCurve(connected as PolylineCurve, 40);
            // Builds a pipe of radius 20 with flat caps on the rounded rail; only the first
            // returned brep is used, and only for the preview.
            var brep = Brep.CreatePipe(newCrv, 20, true, PipeCapMode.Flat, true, 0.1, doc.ModelAngleToleranceRadians)[0];
            csAutoRouteConduitHandler.Update(brep);
            // Esc gives Failure and returns before any point or object is changed; any other
            // answer accepts.
            Result acceptRes = GetAccept();
            csAutoRouteConduitHandler.Disable();
            if (acceptRes == Result.Failure)
                return acceptRes;
            
            // Every index along the path, not just the bends, is removed from the clouds.
            var usedPointIndexies = new HashSet<int>(pathIndices);

            // Groups used points by the cloud object they came from, as local indices into that
            // object.
            var indexesByPointCloud = new Dictionary<Guid, HashSet<int>>();
            foreach (var usedIdx in usedPointIndexies)
            {
                var g = globals[usedIdx];
                if (!indexesByPointCloud.TryGetValue(g.OwnerId, out var set))
                    indexesByPointCloud[g.OwnerId] = set = new HashSet<int>();
                set.Add(g.LocalIndex);
            }

            int modifiedCount = 0;
            int removedCount = 0;

            // One undo record covers the per-object edits and the update of the stored cloud and
            // map.
            uint undoRecord = doc.BeginUndoRecord("Delete path points from point clouds");

            // Each source cloud is rebuilt without its used points. An id that no longer finds a
            // non-empty point cloud is skipped.
            foreach (var kv in indexesByPointCloud)
            {
                var id = kv.Key;
                var rh = doc.Objects.FindId(id);
                if (!(rh?.Geometry is PointCloud oldPc) || oldPc.Count == 0)
                    continue;

                var toRemove = kv.Value; // local индексы для удаления
                if (toRemove.Count == 0) continue;

                // пересобираем PointCloud без отмеченных точек
                var newPc = new PointCloud();
                // Only point locations are copied into the new cloud.
                for (int i = 0; i < oldPc.Count; i++)
                {
                    if (toRemove.Contains(i)) continue;
                    newPc.Add(oldPc[i].Location);
                }

                // Если newPc пуст — удалить объект, иначе заменить
                bool replaced = false;
                // A cloud whose every point was used is deleted rather than replaced with an empty
                // one.
                if (newPc.Count > 0)
                    replaced = doc.Objects.Replace(rh.Id, newPc);
                else
                    replaced = doc.Objects.Delete(rh.Id, true);

                // Counts only the edits the document accepted.
                if (replaced)
                {
                    modifiedCount++;
                    removedCount += toRemove.Count;
                }
            }
            // Rebuilds the stored combined cloud and map with the same combined indices removed,
            // so they stay aligned. This runs only while the map length still equals the stored
            // cloud size.
            if (csPointCloudHandler.Load(doc, out var npTestPc) == Result.Success && npTestPc != null && npTestPc.Count > 0
                && map != null && map.Count == npTestPc.Count)
            {
                var newPc1 = new PointCloud();
                for (int i = 0; i < npTestPc.Count; i++)
                {
                    if (usedPointIndexies.Contains(i)) continue;       // пропускаем удаляемые точки
                    newPc1.Add(npTestPc[i].Location);
                }

                // и соответствующий map: удаляем записи для тех точек
                var newMap1 = new List<(Guid ownerId, int localIndex)>(newPc1.Count);
                for (int i = 0; i < npTestPc.Count; i++)
                {
                    if (usedPointIndexies.Contains(i)) continue;
                    // map[i] is kept for exactly the cloud points kept above, so entry order still
                    // matches point order.
                    newMap1.Add(map[i]);
                }

                csPointCloudHandler.Store(doc, newPc1);
                SaveHiddenPcMap(doc, newMap1);
            }
            doc.EndUndoRecord(undoRecord);
            doc.Views.Redraw();
            
            // The curve added is the straight-segment route, not the rounded preview rail.
            runMakePipe(connected, doc);
            return Result.Success;
        }
        finally
        {
            // Runs on every exit: the display helpers are switched off, point sets are cleaned,
            // redraw is restored, and the AutoRoute counter is raised, even for cancelled runs.
            csSafeAreaConduitHandler.Disable();
            csEdgeLineConduitHandler.Disable();
            csPointCloudHandler.CleanPointSets();
            doc.Views.RedrawEnabled = true;
            GarvaVan.DataAccessLayer.repoEventCounter.Increase("AutoRoute");
        }
    }

    /// <summary>
    /// Repeats the short-segment shift up to 10 times, with a minimum length of 100 and a plane
    /// tolerance of 0.1. It stops as soon as no segment shorter than 100 remains; segments that
    /// cannot be shifted inside the breps may still be present after the tenth pass.
    /// </summary>
    private Curve FixAllShortSegs(RhinoDoc doc, Polyline polyln, List<Brep> breps)
    {
        var newPl = polyln;
        for (int i = 0; i < 10; i++)
        {
            newPl = FilterShortSegmentsAndShiftByPerpPlane(doc, newPl, 100, 0.1, breps);

            var shortCrv = newPl.ToNurbsCurve().DuplicateSegments().FirstOrDefault(r => r.GetLength() < 100);
            if (shortCrv == null)
                break;
        }
        return newPl.ToNurbsCurve();
    }

    /// <summary>
    /// Коррекция полилинии: если сегмент короче minSegLen,
    /// считаем плоскость — содержащую P0 и перпендикулярную вектору (P1-P0)
    /// Все точки лежащие (в пределах planeTol) в этой плоскости смещаются,
    /// после этого лишняя вершина удаляется (чтобы дубликаты не остались).
    /// </summary>
    /// <param name="polyIn">Входная Rhino.Geometry.Polyline (будет скопирована)</param>
    /// <param name="minSegLen">Минимальная длина сегмента</param>
    /// <param name="planeTol">Допуск принадлежности точки плоскости</param>
    /// <returns>Новая корректная полилиния (копия входной)</returns>
    public static Rhino.Geometry.Polyline FilterShortSegmentsAndShiftByPerpPlane(
        RhinoDoc doc, Rhino.Geometry.Polyline polyIn, double minSegLen, double planeTol, List<Brep> sb)
    {
        // Works on a copy. Only inner segments are examined: i starts at 1 and i + 1 stays below
        // the last index, so the first and last segments, which meet the route ends, are never
        // shortened.
        var pl = new Rhino.Geometry.Polyline(polyIn);
        if (pl.Count < 3) return pl; // нечего исправлять

        int i = 1;
        while (i < pl.Count - 2) 
        {
            var p0 = pl[i];
            var p1 = pl[i + 1];
            double segLen = p0.DistanceTo(p1);
            if (segLen >= minSegLen)  // если < minSegLen, то работаем
            {
                i++;
                continue;
            }

            // A zero-length segment gives no plane direction, so its second vertex is dropped and
            // the same i is checked again.
            var tanV = p1 - p0;
            var n = tanV;
            if (!n.IsValid || n.Length <= RhinoMath.ZeroTolerance) {
                // нулевой сегмент -> удалить p1 и продолжить
                pl.RemoveAt(i + 1);
                if (i >= pl.Count - 1) break;
                continue;
            }

            // вычисляем плоскость, проходящую через p0 и имеющую n как нормаль
            var plane = new Rhino.Geometry.Plane(p0, n);
            // Vertices 0..i lying on the plane through p0 across the segment would move forward by
            // the segment vector onto p1's plane. For example, with p0 (0,0,0) and p1 (0,50,0),
            // every earlier vertex with Y within 0.1 of 0 moves to Y = 50.
            var idxsToShiftP0 = new List<int>();
            
            for (int k = 0; k <= i; ++k)
            {
                double d = plane.DistanceTo(pl[k]);
                if (Math.Abs(d) <= planeTol) idxsToShiftP0.Add(k);
            }
            // Shifting the p0 side is allowed only if every moved vertex still lies inside, or on,
            // some safe brep.
            bool canShiftP0 = idxsToShiftP0.Count > 0;
            if (canShiftP0)
            {
                foreach (var idx in idxsToShiftP0)
                {
                    var pt = pl[idx] +n;
                    if (!IsInsideAnySafeBrep(pt))
                    {
                        canShiftP0 = false;
                        break;
                    }
                }
            }
            
            // Mirror case: vertices from i + 1 onward that lie on the plane through p1 would move
            // back by the segment vector onto p0's plane.
            var plane2 = new Rhino.Geometry.Plane(p1, tanV);
            // Находим индексы точек на этой плоскости после P1
            var idxsToShiftP1 = new List<int>();
            for (int k = i + 1; k <= pl.Count - 1; ++k)
            {
                double d = plane2.DistanceTo(pl[k]);
                if (Math.Abs(d) <= planeTol) idxsToShiftP1.Add(k);
            }

            bool canShiftP1 = idxsToShiftP1.Count > 0;
            if (canShiftP1)
            {
                foreach (var idx in idxsToShiftP1)
                {
                    var pt = pl[idx] - tanV;
                    if (!IsInsideAnySafeBrep(pt))
                    {
                        canShiftP1 = false;
                        break;
                    }
                }
            }

            // In the first half of the polyline the later vertices are preferred to move. After
            // the shift p1 equals p0 and is removed, and the loop retries the same i.
            if (i < pl.Count / 2)
            {
                // Если подходит, то смещаем точки на плоскости P1 -> в P0, затем удаляем P1
                if (canShiftP1)
                {
                    for (int k = 0; k < idxsToShiftP1.Count; k++)
                    {
                        int idx = idxsToShiftP1[k];
                        // применим только сдвиги он-плоскости, оставим геометрию остальных точек
                        var v = pl[idx];
                        v = new Point3d(v);
                        v.Transform(Transform.Translation(-tanV));
                        pl[idx] = v;
                    }
                    // Удаляем P1
                    pl.RemoveAt(i + 1);
                    if (i >= pl.Count - 1) break; // может стать слишком коротким
                    continue;
                }
                else if (canShiftP0)
                {
                    foreach (var idx in idxsToShiftP0)
                    {
                        var v = pl[idx];
                        v = new Point3d(v);
                        v.Transform(Transform.Translation(tanV));
                        pl[idx] = v;
                    }
                    // Удаляем P0
                    pl.RemoveAt(i);
                    if (i >= pl.Count - 1) break; // может стать слишком коротким
                    continue;
                }
            }

            // In the second half the earlier vertices are preferred to move, making p0 equal p1
            // before p0 is removed. With Count 9, Count / 2 is 4: i = 3 prefers the p1 side, i = 5
            // the p0 side, and at i = 4 the else advances i. The else also advances i in the first
            // half when neither side could move.
            if (i > pl.Count / 2)
            {
                // Если подходит, то смещаем - P0 и точки на плоскости P0 до i включительно -> в P1, затем удаляем P0
                if (canShiftP0)
                {
                    foreach (var idx in idxsToShiftP0)
                    {
                        var v = pl[idx];
                        v = new Point3d(v);
                        v.Transform(Transform.Translation(tanV));   // сдвигаем на вектор (p1 - p0)
                        pl[idx] = v;
                    }
                    // Удаляем P0
                    pl.RemoveAt(i);
                    if (i >= pl.Count - 1) break; // может стать слишком коротким
                }
                else if (canShiftP1)
                {
                    for (int k = 0; k < idxsToShiftP1.Count; k++)
                    {
                        int idx = idxsToShiftP1[k];
                        // применим только сдвиги он-плоскости, оставим геометрию остальных точек
                        var v = pl[idx];
                        v = new Point3d(v);
                        v.Transform(Transform.Translation(-tanV));
                        pl[idx] = v;
                    }
                    // Удаляем P1
                    pl.RemoveAt(i + 1);
                    if (i >= pl.Count - 1) break; // может стать слишком коротким
                }
            }
            else
                i++;
        }
        // A final pass drops any vertex within planeTol of its predecessor left over from the
        // shifts.
        RemoveTinySteps(pl, planeTol);

        return pl;

        // IsPointInside with strictlyIn false counts points on a brep's surface as inside; null
        // breps are ignored.
        bool IsInsideAnySafeBrep(Point3d p)
        {
            foreach (var brep in sb)
            {
                if (brep != null && brep.IsPointInside(p, doc.ModelAbsoluteTolerance, false))
                    return true;
            }
            return false;
        }
    }


    /// <summary>
    /// Walks backwards so that removals don't shift the indices still to be visited; the first
    /// point is always kept.
    /// </summary>
    static void RemoveTinySteps(Polyline poly, double tol)
    {
        for (int i = poly.Count - 2; i >= 0; i--)
        {
            if (poly[i].DistanceTo(poly[i + 1]) <= tol) poly.RemoveAt(i + 1);
        }
    }



    /// <summary>
    /// Соединяет PolylineCurve к двум точкам (startPoint и endPoint)
    /// с добавлением промежуточных точек так, чтобы соблюдались правила:
    /// - если смена координаты по оси X между соседними точками полилинии, то добавляем одну точку (mPt.X, targetPt.Y, targetPt.Z);
    /// - если смена координаты по оси Y между соседними точками полилинии, то добавляем одну точку (targetPt.X, mPt.Y, targetPt.Z);
    /// - если смена координаты по оси Z между соседними точками полилинии, то добавляем одну точку (targetPt.X, targetPt.Y, mPt.Z);
    /// После вычисления точек - соединяет в одну полилинию и возвращает полилинию.
    /// Проверяет, если замыкающий сегмент короче minSegmentLength, то сдвигаем устранение на соседний сегмент
    /// </summary>
    public static Curve ConnectPolylineToPoints(PolylineCurve polyline, 
        Point3d ptA, Point3d ptB, Curve startLineCrv, Curve endLineCrv, double minSegmentLength)
    {
        // Returns null for a null, invalid or single-point polyline.
        if (!(polyline != null && polyline.IsValid) || polyline.PointCount < 2)
        {
            return null;
        }

        polyline.TryGetPolyline(out var mainPline);

        // определим у полилинии стартовую и конечную точки
        Point3d mPtStart = polyline.Point(0);
        Point3d mPtEnd = polyline.Point(polyline.PointCount - 1);

        // сопоставление: ближний ptA и ближний ptB
        Point3d nearPtStart = (ptA.DistanceTo(mPtStart) < ptB.DistanceTo(mPtStart)) ? ptA : ptB;
        // Whichever of ptA and ptB is nearer the route's first vertex is attached there, and the
        // other goes to the last vertex. startLineCrv and endLineCrv are passed by position, not
        // by this match.
        Point3d nearPtEnd = (nearPtStart == ptA) ? ptB : ptA;

        // получим полилинии для соединения с точками из вершин crvStart и crvEnd
        Curve connStart = GetConnectionCurve(ref mainPline, mPtStart, nearPtStart, minSegmentLength, startLineCrv, 0);
        // mainPline is passed by reference, and each call may move its end vertex. The second call
        // therefore rebuilds its curve from the already edited polyline.
        Curve connEnd = GetConnectionCurve(ref mainPline, mPtEnd, nearPtEnd, minSegmentLength, endLineCrv, polyline.PointCount - 1);

        Curve crv = mainPline.ToNurbsCurve();
        try
        {
            // A connector is null when its end already lies within 0.1 of the route or when
            // building it threw. If joining throws, for example on an empty result, only the main
            // route curve is returned.
            var joined = Curve.JoinCurves(new Curve[] { connStart, connEnd, crv }, 0.1);
            return joined[0];
        }
        catch
        {
            return crv;
        }
    }

    /// <summary>
    /// Подготовка полилинии для соединения двух точек с добавлением дополнительных
    /// Чтобы трасса могла поворачивать только в указанных плоскостях - добавляем точки.
    /// Если длина аутпута меньше минимального сегмента - то сдвигаем исключение сегмента в сторону и вычисляем точки заново.
    /// </summary>
    private static Curve GetConnectionCurve(ref Polyline mainPline, Point3d mPt, Point3d targetPt, double minSegmentLength, Curve edgeLineCrv, int index)
    {
        // An end already within 0.1 of its target needs no connector.
        if (mPt.DistanceTo(targetPt) < 0.1)
            return null;

        // 1) Формируем список точек расширения
        Curve crv = mainPline.ToNurbsCurve();
        List<Point3d> baseList = new List<Point3d>() { mPt };
        crv.ClosestPoint(mPt, out var t);
        var tangentmPt = crv.TangentAt(t);

        // pt1 slides mPt along the route's own end direction: each coordinate whose tangent
        // component has the largest magnitude takes the target's value. For example, mPt (0,0,0),
        // tangent (1,0,0) and target (500,200,300) give pt1 (500,0,0).
        var absAx = new[] { Math.Abs(tangentmPt.X), Math.Abs(tangentmPt.Y), Math.Abs(tangentmPt.Z) };

        Point3d pt1 = new(mPt);
        if (absAx.Max() == Math.Abs(tangentmPt.X)) // если параллелен Х
            pt1.X = targetPt.X;
        if (absAx.Max() == Math.Abs(tangentmPt.Y)) // если параллелен Y
            pt1.Y = targetPt.Y;
        if (absAx.Max() == Math.Abs(tangentmPt.Z)) // если параллелен Z
            pt1.Z = targetPt.Z;

        // If pt1 lies on the route itself, the route's end vertex is moved to pt1 and the
        // connector starts there. Otherwise the connector starts at mPt and runs to pt1.
        crv.ClosestPoint(pt1, out var t1);
        if (crv.PointAt(t1).DistanceTo(pt1) < 0.1)
        {
            mainPline[index] = pt1;
            baseList = new List<Point3d> { pt1 };
        }
        else
            baseList.AddIfNotExists(pt1);

        // Snapshot of the connector's start before the X, Y, Z corners are added, kept for the
        // alternative Z, Y, X order.
        var IfMClosePtByCrv = new List<Point3d>(baseList);

        // тут уже начальная точка соответствует полилинии
        Point3d pt1c = new(pt1);
        // Corners are then set in X, Y, Z order, ending exactly on targetPt; in the example they
        // are (500,0,0), (500,200,0) and (500,200,300).
        pt1c.X = targetPt.X; // устранение 

        Point3d pt1m = new(pt1c);
        pt1m.Y = targetPt.Y; // устранение 

        Point3d pt1v = new(pt1m);
        pt1v.Z = targetPt.Z; // устранение 

        baseList.AddIfNotExists(pt1c);
        baseList.AddIfNotExists(pt1m);
        baseList.AddIfNotExists(pt1v);
        try
        {
            Polyline locPolyline = new(baseList);

            // The connector may be cut short at a segment shorter than minSegmentLength, and it is
            // rebuilt in another axis order if it overlaps the edge line.
            StopPolylineAtShortSegment(ref locPolyline, minSegmentLength, tangentmPt, edgeLineCrv);
            Curve rVal = locPolyline.ToNurbsCurve();

            rVal = ChangeAxWayIfOverlaps(rVal, IfMClosePtByCrv, pt1, targetPt, edgeLineCrv, minSegmentLength, tangentmPt);

            return rVal;
        }
        catch
        {
            // Any failure while building gives no connector.
            return null;
        }
    }

    /// <summary>
    /// Альтернативная логика - если обычная логика смещения дает перепересение на существующей кривой
    /// Перезадаем логику для устранения расхождения новой полилинии со старой кривой
    /// </summary>
    private static Curve ChangeAxWayIfOverlaps(Curve crv, List<Point3d> baseList, Point3d pt1, Point3d targetPt, Curve edgeLineCrv, double minSegmentLength, Vector3d tangent)
    {
        // Without an edge line, or when the connector has no overlapping stretch with it at
        // tolerance 0.1, the connector is kept as it is.
        if (edgeLineCrv == null)
            return crv;

        var curveInt = Intersection.CurveCurve(crv, edgeLineCrv, 0.1, 0.1)
            .FirstOrDefault(r => r.IsOverlap);

        if (curveInt == null)
            return crv;

        // Alternative corners in Z, Y, X order from pt1; with pt1 (500,0,0) and target
        // (500,200,300) they are (500,0,300), (500,200,300) and (500,200,300).
        var pt1B = new Point3d(pt1);
        pt1B.Z = targetPt.Z;

        var pt1C = new Point3d(pt1B);
        pt1C.Y = targetPt.Y;

        var pt1D = new Point3d(pt1C);
        pt1D.X = targetPt.X;

        baseList.AddIfNotExists(pt1B);
        baseList.AddIfNotExists(pt1C);
        baseList.AddIfNotExists(pt1D);
        
        // The rebuilt connector is cut at short segments in the same way.
        Polyline locPolyline = new(baseList); 
        StopPolylineAtShortSegment(ref locPolyline, minSegmentLength, tangent, edgeLineCrv);

        return locPolyline.ToNurbsCurve();
    }

    /// <summary>
    /// Copies vertices until the first segment shorter than minSegmentLength that fails its
    /// direction test. The first segment must point along tangent; later ones must point along the
    /// edge line's end tangent, and without an edge line a short later segment always stops the
    /// copy. Short segments that pass are kept, and stopping at the first segment leaves no
    /// vertices.
    /// </summary>
    private static void StopPolylineAtShortSegment(ref Polyline pline, double minSegmentLength, Vector3d tangent, Curve edgeLineCrv)
    {
        var locList = new List<Point3d>();
        for (int i = 0; i < pline.Count - 1; i++)
        {
            if (pline[i].DistanceTo(pline[i + 1]) < minSegmentLength)
            {
                if (i == 0)
                {
                    var checkDir = pline[i + 1] - pline[i];
                    if (!tangent.IsSameDirection(checkDir, 1E-6))
                        break;
                }
                else
                {
                    if (edgeLineCrv != null)
                    {
                        var checkDir = pline[i + 1] - pline[i];
                        if (!edgeLineCrv.TangentAtEnd.IsSameDirection(checkDir, 1E-6))
                            break;
                    }
                    else
                        break;
                }
            }
            // The first vertex is added only once, together with the first segment.
            if (i == 0)
                locList.Add(pline[i]);
            locList.Add(pline[i + 1]);
        }
        pline = new Polyline(locList);
    }

    /// <summary>
    /// Waits for Enter or any typed string to accept; only Cancel (Esc) maps to Failure.
    /// </summary>
    internal static Result GetAccept()
    {
        GetString go = new GetString();
        go.SetCommandPrompt("Press any key to accept route (Esc = cancel)");
        go.AcceptNothing(true);
        GetResult res = go.Get();
        if (res == GetResult.Cancel)
            return Result.Failure; 

        return Result.Success;
    }

    /// <summary>
    /// Static, so the chosen pick mode carries over between picks and later runs in the session. It
    /// also decides whether edge lines are joined to the route. Starts in edge mode.
    /// </summary>
    static bool s_modeEdge = true;

    /// <summary>
    /// Writes ownerId,localIndex pairs joined by semicolons, with the id as 32 hex digits in N
    /// format. The list order must equal the stored cloud's point order.
    /// </summary>
    private static void SaveHiddenPcMap(RhinoDoc doc, List<(Guid ownerId, int localIndex)> map)
    {
        var sb = new StringBuilder(map.Count * 40);
        for (int i = 0; i < map.Count; i++)
        {
            if (i > 0) sb.Append(';');
            sb.Append(map[i].ownerId.ToString("N"))
              .Append(',')
              .Append(map[i].localIndex);
        }
        // Kept in the document's string table, so the map is saved with the file alongside the
        // cloud.
        doc.Strings.SetString("ValvivelHiddenPointCloud_Map", sb.ToString());
    }

    /// <summary>
    /// Returns false for a missing or empty string, any entry without exactly two parts, an id not
    /// in N format, or a non-integer index. The caller additionally requires the count to match the
    /// cloud.
    /// </summary>
    private static bool LoadHiddenPcMap(RhinoDoc doc, out List<(Guid ownerId, int localIndex)> map)
    {
        map = new List<(Guid, int)>();
        var s = doc.Strings.GetValue("ValvivelHiddenPointCloud_Map");
        if (string.IsNullOrEmpty(s)) return false;

        var parts = s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var p in parts)
        {
            var ab = p.Split(',');
            if (ab.Length != 2) return false;
            if (!Guid.TryParseExact(ab[0], "N", out var id)) return false;
            if (!int.TryParse(ab[1], out var li)) return false;
            map.Add((id, li));
        }
        return map.Count > 0;
    }

    /// <summary>
    /// Loops until a usable pick or some other result. Choosing an option toggles the mode or the
    /// safe-area display and asks again in the current mode, and a non-circular edge also asks
    /// again. Returns false on cancel or any other input, and true with exactly one of picked and
    /// line set.
    /// </summary>
    bool PickPoint(RhinoDoc doc, string label, List<Brep> breps, out Point3d? picked, out Line? line)
    {
        picked = null;
        line = null;

        while (true)
        {
            if (s_modeEdge)
            {
                var go = new GetObject();
                go.SetCommandPrompt($"Select {label} — Mode: Edge");
                // The toggle shows Point when false and Edge when true, matching s_modeEdge.
                var opt = new OptionToggle(s_modeEdge, "Point", "Edge");
                go.AddOptionToggle("Mode", ref opt);
                go.AddOption("ShowSafeArea", AutoRouteSettings.Default.showSafeArea);
                // Only brep edges can be selected, as sub-objects, with preselection disabled.
                go.GeometryFilter = ObjectType.EdgeFilter;
                go.SubObjectSelect = true;
                go.EnablePreSelect(false, true);

                GetResult res = go.Get();
                if (res == GetResult.Option)
                {
                    if (go.Option().EnglishName == "Mode")
                        s_modeEdge = opt.CurrentValue;
                    else
                        SwitchShowSafeArea(breps);
                }
                else if (res == GetResult.Object)
                {
                    if (PickCircularEdgeOutEnd(doc, go.Object(0), out Line ptLine))
                    {
                        line = ptLine;
                        picked = null;
                        return true;
                    }
                }
                else return false;
            }
            else
            {
                var gp = new GetPoint();
                gp.SetCommandPrompt($"Pick {label} point — Mode: Point");
                var opt = new OptionToggle(s_modeEdge, "Point", "Edge");
                gp.AddOptionToggle("Mode", ref opt);
                gp.AddOption("ShowSafeArea", AutoRouteSettings.Default.showSafeArea);

                var res = gp.Get();
                if (res == GetResult.Option)
                {
                    if (gp.Option().EnglishName == "Mode")
                        s_modeEdge = opt.CurrentValue;
                    else
                        SwitchShowSafeArea(breps);
                }
                else if (res == GetResult.Point)
                {
                    // The picked point is also added to the document as a visible marker.
                    picked = gp.Point();
                    line = null;
                    doc.Objects.AddPoint(picked.Value);
                    doc.Views.Redraw();
                    
                    return true;
                }
                else return false;
            }
        }

    }

    /// <summary>
    /// Flips the stored Yes/No setting, saves it, and redraws the safe-area display to match.
    /// </summary>
    private void SwitchShowSafeArea(List<Brep> breps)
    {
        if (AutoRouteSettings.Default.showSafeArea == "Yes")
            AutoRouteSettings.Default.showSafeArea = "No";
        else
            AutoRouteSettings.Default.showSafeArea = "Yes";
        AutoRouteSettings.Default.Save();
        UpdateSafeAreaConduit(breps);
    }
    /// <summary>
    /// Always disables first, so turning the setting off clears the display.
    /// </summary>
    private void UpdateSafeAreaConduit(List<Brep> breps)
    {
        // conduit обновляем
        csSafeAreaConduitHandler.Disable();
        if (AutoRouteSettings.Default.showSafeArea == "Yes")
            csSafeAreaConduitHandler.Update(breps);
    }


    /// <summary>
    /// Поиск точки по краю круга - чтоб максимально гарантировать выбор границы края
    /// по вектору нормали поверхности (от центра масс)
    /// </summary>
    bool PickCircularEdgeOutEnd(RhinoDoc doc, ObjRef objRef, out Line line)
    {
        // Accepts only edges whose curve is a circle or an arc, and uses its centre.
        line = Line.Unset;
        var edge = objRef?.Edge();
        var brep = edge?.Brep;
        if (edge == null ||brep is null)
        {
            csLogger.log("Valid Brep edge was not selected.");
            return false;
        }

        Curve crv = edge.DuplicateCurve();
        Point3d center = Point3d.Unset;
        if (crv == null || !crv.TryGetCircle(out Circle circularCrv))
        {
            if (crv == null || !crv.TryGetArc(out Arc arc))
            {
                csLogger.log("Selected edge is not a circle or an arc.");
                return false;
            }
            else
                center = arc.Center;
        }
        else
            center = circularCrv.Center;

        // центр масс, если не вышло, то центр boundingbox
        var vmp = VolumeMassProperties.Compute(brep);
        // The centroid decides which way is outward: the volume centroid, or the bounding-box
        // centre when volume properties cannot be computed.
        var centroid = vmp?.Centroid ?? brep.GetBoundingBox(true).Center;

        // Найти грани, к которым прилегает именно эта ребра
        var adj = edge.AdjacentFaces();   // возвращает индексы грани
        if (adj == null || adj.Length == 0)
        {
            return false;
        }


        // Выберем планарную грань, если есть
        BrepFace bestFace = null;
        // A planar adjacent face is preferred, since its normal is the same everywhere on it.
        foreach (var fi in adj)
        {
            var f = brep.Faces[fi];
            if (f != null && f.IsPlanar())
            {
                bestFace = f;
                break;
            }
        }

        // Если планарной грани нет, то берем первую
        if (bestFace == null)
        {
            bestFace = brep.Faces[adj[0]];
        }

        // Ближайшие (к центру отверстия) параметры на грани
        if (!bestFace.ClosestPoint(center, out double u, out double v))
        {
            return false;
        }

        // Нормаль в этой параметрической точке
        Vector3d normal = bestFace.NormalAt(u, v);

        // Учёт ориентации (если грань развернута — инвертируем нормаль,
        // чтобы направление было в сторону наружу от тела)
        if (bestFace.OrientationIsReversed)
            normal = -normal;

        // Unitized so the line is exactly OffsetLen long. For example, centre (0,0,500), centroid
        // (0,0,0) and normal (0,0,-1) give a dot product of -500, so the normal becomes (0,0,1)
        // and the line ends at (0,0,620).
        normal.Unitize();

        // Проверим, направлен ли нормаль наружу от центра масс. Если нет — инвертируем.
        if (((center - centroid) * normal) < 0)
            normal = -normal;

        // Создаём линию: начало = центр, конец = центр + normal * OffsetLen
        line = new Line(center, center + normal * OffsetLen);
        
        doc.Views.Redraw();

        return true;
    }
    /// <summary>
    /// Необходимы для определения осей, конечных и стартовых точек
    /// </summary>
    static int NearestIndex(Point3d[] pts, Point3d p)
    {
        // Linear scan on squared distance; returns -1 for an empty array and the first of several
        // equally near points.
        int best = -1; double bestD2 = double.MaxValue;
        for (int i = 0; i < pts.Length; i++)
        {
            double d2 = p.DistanceToSquared(pts[i]);
            if (d2 < bestD2) { bestD2 = d2; best = i; }
        }
        return best;
    }

    /// <summary>
    /// Each axis step is the median of the positive gaps between sorted coordinates; coincident
    /// values add no gap. For example, X values 0, 0, 100, 100, 200 give gaps 100 and 100 and a
    /// step of 100. An axis where all points share one value gets 0, which disables neighbours
    /// along it.
    /// </summary>
    private static (double sx, double sy, double sz) EstimateAxisSteps(Point3d[] pts)
    {
        // собираем координаты по осям и сортируем
        var xs = pts.Select(p => p.X).OrderBy(v => v).ToArray();
        var ys = pts.Select(p => p.Y).OrderBy(v => v).ToArray();
        var zs = pts.Select(p => p.Z).OrderBy(v => v).ToArray();

        // список ненулевых разностей
        var diffsX = new List<double>(xs.Length);
        var diffsY = new List<double>(ys.Length);
        var diffsZ = new List<double>(zs.Length);

        for (int i = 1; i < xs.Length; i++) { var d = xs[i] - xs[i - 1]; if (d > 1e-9) diffsX.Add(d); }
        for (int i = 1; i < ys.Length; i++) { var d = ys[i] - ys[i - 1]; if (d > 1e-9) diffsY.Add(d); }
        for (int i = 1; i < zs.Length; i++) { var d = zs[i] - zs[i - 1]; if (d > 1e-9) diffsZ.Add(d); }

        // медиана для каждой оси, если разностей нет, то 0
        double sx = MedianSmallest(diffsX);
        double sy = MedianSmallest(diffsY);
        double sz = MedianSmallest(diffsZ);
        return (sx, sy, sz);

        // Even counts average the two middle gaps, so gaps 90 and 110 give 100.
        static double MedianSmallest(IEnumerable<double> vals)
        {
            var a = vals.Where(v => v > 1e-9).OrderBy(v => v).ToArray();
            if (a.Length == 0) return 0;
            int m = a.Length / 2;
            return a.Length % 2 == 1 ? a[m] : 0.5 * (a[m - 1] + a[m]);
        }
    }

    /// <summary>
    /// Строим прямые линии по выбранной оси
    /// </summary>
    private static Dictionary<(long, long), List<int>> BuildAxisLines(
    Point3d[] pts, int fixedA, int fixedB, int varying,
    double tol, out int[] posInLine, out List<int>[] ownerList)
    {
        // Квантование к «решётке» допуска, чтобы сгруппировать почти равные фикс. координаты
        double inv = 1.0 / Math.Max(tol, 1e-12);
        // Coordinates are rounded to multiples of tol to form the key; with tol 0.05, 100.02 and
        // 99.99 both map to 2000 and share a line.
        long Q(double v) => (long)Math.Round(v * inv);

        // Сгруппировать по паре фиксированных координат: линия параллельна выбранной оси
        var lines = new Dictionary<(long, long), List<int>>(pts.Length);
        for (int i = 0; i < pts.Length; i++)
        {
            var p = pts[i];
            double a = Coord(p, fixedA), b = Coord(p, fixedB);
            var key = (Q(a), Q(b));
            if (!lines.TryGetValue(key, out var lst)) lines[key] = lst = new List<int>();
            lst.Add(i);
        }

        // Every point belongs to exactly one line per axis, so both arrays are filled for every
        // index.
        posInLine = new int[pts.Length];
        ownerList = new List<int>[pts.Length];

        int CmpByVarying(int i, int j) => Coord(pts[i], varying).CompareTo(Coord(pts[j], varying));

        // Sorting by the varying coordinate makes neighbours along the axis adjacent in the list,
        // and posInLine records each point's index after the sort.
        foreach (var kv in lines)
        {
            var lst = kv.Value;
            lst.Sort(CmpByVarying);
            for (int k = 0; k < lst.Count; k++)
            {
                int idx = lst[k];
                posInLine[idx] = k;
                ownerList[idx] = lst; // тот же список для всех точек линии
            }
        }

        return lines;

        static double Coord(Point3d p, int ax) => ax == 0 ? p.X : ax == 1 ? p.Y : p.Z;
    }

    /// <summary>
    /// Yields at most two neighbours: the points just before and after u on its line, each only if
    /// their gap along the axis is within stepTolAbs of the step. With step 100 and a window of 12,
    /// a gap of 105 passes, while 150 (a missing point) and 0 (a duplicate) do not.
    /// </summary>
    static IEnumerable<int> AxisNeighbors(
        int u, int axis,
        List<int>[] owner, int[] pos,
        Point3d[] pts,
        double stepAxis, double stepTolAbs)
    {
        var line = owner[u];
        if (line == null || stepAxis <= 0) yield break;

        int k = pos[u];

        // предыдущая 
        if (k > 0 && IsOnStepClassified(k, k - 1))
            yield return line[k - 1];

        // следующая 
        if (k + 1 < line.Count && IsOnStepClassified(k, k + 1))
            yield return line[k + 1];

        bool IsOnStepClassified(int iA, int iB)
        {
            if (iA < 0 || iB < 0 || iA >= line.Count || iB >= line.Count) return false;
            int u2 = line[iA];
            int v2 = line[iB];
            double diff = axis == 0 ? Math.Abs(pts[u2].X - pts[v2].X)
                              : axis == 1 ? Math.Abs(pts[u2].Y - pts[v2].Y)
                                          : Math.Abs(pts[u2].Z - pts[v2].Z);
            return Math.Abs(diff - stepAxis) <= stepTolAbs;
        }
    }

    /// <summary>
    /// Extends state (u, lastA) to v along axis. A change of axis adds one turn, except for the
    /// first move from the tag-3 seed. The stored cost for (v, axis) is replaced only when the new
    /// one ranks strictly better by turns and then by length, and the new state is then pushed.
    /// </summary>
    static void Relax(int u, int v, int axis, int lastA, Cost cur,
                  Point3d[] pts, int end,
                  Cost[,] dist, (int idx, int lastAxis)[,] prev, Pq<(int, int)> pq)
    {
        double segLen = pts[u].DistanceTo(pts[v]);
        int turnCost = (lastA == axis) ? 0 : 1;

        bool startHasNoAxis = (lastA == 3) && (cur.Dist == 0.0 && cur.Turns == 0);

        int newT = cur.Turns + (startHasNoAxis ? 0 : turnCost);
        double newD = cur.Dist + segLen;

        var pr = Heuristic(pts[v], pts[end]);
        // The priority adds the heuristic to both parts, while the actual turns and length are
        // carried separately into the next step.
        var c = new Cost(newT, newD, newT + pr.h1turns, newD + pr.h2dist);

        if (c.PriTurns < dist[v, axis].PriTurns - 1e-12 ||
            (Math.Abs(c.PriTurns - dist[v, axis].PriTurns) <= 1e-12 && c.PriDist < dist[v, axis].PriDist - 1e-9))
        {
            dist[v, axis] = c;
            prev[v, axis] = (u, lastA);
            pq.Push(c, (v, axis));
        }
    }
    /// <summary>
    /// The turn estimate is 1 when the points differ on two or more axes, else 0; the length
    /// estimate is the Manhattan distance. For example, (0,0,0) to (200,100,0) gives 1 and 300.
    /// Both are lower bounds for an axis-aligned path.
    /// </summary>
    static (double h1turns, double h2dist) Heuristic(Point3d a, Point3d b)
    {
        double dx = Math.Abs(a.X - b.X);
        double dy = Math.Abs(a.Y - b.Y);
        double dz = Math.Abs(a.Z - b.Z);

        int nz = (dx > 1e-12 ? 1 : 0) + (dy > 1e-12 ? 1 : 0) + (dz > 1e-12 ? 1 : 0);
        double h1 = (nz <= 1) ? 0.0 : 1.0; // любая новая ось = +1 поворот
        double h2 = dx + dy + dz;
        return (h1, h2);
    }


    /// <summary>
    /// Paths of two points or fewer are returned as they are.
    /// </summary>
    static List<Point3d> SimplifyByAxisRuns(Point3d[] pts, List<int> pathIdx, double tol)
        {
            if (pathIdx.Count <= 2) return pathIdx.Select(i => pts[i]).ToList();

            var outIdx = new List<int> { pathIdx[0] };
            // A vertex is kept where the dominant axis of the outgoing segment differs from the
            // current run; both ends are always kept.
            int curAxis = DominantAxis(pts[pathIdx[0]], pts[pathIdx[1]]);

            for (int k = 1; k < pathIdx.Count - 1; k++)
            {
                int axIn  = DominantAxis(pts[pathIdx[k]],   pts[pathIdx[k+1]]); // к следующей
                if (axIn != curAxis)
                {
                    outIdx.Add(pathIdx[k]); // сгиб
                    curAxis = axIn;
                }
            }

            outIdx.Add(pathIdx[pathIdx.Count - 1]);

            var pl = new Polyline(outIdx.Select(i => pts[i]));
            pl.CollapseShortSegments(tol); // страховка от микробитов
            return pl.ToList();

            // Ties favour Y over X and Z over both: dx = dy > dz gives 1, and dx = dz gives 2.
            static int DominantAxis(Point3d p, Point3d q)
            {
                double dx = Math.Abs(p.X - q.X);
                double dy = Math.Abs(p.Y - q.Y);
                double dz = Math.Abs(p.Z - q.Z);
                if (dx > dy && dx > dz) return 0;
                if (dy >= dx && dy > dz) return 1;
                return 2;
            }
        }

        /// <summary>
        /// Counts points that share none of their three axis lines with another point.
        /// </summary>
        static int CountIsolated(int n,
            List<int>[] ownerX, int[] posX,
            List<int>[] ownerY, int[] posY,
            List<int>[] ownerZ, int[] posZ)
        {
            int cnt = 0;
            for (int i = 0; i < n; i++)
            {
                bool x = HasNeighbor(i, ownerX, posX);
                bool y = HasNeighbor(i, ownerY, posY);
                bool z = HasNeighbor(i, ownerZ, posZ);
                if (!x && !y && !z) cnt++;
            }
            return cnt;
        }

        /// <summary>
        /// True when the line holds another point on either side, whatever the spacing.
        /// </summary>
        static bool HasNeighbor(int u, List<int>[] owner, int[] pos)
        {
            var line = owner[u];
            if (line == null) return false;
            int k = pos[u];
            return (k > 0) || (k + 1 < line.Count);
        }


    /// <summary>
    /// Adds the curve with the CmdMakePipe handlers disabled, tags it with its own id under
    /// NPCurveGuid, and hands it to processReplace. It then counts a successful route and
    /// re-enables the handlers.
    /// </summary>
    void runMakePipe(Curve curve, RhinoDoc doc)
    {
        CmdMakePipe.disableHandlers();

        var id = doc.Objects.AddCurve(curve);
        var obj = new ObjRef(id).Object();

        obj.Attributes.SetUserString("NPCurveGuid", obj.Id.ToString());
        obj.CommitChanges();

        csEventHandler.processReplace(obj, obj, true);

        // увеличиваем счетчик
        GarvaVan.DataAccessLayer.repoEventCounter.Increase("AutoRouteSuccessful");

        CmdMakePipe.enableHandlers();
        doc.Views.Redraw();
    }
    (Point3d, Point3d) GetStartEndPoints()
    {
        // If either prompt fails, Point3d.Unset is returned for both points.
        var res = RhinoGet.GetPoint("Select start point", false, out var startPoint);
        if (res != Result.Success)
            return (Point3d.Unset, Point3d.Unset);

        res = RhinoGet.GetPoint("Select end point", false, out var endPoint);
        if (res != Result.Success)
            return (Point3d.Unset, Point3d.Unset);
        
        return (startPoint, endPoint);
    }



    /// <summary>
    /// Adds the brep to the active document and runs the scripted OffsetSrf command with distance
    /// 100, flipped, with sharp corners and solid output. Both the input and every result are then
    /// deleted, and the result with the smallest total edge length is returned. Any exception,
    /// including the case of no result, gives null.
    /// </summary>
    internal static Brep GetInnerOffset(Brep brep)
    {
        Brep bb = null;
        try
        {
            var doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            var ids = new List<Guid> { doc.Objects.AddBrep(brep) };
            foreach (var id in ids)
                doc.Objects.Select(id, true, true);
            // Serial numbers taken before and after the script bracket exactly the objects it
            // created.
            var before = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_-OffsetSrf _FlipAll _D 100 _Corner=Sharp _Solid=Yes _Tolerance=0.01 _Enter _Enter", false);
            var after = RhinoObject.NextRuntimeSerialNumber;

            var newObjectsList = new List<RhinoObject>();
            for (uint id = before; id < after; id++)
            {
                var obj = doc.Objects.Find(id);
                if (obj != null)
                    newObjectsList.Add(obj);
            }

            var breps = new List<Brep>();
            foreach (var rhObj in newObjectsList)
            {
                if (rhObj.Geometry is Brep ib)
                    breps.Add(rhObj.Geometry as Brep);
            }
            foreach (var id in ids)
            {
                try
                {
                    doc.Objects.Delete(new ObjRef(id), true, true);
                }
                catch { }
            }
            foreach (var rhObj in newObjectsList)
            {
                try
                {
                    doc.Objects.Delete(rhObj, true, true);
                }
                catch { }
            }

            // First throws when no brep was produced, and the catch turns that into null.
            bb = (breps.OrderBy(r => r.Edges.Sum(e => e.GetLength()))).First();
        }
        catch { bb = null; }
        return bb;
    }


    /// <summary>
    /// Snaps coordinates in place. For each i up to Count - 3, every earlier point b ≤ i takes
    /// point i + 1's X, Y or Z when it differs by less than 200; for example, X values 10 then 150
    /// make the first X 150. The last two points never change.
    /// </summary>
    internal static List<Point3d> MatchCloseAxValues(List<Point3d> pts)
    {
        // сначала корректируем ось, но небольшое количество начальных или конечных точек
        for (int i = 0; i < pts.Count - 2; i++)
        {
            for (int b = i; b >= 0; b--)
            {
                if (Math.Abs(pts[b].X - pts[i + 1].X) < 200)
                    pts[b] = new Point3d(pts[i + 1].X, pts[b].Y, pts[b].Z);
                if (Math.Abs(pts[b].Y - pts[i + 1].Y) < 200)
                    pts[b] = new Point3d(pts[b].X, pts[i + 1].Y, pts[b].Z);
                if (Math.Abs(pts[b].Z - pts[i + 1].Z) < 200)
                    pts[b] = new Point3d(pts[b].X, pts[b].Y, pts[i + 1].Z);
            }
        }
        return pts;
    }
    
    /// <summary>
    /// Replaces each segment with up to three axis-aligned moves: the largest coordinate change
    /// first, then the middle, then the smallest. For example, (0,0,0) to (300,100,50) gives
    /// (300,0,0), (300,100,0) and (300,100,50). Null or single-point input is returned unchanged.
    /// </summary>
    public static Polyline ConvertToPlanarMoves(Polyline input)
    {
        if (input == null || input.Count < 2) return input;

        var pts = new List<Point3d>();
        pts.Add(input[0]);

        for (int i = 1; i < input.Count; i++)
        {
            // The next segment starts from the last added point, which equals the previous input
            // vertex.
            var prev = pts[pts.Count - 1];
            var next = input[i];

            // разница по координатам
            var diff = next - prev;
            double dx = Math.Abs(diff.X);
            double dy = Math.Abs(diff.Y);
            double dz = Math.Abs(diff.Z);

            // выбираем доминирующую ось
            if (dx >= dy && dy >= dz) // в приоритете X -> Y -> Z
            {
                pts.Add(new Point3d(next.X, prev.Y, prev.Z));
                pts.Add(new Point3d(next.X, next.Y, prev.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
            else if (dy >= dx && dx >= dz) // y -> x -> z
            {
                pts.Add(new Point3d(prev.X, next.Y, prev.Z));
                pts.Add(new Point3d(next.X, next.Y, prev.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
            else if (dz >= dx && dx >= dy) // z -> x -> y
            {
                pts.Add(new Point3d(prev.X, prev.Y, next.Z));
                pts.Add(new Point3d(next.X, prev.Y, next.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
            else if (dz >= dy && dy >= dx) // z -> y -> x
            {
                pts.Add(new Point3d(prev.X, prev.Y, next.Z));
                pts.Add(new Point3d(prev.X, next.Y, next.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
            else if (dy >= dz && dz >= dx) // y -> z -> x
            {
                pts.Add(new Point3d(prev.X, next.Y, prev.Z));
                pts.Add(new Point3d(prev.X, next.Y, next.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
            else // x -> z -> y
            {
                pts.Add(new Point3d(next.X, prev.Y, prev.Z));
                pts.Add(new Point3d(next.X, prev.Y, next.Z));
                pts.Add(new Point3d(next.X, next.Y, next.Z));
            }
        }

        // удаляем дубли
        for (int i = pts.Count - 2; i >= 0; i--)
        {
            // Consecutive points within 1e-5 (squared 1e-10) are merged, removing zero-length
            // moves where coordinates already matched.
            if (pts[i].DistanceToSquared(pts[i + 1]) < 1e-10)
                pts.RemoveAt(i + 1);
        }

        return new Polyline(pts);
    }


    // --- core: найти ВСЕ простые пути между начальной и конечной точкой ---
    private List<List<int>> FindAllPaths(
        Dictionary<int, List<(int toIdx, double segLen, Point3d from, Point3d to)>> adjacency,
        int start, int end, int maxHops)
    {
        // Depth-first search with an explicit stack. Each entry owns its path and visited set, so
        // branches share no state. A path reaching end is recorded and not extended, paths with
        // more than maxHops nodes stop growing, and no node repeats within a path.
        var results = new List<List<int>>();
        // стек: (текущий путь, множество посещённых в пути узлов)

        var stack = new Stack<(List<int> path, HashSet<int> visited)>();
        stack.Push((new List<int> { start }, new HashSet<int> { start }));

        while (stack.Count > 0)
        {
            var (path, visited) = stack.Pop();
            int cur = path.Last();

            if (cur == end)
            {
                // найдено — копия текущего пути (индексов)
                results.Add(new List<int>(path));
                continue;
            }

            // ограничение глубины, чтобы не уходить в бесконечность
            if (path.Count > maxHops) continue;

            foreach (var (toIdx, _, _, _) in adjacency[cur])
            {
                if (visited.Contains(toIdx)) continue; // запрет на циклы

                var newPath = new List<int>(path) { toIdx };
                var newVis = new HashSet<int>(visited) { toIdx };
                stack.Push((newPath, newVis));
            }
        }

        return results;
    }


    /// <summary>
    /// Moves X, then Y, then Z to the end, giving four points including start; equal coordinates
    /// leave duplicate points. For example, (0,0,0) to (100,0,50) gives (100,0,0), (100,0,0) and
    /// (100,0,50).
    /// </summary>
    public static List<Point3d> AxisAlignedPath(Point3d start, Point3d end)
    {
        var path = new List<Point3d> { start };
        double[] curr = { start.X, start.Y, start.Z };
        double[] target = { end.X, end.Y, end.Z };

        for (int i = 0; i < 3; i++) // по очереди X, Y, Z
        {
            curr[i] = target[i];
            path.Add(new Point3d(curr[0], curr[1], curr[2]));
        }

        return path;
    }

    /// <summary>
    /// Returns true, with both points at the midpoint of the first intersection curve, when the
    /// breps touch. Otherwise it samples a 21 by 21 grid in each face domain of a and projects each
    /// sample onto every face of b. It then keeps the closest pair and returns false.
    /// </summary>
    private bool TryFindContactOrMinDist(Brep a, Brep b, double tol,
        out double minDist, out Point3d ptA, out Point3d ptB)
    {
        // 1) Проверка пересечения/касания
        if (Intersection.BrepBrep(a, b, tol, out Curve[] curves, out Point3d[] pts))
        {
            // Если кривые пересечения есть — контакт
            if (curves.Length > 0)
            {
                var mid = curves[0].PointAtNormalizedLength(0.5);
                ptA = mid;
                ptB = mid;
                minDist = 0.0;
                return true;
            }
        }

        // 2) Grid-based search (если нет контакта)
        ptA = Point3d.Unset;
        ptB = Point3d.Unset;
        minDist = double.MaxValue;
        int samples = 20;

        foreach (var face in a.Faces.ToList())
        {
            for (int i = 0; i <= samples; i++)
                for (int j = 0; j <= samples; j++)
                {
                    double uA = face.Domain(0).ParameterAt(i / (double)samples);
                    double vA = face.Domain(1).ParameterAt(j / (double)samples);
                    var candidate = face.PointAt(uA, vA);
                    foreach (var faceB in b.Faces.ToList())
                    {
                        if (faceB.ClosestPoint(candidate, out double cu, out double cv))
                        {
                            var ptb = faceB.PointAt(cu, cv);
                            double d = candidate.DistanceTo(ptb);
                            if (d < minDist)
                            {
                                minDist = d;
                                ptA = candidate;
                                ptB = ptb;
                            }
                        }
                    }
                }
        }

        return false;
    }

    /// <summary>
    /// Lexicographic cost. Turns and Dist are actual totals, PriTurns and PriDist add the
    /// heuristic, and only the priorities are compared.
    /// </summary>
    private struct Cost : IComparable<Cost>
    {
        public readonly int Turns;
        public readonly double Dist;
        public readonly double PriTurns;
        public readonly double PriDist;

        public Cost(int t, double d, double pt, double pd)
        {
            Turns = t;
            Dist = d;
            PriTurns = pt;
            PriDist = pd;
        }

        /// <summary>
        /// Turns dominate, so priority (1, 900) ranks before (2, 100).
        /// </summary>
        public int CompareTo(Cost o)
        {
            int c = PriTurns.CompareTo(o.PriTurns);
            return c != 0 ? c : PriDist.CompareTo(o.PriDist);
        }
    }

    // минимальная куча по стоимости
    private class Pq<T>
    {
        /// <summary>
        /// Binary min-heap stored in a list; the children of entry i are at 2i + 1 and 2i + 2.
        /// </summary>
        private readonly List<(Cost, T)> heap = new List<(Cost, T)>();

        public int Count => heap.Count;

        /// <summary>
        /// Sifts the new entry up until its parent is not larger, so equal costs stay below their
        /// parent.
        /// </summary>
        public void Push(Cost c, T v)
        {
            heap.Add((c, v));
            int i = heap.Count - 1;
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                if (heap[parent].Item1.CompareTo(heap[i].Item1) <= 0) return;
                (heap[parent], heap[i]) = (heap[i], heap[parent]);
                i = parent;
            }
        }

        /// <summary>
        /// Moves the last entry to the root and sifts it down. Callers must check Count first,
        /// because popping an empty heap throws.
        /// </summary>
        public (Cost, T) Pop()
        {
            var top = heap[0];
            int last = heap.Count - 1;
            heap[0] = heap[last];
            heap.RemoveAt(last);
            int i = 0;
            while (true)
            {
                int l = 2 * i + 1;
                int r = l + 1;
                int m = i;
                if (l < heap.Count && heap[l].Item1.CompareTo(heap[m].Item1) < 0) m = l;
                if (r < heap.Count && heap[r].Item1.CompareTo(heap[m].Item1) < 0) m = r;
                if (m == i) break;
                (heap[i], heap[m]) = (heap[m], heap[i]);
                i = m;
            }
            return top;
        }
    }

    /// <summary>
    /// One combined cloud point, with the object id of the cloud it came from and its index in that
    /// cloud.
    /// </summary>
    private struct GlobalPt
    {
        public Point3d P;
        public Guid OwnerId;
        public int LocalIndex;
    }
}
