// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): ViewTable, the document's model views and layout pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;

namespace Rhino.DocObjects.Tables
{
    /// <summary>The document's views; enumerating gives the model views (Top, Front, Right, Perspective in a new document).</summary>
    public sealed class ViewTable : IEnumerable<RhinoView>
    {
        readonly RhinoDoc m_doc;
        readonly List<RhinoView> m_views = new List<RhinoView>();
        RhinoView m_active;

        internal ViewTable(RhinoDoc doc)
        {
            m_doc = doc;
            var rect = new Rectangle(0, 0, 1000, 700);
            foreach (var p in new[] { DefinedViewportProjection.Top, DefinedViewportProjection.Front, DefinedViewportProjection.Right, DefinedViewportProjection.Perspective })
                Add(p.ToString(), p, rect, false);
            m_active = m_views[0];
        }

        public IEnumerator<RhinoView> GetEnumerator() => ((IEnumerable<RhinoView>)m_views.Where(v => !(v is RhinoPageView)).ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The active view; only a view of this document can be made active.</summary>
        public RhinoView ActiveView
        {
            get => m_active;
            set { if (value != null && m_views.Contains(value)) m_active = value; }
        }

        public bool RedrawEnabled { get; set; } = true;

        /// <summary>No renderer: redrawing draws nothing.</summary>
        public void Redraw() { }

        public RhinoView Add(string title, DefinedViewportProjection projection, Rectangle position, bool floating)
        {
            var v = new RhinoView(title, projection, position);
            m_views.Add(v);
            return v;
        }

        /// <summary>Adds a layout page (size in page units) and makes it the active view.</summary>
        public RhinoPageView AddPageView(string title, double pageWidth, double pageHeight)
        {
            if (!(pageWidth > 0) || !(pageHeight > 0)) return null;
            var name = string.IsNullOrEmpty(title) ? "Page " + (GetPageViews().Length + 1) : title;
            var page = new RhinoPageView(m_doc, name, pageWidth, pageHeight);
            m_views.Add(page);
            m_active = page;
            return page;
        }

        public RhinoPageView[] GetPageViews() => m_views.OfType<RhinoPageView>().ToArray();

        internal void Remove(RhinoView view)
        {
            m_views.Remove(view);
            if (m_active == view) m_active = m_views.FirstOrDefault(v => !(v is RhinoPageView)) ?? m_views.FirstOrDefault();
        }
    }
}
