/*
 * Equipment table entity: ID, name, brand text and BrandID, weight, Geometry and CoGPoint as raw
 * bytes, and its connections in a virtual collection Entity Framework can lazy-load.
 */
using System.Collections.Generic;

namespace GarvaVan.Model.Entity
{
    internal class Equipment
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public byte[] Geometry { get; set; }
        public byte[] CoGPoint { get; set; }
        public double Weight { get; set; }
        public int BrandID { get; set; }
        public virtual ICollection<EquipmentConnection> EquipmentConnections { get; set; }
    }
}
