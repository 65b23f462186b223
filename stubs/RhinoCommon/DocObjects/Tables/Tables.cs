// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): the document tables of layers, block definitions, groups, dimension styles, line types, hatch patterns and strings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    /// <summary>The document's layers; a new document has "Default" at index 0.</summary>
    public sealed class LayerTable : IEnumerable<Layer>
    {
        readonly RhinoDoc m_doc;
        readonly List<Layer> m_layers = new List<Layer>();

        internal LayerTable(RhinoDoc doc)
        {
            m_doc = doc;
            Add("Default", Color.Black);
        }

        /// <summary>
        /// This is fixed at 0 and internal in this stub, so attributes fitted to the document here
        /// fall back to the first layer. Rhino exposes the current layer index publicly and lets it
        /// be changed.
        /// </summary>
        internal int CurrentLayerIndex => 0;
        internal Layer Get(int index) => index >= 0 && index < m_layers.Count ? m_layers[index] : null;

        public Layer this[int index] => Get(index) ?? throw new IndexOutOfRangeException();

        public IEnumerator<Layer> GetEnumerator() => ((IEnumerable<Layer>)m_layers.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Adds a top-level layer; -1 if the name is empty or taken.</summary>
        public int Add(string layerName, Color layerColor)
        {
            var l = new Layer { Name = layerName, Color = layerColor };
            return Add(l);
        }

        /// <summary>Adds a copy of the layer; -1 if its name is empty, invalid or taken beside its siblings.</summary>
        public int Add(Layer layer)
        {
            if (layer == null || string.IsNullOrWhiteSpace(layer.Name) || layer.Name.Contains("::")) return -1;
            if (layer.ParentLayerId != Guid.Empty && FindId(layer.ParentLayerId) == null) return -1;
            if (m_layers.Any(l => l.ParentLayerId == layer.ParentLayerId && string.Equals(l.Name, layer.Name, StringComparison.OrdinalIgnoreCase))) return -1;
            // Only the name, colors, visibility, lock state and parent are carried over. Rhino
            // keeps the layer's other settings as well.
            var copy = new Layer
            {
                Name = layer.Name, Color = layer.Color, PlotColor = layer.PlotColor, IsVisible = layer.IsVisible,
                IsLocked = layer.IsLocked, ParentLayerId = layer.ParentLayerId, Index = m_layers.Count, Table = this
            };
            if (layer.Id != Guid.Empty && FindId(layer.Id) == null) copy.Id = layer.Id;
            m_layers.Add(copy);
            m_doc.Modified = true;
            return copy.Index;
        }

        /// <summary>Index of the layer with this "::"-joined path, or notFoundReturnValue.</summary>
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            if (layerPath == null) return notFoundReturnValue;
            var l = m_layers.FirstOrDefault(x => string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l?.Index ?? notFoundReturnValue;
        }

        public Layer FindId(Guid layerId) => layerId == Guid.Empty ? null : m_layers.FirstOrDefault(l => l.Id == layerId);
    }

    /// <summary>The document's block definitions.</summary>
    public sealed class InstanceDefinitionTable : IEnumerable<InstanceDefinition>
    {
        readonly RhinoDoc m_doc;
        readonly List<InstanceDefinition> m_defs = new List<InstanceDefinition>();

        internal InstanceDefinitionTable(RhinoDoc doc) { m_doc = doc; }

        internal InstanceDefinition Get(int index) => index >= 0 && index < m_defs.Count && !m_defs[index].IsDeleted ? m_defs[index] : null;

        internal RhinoObject FindObject(Guid id)
        {
            foreach (var d in m_defs)
                if (!d.IsDeleted)
                    foreach (var o in d.Objects) if (o.Id == id) return o;
            return null;
        }

        public IEnumerator<InstanceDefinition> GetEnumerator() => ((IEnumerable<InstanceDefinition>)m_defs.Where(d => !d.IsDeleted).ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public InstanceDefinition Find(string instanceDefinitionName) =>
            instanceDefinitionName == null ? null : m_defs.FirstOrDefault(d => !d.IsDeleted && string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase));

        List<RhinoObject> MakeObjects(Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            var attrs = attributes?.ToList() ?? new List<ObjectAttributes>();
            var objs = new List<RhinoObject>();
            int i = 0;
            foreach (var g in geometry ?? Enumerable.Empty<GeometryBase>())
            {
                var a = i < attrs.Count ? attrs[i] : null;
                i++;
                if (g == null || !g.IsValid) continue;
                var copy = g.Duplicate();
                if (copy == null || !copy.Transform(Transform.Translation(Point3d.Origin - basePoint))) continue;
                var attr = a?.Duplicate() ?? new ObjectAttributes();
                if (m_doc.Layers.Get(attr.LayerIndex) == null) attr.LayerIndex = m_doc.Layers.CurrentLayerIndex;
                var o = RhinoObject.Create(copy, attr);
                o.Document = m_doc;
                objs.Add(o);
            }
            return objs;
        }

        /// <summary>Adds a definition; -1 if the name is taken or no geometry is valid.</summary>
        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            if (string.IsNullOrWhiteSpace(name) || Find(name) != null) return -1;
            var objs = MakeObjects(basePoint, geometry, attributes);
            if (objs.Count == 0) return -1;
            var def = new InstanceDefinition(name) { Description = description ?? "", BasePoint = basePoint, Objects = objs, Index = m_defs.Count };
            m_defs.Add(def);
            m_doc.Modified = true;
            return def.Index;
        }

        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry)
            => Add(name, description, basePoint, geometry, null);

        public int Add(string name, string description, Point3d basePoint, GeometryBase geometry, ObjectAttributes attributes)
            => Add(name, description, basePoint, new[] { geometry }, new[] { attributes });

        /// <summary>Replaces a definition's geometry; its instances show the new geometry.</summary>
        public bool ModifyGeometry(int idefIndex, IEnumerable<GeometryBase> newGeometry, IEnumerable<ObjectAttributes> newAttributes)
        {
            var def = Get(idefIndex);
            if (def == null) return false;
            var objs = MakeObjects(def.BasePoint, newGeometry, newAttributes);
            if (objs.Count == 0) return false;
            def.Objects = objs;
            m_doc.Modified = true;
            return true;
        }
    }

    /// <summary>The document's groups.</summary>
    public sealed class GroupTable
    {
        readonly RhinoDoc m_doc;
        internal readonly List<List<Guid>> Members = new List<List<Guid>>();

        internal GroupTable(RhinoDoc doc) { m_doc = doc; }

        /// <summary>Groups the objects; returns the group index, -1 if none of them is in the document.</summary>
        public int Add(IEnumerable<Guid> objectIds)
        {
            var ids = (objectIds ?? Enumerable.Empty<Guid>()).Where(id => m_doc.Objects.FindId(id) != null).Distinct().ToList();
            if (ids.Count == 0) return -1;
            // Only the id list is stored. Unlike Rhino, the grouped objects' attributes do not
            // gain the new group index.
            Members.Add(ids);
            return Members.Count - 1;
        }
    }

    /// <summary>The document's dimension styles; "Default" is current.</summary>
    public sealed class DimStyleTable : IEnumerable<DimensionStyle>
    {
        readonly List<DimensionStyle> m_styles = new List<DimensionStyle>();

        internal DimStyleTable(RhinoDoc doc) { m_styles.Add(new DimensionStyle("Default") { Index = 0 }); }

        /// <summary>
        /// This is always the first style here, whereas Rhino lets another style be made current.
        /// </summary>
        public DimensionStyle Current => m_styles[0];

        public IEnumerator<DimensionStyle> GetEnumerator() => ((IEnumerable<DimensionStyle>)m_styles.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public DimensionStyle FindName(string name) =>
            name == null ? null : m_styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds a copy of the style; -1 if its name is empty or taken.</summary>
        public int Add(DimensionStyle dimstyle, bool reference)
        {
            if (dimstyle == null || string.IsNullOrWhiteSpace(dimstyle.Name) || FindName(dimstyle.Name) != null) return -1;
            // Only the scale, text height and mask settings are copied, unlike Rhino, which keeps
            // all of the style's settings. The reference flag is also ignored.
            var copy = new DimensionStyle(dimstyle.Name)
            {
                DimensionScale = dimstyle.DimensionScale, TextHeight = dimstyle.TextHeight,
                MaskColor = dimstyle.MaskColor, MaskColorSource = dimstyle.MaskColorSource, Index = m_styles.Count
            };
            m_styles.Add(copy);
            return copy.Index;
        }
    }

    /// <summary>The document's line types (Continuous is the default, outside the table).</summary>
    public sealed class LinetypeTable : IEnumerable<Linetype>
    {
        readonly List<Linetype> m_types = new List<Linetype>();

        internal LinetypeTable(RhinoDoc doc)
        {
            AddInternal(new Linetype("Border", 4, -1, 1, -1));
            AddInternal(new Linetype("Center", 4, -1, 1, -1));
            AddInternal(new Linetype("DashDot", 2, -1, 0, -1));
            AddInternal(new Linetype("Dashed", 2, -1));
            AddInternal(new Linetype("Dots", 0, -1));
            AddInternal(new Linetype("Hidden", 1, -1));
        }

        public double LinetypeScale { get; set; } = 1.0;

        public IEnumerator<Linetype> GetEnumerator() => ((IEnumerable<Linetype>)m_types.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        int AddInternal(Linetype lt)
        {
            lt.Index = m_types.Count;
            lt.Table = this;
            m_types.Add(lt);
            return lt.Index;
        }

        /// <summary>Adds a copy; an unnamed line type gets a unique name; -1 if the name is taken.</summary>
        public int Add(Linetype linetype)
        {
            if (linetype == null) return -1;
            var name = linetype.Name;
            if (string.IsNullOrEmpty(name))
            {
                int n = 1;
                do name = $"Linetype {n++:00}"; while (FindName(name) != null);
            }
            else if (FindName(name) != null) return -1;
            var copy = new Linetype(name, (double[])linetype.Pattern?.Clone() ?? new double[0]);
            return AddInternal(copy);
        }

        public Linetype FindIndex(int index) => index >= 0 && index < m_types.Count ? m_types[index] : null;

        public Linetype FindName(string name) =>
            name == null ? null : m_types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The document's hatch patterns.</summary>
    public sealed class HatchPatternTable : IEnumerable<HatchPattern>
    {
        readonly List<HatchPattern> m_patterns = new List<HatchPattern>();

        internal HatchPatternTable(RhinoDoc doc)
        {
            foreach (var n in new[] { "Solid", "Hatch1", "Hatch2", "Hatch3", "Dash", "Grid", "Grid60", "Plus", "Squares" })
                m_patterns.Add(new HatchPattern(n) { Index = m_patterns.Count });
        }

        internal HatchPattern Get(int index) => index >= 0 && index < m_patterns.Count ? m_patterns[index] : null;

        public IEnumerator<HatchPattern> GetEnumerator() => ((IEnumerable<HatchPattern>)m_patterns.ToArray()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The document's text strings, by key or by section and entry.</summary>
    public sealed class StringTable
    {
        readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        internal StringTable() { }

        static string Key(string section, string entry) => section + "\\" + entry;

        /// <summary>Sets a value; returns the previous one (null if none).</summary>
        public string SetString(string key, string value)
        {
            if (key == null) return null;
            m_values.TryGetValue(key, out var old);
            if (value == null) m_values.Remove(key); else m_values[key] = value;
            return old;
        }

        public string SetString(string section, string entry, string value) => SetString(Key(section, entry), value);

        public string GetValue(string key) => key != null && m_values.TryGetValue(key, out var v) ? v : null;
        public string GetValue(string section, string entry) => GetValue(Key(section, entry));

        public void Delete(string key) { if (key != null) m_values.Remove(key); }
    }
}
