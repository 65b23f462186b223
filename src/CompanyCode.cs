/*
 * Represents a company, with a name, an ID and an email, as the hub of the model. Many catalogue
 * entities point back to it, and this class exposes the reverse side of each link as a virtual
 * collection. Most entity types appear twice, as X and X1, because those entities carry two
 * separate references to CompanyCode. Each of the two collections holds the rows reached through
 * one of those references. Every collection starts as an empty HashSet, so callers can add to it
 * or enumerate it without null checks.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class CompanyCode
    {
        /// <summary>
        /// Creates all 39 collections empty. A freshly built company therefore reports zero related
        /// rows instead of failing on a null collection.
        /// </summary>
        public CompanyCode()
        {
            this.Block = new HashSet<Block>();
            this.Block1 = new HashSet<Block>();
            this.ChamferSystem = new HashSet<ChamferSystem>();
            this.Channel = new HashSet<Channel>();
            this.Channel1 = new HashSet<Channel>();
            this.Flange = new HashSet<Flange>();
            this.Flange1 = new HashSet<Flange>();
            this.Hose = new HashSet<Hose>();
            this.Hose1 = new HashSet<Hose>();
            this.HoseType = new HashSet<HoseType>();
            this.HoseType1 = new HashSet<HoseType>();
            this.npProject = new HashSet<npProject>();
            this.npProject1 = new HashSet<npProject>();
            this.Penetration = new HashSet<Penetration>();
            this.Penetration1 = new HashSet<Penetration>();
            this.PressureNominale = new HashSet<PressureNominale>();
            this.PressureNominale1 = new HashSet<PressureNominale>();
            this.Standard = new HashSet<Standard>();
            this.Standard1 = new HashSet<Standard>();
            this.npFeedback = new HashSet<npFeedback>();
            this.InnerFlange = new HashSet<InnerFlange>();
            this.InnerFlange1 = new HashSet<InnerFlange>();
            this.ThruhullFlange = new HashSet<ThruhullFlange>();
            this.ThruhullFlange1 = new HashSet<ThruhullFlange>();
            this.RoxtecPenetration = new HashSet<RoxtecPenetration>();
            this.RoxtecPenetration1 = new HashSet<RoxtecPenetration>();
            this.ShoreConnectionFlange = new HashSet<ShoreConnectionFlange>();
            this.ShoreConnectionFlange1 = new HashSet<ShoreConnectionFlange>();
            this.EventCounter = new HashSet<EventCounter>();
            this.PipeSubSystem = new HashSet<PipeSubSystem>();
            this.PipeSubSystem1 = new HashSet<PipeSubSystem>();
            this.HousingMaterial = new HashSet<HousingMaterial>();
            this.HousingMaterial1 = new HashSet<HousingMaterial>();
            this.SquareFlange = new HashSet<SquareFlange>();
            this.SquareFlange1 = new HashSet<SquareFlange>();
            this.ImperialDimension = new HashSet<ImperialDimension>();
            this.ImperialDimension1 = new HashSet<ImperialDimension>();
            this.ImperialPipe = new HashSet<ImperialPipe>();
            this.ImperialPipe1 = new HashSet<ImperialPipe>();
        }
    
        public string Name { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Stored as a plain string, and nothing here checks its format.
        /// </summary>
        public string Email { get; set; }
    
        /// <summary>
        /// Block and Block1 mirror the two CompanyCode references on Block, one collection per
        /// reference. The same X/X1 pairing holds for every paired collection below.
        /// </summary>
        public virtual ICollection<Block> Block { get; set; }
        public virtual ICollection<Block> Block1 { get; set; }
        /// <summary>
        /// There is only one collection here because ChamferSystem has a single company reference,
        /// through CompanyID.
        /// </summary>
        public virtual ICollection<ChamferSystem> ChamferSystem { get; set; }
        public virtual ICollection<Channel> Channel { get; set; }
        public virtual ICollection<Channel> Channel1 { get; set; }
        public virtual ICollection<Flange> Flange { get; set; }
        public virtual ICollection<Flange> Flange1 { get; set; }
        public virtual ICollection<Hose> Hose { get; set; }
        public virtual ICollection<Hose> Hose1 { get; set; }
        public virtual ICollection<HoseType> HoseType { get; set; }
        public virtual ICollection<HoseType> HoseType1 { get; set; }
        /// <summary>
        /// Projects also appear twice, since npProject holds both CompanyCode and CompanyCode1.
        /// </summary>
        public virtual ICollection<npProject> npProject { get; set; }
        public virtual ICollection<npProject> npProject1 { get; set; }
        public virtual ICollection<Penetration> Penetration { get; set; }
        public virtual ICollection<Penetration> Penetration1 { get; set; }
        public virtual ICollection<PressureNominale> PressureNominale { get; set; }
        public virtual ICollection<PressureNominale> PressureNominale1 { get; set; }
        public virtual ICollection<Standard> Standard { get; set; }
        public virtual ICollection<Standard> Standard1 { get; set; }
        /// <summary>
        /// This is a single collection because npFeedback has just one CompanyCode reference.
        /// </summary>
        public virtual ICollection<npFeedback> npFeedback { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange { get; set; }
        public virtual ICollection<InnerFlange> InnerFlange1 { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual ICollection<ThruhullFlange> ThruhullFlange1 { get; set; }
        public virtual ICollection<RoxtecPenetration> RoxtecPenetration { get; set; }
        public virtual ICollection<RoxtecPenetration> RoxtecPenetration1 { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual ICollection<ShoreConnectionFlange> ShoreConnectionFlange1 { get; set; }
        /// <summary>
        /// This is a single collection as well, matching the one CompanyCode reference on
        /// EventCounter.
        /// </summary>
        public virtual ICollection<EventCounter> EventCounter { get; set; }
        public virtual ICollection<PipeSubSystem> PipeSubSystem { get; set; }
        public virtual ICollection<PipeSubSystem> PipeSubSystem1 { get; set; }
        /// <summary>
        /// HousingMaterial itself links to two companies, hence both HousingMaterial and
        /// HousingMaterial1.
        /// </summary>
        public virtual ICollection<HousingMaterial> HousingMaterial { get; set; }
        public virtual ICollection<HousingMaterial> HousingMaterial1 { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange { get; set; }
        public virtual ICollection<SquareFlange> SquareFlange1 { get; set; }
        /// <summary>
        /// ImperialDimension and ImperialPipe each reference two companies, which gives the last
        /// four collections.
        /// </summary>
        public virtual ICollection<ImperialDimension> ImperialDimension { get; set; }
        public virtual ICollection<ImperialDimension> ImperialDimension1 { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe1 { get; set; }
    }
}
