/*
 * Elbow record combining catalog text (name, type, pipe dimension and material, pressure rating,
 * standard, DiaThk) with geometry: a Plane, a MainFillet curve and lines l1 and l2. Doubles hold
 * segment angle, outer diameter, insulation thickness and three separate turn radii: calculated,
 * calculated with insulation, and record. Is45, IsSteel, TypeCode and LayerIndex complete it.
 */
using Rhino.Geometry;

namespace GarvaVan.Logic.Objects
{
    internal class csElbow
    {
        internal string Name { get; set; }
        internal string Type { get; set; }
        internal string PipeDimension { get; set; }
        internal string PipeMaterial { get; set; }
        internal string PressureNominale { get; set; }
        internal string Standard { get; set; }
        internal string DiaThk { get; set; }

        internal Plane Plane { get; set; }
        internal Curve MainFillet { get; set; }
        internal Line l1 { get; set; }
        internal Line l2 { get; set; }
        internal double AngleBetweenSegments { get; set; }
        internal double PipeOuterDiameter { get; set; }
        internal double CalculatedTurnRadius { get; set; }
        internal double CalculatedTurnRadiusWithInsulation { get; set; }
        internal double RecordTurnRadius { get; set; }
        internal double InsulationThickness { get; set; }
        internal int TypeCode { get; set; }
        internal int LayerIndex { get; set; }
        internal bool Is45 { get; set; }
        internal bool IsSteel { get; set; }
    }
}
