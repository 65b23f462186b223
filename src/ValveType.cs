/*
 * Named valve category with AddedBy/ShowTo integers and a collection of the Valve records
 * referring to it, which the constructor starts empty so it is never null on a new instance.
 */
using System.Collections.Generic;

namespace GarvaVan
{
    public class ValveType
    {
        public ValveType()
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
