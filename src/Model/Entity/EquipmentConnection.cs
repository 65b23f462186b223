/*
 * Connection row owned by one Equipment and typed by one EquipmentConnectionType, with direction
 * and point as raw bytes and an isIn flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace GarvaVan.Model.Entity
{
    internal class EquipmentConnection
    {
        public int ID { get; set; }
        public int No { get; set; }
        public string Name { get; set; }
        public byte[] dirVecPoint { get; set; }
        public byte[] connPt { get; set; }
        public string Dimension { get; set; }
        public int DimensionID { get; set; }
        public bool isIn { get; set; }

        public int EquipmentID { get; set; }
        /// <summary>
        /// The attribute makes EquipmentID the foreign key, so setting the integer alone links the
        /// row without loading Equipment.
        /// </summary>
        [ForeignKey("EquipmentID")]
        public virtual Equipment Equipment { get; set; }
        public int TypeID { get; set; }
        [ForeignKey("TypeID")]
        public virtual EquipmentConnectionType EquipmentConnectionType { get; set; }
    }
}
