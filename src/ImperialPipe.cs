/*
 * Describes one imperial pipe: outer and inner diameter, wall and insulation thickness, optional
 * 90 and 45 degree bend radii, and elbow type. It is tied to an imperial dimension and a material,
 * with an optional pressure rating and connection type.
 */
namespace GarvaVan
{
    using System;
    
    public partial class ImperialPipe
    {
        public int ID { get; set; }
        public string LayerName { get; set; }
        public double OuterDiameter { get; set; }
        public double Thickness { get; set; }
        /// <summary>
        /// Stored apart from OuterDiameter and Thickness, and nothing here keeps them consistent.
        /// For example, an outer diameter of 60.3 with a 2.9 wall implies 54.5 only if the stored
        /// values agree.
        /// </summary>
        public double InnerDiameter { get; set; }
        public double InsulationThickness { get; set; }
        public Nullable<double> Bend90Rad { get; set; }
        public Nullable<double> Bend45Rad { get; set; }
        /// <summary>
        /// A free-text string, not a link to the Standard entity.
        /// </summary>
        public string Standard { get; set; }
        public Nullable<int> ElbowType { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ImperialDimensionID { get; set; }
        public int MaterialID { get; set; }
        public Nullable<int> PressureNominaleID { get; set; }
        public Nullable<int> ConnTypeID { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ConnectionType ConnectionType { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual ImperialDimension ImperialDimension { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
    }
}
