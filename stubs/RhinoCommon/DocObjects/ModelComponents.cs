// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): ModelComponent and the table entries (Layer, Linetype, DimensionStyle, HatchPattern, InstanceDefinition, Font, ConstructionPlane, ViewportInfo).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    /// <summary>A named, indexed, identified document component.</summary>
    [Serializable]
    public abstract class ModelComponent : Runtime.CommonObject
    {
        string m_name = "";
        [NonSerialized] bool m_nameLocked;  // a document's lock, not part of the component's data

        public Guid Id { get; internal set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;

        public virtual string Name
        {
            get => m_name;
            set { if (!m_nameLocked) m_name = value ?? ""; }
        }

        public void ClearId() => Id = Guid.Empty;
        public void ClearIndex() => Index = -1;
        public void ClearName() { if (!m_nameLocked) m_name = ""; }
        public void LockName() => m_nameLocked = true;

    }

    /// <summary>A layer; FullPath joins parent names with "::".</summary>
    [Serializable]
    public class Layer : ModelComponent
    {
        [NonSerialized] internal LayerTable Table;

        public Layer() { }

        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        bool m_visible = true;
        [NonSerialized] bool? m_persistentVisible;

        /// <summary>As in Rhino, turning a layer off turns its child layers off, and turning it on again brings back
        /// those that were on.</summary>
        public bool IsVisible
        {
            get => m_visible;
            set
            {
                if (m_visible == value) return;
                m_visible = value;
                foreach (var child in Table?.Where(l => l.ParentLayerId == Id && l != this).ToList() ?? new List<Layer>())
                {
                    if (!value) child.m_persistentVisible = child.m_persistentVisible ?? child.m_visible;
                    child.IsVisible = value && (child.m_persistentVisible ?? true);
                    if (value) child.m_persistentVisible = null;
                }
            }
        }
        public bool IsLocked { get; set; }
        public Guid ParentLayerId { get; set; } = Guid.Empty;
        public int LayerIndex => Index;

        public string FullPath
        {
            get
            {
                var path = Name;
                var seen = new HashSet<Guid> { Id };
                var parentId = ParentLayerId;
                while (Table != null && parentId != Guid.Empty && seen.Add(parentId))
                {
                    var parent = Table.FindId(parentId);
                    if (parent == null) break;
                    path = parent.Name + "::" + path;
                    parentId = parent.ParentLayerId;
                }
                return path;
            }
        }

        internal bool IsHiddenInTree => !IsVisible || (Table?.FindId(ParentLayerId)?.IsHiddenInTree ?? false);
        internal bool IsLockedInTree => IsLocked || (Table?.FindId(ParentLayerId)?.IsLockedInTree ?? false);
    }

    /// <summary>A line type (dash pattern in model units).</summary>
    [Serializable]
    public class Linetype : ModelComponent
    {
        [NonSerialized] internal LinetypeTable Table;
        internal double[] Pattern = new double[0];

        internal Linetype(string name, params double[] pattern) { Name = name; Pattern = pattern; }

        public int LinetypeIndex => Index;

        /// <summary>Changes to a table linetype are live; true when it belongs to a document.</summary>
        public bool CommitChanges() => Table != null && Index >= 0;
    }

    /// <summary>A dimension style.</summary>
    [Serializable]
    public class DimensionStyle : ModelComponent
    {
        /// <summary>Arrow head kinds.</summary>
        public enum ArrowType { None = 0, SolidTriangle = 2, Dot = 3 }
        /// <summary>Text mask colour sources.</summary>
        public enum MaskType { BackgroundColor = 0, MaskColor = 1 }

        internal DimensionStyle(string name) { Name = name; }

        public double DimensionScale { get; internal set; } = 1.0;
        public double TextHeight { get; internal set; } = 2.5;
        public Color MaskColor { get; internal set; } = Color.White;
        public MaskType MaskColorSource { get; internal set; } = MaskType.BackgroundColor;
    }

    /// <summary>A hatch pattern.</summary>
    [Serializable]
    public class HatchPattern : ModelComponent
    {
        internal HatchPattern(string name) { Name = name; }
    }

    /// <summary>A block definition: geometry objects around a base point.</summary>
    public class InstanceDefinition : ModelComponent
    {
        internal string Description = "";
        internal Point3d BasePoint;
        internal List<RhinoObject> Objects = new List<RhinoObject>();
        internal bool IsDeleted;

        internal InstanceDefinition(string name) { Name = name; }

        public Guid[] GetObjectIds() => Objects.Select(o => o.Id).ToArray();
    }

    /// <summary>A text font.</summary>
    [Serializable]
    public class Font
    {
        internal Font(string faceName, bool bold = false, bool italic = false) { FaceName = faceName; Bold = bold; Italic = italic; }

        internal string FaceName;
        internal bool Bold, Italic;
    }

    /// <summary>A construction plane.</summary>
    public class ConstructionPlane
    {
        internal ConstructionPlane(Plane plane) { Plane = plane; }

        public Plane Plane { get; }
    }

    /// <summary>A copy of a viewport's projection.</summary>
    public class ViewportInfo
    {
        internal readonly RhinoViewport.Camera Camera;

        public ViewportInfo(RhinoViewport rhinoViewport) { Camera = rhinoViewport.Cam.Copy(); }
    }
}
