using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace DbConfigManager
{
    /// <summary>
    /// The one Entity Framework configuration: SQLite's ADO.NET and EF6 providers, SQLite connections for connection
    /// strings, and the SQL functions the EF6 provider emits that plain SQLite lacks.
    /// </summary>
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetDefaultConnectionFactory(new SQLiteConnectionFactory());
            SQLiteFunction.RegisterFunction(typeof(CharIndexFunction));
            SQLiteFunction.RegisterFunction(typeof(ReverseFunction));
        }

        /// <summary>
        /// Opens a connection string given to a context as a SQLite connection.
        /// </summary>
        private class SQLiteConnectionFactory : IDbConnectionFactory
        {
            public DbConnection CreateConnection(string nameOrConnectionString) => new SQLiteConnection(nameOrConnectionString);
        }

        /// <summary>
        /// CHARINDEX(find, text[, start]): the 1-based position of find in text from start, 0 when absent
        /// (StartsWith, Contains, IndexOf).
        /// </summary>
        [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private class CharIndexFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args.Length < 2 || args[0] is DBNull || args[1] is DBNull)
                    return null;
                int start = args.Length > 2 && !(args[2] is DBNull) ? Math.Max(Convert.ToInt32(args[2]), 1) : 1;
                string text = Convert.ToString(args[1]);
                if (start > text.Length + 1)
                    return 0;
                return text.IndexOf(Convert.ToString(args[0]), start - 1, StringComparison.Ordinal) + 1;
            }
        }

        /// <summary>
        /// REVERSE(text): the text backwards (EndsWith).
        /// </summary>
        [SQLiteFunction(Name = "REVERSE", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class ReverseFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull)
                    return null;
                var chars = Convert.ToString(args[0]).ToCharArray();
                Array.Reverse(chars);
                return new string(chars);
            }
        }
    }
}
