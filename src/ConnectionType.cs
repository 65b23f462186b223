/*
 * Names a way of joining parts. It lists, as virtual collections, the flanges of each kind, the
 * pipes, the imperial pipes and the valves that use it.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class ConnectionType
    {
        /// <summary>
        /// All seven collections start empty, so a new connection type can be used at once without
        /// null checks.
        /// </summary>
        public ConnectionType()
        {
            this.Flange = new HashSet<Flange>();
            this.Pipe = new HashSet<Pipe>();
            this.Valve = new HashSet<Valve>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.SquareFlange = new HashSet<SquareFlange>();
            this.ImperialPipe = new HashSet<ImperialPipe>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
    
        public virtual ICollection<Flange> Flange { get; set; }
        /// <summary>
        /// Pipe and ImperialPipe hold a nullable ConnTypeID, so a pipe without a connection type
        /// appears in neither set. Flange's ConnTypeID is a plain int, so every flange has a value.
        /// </summary>
        public virtual ICollection<Pipe> Pipe { get; set; }
        public virtual ICollection<Valve> Valve { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe { get; set; }
    }
}
