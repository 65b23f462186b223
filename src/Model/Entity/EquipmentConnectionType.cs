/*
 * Connection type entity whose collection holds the EquipmentConnection rows with a matching
 * TypeID.
 */
using System.Collections.Generic;

namespace GarvaVan.Model.Entity
{
    internal class EquipmentConnectionType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public virtual ICollection<EquipmentConnection> EquipmentConnections { get; set; }
    }
}
