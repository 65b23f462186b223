/*
 * Names a project with a code and a block-positions string, linked to two company rows. Its spools
 * and piping frames are held in sets the constructor creates empty.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class npProject
    {
        public npProject()
        {
            this.Spool = new HashSet<Spool>();
            this.PipingFrame = new HashSet<PipingFrame>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        /// <summary>
        /// All positions are kept in a single string, and this class does not parse its format.
        /// </summary>
        public string BlockPositions { get; set; }
        public string Code { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<Spool> Spool { get; set; }
        public virtual ICollection<PipingFrame> PipingFrame { get; set; }
    }
}
