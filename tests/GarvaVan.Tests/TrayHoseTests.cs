/*
 * Drives the cable tray, channel and hose commands through Session.Run with scripted picks. Each
 * run uses a Dialogs whose OnForm either picks a catalogue row by name or closes the form. The
 * tests then check layers, user strings, block names and the rounded bounding boxes of the built
 * bodies, whose extents reveal width, height, isolation and orientation. Each test starts a fresh
 * session seeded with trays and hoses. Tray and channel parts are found through Parts, and hose
 * bodies through a HosePLK user string holding the curve's id.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using static GarvaVan.Tests.Catalogue;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Cable trays, channels and hoses (make, edit, flip, connect, split) and the rules they rest on: the tray layer
    /// name and its flip, the split keeping the user strings, the hose bends.
    /// </summary>
    public class TrayHoseTests
    {
        /// <summary>
        /// These layer and block names are built from type, width x height, an optional isolation
        /// mark and material, as the assertions expect them.
        /// </summary>
        const string Tray = "CABLETRAY_300x100_ALU", Channel = "CHANNEL_200x80_ALU", IsoChannel = "CHANNEL_200x80_ISOLATED_ALU", Hydraulic25 = "Hydraulic_HOSE_25x35";

        /// <summary>
        /// FindId gives null once the object is gone, which the connect test relies on.
        /// </summary>
        static RhinoObject Obj(Guid id) => RhinoDoc.ActiveDoc.Objects.FindId(id);

        /// <summary>
        /// Sorted names let block comparisons ignore the order in which parts are returned.
        /// </summary>
        static string[] Blocks(RhinoObject[] parts) => parts.OfType<InstanceObject>().Select(o => o.InstanceDefinition.Name).OrderBy(s => s).ToArray();

        /// <summary>
        /// The centre curve carries the same HosePLK value as its body, so it is filtered out here.
        /// </summary>
        static RhinoObject[] HoseParts(Guid curve) => RhinoDoc.ActiveDoc.Objects.FindByUserString("HosePLK", curve.ToString(), true).Where(o => o.Id != curve).ToArray();

        /// <summary>
        /// Only Brep bodies are united, so elbow blocks do not affect the extents. With no bodies
        /// the box stays BoundingBox.Empty.
        /// </summary>
        static BoundingBox Box(RhinoObject[] parts)
        {
            var box = BoundingBox.Empty;
            foreach (var p in parts.Where(p => p.ObjectType == ObjectType.Brep))
                box.Union(p.Geometry.GetBoundingBox(true));
            return box;
        }

        [Fact]
        public void MakeCableTray_CancelledFormEndsCommand_SelectBuildsBodiesAndElbowOnTrayLayer()
        {
            Session.Start();
            SeedTraysAndHoses();
            var curve = Draw("0,0,0", "2000,0,0", "2000,2000,0");

            // Pressing Select with no row chosen, then closing the form, must end the command with
            // Failure and a message. Only the drawn curve remains, so the count is 1.
            var noRow = new Dialogs { OnForm = f => { Dialogs.Click(f, "btnSelect"); f.Close(); } };
            var (cancelled, _) = Session.Run("npMakeCableTray", curve + "\n", noRow);
            Assert.Equal((Result.Failure, 1, "Please select a channel first!"), (cancelled, RhinoDoc.ActiveDoc.Objects.Count(), noRow.Messages.Single()));
            Assert.Null(RhinoHost.Host.LastException);
            var (result, _) = Session.Run("npMakeCableTray", curve + "\n", new Dialogs { OnForm = PickTrayOrHose(Tray) });

            Assert.Equal(Result.Success, result);
            var crv = Obj(curve);
            // The layer path is the piping root, then the system, then the tray name.
            Assert.Equal("PIPING MODEL::Ballast::" + Tray, LayerOf(crv));
            Assert.Equal(new[] { "300", "100", "4", "CableTray", "0", "", "Aluminium", "CABLETRAY", "300x100" },
                new[] { "NPChannelWidth", "NPChannelHeight", "NPChannelMatID", "NPChannelType", "NPChannelIsolation", "NPSubsystem", "NPMaterial", "NPType", "NPDimension" }.Select(crv.Attributes.GetUserString));
            var parts = Parts(curve);
            Assert.Equal(4, parts.Count(p => p.ObjectType == ObjectType.Brep));
            Assert.Equal(new[] { Tray + "_90ELBOW_H" }, Blocks(parts));
            Assert.All(parts, p => Assert.Equal(("PIPING MODEL::Ballast::" + Tray, "300x100"), (LayerOf(p), p.Attributes.GetUserString("NPDimension"))));
            // The tray lies flat: 300 wide across the run, 100 high, cut back at the corner for the elbow.
            var box = Box(parts);
            // The tray is 300 wide and centred, so min Y is -150. Its height of 100 is centred, so
            // max Z is 50. The second leg at x = 2000 adds its half width, giving max X = 2150.
            Assert.Equal((-150.0, 50.0, 2150.0), (Math.Round(box.Min.Y, 6), Math.Round(box.Max.Z, 6), Math.Round(box.Max.X, 6)));
        }

        [Fact]
        public void MakeCableTray_IsolatedRowRecordsItsIsolation_AlsoWhenTheFormConfirmsItselfAgain()
        {
            Session.Start();
            SeedTraysAndHoses();
            using (var ctx = new pipingEntities())
            {
                // An isolated 300x100 tray row with Isolation 10 is added to the seeded catalogue.
                ctx.Channel.Add(new Channel { Width = 300, Height = 100, MaterialID = 4, Type = "CableTray", Isolation = 10, Radius = 40, AddedBy = 1, ShowTo = 1 });
                ctx.SaveChanges();
            }

            var (curve, _) = MakeTrayOrHose("npMakeCableTray", "CABLETRAY_300x100_ISOLATED_ALU", "0,0,0", "2000,0,0");
            Assert.Equal(("PIPING MODEL::Ballast::CABLETRAY_300x100_ISOLATED_ALU", "10"), (LayerOf(Obj(curve)), Obj(curve).Attributes.GetUserString("NPChannelIsolation")));
            // Rerunning on the same curve with the default Dialogs must keep the recorded
            // isolation of 10.
            Assert.Equal(Result.Success, Session.Run("npMakeCableTray", curve + "\n").result);
            Assert.Equal("10", Obj(curve).Attributes.GetUserString("NPChannelIsolation"));
        }

        [Fact]
        public void MakeChannel_IsolationWidensBodyAndNamesLayerAndElbow()
        {
            Session.Start();
            SeedTraysAndHoses();

            var (curve, result) = MakeTrayOrHose("npMakeChannel", IsoChannel, "0,0,0", "2000,0,0", "2000,2000,0");

            Assert.Equal(Result.Success, result);
            var crv = Obj(curve);
            Assert.Equal("PIPING MODEL::Ballast::" + IsoChannel, LayerOf(crv));
            Assert.Equal(new[] { "200", "80", "Channel", "10", "CHANNEL", "200x80" },
                new[] { "NPChannelWidth", "NPChannelHeight", "NPChannelType", "NPChannelIsolation", "NPType", "NPDimension" }.Select(crv.Attributes.GetUserString));
            var parts = Parts(curve);
            Assert.Equal(new[] { "CHANNEL_200x80_ISOLATED10_ALU_90ELBOW_H" }, Blocks(parts));
            Assert.All(parts.Where(p => p.ObjectType == ObjectType.Brep), p => Assert.Equal("CHANNEL", p.Attributes.GetUserString("NPType")));
            var box = Box(parts);
            // Isolation 10 on each side widens 200 to 220, so min Y is -110. The 80 height becomes
            // 100, so max Z is 50.
            Assert.Equal((-110.0, 50.0), (Math.Round(box.Min.Y, 6), Math.Round(box.Max.Z, 6)));
        }

        [Fact]
        public void EditCableTrayAndChannel_PickedPartsRebuiltOnChosenLayer()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (tray, _) = MakeTrayOrHose("npMakeCableTray", Tray, "0,0,0", "2000,0,0", "2000,2000,0");
            var (channel, _) = MakeTrayOrHose("npMakeChannel", Channel, "0,0,1000", "2000,0,1000");
            var old = Parts(tray).Concat(Parts(channel)).Select(p => p.Id).ToList();

            // Editing picks one body and a new row, and the whole run is rebuilt on that row's
            // layer.
            var (trayResult, _) = Session.Run("npEditCableTray", Parts(tray)[0].Id + "\n", new Dialogs { OnForm = PickTrayOrHose("CABLETRAY_400x100_ALU") });
            var (channelResult, _) = Session.Run("npEditChannel", Parts(channel)[0].Id + "\n", new Dialogs { OnForm = PickTrayOrHose(IsoChannel) });

            Assert.Equal((Result.Success, Result.Success), (trayResult, channelResult));
            Assert.Equal(("PIPING MODEL::Ballast::CABLETRAY_400x100_ALU", "400"), (LayerOf(Obj(tray)), Obj(tray).Attributes.GetUserString("NPChannelWidth")));
            Assert.Equal(("PIPING MODEL::Ballast::" + IsoChannel, "10"), (LayerOf(Obj(channel)), Obj(channel).Attributes.GetUserString("NPChannelIsolation")));
            Assert.Equal(new[] { "CABLETRAY_400x100_ALU_90ELBOW_H" }, Blocks(Parts(tray)));
            // None of the old part ids survive: every part is deleted and rebuilt.
            Assert.DoesNotContain(Parts(tray).Concat(Parts(channel)), p => old.Contains(p.Id));
            // The 400 wide tray gives min Y = -200. The isolated 200 channel gives 220 / 2 = 110,
            // so min Y = -110.
            Assert.Equal((-200.0, -110.0), (Math.Round(Box(Parts(tray)).Min.Y, 6), Math.Round(Box(Parts(channel)).Min.Y, 6)));
        }

        [Fact]
        public void FlipChannelTray_SwapsWidthAndHeight_OnTheHxWLayer_AndBackAgain()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (tray, _) = MakeTrayOrHose("npMakeCableTray", Tray, "0,0,0", "2000,0,0", "2000,2000,0");
            // Parts are looked up again on every call, because each flip rebuilds them with new
            // ids.
            string AllParts() => string.Join(" ", Parts(tray).Select(p => p.Id)) + "\n";

            var (result, _) = Session.Run("npFlipChannelTray", AllParts());

            Assert.Equal(Result.Success, result);
            // Flipping swaps the size in the layer name (100x300) and marks the curve as flipped.
            Assert.Equal(("PIPING MODEL::Ballast::CABLETRAY_100x300_ALU", "true"), (LayerOf(Obj(tray)), Obj(tray).Attributes.GetUserString("NPisFlipped")));
            var parts = Parts(tray);
            Assert.Equal(new[] { "CABLETRAY_100x300_ALU_90ELBOW_V" }, Blocks(parts));
            Assert.Equal(4, parts.Count(p => p.ObjectType == ObjectType.Brep));
            // Now 100 lies across the run and 300 stands up, so min Y is -50 and max Z is 150. The
            // elbow becomes the _V block.
            Assert.Equal((-50.0, 150.0), (Math.Round(Box(parts).Min.Y, 6), Math.Round(Box(parts).Max.Z, 6)));

            Session.Run("npFlipChannelTray", AllParts());

            // A second flip restores the original layer and the _H elbow, with the flag set to
            // "false".
            Assert.Equal(("PIPING MODEL::Ballast::" + Tray, "false"), (LayerOf(Obj(tray)), Obj(tray).Attributes.GetUserString("NPisFlipped")));
            Assert.Equal(new[] { Tray + "_90ELBOW_H" }, Blocks(Parts(tray)));
        }

        [Fact]
        public void ConnectChannel_LoftsTheGapBetweenPickedEndsIntoAConnectorBlock()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (first, _) = MakeTrayOrHose("npMakeChannel", Channel, "0,0,0", "1000,0,0");
            var (second, _) = MakeTrayOrHose("npMakeChannel", Channel, "1500,0,0", "2500,0,0");

            // Each pick is a curve id with "@" and a point near the facing end: 990 on the first
            // run, 1510 on the second.
            var (result, _) = Session.Run("npConnectChannel", first + "@990,0,0\n" + second + "@1510,0,0\n");

            Assert.Equal(Result.Success, result);
            var connector = RhinoDoc.ActiveDoc.Objects.OfType<InstanceObject>().Single(o => o.InstanceDefinition.Name.StartsWith("CH_CONN"));
            Assert.Equal(("CH_CONN_Aluminium_200x80_200x80", "PIPING MODEL::Ballast::" + Channel), (connector.InstanceDefinition.Name, LayerOf(connector)));
            var box = connector.Geometry.GetBoundingBox(true);
            // The connector fills the 500 gap from x = 1000 to 1500. Its max Y of 100 and max Z of
            // 40 are half the 200 width and half the 80 height.
            Assert.Equal((1000.0, 1500.0, 100.0, 40.0), (Math.Round(box.Min.X, 6), Math.Round(box.Max.X, 6), Math.Round(box.Max.Y, 6), Math.Round(box.Max.Z, 6)));
        }

        [Fact]
        public void MakeHose_CancelledFormEndsCommand_SelectSweepsHoseOnHoseLayer_DeletedCurveTakesItsBody()
        {
            Session.Start();
            SeedTraysAndHoses();
            var curve = Draw("0,0,0", "1000,0,0", "1000,1000,0");

            // Closing the hose form gives Cancel, not the trays' Failure, and adds nothing besides
            // the curve.
            var (cancelled, _) = Session.Run("npMakeHose", curve + "\n", new Dialogs { OnForm = f => f.Close() });
            Assert.Equal((Result.Cancel, 1), (cancelled, RhinoDoc.ActiveDoc.Objects.Count()));
            var (result, _) = Session.Run("npMakeHose", curve + "\n", new Dialogs { OnForm = PickTrayOrHose("25") });

            Assert.Equal(Result.Success, result);
            var hose = HoseParts(curve);
            Assert.Equal(ObjectType.Brep, hose.Single().ObjectType);
            // The body and its curve carry the same strings and the same layer, with HosePLK
            // holding the curve's id.
            Assert.All(hose.Append(Obj(curve)), o => Assert.Equal(new[] { curve.ToString(), "25", "Hose", "Hydraulic", "35", "150", "0.9", "PIPING MODEL::Ballast::" + Hydraulic25 },
                new[] { "HosePLK", "NPDimension", "NPType", "NPHoseType", "NPOuterDiameter", "NPBendRadius", "NPWeightKgm" }.Select(o.Attributes.GetUserString).Append(LayerOf(o))));
            var box = Box(hose);
            // An outer diameter of 35 gives a radius of 17.5, which sets min Y and the max X of
            // 1017.5 on the second leg.
            Assert.Equal((-17.5, 1017.5, 1000.0), (Math.Round(box.Min.Y, 6), Math.Round(box.Max.X, 6), Math.Round(box.Max.Y, 6)));

            Session.Run("Delete", curve + "\n");

            // Deleting the centre curve also removes its hose body, leaving the document empty.
            Assert.Empty(RhinoDoc.ActiveDoc.Objects);
        }

        [Fact]
        public void HoseBends_TakeTheBendRadius_OrHalfTheShorterSegmentWhenTheBendDoesNotFit()
        {
            Session.Start();
            var doc = RhinoDoc.ActiveDoc;
            var roomy = doc.Objects.FindId(doc.Objects.AddPolyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0) }));
            var tight = doc.Objects.FindId(doc.Objects.AddPolyline(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 200, 0) }));

            Assert.True(CmdMakeHose.bendFromCorners(roomy, 150, 0.1).TryGetPolyline(out _) == false);
            // Legs of 1000 and 1000 fit a 150 radius. Each leg loses 150 at the corner and a
            // quarter arc of π·150/2 ≈ 235.6 takes its place, about 1935.6 in all.
            Assert.Equal(1000 - 2 * 150 + Math.PI * 150 / 2 + 1000, CmdMakeHose.bendFromCorners(roomy, 150, 0.1).GetLength(), 6);
            // The 200 leg cannot hold a 150 bend, so the radius becomes 200 / 2 = 100. The total
            // is then 800 + 157.1 + 200 ≈ 1157.1.
            Assert.Equal(1000 - 2 * 100 + Math.PI * 100 / 2 + 200, CmdMakeHose.bendFromCorners(tight, 150, 0.1).GetLength(), 6);
        }

        [Fact]
        public void EditHose_CancelRebuildsFromItsOwnValues_SelectRebuildsAsChosenHose()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (curve, _) = MakeTrayOrHose("npMakeHose", "25", "0,0,0", "1000,0,0", "1000,1000,0");
            var (other, _) = MakeTrayOrHose("npMakeHose", "32", "0,2000,0", "1000,2000,0");
            var body = HoseParts(curve).Single().Id;

            // Closing the form while editing both bodies rebuilds each hose from its own stored
            // values, so the 25 and 32 sizes stay.
            var (kept, _) = Session.Run("npEditHose", body + " " + HoseParts(other).Single().Id + "\n", new Dialogs { OnForm = f => f.Close() });
            Assert.Equal(("25", "32"), (Obj(curve).Attributes.GetUserString("NPDimension"), Obj(other).Attributes.GetUserString("NPDimension")));
            var rebuilt = HoseParts(curve).Single();
            Assert.Equal((Result.Success, "35", "PIPING MODEL::Ballast::" + Hydraulic25), (kept, rebuilt.Attributes.GetUserString("NPOuterDiameter"), LayerOf(rebuilt)));
            Assert.NotEqual(body, rebuilt.Id);
            var (result, _) = Session.Run("npEditHose", rebuilt.Id + "\n", new Dialogs { OnForm = PickTrayOrHose("32") });

            Assert.Equal(Result.Success, result);
            var hose = HoseParts(curve).Single();
            Assert.Equal(("44", "200", "1.2", "PIPING MODEL::Ballast::Hydraulic_HOSE_32x44"), (hose.Attributes.GetUserString("NPOuterDiameter"),
                hose.Attributes.GetUserString("NPBendRadius"), hose.Attributes.GetUserString("NPWeightKgm"), LayerOf(Obj(curve))));
            // The 32 hose's outer diameter of 44 gives min Y = -22.
            Assert.Equal(-22.0, Math.Round(Box(new[] { hose }).Min.Y, 6));
        }

        [Fact]
        public void ConnectHose_BlendsTheFacingEnds_AndRebuildsOneHose()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (first, _) = MakeTrayOrHose("npMakeHose", "25", "0,0,0", "1000,0,0");
            var (second, _) = MakeTrayOrHose("npMakeHose", "25", "1500,500,0", "2500,500,0");
            // a hose of unknown weight, as makeHose stores it
            Obj(first).Attributes.SetUserString("NPWeightKgm", "Unknown");

            var (result, _) = Session.Run("npConnectHose", first + " " + second + "\n");

            Assert.Equal(Result.Success, result);
            Assert.Null(Obj(second));
            var joined = (Curve)Obj(first).Geometry;
            // The second curve is absorbed: the joined curve runs from the first start to the
            // second end.
            Assert.Equal((new Point3d(0, 0, 0), new Point3d(2500, 500, 0)), (joined.PointAtStart, joined.PointAtEnd));
            Assert.Empty(HoseParts(second));
            var box = Box(HoseParts(first));
            // The hose body covers the whole joined run, widened by the 17.5 radius on each side.
            Assert.Equal((0.0, 2500.0, -17.5, 517.5), (Math.Round(box.Min.X, 6), Math.Round(box.Max.X, 6), Math.Round(box.Min.Y, 6), Math.Round(box.Max.Y, 6)));
        }

        /// <summary>The user strings of an object but its own id (NPCurveGuid, HosePLK).</summary>
        static string[] Strings(RhinoObject obj)
        {
            // Values equal to the object's own id are left out, so split pieces with new ids still
            // compare equal. Each entry is key=value, sorted.
            var strings = obj.Attributes.GetUserStrings();
            return strings.AllKeys.Where(k => strings[k] != obj.Id.ToString()).Select(k => k + "=" + strings[k]).OrderBy(s => s).ToArray();
        }

        /// <summary>The centre curves on the layer, by their start.</summary>
        static RhinoObject[] Runs(string layer) =>
            RhinoDoc.ActiveDoc.Objects.Where(o => o.ObjectType == ObjectType.Curve && LayerOf(o).EndsWith(layer)).OrderBy(o => ((Curve)o.Geometry).PointAtStart.X + ((Curve)o.Geometry).PointAtStart.Y).ToArray();

        [Fact]
        public void SplitPipe_PipeChannelAndHoseEachSplitInTwo_PiecesKeepTheirUserStringsAndAreRebuilt()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (pipe, _) = MakePipe("0,0,0", "1000,0,0", "1000,1000,0");
            var (channel, _) = MakeTrayOrHose("npMakeChannel", IsoChannel, "0,0,1000", "1000,0,1000", "1000,1000,1000");
            var (hose, _) = MakeTrayOrHose("npMakeHose", "25", "0,0,2000", "1000,0,2000", "1000,1000,2000");
            var before = new[] { pipe, channel, hose }.Select(id => Strings(Obj(id))).ToList();
            // The layers are listed in pipe, channel, hose order. Dividing z by 1000 maps a run to
            // its layer index: 0 to the pipe, 2000 to the hose.
            var layers = new[] { pipe, channel, hose }.Select(id => RhinoDoc.ActiveDoc.Layers[Obj(id).Attributes.LayerIndex].Name).ToList();

            // a point at an end of a pipe or hose splits nothing and leaves it as it was
            Assert.All(new[] { (pipe, 0), (hose, 2000) }, r => Assert.Equal((Result.Success, 1), (Session.Run("npSplitPipe", r.Item1 + "\n0,0," + r.Item2 + "\n").result, Runs(layers[r.Item2 / 1000]).Length)));

            var results = new[] { (pipe, 0), (channel, 1000), (hose, 2000) }.Select(r =>
            {
                // Clearing the selection keeps an earlier split's selection from joining the next
                // pick.
                RhinoDoc.ActiveDoc.Objects.UnselectAll();
                // Each run is picked through a built object: Parts for the pipe and channel,
                // HoseParts for the hose. The split point is 500 along the first leg.
                return Session.Run("npSplitPipe", Parts(r.Item1).Concat(HoseParts(r.Item1)).First().Id + "\n500,0," + r.Item2 + "\n").result;
            }).ToList();

            Assert.All(results, r => Assert.Equal(Result.Success, r));
            for (int i = 0; i < 3; i++)
            {
                var pieces = Runs(layers[i]);
                Assert.Equal(2, pieces.Length);
                // The first piece runs from the start to x = 500, and the second ends at the
                // corner leg's end (1000, 1000).
                Assert.Equal((new Point3d(0, 0, 1000 * i), new Point3d(500, 0, 1000 * i), new Point3d(1000, 1000, 1000 * i)),
                    (((Curve)pieces[0].Geometry).PointAtStart, ((Curve)pieces[0].Geometry).PointAtEnd, ((Curve)pieces[1].Geometry).PointAtEnd));
                Assert.All(pieces, p => Assert.Equal(before[i], Strings(p)));
                // Both pieces are rebuilt with parts of their own, hose bodies for the hose.
                Assert.All(pieces, p => Assert.NotEmpty(i == 2 ? HoseParts(p.Id) : Parts(p.Id)));
            }
            // Only the second piece, which holds the corner, keeps the 90° elbow block.
            Assert.Equal(new[] { IsoChannel.Replace("ISOLATED", "ISOLATED10") + "_90ELBOW_H" }, Blocks(Parts(Runs(IsoChannel)[1].Id)));
            Assert.Empty(Blocks(Parts(Runs(IsoChannel)[0].Id)));
            var hosePiece = Runs(Hydraulic25)[0].Id;
            // Each hose piece has its own body, which goes with it when the piece is deleted.
            Session.Run("Delete", hosePiece + "\n");
            Assert.Empty(HoseParts(hosePiece));
        }

        [Fact]
        public void MultiSplit_SplitsEachRunAtEveryPoint_AndRemovesTheNumberedPoints()
        {
            Session.Start();
            SeedTraysAndHoses();
            var (tray, _) = MakeTrayOrHose("npMakeCableTray", Tray, "0,0,0", "3000,0,0");
            var (channel, _) = MakeTrayOrHose("npMakeChannel", Channel, "0,1000,0", "3000,1000,0");

            // A tray body and the channel's curve are picked together, then two split points, then
            // Enter to finish.
            var (result, _) = Session.Run("npMultiSplit", Parts(tray)[0].Id + " " + channel + "\n1000,0,0\n2000,0,0\n\n");

            Assert.Equal(Result.Success, result);
            // Two points split each 3000 run into three 1000 pieces starting at 0, 1000 and 2000.
            Assert.Equal(new[] { 0.0, 1000, 2000 }, Runs(Tray).Select(o => ((Curve)o.Geometry).PointAtStart.X));
            Assert.Equal(new[] { 0.0, 1000, 2000 }, Runs(Channel).Select(o => ((Curve)o.Geometry).PointAtStart.X));
            Assert.All(Runs(Tray).Concat(Runs(Channel)), p => Assert.Equal(1000, ((Curve)p.Geometry).GetLength(), 6));
            Assert.Equal(new[] { "CABLETRAY", "CABLETRAY", "CABLETRAY", "CHANNEL", "CHANNEL", "CHANNEL" }, Runs(Tray).Concat(Runs(Channel)).Select(o => o.Attributes.GetUserString("NPType")));
            // No text dot is left once the split is finished.
            Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.ObjectType == ObjectType.TextDot);
        }
    }
}
