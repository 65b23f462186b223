using System;

using System.Data;
using System.Linq;
using Rhino;
using System.Text.RegularExpressions;
using System.Data.SQLite;

namespace GarvaVan
{
    class csAppConfig
    {
        public static string companyRefId = "";
        public static string companyRefName = "";
        public static string companyRefType = "";

        /// <summary>
        /// Compares the installed release id with the latest one on the server and, if different,
        /// stores the new version and notes for display.
        /// </summary>
        public static void ControlVersion()
        {
            //is there newer version then installed?
            var pluginId = GarvaVan.Properties.GeneralSettings.Default.newFixedVersion;

            using (var generalContext = new generalEntities())
            {
                try
                {
                    //get LAST install package
                    var qr = generalContext.PluginParameter
                                .Where(r => r.Plugin == "GarvaVan")
                                .FirstOrDefault();

                    // No record for the plug-in means there is nothing to compare against.
                    if (qr == null)
                        return;

                    if (qr.Value == pluginId)
                    {
                        csLogger.log("GarvaVan is up to date.");
                        return;
                    }


                    //updates available - do not show version dialog?
                    if (GarvaVan.Properties.Settings.Default.dontShowVersion == qr.Value)
                        return;

                    // Release notes are stored escaped, so sequences like \n are turned back into
                    // real characters.
                    var installPackageInfo = System.Text.RegularExpressions.Regex.Unescape(qr.Info);

                    //show us the new version info!!!!!!!!!!!!!!!!!!!!
                    GarvaVanPlugIn.version = qr.Value;
                    GarvaVanPlugIn.versionInfo = installPackageInfo;
                }
                catch (Exception)
                {
                    csLogger.log("Failed to connect to server");
                    return;
                }
            }
        }
        
        /// <summary>
        /// Points the three catalogue contexts at SQLite files in the folder of the libraryDbPath setting; the
        /// drafting context is database first, so its tables are created from its store model when its file is new.
        /// </summary>
        internal static void setConnStr()
        {
            var folder = System.IO.Path.GetFullPath(GarvaVan.Properties.Settings.Default.libraryDbPath);
            System.IO.Directory.CreateDirectory(folder);
            csDbConfig.pipingBaseStr = "Data Source=" + System.IO.Path.Combine(folder, "GarvaVanPiping.sqlite");
            csDbConfig.generalBaseStr = "Data Source=" + System.IO.Path.Combine(folder, "GarvaVanGeneral.sqlite");
            csDbConfig.draftingBaseStr = "metadata=res://*/draftingModel.csdl|res://*/draftingModel.ssdl|res://*/draftingModel.msl;provider=System.Data.SQLite.EF6;provider connection string=\"Data Source="
                + System.IO.Path.Combine(folder, "GarvaVanDrafting.sqlite") + "\"";
            System.Data.Entity.DbConfiguration.SetConfiguration(new DbConfigManager.SQLiteConfiguration());
            System.Data.Entity.Database.SetInitializer(new SQLite.CodeFirst.SqliteCreateDatabaseIfNotExists<draftingEntities>(new System.Data.Entity.DbModelBuilder()));
        }
    }
}
