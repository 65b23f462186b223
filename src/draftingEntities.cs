/*
 * Opens a database context that exposes DraftingCompany and Serialized rows.
 */
namespace GarvaVan
{
    using DbConfigManager;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class draftingEntities : DbContext
    {
        /// <summary>
        /// Takes its connection from csDbConfig.draftingBaseStr.
        /// </summary>
        public draftingEntities()
            : base(csDbConfig.draftingBaseStr)
        {
        }
    
        /// <summary>
        /// Throwing here stops Entity Framework from building the model by Code First conventions,
        /// so the mapping has to come from model metadata named in the connection.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<DraftingCompany> DraftingCompany { get; set; }
        public virtual DbSet<Serialized> Serialized { get; set; }
    }
}
