/*
 * Defines the Entity Framework 6 context for the SQLite piping library. The constructor takes its
 * connection from csDbConfig.pipingBaseStr. OnModelCreating maps each relationship whose key name
 * EF can't infer, and one DbSet per table exposes the rows. EF builds the model once per context
 * type, on first use, and registers the initializer at that point, so a missing database file gets
 * its tables created from this mapping. Most library entities hold two links to CompanyCode:
 * AddedBy pairs with the navigation CompanyCode, and ShowTo pairs with CompanyCode1.
 */
namespace GarvaVan
{
    using SQLite.CodeFirst;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;

    public partial class pipingEntities : DbContext
    {
        /// <summary>
        /// The connection string is read from csDbConfig.pipingBaseStr each time a context is
        /// constructed, so it must be set before the first context is made.
        /// </summary>
        public pipingEntities()
            : base(csDbConfig.pipingBaseStr)
        {
        }

        /// <summary>
        /// Tables carry the entity names; only the keys EF's conventions can't infer are mapped. The SQLite tables are
        /// created from this model when the file is new.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, EF would look for pluralised table names such as "Blocks" rather than
            // the entity names used here.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // EF then sets up no cascading delete for required relationships, so deleting a
            // principal row, such as a CompanyCode or a HousingMaterial, doesn't remove the rows
            // that point to it.
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();

