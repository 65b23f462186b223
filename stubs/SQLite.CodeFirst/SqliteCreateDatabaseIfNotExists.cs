// Stand-in for the SQLite.CodeFirst package (not served by any registry here): the one type the plug-in uses.
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace SQLite.CodeFirst
{
    /// <summary>
    /// Creates a table for each entity set of the context's store model, with its key and columns, when the SQLite
    /// file is new (holds no tables); existing tables are never altered.
    /// </summary>
    public class SqliteCreateDatabaseIfNotExists<TContext> : IDatabaseInitializer<TContext> where TContext : DbContext
    {
        public SqliteCreateDatabaseIfNotExists(DbModelBuilder modelBuilder)
        {
        }

        public void InitializeDatabase(TContext context)
        {
            var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
            var connection = context.Database.Connection;
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using (var count = connection.CreateCommand())
                {
                    count.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'";
                    if (System.Convert.ToInt64(count.ExecuteScalar()) > 0)
                        return;
                }
                foreach (var set in workspace.GetItems<EntityContainer>(DataSpace.SSpace).SelectMany(c => c.EntitySets))
                {
                    var keys = set.ElementType.KeyMembers.Select(k => k.Name).ToList();
                    var columns = set.ElementType.Properties.Select(p =>
                    {
                        bool identity = keys.Count == 1 && keys[0] == p.Name && p.IsStoreGeneratedIdentity;
                        return "\"" + p.Name + "\" " + (identity ? "INTEGER PRIMARY KEY AUTOINCREMENT"
                            : p.TypeName + (p.Nullable ? " NULL" : " NOT NULL"));
                    }).ToList();
                    if (!set.ElementType.Properties.Any(p => keys.Count == 1 && keys[0] == p.Name && p.IsStoreGeneratedIdentity))
                        columns.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(k => "\"" + k + "\"")) + ")");
                    using (var create = connection.CreateCommand())
                    {
                        create.CommandText = "CREATE TABLE \"" + (set.Table ?? set.Name) + "\" (" + string.Join(", ", columns) + ")";
                        create.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }
    }
}
