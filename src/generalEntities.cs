namespace GarvaVan
{
    using SQLite.CodeFirst;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;

    public partial class generalEntities : DbContext
    {
        /// <summary>
        /// Connection string comes from csDbConfig rather than the app config file.
        /// </summary>
        public generalEntities()
            : base(csDbConfig.generalBaseStr)
        {
        }

        /// <summary>
        /// Tables carry the entity names and are created from this model when the SQLite file is new.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            Database.SetInitializer(new SqliteCreateDatabaseIfNotExists<generalEntities>(modelBuilder));
        }

        public virtual DbSet<EntityCompanyCode> EntityCompanyCode { get; set; }
        public virtual DbSet<PluginParameter> PluginParameter { get; set; }
    }
}
