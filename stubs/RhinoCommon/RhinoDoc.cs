// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): RhinoDoc, the one active document in memory, and UnitSystem.
using System;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Rhino
{
    /// <summary>Length units.</summary>
    public enum UnitSystem { None = 0, Millimeters = 2, Centimeters = 3, Meters = 4, Inches = 8, Feet = 9 }

    /// <summary>A Rhino document: objects, layers, blocks, styles, strings and views.</summary>
    public sealed class RhinoDoc
    {
        static RhinoDoc s_active;
        uint m_undo;

        RhinoDoc()
        {
            Layers = new LayerTable(this);
            Objects = new ObjectTable(this);
            InstanceDefinitions = new InstanceDefinitionTable(this);
            Groups = new GroupTable(this);
            DimStyles = new DimStyleTable(this);
            Linetypes = new LinetypeTable(this);
            HatchPatterns = new HatchPatternTable(this);
            Strings = new StringTable();
            Views = new ViewTable(this);
        }

        /// <summary>The active document (a fresh empty one is made on first use).</summary>
        public static RhinoDoc ActiveDoc => s_active ?? NewActiveDoc();

        /// <summary>Stand-in only: makes a fresh empty document the active one and returns it.</summary>
        public static RhinoDoc NewActiveDoc() => s_active = new RhinoDoc();

        public static event EventHandler<RhinoObjectEventArgs> AddRhinoObject;
        public static event EventHandler<RhinoObjectEventArgs> DeleteRhinoObject;
        public static event EventHandler<RhinoReplaceObjectEventArgs> ReplaceRhinoObject;

        internal void RaiseAdd(RhinoObject o) => Raise(AddRhinoObject, new RhinoObjectEventArgs(o));
        internal void RaiseDelete(RhinoObject o) => Raise(DeleteRhinoObject, new RhinoObjectEventArgs(o));
        internal void RaiseReplace(RhinoObject oldObj, RhinoObject newObj) => Raise(ReplaceRhinoObject, new RhinoReplaceObjectEventArgs(oldObj, newObj));

        // As in Rhino, an exception in a handler is reported and does not reach the caller.
        void Raise<T>(EventHandler<T> handlers, T args)
        {
            if (handlers == null) return;
            foreach (EventHandler<T> h in handlers.GetInvocationList())
            {
                try { h(this, args); }
                catch (Exception e) { Console.Error.WriteLine("Exception in a document event handler: " + e); }
            }
        }

        public ObjectTable Objects { get; }
        public LayerTable Layers { get; }
        public InstanceDefinitionTable InstanceDefinitions { get; }
        public GroupTable Groups { get; }
        public DimStyleTable DimStyles { get; }
        public LinetypeTable Linetypes { get; }
        public HatchPatternTable HatchPatterns { get; }
        public StringTable Strings { get; }
        public ViewTable Views { get; }

        public double ModelAbsoluteTolerance { get; internal set; } = 0.001;
        public double ModelAngleToleranceRadians { get; internal set; } = RhinoMath.DefaultAngleTolerance;
        public double ModelAngleToleranceDegrees => ModelAngleToleranceRadians * 180.0 / Math.PI;
        public UnitSystem ModelUnitSystem { get; internal set; } = UnitSystem.Millimeters;
        public UnitSystem PageUnitSystem { get; set; } = UnitSystem.Millimeters;
        public bool ModelSpaceAnnotationScalingEnabled { get; set; } = true;
        public bool LayoutSpaceAnnotationScalingEnabled { get; set; } = true;
        public bool Modified { get; set; }

        /// <summary>Starts an undo record; returns its serial number (no undo is kept).</summary>
        public uint BeginUndoRecord(string description) => ++m_undo;

        public bool EndUndoRecord(uint undoRecordSerialNumber) => undoRecordSerialNumber != 0 && undoRecordSerialNumber <= m_undo;
    }
}
