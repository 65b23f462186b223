// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): ObjectAttributes, the object enums and ObjectEnumeratorSettings.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

namespace Rhino.DocObjects
{
    /// <summary>Kinds of document objects (bit flags).</summary>
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, PointSet = 2, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20,
        Annotation = 0x200, InstanceReference = 0x1000, TextDot = 0x2000, Detail = 0x8000, Hatch = 0x10000,
        PolysrfFilter = 0x200000, EdgeFilter = 0x400000, Extrusion = 0x40000000, AnyObject = 0xFFFFFFFF
    }

    /// <summary>Where an object's display colour comes from.</summary>
    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1, ColorFromParent = 3 }

    /// <summary>Where an object's line type comes from.</summary>
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeByObject = 1 }

    /// <summary>Where an object's plot colour comes from.</summary>
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1 }

    /// <summary>Where an object's plot weight comes from.</summary>
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1 }

    /// <summary>Object visibility and lock mode.</summary>
    public enum ObjectMode { Normal = 0, Hidden = 1, Locked = 2 }

    /// <summary>Display and document attributes of an object, with its user strings.</summary>
    [Serializable]
    public class ObjectAttributes : Runtime.CommonObject
    {
        // Insertion-ordered user strings.
        List<KeyValuePair<string, string>> m_strings = new List<KeyValuePair<string, string>>();

        public ObjectAttributes() { }

        public string Name { get; set; }
        public int LayerIndex { get; set; }
        public ObjectMode Mode { get; set; } = ObjectMode.Normal;
        public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
        public Color ObjectColor { get; set; } = Color.Black;
        public ObjectPlotColorSource PlotColorSource { get; set; } = ObjectPlotColorSource.PlotColorFromLayer;
        public Color PlotColor { get; set; } = Color.Black;
        public ObjectPlotWeightSource PlotWeightSource { get; set; } = ObjectPlotWeightSource.PlotWeightFromLayer;
        public double PlotWeight { get; set; }
        public ObjectLinetypeSource LinetypeSource { get; set; } = ObjectLinetypeSource.LinetypeFromLayer;
        public int LinetypeIndex { get; set; } = -1;
        public int DisplayOrder { get; set; }
        public int WireDensity { get; set; } = 1;
        /// <summary>The page or detail viewport a page-space object belongs to; empty in model space.</summary>
        public Guid ViewportId { get; internal set; }

        public ObjectAttributes Duplicate()
        {
            var a = (ObjectAttributes)MemberwiseClone();
            a.m_strings = new List<KeyValuePair<string, string>>(m_strings);
            return a;
        }

        int Find(string key) => m_strings.FindIndex(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase));

        public string GetUserString(string key)
        {
            int i = key == null ? -1 : Find(key);
            return i < 0 ? null : m_strings[i].Value;
        }

        /// <summary>Sets a user string; a null value removes the key.</summary>
        public bool SetUserString(string key, string value)
        {
            if (string.IsNullOrEmpty(key)) return false;
            int i = Find(key);
            if (value == null) { if (i >= 0) m_strings.RemoveAt(i); return true; }
            if (i >= 0) m_strings[i] = new KeyValuePair<string, string>(m_strings[i].Key, value);
            else m_strings.Add(new KeyValuePair<string, string>(key, value));
            return true;
        }

        public bool DeleteUserString(string key)
        {
            int i = key == null ? -1 : Find(key);
            if (i < 0) return false;
            m_strings.RemoveAt(i);
            return true;
        }

        public void DeleteAllUserStrings() => m_strings.Clear();

        public NameValueCollection GetUserStrings()
        {
            var c = new NameValueCollection();
            foreach (var p in m_strings) c.Add(p.Key, p.Value);
            return c;
        }
    }

    /// <summary>Filters for ObjectTable.GetObjectList.</summary>
    public class ObjectEnumeratorSettings
    {
        public ObjectEnumeratorSettings() { }

        public bool ActiveObjects { get; set; } = true;
        public bool HiddenObjects { get; set; }
        public bool LockedObjects { get; set; } = true;
        public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;
        internal bool NormalObjects = true;
    }
}
