/*
 * Frames a set of curves in the Top viewport. ZoomCurvesTopView collects the bounding box of the
 * curves, makes sure a Top view exists through ControlRequiredViews, makes it active through
 * setRhinoView, zooms it to the box and redraws; a log line is written even if a step throws.
 */
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using GarvaVan.Logic.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.Logic.Handlers
{
    internal class csCameraHandler
    {
        public static void ZoomCurvesTopView(RhinoDoc doc, IEnumerable<Guid> guids)
        {
            try
            {
                // Ids whose geometry is not a curve are filtered out.
                var ceaCurves = guids.Select(r => new ObjRef(r).Geometry()).Where(r => r is Curve).Select(r => r as Curve).ToList();
                if (doc == null || ceaCurves == null) return;
                var bbox = BoundingBox.Empty;
                // Adding parts we pre- picked to the frame
                foreach (var curves in ceaCurves)
                {
                    if (curves != null && curves.IsValid) bbox.Union(curves.GetBoundingBox(true));


                }
                // IsDegenerate counts flat axes, so curves lying in one plane (zero Z extent) get
                // the box grown by 5 units on every side, which gives the zoom a usable volume.
                if (!bbox.IsValid || bbox.IsDegenerate(1e-6) != 0) bbox.Inflate(5);
                ControlRequiredViews(doc);

                var (activeView, dViews) = setRhinoView(ref doc);

                dViews["Top"].ActiveViewport.ZoomBoundingBox(bbox);

                doc.Views.Redraw();
            }
            finally
            {
                csLogger.log("BOM table added to origin point.");
            }
        }
        private static void ControlRequiredViews(RhinoDoc doc)
        {
            
            // Maps viewport names to their views; when several viewports share a name, the first
            // one wins. A new Top view copies the first view's screen rectangle, and Perspective
            // is checked and added only when Top was missing.
            var views = doc.Views.Select(entry => entry.ActiveViewport).ToList().GroupBy(x => x.Name).ToList()
                              .ToDictionary(v => v.ToList()[0].Name, v => v.ToList()[0].ParentView);
            if (!views.ContainsKey("Top"))
            {
                var screenRect = views.First().Value.ScreenRectangle;
                doc.Views.Add("Top", DefinedViewportProjection.Top, screenRect, false);
                if (!views.ContainsKey("Perspective"))
                {
                    screenRect = views.Last().Value.ScreenRectangle;
                    doc.Views.Add("Perspective", DefinedViewportProjection.Perspective, screenRect, false);
                }
            }
        }
        private static (RhinoView cView, Dictionary<string, RhinoView> views) setRhinoView(ref RhinoDoc doc)
        {
            // The map is rebuilt after ControlRequiredViews, so it includes a Top view added
            // there; the view that was active before is returned with it.
            var views = doc.Views.Select(entry => entry.ActiveViewport).ToList().GroupBy(x => x.Name).ToList()
                              .ToDictionary(v => v.ToList()[0].Name, v => v.ToList()[0].ParentView);
            var changedView = RhinoDoc.ActiveDoc.Views.ActiveView;
            doc.Views.ActiveView = views["Top"];
            return (changedView, views);
        }
    }
}
