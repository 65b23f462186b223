/*
 * Names a size used across the catalogue. It collects the blocks, flanges, inner, thru-hull,
 * shore-connection and square flanges, pipes and valves that carry it.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class Dimension
    {
        /// <summary>
        /// The eight sets start empty, so a new Dimension can receive items before it is saved.
        /// </summary>
        public Dimension()
        {
            this.Block = new HashSet<Block>();
            this.Flange = new HashSet<Flange>();
            this.Pipe = new HashSet<Pipe>();
            this.Valve = new HashSet<Valve>();
            this.InnerFlange = new HashSet<InnerFlange>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.SquareFlange = new HashSet<SquareFlange>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
    
        /// <summary>
        /// Block's DimensionID is nullable, so a block with no size never appears here. Flange,
        /// InnerFlange and Pipe use a required int key instead.
        /// </summary>
        public virtual ICollection<Block> Block { get; set; }
        public virtual ICollection<Flange> Flange { get; set; }
        /// <summary>
        /// Imperial pipes are not listed here. They are sized through ImperialDimension instead.
        /// </summary>
        public virtual ICollection<Pipe> Pipe { get; set; }
        public virtual ICollection<Valve> Valve { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }
    }
}
