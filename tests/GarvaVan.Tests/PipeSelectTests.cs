/*
 * Each test starts a fresh document and database, builds one pipe with Catalogue.MakePipe's
 * default pipe type, runs one command with scripted command-line answers, and then compares either
 * the selected object ids or the text dots held by csShowDimConduit.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Xunit;

namespace GarvaVan.Tests
{
    /// <summary>
    /// The jobs that select or label the parts of a built pipe: npSelPipe, npSelectBadObjects, npShowPipeDims.
    /// </summary>
    public class PipeSelectTests
    {
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>A fresh document with one DN50 pipe built along the points.</summary>
        static void Pipe(params string[] points)
        {
            Session.Start();
            Catalogue.Seed();
            var (_, result) = Catalogue.MakePipe(points);
            Assert.Equal(Result.Success, result);
        }

        /// <summary>
        /// The ids are sorted so the comparison doesn't depend on the order Rhino returns selected
        /// objects; every expected list is sorted the same way.
        /// </summary>
        static Guid[] Selected() => Doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id).OrderBy(i => i).ToArray();

        [Fact]
        public void SelPipe_SelectsTheWholeRunOfAPickedPart()
        {
            Pipe("0,0,0", "1000,0,0", "1000,1000,0");
            // This line lies off the pipe and must stay unselected, which shows that npSelPipe
            // takes only the run of the picked part.
            Session.Run("Line", "0,500,0\n500,500,0\n");
            var line = Doc.Objects.Last().Id;
            var part = Doc.Objects.First(o => o.ObjectType == ObjectType.InstanceReference);
            Doc.Objects.UnselectAll();

            var (result, _) = Session.Run("npSelPipe", part.Id + "\n");

            Assert.Equal(Result.Success, result);
            // The whole run means every object except the line, so the pipe is expected to add
            // nothing else to the document.
            Assert.Equal(Doc.Objects.Select(o => o.Id).Where(i => i != line).OrderBy(i => i), Selected()); // curve, segments, elbow
        }

        [Fact]
        public void SelectBadObjects_SelectsOnlyPipingPartsThatLostTheirLinks()
        {
            Pipe("0,0,0", "1000,0,0", "1000,1000,0");
            var lost = new[] { Doc.Objects.First(o => o.ObjectType == ObjectType.InstanceReference), Doc.Objects.First(o => o.ObjectType == ObjectType.Brep) };
            // Removing NPCurveGuid is what counts as a lost link here; CommitChanges writes the
            // changed attributes back to the document object.
            foreach (var o in lost) { o.Attributes.DeleteUserString("NPCurveGuid"); o.CommitChanges(); }
            Session.Run("Box", "0,500,0\n500,900,300\n"); // not on a piping layer

            // Intact pipe parts and the box stay unselected, so the expected selection is exactly
            // the two stripped parts.
            var (result, _) = Session.Run("npSelectBadObjects", "\n");

            Assert.Equal(Result.Success, result);
            Assert.Equal(lost.Select(o => o.Id).OrderBy(i => i), Selected());
        }

        [Fact]
        public void ShowPipeDims_LabelsVerticesByFrame_ThenClears_ThenByStartPoint()
        {
            // The setting picks the label style before the first run; the DimensionType option
            // later switches it.
            Properties.Settings.Default.showDimType = "Frame";
            Pipe("2500,0,1800", "1300,0,1800", "1300,700,1800");
            var part = Doc.Objects.First(o => o.ObjectType == ObjectType.Brep).Id;
            // EnabledConduits is a private static list of DisplayConduit, so it is read by
            // reflection to see whether the label conduit is on.
            var conduits = (System.Collections.IList)typeof(Rhino.Display.DisplayConduit).GetField("EnabledConduits", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            string[] Dots() => csShowDimConduit.textDots.Select(d => d.Text.Replace("\n", " ") + "@" + d.Point).ToArray();
            Doc.Objects.UnselectAll();

            var shown = Session.Run("npShowPipeDims", "FrameSpace=600\nZ_Reference=1500\n" + part + "\n");

            Assert.Equal(Result.Success, shown.result);
            // With FrameSpace 600, x 2500 gives frame 4 plus 100 and x 1300 gives frame 2 plus
            // 100; Z_Reference 1500 makes z 1800 read as 300 above that baseline.
            Assert.Equal(new[] { "FR4+100 Y:CL0 Z:300@BL1500@2500,0,1800", "FR2+100 Y:CL0 Z:300@BL1500@1300,0,1800", "FR2+100 Y:CL700 Z:300@BL1500@1300,700,1800" }, Dots());
            Assert.Contains(conduits.OfType<csShowDimConduit>(), c => c.Enabled);
            Assert.Equal("1", Doc.Strings.GetValue("pidot"));

            // Running with no answers while labels are shown clears them and returns Cancel, and
            // pidot goes back to "0".
            var cleared = Session.Run("npShowPipeDims");

            Assert.Equal(Result.Cancel, cleared.result);
            Assert.Empty(csShowDimConduit.textDots);
            Assert.Equal("0", Doc.Strings.GetValue("pidot"));

            Doc.Objects.UnselectAll();
            Session.Run("npShowPipeDims", "DimensionType\n" + part + "\n");

            Assert.Equal("StartPoint", Properties.Settings.Default.showDimType);
            // Each StartPoint dot except the last holds its vertex minus the next one (2500 − 1300
            // = 1200, 0 − 700 = −700); the last vertex shows its frame, y 700 and z 1800.
            Assert.Equal(new[] { "X:1200 Y:0 Z:0@2500,0,1800", "X:0 Y:-700 Z:0@1300,0,1800", "X:FR2+100 Y:700 Z:1800@1300,700,1800" }, Dots());
        }
    }
}
