/*
 * Holds one block record: a name, a raw byte payload, and links to a material, a dimension, a
 * block type, a pressure rating, a standard and two company rows. Each link is reachable as a
 * virtual navigation property that Entity Framework can load.
 */
namespace GarvaVan
{
    using System;
    
    public partial class Block
    {
        public string Name { get; set; }
        public byte[] Data { get; set; }
        /// <summary>
        /// These keys are nullable, so a block may leave any of them empty.
        /// </summary>
        public Nullable<int> MaterialID { get; set; }
        public Nullable<int> DimensionID { get; set; }
        public Nullable<int> BlockTypeID { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
        public Nullable<int> PressureNominaleID { get; set; }
        public Nullable<int> StandardID { get; set; }
    
        public virtual BlockType BlockType { get; set; }
        public virtual Dimension Dimension { get; set; }
        public virtual HousingMaterial HousingMaterial { get; set; }
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual PressureNominale PressureNominale { get; set; }
        public virtual Standard Standard { get; set; }
    }
}
