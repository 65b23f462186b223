/*
 * Public pipe record: ID, elbowType and layer name, text for dimension, material, connection type,
 * standard, pressure rating and DiaThk, and doubles for outer diameter, insThckness, Thickness and
 * the radii rad90 and rad45.
 */
namespace GarvaVan.Logic.Objects
{
    public class csPipe
    { 
        public int ID { get; set; }
        public int elbowType { get; set; }
        public string LayerName { get; set; }
        public string dimension { get; set; }
        public string material { get; set; }
        public string connType { get; set; }
        public string standard { get; set; }
        public string PressureNominale { get; set; }
        public string DiaThk { get; set; }
        public double outerDiameter { get; set; }
        public double insThckness { get; set; }
        public double rad90 { get; set; }
        public double rad45 { get; set; }
        public double Thickness { get; set; }
    }
}
