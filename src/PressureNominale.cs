/*
 * Data record for a pressure rating with a name, an id and AddedBy/ShowTo integers, linked to two
 * CompanyCode objects and to collections of the flange, block, pipe, valve and imperial pipe
 * records that refer to it.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class PressureNominale
    {
        /// <summary>
        /// Every collection starts as an empty HashSet, so a new instance can be added to without
        /// null checks; the public setters still allow a collection to be replaced or set to null.
        /// </summary>
        public PressureNominale()
        {
            this.Flange = new HashSet<Flange>();
            this.Block = new HashSet<Block>();
            this.Pipe = new HashSet<Pipe>();
            this.Valve = new HashSet<Valve>();
            this.InnerFlange = new HashSet<InnerFlange>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.SquareFlange = new HashSet<SquareFlange>();
            this.ImperialPipe = new HashSet<ImperialPipe>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public int ShowTo { get; set; }
        public int AddedBy { get; set; }
    
        /// <summary>
        /// The two CompanyCode references are kept apart only by the 1 suffix, since property names
        /// must differ.
        /// </summary>
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<Flange> Flange { get; set; }
        public virtual ICollection<Block> Block { get; set; }
        public virtual ICollection<Pipe> Pipe { get; set; }
        public virtual ICollection<Valve> Valve { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe { get; set; }
    }
}