            // AddedBy and ShowTo both point at CompanyCode, so EF can't tell which navigation goes
            // with which key. Each pair is therefore mapped explicitly: CompanyCode with its
            // collection Block through AddedBy, and CompanyCode1 with Block1 through ShowTo. The
            // same two-line pattern repeats for most entities below.
            modelBuilder.Entity<Block>().HasRequired(r => r.CompanyCode).WithMany(r => r.Block).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Block>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Block1).HasForeignKey(r => r.ShowTo);
            // HasOptional makes MaterialID nullable, so a Block may have no material. For Channel,
            // Flange and most other parts, the material is required.
            modelBuilder.Entity<Block>().HasOptional(r => r.HousingMaterial).WithMany(r => r.Block).HasForeignKey(r => r.MaterialID);
            // ChamferSystem, EventCounter and npFeedback refer to a company through a single
            // CompanyID rather than the AddedBy/ShowTo pair.
            modelBuilder.Entity<ChamferSystem>().HasRequired(r => r.CompanyCode).WithMany(r => r.ChamferSystem).HasForeignKey(r => r.CompanyID);
            modelBuilder.Entity<ChamferSystem>().HasRequired(r => r.PipeSystem).WithMany(r => r.ChamferSystem).HasForeignKey(r => r.SystemID);
            modelBuilder.Entity<Channel>().HasRequired(r => r.CompanyCode).WithMany(r => r.Channel).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Channel>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Channel1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<Channel>().HasRequired(r => r.HousingMaterial).WithMany(r => r.Channel).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<EventCounter>().HasRequired(r => r.CompanyCode).WithMany(r => r.EventCounter).HasForeignKey(r => r.CompanyID);
            modelBuilder.Entity<Flange>().HasRequired(r => r.CompanyCode).WithMany(r => r.Flange).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Flange>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Flange1).HasForeignKey(r => r.ShowTo);
            // A Flange needs a connection type (ConnTypeID), a material, and a nominal pressure
            // through the key pnID.
            modelBuilder.Entity<Flange>().HasRequired(r => r.ConnectionType).WithMany(r => r.Flange).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<Flange>().HasRequired(r => r.HousingMaterial).WithMany(r => r.Flange).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<Flange>().HasRequired(r => r.PressureNominale).WithMany(r => r.Flange).HasForeignKey(r => r.pnID);
            modelBuilder.Entity<Hose>().HasRequired(r => r.CompanyCode).WithMany(r => r.Hose).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Hose>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Hose1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<Hose>().HasRequired(r => r.HoseType).WithMany(r => r.Hose).HasForeignKey(r => r.TypeID);
            modelBuilder.Entity<HoseType>().HasRequired(r => r.CompanyCode).WithMany(r => r.HoseType).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<HoseType>().HasRequired(r => r.CompanyCode1).WithMany(r => r.HoseType1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<HousingMaterial>().HasRequired(r => r.CompanyCode).WithMany(r => r.HousingMaterial).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<HousingMaterial>().HasRequired(r => r.CompanyCode1).WithMany(r => r.HousingMaterial1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<ImperialDimension>().HasRequired(r => r.CompanyCode).WithMany(r => r.ImperialDimension).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<ImperialDimension>().HasRequired(r => r.CompanyCode1).WithMany(r => r.ImperialDimension1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<ImperialPipe>().HasRequired(r => r.CompanyCode).WithMany(r => r.ImperialPipe).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<ImperialPipe>().HasRequired(r => r.CompanyCode1).WithMany(r => r.ImperialPipe1).HasForeignKey(r => r.ShowTo);
            // An ImperialPipe may have no connection type, but its material is required. Pipe is
            // mapped the same way below.
            modelBuilder.Entity<ImperialPipe>().HasOptional(r => r.ConnectionType).WithMany(r => r.ImperialPipe).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<ImperialPipe>().HasRequired(r => r.HousingMaterial).WithMany(r => r.ImperialPipe).HasForeignKey(r => r.MaterialID);
            // InnerFlange is the one entity whose AddedBy and ShowTo are optional, so its company
            // keys can be null. Its material is optional too.
            modelBuilder.Entity<InnerFlange>().HasOptional(r => r.CompanyCode).WithMany(r => r.InnerFlange).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<InnerFlange>().HasOptional(r => r.CompanyCode1).WithMany(r => r.InnerFlange1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<InnerFlange>().HasOptional(r => r.HousingMaterial).WithMany(r => r.InnerFlange).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<npFeedback>().HasRequired(r => r.CompanyCode).WithMany(r => r.npFeedback).HasForeignKey(r => r.CompanyID);
            modelBuilder.Entity<npProject>().HasRequired(r => r.CompanyCode).WithMany(r => r.npProject).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<npProject>().HasRequired(r => r.CompanyCode1).WithMany(r => r.npProject1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<Penetration>().HasRequired(r => r.CompanyCode).WithMany(r => r.Penetration).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Penetration>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Penetration1).HasForeignKey(r => r.ShowTo);
            // Pipe has no company links in this mapping; only its connection type and material are
            // mapped.
            modelBuilder.Entity<Pipe>().HasOptional(r => r.ConnectionType).WithMany(r => r.Pipe).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<Pipe>().HasRequired(r => r.HousingMaterial).WithMany(r => r.Pipe).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<PipeSubSystem>().HasRequired(r => r.CompanyCode).WithMany(r => r.PipeSubSystem).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<PipeSubSystem>().HasRequired(r => r.CompanyCode1).WithMany(r => r.PipeSubSystem1).HasForeignKey(r => r.ShowTo);
            // PipingFrame and Spool each belong to an npProject through ProjectID. A Spool also
            // needs a PipeSystem through SystemID.
            modelBuilder.Entity<PipingFrame>().HasRequired(r => r.npProject).WithMany(r => r.PipingFrame).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<PressureNominale>().HasRequired(r => r.CompanyCode).WithMany(r => r.PressureNominale).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<PressureNominale>().HasRequired(r => r.CompanyCode1).WithMany(r => r.PressureNominale1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<RoxtecPenetration>().HasRequired(r => r.CompanyCode).WithMany(r => r.RoxtecPenetration).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<RoxtecPenetration>().HasRequired(r => r.CompanyCode1).WithMany(r => r.RoxtecPenetration1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<RoxtecPenetration>().HasRequired(r => r.HousingMaterial).WithMany(r => r.RoxtecPenetration).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<ShoreConnectionFlange>().HasRequired(r => r.CompanyCode).WithMany(r => r.ShoreConnectionFlange).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<ShoreConnectionFlange>().HasRequired(r => r.CompanyCode1).WithMany(r => r.ShoreConnectionFlange1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<ShoreConnectionFlange>().HasRequired(r => r.ConnectionType).WithMany(r => r.ShoreConnectionFlange).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<ShoreConnectionFlange>().HasRequired(r => r.HousingMaterial).WithMany(r => r.ShoreConnectionFlange).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<ShoreConnectionFlange>().HasRequired(r => r.PressureNominale).WithMany(r => r.ShoreConnectionFlange).HasForeignKey(r => r.pnID);
            modelBuilder.Entity<Spool>().HasRequired(r => r.npProject).WithMany(r => r.Spool).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<Spool>().HasRequired(r => r.PipeSystem).WithMany(r => r.Spool).HasForeignKey(r => r.SystemID);
            modelBuilder.Entity<SquareFlange>().HasRequired(r => r.CompanyCode).WithMany(r => r.SquareFlange).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<SquareFlange>().HasRequired(r => r.CompanyCode1).WithMany(r => r.SquareFlange1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<SquareFlange>().HasRequired(r => r.ConnectionType).WithMany(r => r.SquareFlange).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<SquareFlange>().HasRequired(r => r.HousingMaterial).WithMany(r => r.SquareFlange).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<SquareFlange>().HasRequired(r => r.PressureNominale).WithMany(r => r.SquareFlange).HasForeignKey(r => r.pnID);
            modelBuilder.Entity<Standard>().HasRequired(r => r.CompanyCode).WithMany(r => r.Standard).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<Standard>().HasRequired(r => r.CompanyCode1).WithMany(r => r.Standard1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<ThruhullFlange>().HasRequired(r => r.CompanyCode).WithMany(r => r.ThruhullFlange).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<ThruhullFlange>().HasRequired(r => r.CompanyCode1).WithMany(r => r.ThruhullFlange1).HasForeignKey(r => r.ShowTo);
            modelBuilder.Entity<ThruhullFlange>().HasRequired(r => r.ConnectionType).WithMany(r => r.ThruhullFlange).HasForeignKey(r => r.ConnTypeID);
            modelBuilder.Entity<ThruhullFlange>().HasRequired(r => r.HousingMaterial).WithMany(r => r.ThruhullFlange).HasForeignKey(r => r.MaterialID);
            modelBuilder.Entity<ThruhullFlange>().HasRequired(r => r.PressureNominale).WithMany(r => r.ThruhullFlange).HasForeignKey(r => r.pnID);
            // On Valve, the key properties carry the plain names Brand, ConnectionType and
            // Dimension, so the navigations take the suffix 1.
            modelBuilder.Entity<Valve>().HasRequired(r => r.Brand1).WithMany(r => r.Valve).HasForeignKey(r => r.Brand);
            modelBuilder.Entity<Valve>().HasRequired(r => r.ConnectionType1).WithMany(r => r.Valve).HasForeignKey(r => r.ConnectionType);
            modelBuilder.Entity<Valve>().HasRequired(r => r.Dimension1).WithMany(r => r.Valve).HasForeignKey(r => r.Dimension);
            // Valve links to HousingMaterial four times. Each link is told apart by its key and
            // has its own collection: BodyMaterial (required) goes with Valve, SeatMaterial with
            // Valve1, StemSpindleMaterial with Valve2 and BallMaterial with Valve3, the last three
            // optional.
            modelBuilder.Entity<Valve>().HasRequired(r => r.HousingMaterial).WithMany(r => r.Valve).HasForeignKey(r => r.BodyMaterial);
            modelBuilder.Entity<Valve>().HasOptional(r => r.HousingMaterial1).WithMany(r => r.Valve1).HasForeignKey(r => r.SeatMaterial);
            modelBuilder.Entity<Valve>().HasOptional(r => r.HousingMaterial2).WithMany(r => r.Valve2).HasForeignKey(r => r.StemSpindleMaterial);
            modelBuilder.Entity<Valve>().HasOptional(r => r.HousingMaterial3).WithMany(r => r.Valve3).HasForeignKey(r => r.BallMaterial);
            // Type is optional, so a Valve may have no ValveType.
            modelBuilder.Entity<Valve>().HasOptional(r => r.ValveType).WithMany(r => r.Valve).HasForeignKey(r => r.Type);

            // The initializer receives this modelBuilder so it can generate tables matching the
            // mapping above. A database file that already exists is used as it is, so later
            // changes to this mapping don't alter its tables.
            Database.SetInitializer(new SqliteCreateDatabaseIfNotExists<pipingEntities>(modelBuilder));
        }

        /// <summary>
        /// Each set is named after its entity. With pluralising removed, that name is also the
        /// table name.
        /// </summary>
        public virtual DbSet<Block> Block { get; set; }
        /// <summary>
        /// BlockType and PurchaseCode appear in no explicit mapping; their keys and links come from
        /// EF's conventions alone.
        /// </summary>
        public virtual DbSet<BlockType> BlockType { get; set; }
        public virtual DbSet<Brand> Brand { get; set; }
        public virtual DbSet<ChamferSystem> ChamferSystem { get; set; }
        public virtual DbSet<Channel> Channel { get; set; }
        public virtual DbSet<ConnectionType> ConnectionType { get; set; }
        public virtual DbSet<Dimension> Dimension { get; set; }
        public virtual DbSet<EventCounter> EventCounter { get; set; }
        public virtual DbSet<Flange> Flange { get; set; }
        public virtual DbSet<Hose> Hose { get; set; }
        public virtual DbSet<HoseType> HoseType { get; set; }
        public virtual DbSet<HousingMaterial> HousingMaterial { get; set; }
        public virtual DbSet<ImperialDimension> ImperialDimension { get; set; }
        public virtual DbSet<ImperialPipe> ImperialPipe { get; set; }
        public virtual DbSet<InnerFlange> InnerFlange { get; set; }
        public virtual DbSet<npFeedback> npFeedback { get; set; }
        public virtual DbSet<npProject> npProject { get; set; }
        public virtual DbSet<Penetration> Penetration { get; set; }
        public virtual DbSet<Pipe> Pipe { get; set; }
        public virtual DbSet<PipeSubSystem> PipeSubSystem { get; set; }
        /// <summary>
        /// PipeSystem is the principal for ChamferSystem and Spool through their SystemID keys.
        /// </summary>
        public virtual DbSet<PipeSystem> PipeSystem { get; set; }
        public virtual DbSet<PipingFrame> PipingFrame { get; set; }
        public virtual DbSet<PressureNominale> PressureNominale { get; set; }
        public virtual DbSet<PurchaseCode> PurchaseCode { get; set; }
        public virtual DbSet<RoxtecPenetration> RoxtecPenetration { get; set; }
        public virtual DbSet<ShoreConnectionFlange> ShoreConnectionFlange { get; set; }
        public virtual DbSet<SquareFlange> SquareFlange { get; set; }
        public virtual DbSet<Standard> Standard { get; set; }
        public virtual DbSet<ThruhullFlange> ThruhullFlange { get; set; }
        public virtual DbSet<Valve> Valve { get; set; }
        public virtual DbSet<ValveType> ValveType { get; set; }
    }
}
