/*
 * Each test starts a Rhino session, then draws boxes and pipes and marks safe areas through the
 * manager form. It then runs npAutoRoute with its command-line answers given as one
 * newline-separated string, and checks the curve it leaves: its vertices, layer and elbow parts,
 * and the event counters in the database. The grid tests call csAutoRouteHandler.CreateGrid
 * directly and read the result back through csPointCloudHandler.Load. The helpers share no fields
 * and read everything from RhinoDoc.ActiveDoc, so each test begins with Session.Start before
 * drawing anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarvaVan.Logic.Handlers;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace GarvaVan.Tests
{
    /// <summary>
    /// npSafeAreaManager (safe areas marked and unmarked, a point cloud stored as the grid) and npAutoRoute (a route
    /// through the safe areas built as a pipe), and the rules they rest on: the grid of the safe areas' skin, the
    /// fewest-turns search.
    /// </summary>
    public class AutoRouteTests
    {
        /// <summary>
        /// An expression-bodied property, so it is read again on each use and follows whatever
        /// document the latest Session.Start left active.
        /// </summary>
        static RhinoDoc Doc => RhinoDoc.ActiveDoc;

        /// <summary>
        /// Draws a box with Rhino's own Box command, answering its two corner prompts with the
        /// given texts. It returns the id of the last object in the document's table, which is
        /// taken to be the box just added.
        /// </summary>
        static Guid Box(string from, string to)
        {
            Session.Run("Box", from + "\n" + to + "\n");
            return Doc.Objects.Last().Id;
        }

        /// <summary>Opens npSafeAreaManager and clicks its button, answering its prompt with the objects.</summary>
        static FormSafeAreaManager Manage(string button, params Guid[] objects)
        {
            Session.Run("npSafeAreaManager");
            // Single throws when no manager or more than one is open, so every earlier manager in
            // the session must have been closed before the next Manage call.
            var form = Application.OpenForms.OfType<FormSafeAreaManager>().Single();
            // Loaded before the click because the button's handler prompts for objects on the
            // command line. The ids are joined by spaces and ended by one newline, which closes
            // the selection.
            RhinoApp.CommandLineIn = new StringReader(string.Join(" ", objects) + "\n");
            Dialogs.Field<Button>(form, button).PerformClick();
            return form;
        }

        /// <summary>
        /// Counts any curve object, so pipe curves made by Catalogue.MakePipe are included too; the
        /// edge test tells the route apart from them by id.
        /// </summary>
        static RhinoObject[] Curves() => Doc.Objects.Where(r => r.Geometry is Curve).ToArray();

        /// <summary>
        /// Single throws unless exactly one curve is in the document, and the cast expects the
        /// route as a PolylineCurve.
        /// </summary>
        static Polyline Route() => ((PolylineCurve)Curves().Single().Geometry).ToPolyline();

        static double Counter(string name)
        {
            // SingleOrDefault gives 0 for an event that was never counted and throws if the name
            // is stored twice.
            using (var ctx = new pipingEntities())
                return ctx.EventCounter.Where(r => r.Event == name).Select(r => r.Counter).SingleOrDefault();
        }

        [Fact]
        public void SafeAreaManager_MarksAndUnmarksPickedBreps_AndClearsTheStoredGrid()
        {
            Session.Start();
            var (a, b) = (Box("0,0,0", "600,600,600"), Box("1000,0,0", "1600,600,600"));
            // A non-empty grid is stored before marking, so the zero count after btnAdd shows that
            // marking clears the stored grid.
            Doc.Strings.SetString(csPointCloudHandler.StorageKey, "100#100#100#NaN,NaN,NaN");

            var form = Manage("btnAdd", a, b);
            // Assert.Equal on sequences also checks order, so the marked objects come back in the
            // order they were picked.
            Assert.Equal(new[] { a, b }, csAutoRouteHandler.GetSafeAreaObjects().Select(r => r.Id));
            Assert.Equal(0, csPointCloudHandler.Count(Doc));
            // The same form stays open for the removal, so the command line is refilled with only
            // the first box's id before btnRemove.
            RhinoApp.CommandLineIn = new StringReader(a + "\n");
            Dialogs.Field<Button>(form, "btnRemove").PerformClick();

            Assert.Equal(new[] { b }, csAutoRouteHandler.GetSafeAreaObjects().Select(r => r.Id));
            // Unmarking removes the user string itself, so GetUserString returns null for it
            // rather than some other value.
            Assert.Null(Doc.Objects.FindId(a).Attributes.GetUserString("NPIsSafeAreaObj"));
            Assert.Equal("Safe areas: 1, stored grid points: 0", Dialogs.Field<Label>(form, "lblState").Text);
            form.Close();
        }

        [Fact]
        public void AutoRoute_WithoutSafeAreas_SendsUserToSafeAreaManager()
        {
            Session.Start();
            var dialogs = new Dialogs();

            // Only the mode option is answered. The command fails before it reads any point.
            var (result, _) = Session.Run("npAutoRoute", "Mode=Point\n", dialogs);

            // The AutoRoute counter is raised even on failure, so it counts attempts; successes
            // have their own counter (see the L-shaped case).
            Assert.Equal((Result.Failure, 1.0), (result, Counter("AutoRoute")));
            Assert.Equal(new[] { "Please select safe areas with npSafeAreaManager!" }, dialogs.Messages);
            Assert.Empty(Curves());
        }

        [Fact]
        public void AutoRoute_ThroughLOfTwoSafeAreas_EscAddsNothing_AcceptedRouteIsBuiltAsPipe()
        {
            Session.Start();
            Catalogue.Seed();
            // The boxes overlap in x 1400..2000 and y 0..600, forming an L. (300,300,300) lies
            // only in the first box and (1700,1700,300) only in the second, so any route must turn
            // where they overlap.
            var boxes = new[] { Box("0,0,0", "2000,600,600"), Box("1400,0,0", "2000,2000,600") };
            Manage("btnAdd", boxes).Close();
            const string picks = "Mode=Point\n300,300,300\n1700,1700,300\n";

            // The first run ends with Esc at the last prompt and must leave no curve. The second
            // run accepts with an empty line and answers the pipe form through PickPipe.
            Session.Run("npAutoRoute", picks + "Esc\n");
            Assert.Empty(Curves());
            var (result, _) = Session.Run("npAutoRoute", picks + "\n", new Dialogs { OnForm = Catalogue.PickPipe() });

            Assert.Equal(Result.Success, result);
            var route = Route();
            // The route may run in either direction, so both ends are checked with Contains
            // instead of by position.
            var ends = new[] { route[0], route[route.Count - 1] };
            Assert.Contains(new Point3d(300, 300, 300), ends);
            Assert.Contains(new Point3d(1700, 1700, 300), ends);
            var safe = boxes.Select(r => Doc.Objects.FindId(r).Geometry.GetBoundingBox(true)).ToList();
            // Every vertex must lie in at least one safe box's bounding box.
            Assert.All(route, p => Assert.Contains(safe, box => box.Contains(p)));
            // Every segment is parallel to an axis: of the three components of q - p, exactly two
            // are zero within 1e-6.
            Assert.All(route.Zip(route.Skip(1), (p, q) => q - p), v => Assert.Equal(2, new[] { v.X, v.Y, v.Z }.Count(d => Math.Abs(d) < 1e-6)));
            var curve = Curves().Single();
            Assert.Equal("PIPING MODEL::Ballast::DN50_ST::DN50_ST_60.3x2.9", Catalogue.LayerOf(curve));
            // There is one 90-degree elbow per interior vertex. A route of n points has n - 2
            // turns, so a 4-point route carries 2 elbows.
            Assert.Equal(route.Count - 2, Catalogue.Parts(curve.Id).Count(r => r.Attributes.GetUserString("NPType") == "90' Elbow"));
            // Two attempts were made (the Esc run and the accepted run) but only one succeeded.
            Assert.Equal((2.0, 1.0), (Counter("AutoRoute"), Counter("AutoRouteSuccessful")));
        }

        [Fact]
        public void AutoRoute_ByCircularEdges_RunsFromOnePipeEndToTheOther()
        {
            Session.Start();
            Catalogue.Seed();
            var boxes = new[] { Box("0,0,0", "2000,600,600"), Box("1400,0,0", "2000,2000,600") };
            Manage("btnAdd", boxes).Close();
            // Each pipe starts outside the safe areas and ends inside one. The first runs from x
            // -600 to (300,300,300) in the first box, and the second from y 2600 to
            // (1700,1700,300) in the second box.
            var (first, _) = Catalogue.MakePipe("-600,300,300", "300,300,300");
            var (second, _) = Catalogue.MakePipe("1700,2600,300", "1700,1700,300");
            // the straight segment of each pipe, picked on the circle of its end in the safe area (OD 60.3)
            string Segment(Guid pipe) => Catalogue.Parts(pipe).Single(r => r.Geometry is Brep b && b.Edges.Count == 2).Id.ToString();

            // Each edge is picked as id@point, 30.15 off the axis (half of 60.3). For the first
            // pipe that gives y 300 + 30.15 = 330.15, and for the second x 1700 + 30.15 = 1730.15.
            var (result, _) = Session.Run("npAutoRoute", "Mode=Edge\n" + Segment(first) + "@300,330.15,300\n" + Segment(second) + "@1730.15,1700,300\n\n",
                new Dialogs { OnForm = Catalogue.PickPipe() });

            Assert.Equal(Result.Success, result);
            // Three curves now exist (both pipes and the route), so the route is found by leaving
            // out the two pipes' ids.
            var route = ((PolylineCurve)Curves().Single(r => r.Id != first && r.Id != second).Geometry).ToPolyline();
            var ends = new[] { route[0], route[route.Count - 1] };
            Assert.Contains(new Point3d(300, 300, 300), ends);
            Assert.Contains(new Point3d(1700, 1700, 300), ends);

            // one end picked as a point, the other as an edge, in either order
            Assert.Equal(Result.Success, Session.Run("npAutoRoute", "Mode=Point\n300,300,300\nMode=Edge\n" + Segment(second) + "@1730.15,1700,300\n\n", new Dialogs { OnForm = Catalogue.PickPipe() }).result);
            // Only the results of the mixed-mode runs are checked. Each run adds another route
            // curve, which is why the first route was read before them.
            Assert.Equal(Result.Success, Session.Run("npAutoRoute", "Mode=Edge\n" + Segment(first) + "@300,330.15,300\nMode=Point\n1700,1700,300\n\n", new Dialogs { OnForm = Catalogue.PickPipe() }).result);
        }

        [Fact]
        public void Grid_IsTheSkinOfTheSafeArea_LatticePointsInItWithinTheShellOfAFace()
        {
            Session.Start();
            var box = Doc.Objects.FindId(Box("0,0,0", "600,600,600")).Geometry as Brep;

            // CreateGrid returns nothing to check; it stores the grid in the document, where Load
            // reads it back.
            csAutoRouteHandler.CreateGrid(new List<Brep> { box });

            Assert.Equal(Result.Success, csPointCloudHandler.Load(Doc, out var grid));
            // Per axis the lattice has 600 / 100 + 1 = 7 values. The points removed are those with
            // every coordinate in 200, 300 or 400.
            var points = grid.Select(r => r.Location).ToList();
            // the 7 x 7 x 7 lattice points in the box (its faces count as in), less the 3 x 3 x 3 farther than 100 from every face
            Assert.Equal(343 - 27, points.Count);
            // Each point is inside the box and within 100 of at least one face, which is what
            // leaves out the inner 27.
            Assert.All(points, p => Assert.True(new[] { p.X, p.Y, p.Z }.All(c => c >= 0 && c <= 600) && new[] { p.X, p.Y, p.Z }.Any(c => c <= 100 || c >= 500)));
        }

        [Fact]
        public void Grid_LeavesOutThePointsInsideAStraightPipe()
        {
            Session.Start();
            Catalogue.Seed();
            var box = Doc.Objects.FindId(Box("0,0,0", "600,600,600")).Geometry as Brep;
            // A pipe along x at y 310, z 300, passing through both x faces of the box and beyond.
            Catalogue.MakePipe("-600,310,300", "1200,310,300");

            csAutoRouteHandler.CreateGrid(new List<Brep> { box });

            // y 310 is not a lattice value, so lattice points at y 300, z 300 lie 10 from the
            // axis, inside the 30.15 radius. Of those, x 200..400 are inner points already
            // removed, which leaves the four the count takes off.
            Assert.Equal(Result.Success, csPointCloudHandler.Load(Doc, out var grid));
            // the skin's four lattice points 10 from the pipe's axis (x 0, 100, 500, 600) lie in the pipe (OD 60.3)
            Assert.Equal(343 - 27 - 4, grid.Count);
        }

        [Fact]
        public void AutoRoute_OnAStoredPointCloud_TakesTheRouteWithFewestTurns()
        {
            Session.Start();
            Catalogue.Seed();
            // a triangle of lattice points (x >= y): every shortest staircase turns often, one route turns once
            var cloud = new PointCloud();
            // x runs from 0 to 1000 and y from 0 to x, both in steps of 100, all at z 0. That
            // gives 1 + 2 + ... + 11 = 66 points.
            for (int x = 0; x <= 1000; x += 100)
                for (int y = 0; y <= x; y += 100)
                    cloud.Add(new Point3d(x, y, 0));
            var cloudId = Doc.Objects.Add(cloud);
            // No safe area is marked here: btnStoreCloud stores the picked cloud itself as the
            // grid that npAutoRoute searches.
            Manage("btnStoreCloud", cloudId).Close();
            Assert.Equal(66, csPointCloudHandler.Count(Doc));

            // The end (1000,1000,0) is the triangle's corner on the line x = y, and the start is
            // its corner at the origin.
            var (result, _) = Session.Run("npAutoRoute", "Mode=Point\n0,0,0\n1000,1000,0\n\n", new Dialogs { OnForm = Catalogue.PickPipe() });

            Assert.Equal(Result.Success, result);
            var route = Route();
            // The direction of the route is not fixed, so it is reversed when needed to start at
            // the origin before comparing.
            if (route[0] != Point3d.Origin)
                route.Reverse();
            // Along the x edge to (1000,0,0) and then straight up to the corner: one turn. A
            // staircase through the triangle has the same length but turns at every step.
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(1000, 0, 0), new Point3d(1000, 1000, 0) }, route);
        }
    }
}
