/*
 * Entity Framework context over GarvaVanLAN.sqlite in the folder from the LANDbPath setting,
 * exposing equipment, connection and connection type tables; building the model registers an
 * initializer that creates the database and schema when missing.
 */
using DbConfigManager;
using GarvaVan.Model.Entity;
using GarvaVan.Properties;
using SQLite.CodeFirst;
using System.Data.Entity;
using System.Data.SQLite;

namespace GarvaVan.Model.Context
{
    [DbConfigurationType(typeof(SQLiteConfiguration))]
    internal class GarvaVanLANDb : DbContext
    {
        /// <summary>
        /// Passing true makes the context own the connection and dispose it with the context.
        /// </summary>
        public GarvaVanLANDb() : base(new SQLiteConnection(@"Data Source=" + Settings.Default.LANDbPath + "\\GarvaVanLAN.sqlite" + ";Persist Security Info=False;"), true)
        {
            DbConfiguration.SetConfiguration(new SQLiteConfiguration());
        }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // EF builds and caches the model once per context type, so this runs on first context
            // use.
            var sqliteConnectionInitializer = new SqliteCreateDatabaseIfNotExists<GarvaVanLANDb>(modelBuilder);
            Database.SetInitializer(sqliteConnectionInitializer);

        }
        public DbSet<Equipment> Equipments { get; set; }
        public DbSet<EquipmentConnection> EquipmentConnections { get; set; }
        public DbSet<EquipmentConnectionType> EquipmentConnectionTypes { get; set; }
    }
}
