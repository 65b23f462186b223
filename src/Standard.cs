/*
 * Record for a named standard with an id, AddedBy/ShowTo integers, two CompanyCode references and
 * collections of the flange, block and valve records tied to it.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class Standard
    {
        /// <summary>
        /// All seven collections start as empty HashSets, so new instances never hold null
        /// collections; unlike PressureNominale, this class has no Pipe or ImperialPipe collection.
        /// </summary>
        public Standard()
        {
            this.Flange = new HashSet<Flange>();
            this.InnerFlange = new HashSet<InnerFlange>();
            this.Block = new HashSet<Block>();
            this.Valve = new HashSet<Valve>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.SquareFlange = new HashSet<SquareFlange>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public int ShowTo { get; set; }
        public int AddedBy { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<Flange> Flange { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange { get; set; }
        public virtual ICollection<Block> Block { get; set; }
        public virtual ICollection<Valve> Valve { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }

    }
}
