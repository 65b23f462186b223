using System;
using System.IO;

namespace GarvaVan.Tests
{
    /// <summary>
    /// Points the program's databases at a fresh temporary folder, as a user would through the settings.
    /// </summary>
    internal static class TestDb
    {
        public static string Fresh()
        {
            var folder = Path.Combine(Path.GetTempPath(), "GarvaVanTests", Guid.NewGuid().ToString("N"));
            Properties.Settings.Default.libraryDbPath = folder;
            Properties.Settings.Default.LANDbPath = "";
            csAppConfig.setConnStr();
            csDbConfig.companyCodeID = -1;
            return folder;
        }
    }
}
