/*
 * Names a brand and gathers its Valve rows. The constructor creates that set empty, so a new Brand
 * never holds a null collection.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class Brand
    {
        public Brand()
        {
            this.Valve = new HashSet<Valve>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
    
        public virtual ICollection<Valve> Valve { get; set; }
    }
}
