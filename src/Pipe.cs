/*
 * Describes a pipe by diameters, wall and insulation thickness, optional bend radii with the names
 * of its 90 and 45 degree blocks, optional weight, and elbow type. It is tied to a dimension and a
 * material, with an optional pressure rating and connection type.
 */
namespace GarvaVan
{
    using System;
    
    public partial class Pipe
    {
        public string LayerName { get; set; }
        public double OuterDiameter { get; set; }
        public double Thickness { get; set; }
        public double InnerDiameter { get; set; }
        public double InsulationThickness { get; set; }
        public Nullable<double> Bend90Rad { get; set; }
        public Nullable<double> Bend45Rad { get; set; }
        /// <summary>
        /// Block90Name and Block45Name are plain strings, not links to Block rows.
        /// </summary>
        public string Block90Name { get; set; }
        public string Block45Name { get; set; }
        public Nullable<double> Weight { get; set; }
        public string Standard { get; set; }
        public Nullable<int> ElbowType { get; set; }
        /// <summary>
        /// Pipe has no company navigation properties, so AddedBy and ShowTo are bare ints here.
        /// </summary>
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int DimensionID { get; set; }
        public int MaterialID { get; set; }
        public Nullable<int> ConnTypeID { get; set; }
        public int ID { get; set; }
        public Nullable<int> PressureNominaleID { get; set; }
    
        public virtual ConnectionType ConnectionType { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
    }
}
