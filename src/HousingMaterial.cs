/*
 * Names a material with an abbreviation and an optional density. It is the target of the material
 * key on many parts, and each part type shows up here as a collection of the rows that use this
 * material.
 */
namespace GarvaVan
{
    using System;
    using System.Collections.Generic;
    
    public partial class HousingMaterial
    {
        /// <summary>
        /// Creates the fourteen collections empty, so a new material lists no parts until some are
        /// attached.
        /// </summary>
        public HousingMaterial()
        {
            this.Block = new HashSet<Block>();
            this.Channel = new HashSet<Channel>();
            this.Flange = new HashSet<Flange>();
            this.Pipe = new HashSet<Pipe>();
            this.Valve = new HashSet<Valve>();
            this.Valve1 = new HashSet<Valve>();
            this.Valve2 = new HashSet<Valve>();
            this.Valve3 = new HashSet<Valve>();
            this.InnerFlange = new HashSet<InnerFlange>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.RoxtecPenetration = new HashSet<RoxtecPenetration>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.SquareFlange = new HashSet<SquareFlange>();
            this.ImperialPipe = new HashSet<ImperialPipe>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
        public string Abbreviation { get; set; }
        /// <summary>
        /// Null when no density is stored. Any weight worked out from it has to handle that case.
        /// </summary>
        public Nullable<double> Density { get; set; }
    
        public virtual ICollection<Block> Block { get; set; }
        public virtual ICollection<Channel> Channel { get; set; }
        public virtual ICollection<Flange> Flange { get; set; }
        public virtual ICollection<Pipe> Pipe { get; set; }
        /// <summary>
        /// There are four separate Valve collections because Valve refers to a material in four
        /// different roles. A valve appears in each set whose reference points at this material.
        /// </summary>
        public virtual ICollection<Valve> Valve { get; set; }
        public virtual ICollection<Valve> Valve1 { get; set; }
        public virtual ICollection<Valve> Valve2 { get; set; }
        public virtual ICollection<Valve> Valve3 { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<RoxtecPenetration> RoxtecPenetration { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        /// <summary>
        /// Materials themselves relate to two company rows through these references.
        /// </summary>
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe { get; set; }
    }
}
