/*
 * Runs a Rhino command that finds clashes between pipe, channel and cable tray lines and,
 * optionally, between those lines and structural geometry, marking each clash with a dark blue
 * "Collision" text dot. The selection prompt repeats so that the two toggles, stored as "Yes"/"No"
 * strings in application settings, can be flipped before objects are picked; an empty selection
 * means every tagged line in the document. Each centre curve becomes a solid: pipes get a round
 * pipe of half the stored outer diameter along a corner-filleted rail, and channels and cable
 * trays get their section brep swept along the rail. Pairs of solids are intersected under a
 * three-second limit, optionally together with PPR elbow solids, and each solid is also tested
 * against structure breps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.Logic.Objects;
using GarvaVan.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;

namespace GarvaVan.View.Commands
{
    public class CmdDetectCollision : Command
    {
        public CmdDetectCollision()
        {
            // Keeps the most recently constructed command object reachable through the static
            // Instance property.
            Instance = this;
        }

        public static CmdDetectCollision Instance { get; private set; }

        public override string EnglishName => "npDetectCollision";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            List<ObjRef> selObjRefs = new List<ObjRef>();
            GetObject go;

            // Picking an option returns here and shows the prompt again, so the option labels
            // reflect the value that was just toggled.
            while (true)
            {
                go = new GetObject();
                go.SetCommandPrompt("Select pipes, channels, cabletrays or press Enter to check all lines..");
                // Accepting nothing lets Enter fall through to the final else branch with
                // selObjRefs still empty, which the helper methods treat as "check every line in
                // the document".
                go.AcceptNothing(true);
                go.AddOption("ControlStructure", Properties.Settings.Default.detectCollisionControlStructure);
                go.AddOption("ControlPPRElbows", Properties.Settings.Default.detectCollisionControlPPRElbows);
                // A minimum of 1 and a maximum of 0 allow any number of objects to be picked.
                GetResult gr = go.GetMultiple(1, 0);

                if (gr == GetResult.Object)
                {
                    selObjRefs = go.Objects().ToList();
                    break;
                }
                else if (gr == GetResult.Option)
                {
                    switch (go.Option().EnglishName)
                    {
                        case "ControlStructure":
                            // Any stored value other than "No" is treated as on, so the toggle
                            // turns it to "No".
                            if (Properties.Settings.Default.detectCollisionControlStructure == "No")
                            {
                                Properties.Settings.Default.detectCollisionControlStructure = "Yes";
                            }
                            else
                            {
                                Properties.Settings.Default.detectCollisionControlStructure = "No";
                            }
                            // Saving right away makes the choice persist into later runs of the
                            // command.
                            Properties.Settings.Default.Save();
                            break;
                        case "ControlPPRElbows":
                            if (Properties.Settings.Default.detectCollisionControlPPRElbows == "No")
                            {
                                Properties.Settings.Default.detectCollisionControlPPRElbows = "Yes";
                            }
                            else
                            {
                                Properties.Settings.Default.detectCollisionControlPPRElbows = "No";
                            }
                            Properties.Settings.Default.Save();
                            break;
                    }
                }
                else if (gr == GetResult.Cancel)
                    return Result.Cancel;
                else
                    break;
            }

            csLogger.log("Preparing control objects..");
            // Keys are pipe centre-curve ids, and values are radii taken from the pipe's solid;
            // these drive both the pipe solids and the PPR elbow lookup.
            Dictionary<Guid, double> pairs = GetPipeGuidsAndRadii(selObjRefs, doc);

            (List<BoundingBox>, List<Brep>) t;
            if (Properties.Settings.Default.detectCollisionControlStructure == "Yes")
            {
                t = GetPenBBsAndStructures(doc);
            }
            else
            {
                // When structure control is off, both lists stay null; every later use of t is
                // guarded by the same setting.
                t = (null, null);
            }

            Dictionary<Guid, Brep> pipeBreps = GetPipeBreps(pairs);

            Dictionary<Guid, List<Brep>> pprElbowBreps = null;
            if (Properties.Settings.Default.detectCollisionControlPPRElbows == "Yes")
            {
                pprElbowBreps = GetPPRPipeElbowBreps(pairs);
            }

            Dictionary<Guid, Brep> otherBreps = GetChannelCabletrayBreps(selObjRefs, doc);

            // Pipe and channel/cable tray solids are merged into one map keyed by centre-curve id;
            // ToDictionary throws if the same id appears in both maps.
            pipeBreps = pipeBreps.Concat(otherBreps).ToDictionary(kv => kv.Key, kv => kv.Value);

            // Holds "a_b" keys in both orders for every pair already handled, so each unordered
            // pair is reported at most once by the nested loops.
            List<string> roundRobin = new List<string>();
            // i and c only feed the progress message; collCnt counts every text dot added,
            // including structure hits.
            int i = 1, c = pipeBreps.Count;
            int collCnt = 0;
            foreach (var kvpBrep1 in pipeBreps)
            {
                csLogger.log($"Controlling line {i}/{c}..");
                foreach (var kvpBrep2 in pipeBreps)
                {
                    if (kvpBrep1.Key == kvpBrep2.Key)
                        continue;
                    // With lines A and B, handling A→B adds both "A_B" and "B_A", so the later B→A
                    // pass skips straight away.
                    if (roundRobin.Contains($"{kvpBrep1.Key}_{kvpBrep2.Key}") || roundRobin.Contains($"{kvpBrep2.Key}_{kvpBrep1.Key}"))
                        continue;
                    var brepIntersection = BrepIntersectionWithTimeout(kvpBrep1.Value, kvpBrep2.Value, 3);

                    // The endpoint test only runs when the solids actually meet; if either curve's
                    // start or end lies within 0.1 of the other curve, the lines are taken as
                    // joined and the pair is dropped without a dot.
                    if (brepIntersection.Length > 0)
                    {
                        // The dictionary keys are centre-curve ids, so the curves can be read back
                        // directly from the document.
                        Curve rh_curve1 = new ObjRef(kvpBrep1.Key).Curve();
                        Curve rh_curve2 = new ObjRef(kvpBrep2.Key).Curve();
                        rh_curve1.ClosestPoint(rh_curve2.PointAtStart, out double crv1_1);
                        rh_curve1.ClosestPoint(rh_curve2.PointAtEnd, out double crv1_2);
                        rh_curve2.ClosestPoint(rh_curve1.PointAtStart, out double crv2_1);
                        rh_curve2.ClosestPoint(rh_curve1.PointAtEnd, out double crv2_2);

                        if (rh_curve1.PointAt(crv1_1).DistanceTo(rh_curve2.PointAtStart) < 0.1 ||
                            rh_curve1.PointAt(crv1_2).DistanceTo(rh_curve2.PointAtEnd) < 0.1 ||
                            rh_curve2.PointAt(crv2_1).DistanceTo(rh_curve1.PointAtStart) < 0.1 ||
                            rh_curve2.PointAt(crv2_2).DistanceTo(rh_curve1.PointAtEnd) < 0.1)
                            continue;
                    }

                    // A pair is recorded only after the joined-lines test, so dropped pairs are
                    // never marked as handled.
                    roundRobin.Add($"{kvpBrep1.Key}_{kvpBrep2.Key}");
                    roundRobin.Add($"{kvpBrep2.Key}_{kvpBrep1.Key}");

                    // elbows
                    if (Properties.Settings.Default.detectCollisionControlPPRElbows == "Yes")
                    {
                        // Elbow solids of either line of the pair are tested against the other
                        // line, and the elbows of both lines against each other.
                        if (pprElbowBreps.ContainsKey(kvpBrep1.Key))
                        {
                            // Union on Curve arrays removes only repeated references, not
                            // geometrically equal curves, so matching cuts from the line and its
                            // elbows can each produce a dot.
                            foreach (var pprBrep in pprElbowBreps[kvpBrep1.Key])
                                brepIntersection = brepIntersection.Union(BrepIntersectionWithTimeout(pprBrep, kvpBrep2.Value, 3)).ToArray();
                            if (pprElbowBreps.ContainsKey(kvpBrep2.Key))
                            {
                                // This runs only when both lines have an elbow entry, and tests
                                // every elbow of the first line against every elbow of the second.
                                foreach (var pprBrep1 in pprElbowBreps[kvpBrep1.Key])
                                    foreach (var pprBrep2 in pprElbowBreps[kvpBrep2.Key])
                                        brepIntersection = brepIntersection.Union(BrepIntersectionWithTimeout(pprBrep1, pprBrep2, 3)).ToArray();
                            }
                        }
                        // Elbows of the second line are tested against the first line's solid
                        // whether or not the first line has elbows.
                        if (pprElbowBreps.ContainsKey(kvpBrep2.Key))
                        {
                            foreach (var pprBrep in pprElbowBreps[kvpBrep2.Key])
                                brepIntersection = brepIntersection.Union(BrepIntersectionWithTimeout(pprBrep, kvpBrep1.Value, 3)).ToArray();
                        }
                    }

                    foreach (var item in brepIntersection)
                    {
                        // The dot sits at the centre of the intersection curve's bounding box; the
                        // colour is set on the object so it does not depend on the layer colour.
                        doc.Objects.AddTextDot("Collision", item.GetBoundingBox(true).Center, new ObjectAttributes()
                        {
                            ColorSource = ObjectColorSource.ColorFromObject,
                            ObjectColor = Color.DarkBlue
                        });
                        collCnt++;
                    }
                }

                // Runs once for each line, after its pair loop, testing that line's solid against
                // every structure brep.
                if (Properties.Settings.Default.detectCollisionControlStructure == "Yes")
                {
                    foreach (var kvpBrepPen in t.Item2)
                    {
                        var pipeCurveControl = BrepIntersectionWithTimeout(kvpBrep1.Value, kvpBrepPen, 3);

                        if (Properties.Settings.Default.detectCollisionControlPPRElbows == "Yes")
                        {
                            // Elbow solids of the current line are also cut against the structure
                            // brep when elbow control is on.
                            if (pprElbowBreps.ContainsKey(kvpBrep1.Key))
                            {
                                foreach (var pprBrep in pprElbowBreps[kvpBrep1.Key])
                                    pipeCurveControl = pipeCurveControl.Union(BrepIntersectionWithTimeout(pprBrep, kvpBrepPen, 3)).ToArray();
                            }
                        }

                        foreach (Curve curve in pipeCurveControl)
                        {
                            BoundingBox bbCurve = curve.GetBoundingBox(true);

                            bool isInsideAnyPenBB = false;
                            foreach (var bbPen in t.Item1)
                            {
                                // A strict containment test means the cut must lie fully inside a
                                // penetration box, not merely touch its faces, for the cut to be
                                // ignored.
                                isInsideAnyPenBB = bbPen.Contains(bbCurve, true);
                                if (isInsideAnyPenBB)
                                    break;
                            }

                            // Cuts inside a penetration are where the line is meant to pass
                            // through the structure, so no dot is added for them.
                            if (isInsideAnyPenBB)
                                continue;

                            doc.Objects.AddTextDot("Collision", curve.GetBoundingBox(true).Center, new ObjectAttributes()
                            {
                                ColorSource = ObjectColorSource.ColorFromObject,
                                ObjectColor = Color.DarkBlue
                            });
                            collCnt++;
                        }
                    }
                }

                i++;

                // The check happens only after a whole line is finished, so the final count can go
                // somewhat past 1000 before the outer loop stops.
                if (collCnt > 1000)
                {
                    csLogger.msgBox("Over 1000 collisions detected! Stopping the control process.");
                    break;
                }
            }

            if (collCnt == 0)
                csLogger.log("No collision is detected.");
            else
                csLogger.log($"Detected {collCnt} collisions!");

            csLogger.log("Done.");
            // Redraws the active document's views so the new text dots appear.
            RhinoDoc.ActiveDoc.Views.Redraw();

            return Result.Success;
        }

        private Dictionary<Guid, List<Brep>> GetPPRPipeElbowBreps(Dictionary<Guid, double> pairs)
        {
            // Only lines whose own object has both NPMaterial "PPR" and NPType "PIPE" get an
            // entry; pipes of other materials are left out of the map.
            List<RhinoObject> pprPipes = pairs.Select(r => new ObjRef(r.Key).Object()).Where(r =>
                    r.Attributes.GetUserString("NPMaterial") == "PPR" & r.Attributes.GetUserString("NPType") == "PIPE").ToList();

            var d = new System.Collections.Generic.Dictionary<Guid, List<Brep>>();

            foreach (var pprPipe in pprPipes)
            {
                // Elbow objects are linked back to their pipe through NPCurveGuid, and their
                // NPType must end with "' Elbow"; the first sub-object's geometry is used as the
                // elbow solid.
                var breps = RhinoDoc.ActiveDoc.Objects.FindByUserString("NPCurveGuid", pprPipe.Id.ToString(), true)
                    .Where(r => r.Attributes.GetUserString("NPType").EndsWith("' Elbow"))
                    .Select(r => (r.GetSubObjects()[0].Geometry as Brep)).ToList();
                // A PPR pipe with no elbows still gets an empty list, so ContainsKey is true for
                // it and its loops simply do nothing.
                d.Add(pprPipe.Id, breps);
            }

            return d;
        }

        private Dictionary<Guid, Brep> GetChannelCabletrayBreps(List<ObjRef> selObjRefs, RhinoDoc doc)
        {
            List<Guid> channelGuids = new List<Guid>();
            List<Guid> cabletrayGuids = new List<Guid>();

            // With no selection, the centre curves are found directly by their NPType tag; with a
            // selection, the selected objects are followed to their centre curve through
            // NPCurveGuid.
            if (selObjRefs.Count == 0)
            {
                // channel
                channelGuids = doc.Objects
                    .FindByUserString("NPType", "CHANNEL", true)
                    .Where(r => r.Geometry is Curve)
                    .Select(r => r.Id)
                    .ToList();
                // cabletray
                cabletrayGuids = doc.Objects
                    .FindByUserString("NPType", "CABLETRAY", true)
                    .Where(r => r.Geometry is Curve)
                    .Select(r => r.Id)
                    .ToList();
            }
            else
            {
                // channel
                channelGuids = selObjRefs
                    .Where(r => r.Object().Attributes.GetUserString("NPType") == "CHANNEL")
                    .Select(r => r.Object().Attributes.GetUserString("NPCurveGuid"))
                    .Where(r => !string.IsNullOrWhiteSpace(r))
                    .Distinct()
                    .Select(r => new Guid(r))
                    .ToList();
                // cabletray
                cabletrayGuids = selObjRefs
                    .Where(r => r.Object().Attributes.GetUserString("NPType") == "CABLETRAY")
                    .Select(r => r.Object().Attributes.GetUserString("NPCurveGuid"))
                    .Where(r => !string.IsNullOrWhiteSpace(r))
                    .Distinct()
                    .Select(r => new Guid(r))
                    .ToList();
            }

            Dictionary<Guid, Brep> pairs = new Dictionary<Guid, Brep>();

            // build channel breps
            foreach (Guid chGuid in channelGuids)
            {
                // The map is passed by reference and filled in place; centre curves without a
                // usable section are skipped and have no entry.
                ProcessChannelCTrayGuid(chGuid, doc, true, ref pairs);
            }
            // build cabletray breps
            foreach (Guid cbtGuid in cabletrayGuids)
            {
                ProcessChannelCTrayGuid(cbtGuid, doc, false, ref pairs);
            }

            return pairs;
        }

        private void ProcessChannelCTrayGuid(Guid guid, RhinoDoc doc, bool isChannel, ref Dictionary<Guid, Brep> pairs)
        {
            Curve centerCurve = new ObjRef(guid).Curve();
            Point3d refPt = centerCurve.PointAtStart;
            // Of all objects linked to the curve, the one whose bounding box centre is nearest the
            // curve start is taken as the section profile.
            RhinoObject sectionObj = doc.Objects
                .FindByUserString("NPCurveGuid", guid.ToString(), true)
                .OrderBy(r => r.Geometry.GetBoundingBox(true).Center.DistanceTo(refPt))
                .FirstOrDefault();

            if (sectionObj == null)
                return;

            if (!(sectionObj.Geometry is Brep sectionBrep))
                return;

            string dims = sectionObj.Attributes.GetUserString("NPDimension");

            // The section must carry an NPDimension of the form "WxH"; if it is missing or has no
            // 'x', no solid is built.
            if (dims == null || !dims.Contains('x'))
                return;

            // For "200x100", w = 200 and h = 100; any parts after a second 'x' are ignored.
            double w = Double.Parse(dims.Split('x')[0], CultureInfo.InvariantCulture);
            double h = Double.Parse(dims.Split('x')[1], CultureInfo.InvariantCulture);

            // For channels the corner radius is one fifth of the smaller side, so "200x100" gives
            // 20; cable trays always use 150.
            double filetR = (isChannel) ? Math.Min(w, h) / 5 : 150;

            Curve fc = Curve.CreateFilletCornersCurve(centerCurve, filetR, 0.1, RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
            // If filleting fails and returns null, the sharp-cornered centre curve is swept
            // instead.
            fc = (fc == null) ? centerCurve : fc;

            // The profile is the first curve obtained by joining the section brep's edges with a
            // 0.1 tolerance.
            Curve section = Curve.JoinCurves(sectionBrep.DuplicateEdgeCurves(), 0.1)[0];

            SweepOneRail sweepOneRail = new SweepOneRail();
            sweepOneRail.SweepTolerance = 0.1;
            // Only the first brep the sweep returns is kept as the line's solid.
            Brep extrBrep = sweepOneRail.PerformSweep(fc, section)[0];

            pairs.Add(guid, extrBrep);
        }

        private (List<BoundingBox>, List<Brep>) GetPenBBsAndStructures(RhinoDoc doc)
        {
            // Penetrations are block instances on any sublayer of "PIPING MODEL::Penetrations::"
            // that also carry an NPPlaneYAx user string.
            List<RhinoObject> penLayerObjs = doc.Objects
                .FindByObjectType(ObjectType.InstanceReference)
                .Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.StartsWith("PIPING MODEL::Penetrations::") &
                    !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPPlaneYAx"))).ToList();

            // Only each penetration's bounding box is kept; it is used for the containment test on
            // structure cuts.
            List<BoundingBox> penLayerbbList = penLayerObjs.Select(r => r.Geometry.GetBoundingBox(true)).ToList();

            // Structure means any surface or brep object with no NPType tag, which keeps modelled
            // pipes, channels and trays out of this list.
            List<Brep> structureBreps = doc.Objects
                .FindByObjectType(ObjectType.Surface | ObjectType.Brep)
                .Where(r => string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NPType")))
                .Select(r => r.Geometry as Brep)
                .ToList();

            return (penLayerbbList, structureBreps);
        }

        internal static Curve[] BrepIntersectionWithTimeout(Brep b1, Brep b2, int seconds)
        {
            // The intersection runs on a thread-pool task; after a timeout the task is not
            // cancelled and keeps running in the background.
            Task<Curve[]> task = Task.Run(() => BrepIntersection(b1, b2));
            if (task.Wait(TimeSpan.FromSeconds(seconds)))
                return task.Result;
            else
                return new Curve[0];
        }

        internal static Curve[] BrepIntersection(Brep b1, Brep b2)
        {
            try
            {
                // The 0.1 tolerance matches the fillet, sweep and pipe tolerances; intersection
                // points are discarded, and only curves are reported.
                Intersection.BrepBrep(b1, b2, 0.1, out Curve[] crvs, out Point3d[] _);
                return crvs;
            }
            catch
            {
                // Any exception from the intersection is treated as no collision.
                return new Curve[0];
            }
        }

        private Dictionary<Guid, Brep> GetPipeBreps(Dictionary<Guid, double> pairs)
        {
            Dictionary<Guid, Brep> d = new Dictionary<Guid, Brep>();

            foreach (KeyValuePair<Guid, double> kvp in pairs)
            {
                ObjRef or = new ObjRef(kvp.Key);

                // The pipe's layer name is the key into the pipe cache, which is loaded for that
                // layer the first time it is needed.
                string layerName = RhinoDoc.ActiveDoc.Layers[or.Object().Attributes.LayerIndex].Name;
                if (!csCacheHandler.pipeCache.ContainsKey(layerName))
                    CmdMakePipe.getPipeToCache(layerName);
                csPipe csp = csCacheHandler.pipeCache[layerName];

                Curve centerCurve = or.Curve();
                // Corners are rounded with the pipe type's rad90 value, so the solid follows the
                // filleted route rather than sharp corners.
                Curve fc = Curve.CreateFilletCornersCurve(centerCurve, csp.rad90, 0.1,
                    RhinoDoc.ActiveDoc.ModelAngleToleranceRadians);
                fc = (fc == null) ? centerCurve : fc;

                // A single round, uncapped pipe of the line's radius is built along the rail, and
                // the first result is kept.
                Brep extrBrep = Brep.CreatePipe(fc, kvp.Value, false, PipeCapMode.None, true, 0.1,
                    RhinoDoc.ActiveDoc.ModelAngleToleranceRadians)[0];

                d.Add(kvp.Key, extrBrep);
            }

            return d;
        }

        private Dictionary<Guid, double> GetPipeGuidsAndRadii(List<ObjRef> selObjRefs, RhinoDoc doc)
        {
            List<Guid> pipeGuids = new List<Guid>();

            // With no selection, every curve tagged NPType "PIPE" is checked; otherwise, selected
            // objects other than channels and cable trays are mapped to their centre curve through
            // NPCurveGuid.
            if (selObjRefs.Count == 0)
                pipeGuids = doc.Objects
                    .FindByUserString("NPType", "PIPE", true)
                    .Where(r => r.Geometry is Curve)
                    .Select(r => r.Id)
                    .ToList();
            else
                pipeGuids = selObjRefs
                    .Where(r => r.Object().Attributes.GetUserString("NPType") != "CHANNEL" &&
                        r.Object().Attributes.GetUserString("NPType") != "CABLETRAY")
                    .Select(r => r.Object().Attributes.GetUserString("NPCurveGuid"))
                    .Where(r => !string.IsNullOrWhiteSpace(r))
                    .Distinct()
                    .Select(r => new Guid(r))
                    .ToList();

            Dictionary<Guid, double> d = new Dictionary<Guid, double>();
            foreach (Guid g in pipeGuids)
            {
                // The radius comes from the first brep that points back to this curve; curves
                // without such a brep are left out and never get a solid.
                RhinoObject ro = doc.Objects
                    .FirstOrDefault(r => r.Geometry is Brep
                        & r.Attributes.GetUserString("NPCurveGuid") == g.ToString());
                if (ro == null)
                    continue;

                string s = ro.Attributes.GetUserString("NPOuterDiameter");
                double db = Double.Parse(s, CultureInfo.InvariantCulture);
                // NPOuterDiameter is parsed with invariant culture, so "110" gives a radius of 55.
                d.Add(g, db / 2);
            }

            return d;
        }
    }
}
