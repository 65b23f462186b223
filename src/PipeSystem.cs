/*
 * Names a piping system with an optional fluid density and a spool code. It gathers its chamfer
 * links, spools and subsystems in collections the constructor creates empty.
 */
namespace GarvaVan
{
    using System;
    using System.Collections.Generic;
    
    public partial class PipeSystem
    {
        public PipeSystem()
        {
            this.ChamferSystem = new HashSet<ChamferSystem>();
            this.Spool = new HashSet<Spool>();
            this.PipeSubSystem = new HashSet<PipeSubSystem>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Null when no fluid density is set, so code reading it must handle the missing value.
        /// </summary>
        public Nullable<double> FluidDensity { get; set; }
        public string SpoolCode { get; set; }
    
        public virtual ICollection<ChamferSystem> ChamferSystem { get; set; }
        public virtual ICollection<Spool> Spool { get; set; }
        public virtual ICollection<PipeSubSystem> PipeSubSystem { get; set; }
    }
}
