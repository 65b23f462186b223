/*
 * Keeps process-wide static settings and creates the shared LAN SQLite database on first use. The
 * creation method reads the LAN folder from the application settings and stops if the file is
 * already there. Otherwise it seeds the ten standard equipment connection types and saves them. It
 * reports success or failure through the logger.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows;
using GarvaVan.Model.Context;
using GarvaVan.Model.Entity;

namespace GarvaVan
{
    class csDbConfig
    {
        /// <summary>
        /// Every field here is static, so all callers share one copy for the life of the process.
        /// </summary>
        internal static string companyStandardName = "";

        internal static string baseStr = "";

        /// <summary>
        /// Starts at -1 rather than 0, unlike the other integer field, which starts at its default.
        /// </summary>
        internal static int companyCodeID = -1;
        internal static string pipingBaseStr;
        internal static string generalBaseStr;
        internal static string draftingBaseStr;
        internal static string encryptedStr;
        internal static bool isDemoLicense = false;
        internal static int licenseDuration;
        internal static string phrase;

        internal static void createLANDatabase()
        {
            // A null, empty or whitespace-only path skips creation silently, with no log entry or
            // message.
            if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.LANDbPath))
            {
                // The folder and file name are joined with a backslash, so a setting that already
                // ends in a backslash gives a doubled separator. An existing file ends the method
                // without reseeding, so the seed rows are added once per path.
                if (System.IO.File.Exists(Properties.Settings.Default.LANDbPath + @"\GarvaVanLAN.sqlite"))
                    return;

                try
                {
                    using (GarvaVanLANDb dc = new GarvaVanLANDb())
                    {
                        // Ten rows are added with only Name set; nothing reaches the database
                        // before SaveChanges.
                        dc.EquipmentConnectionTypes.AddRange(new List<EquipmentConnectionType>
                            {
                                new EquipmentConnectionType
                                {
                                    Name = "Flange"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Butt joint"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Female Socket Weld"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Female Socket Glue Joint"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Male Socket Weld"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Male Socket Glue Joint"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Male Threaded"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Female Threaded"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Device Connection"
                                },
                                new EquipmentConnectionType
                                {
                                    Name = "Cable Connection"
                                }
                            }
                        );
                        // If this throws, none of the ten rows is saved and the success message is
                        // skipped.
                        dc.SaveChanges();

                        csLogger.msgBox("Local database created successfully!");
                    }
                }
                catch (Exception exception)
                {
                    // The log line records the configured folder, and the message box then shows
                    // the full exception text.
                    csLogger.log(@"FAILED TO CREATE EQUIPMENT DATABASE! PLEASE SELECT ANOTHER FOLDER PATH! '" + Properties.Settings.Default.LANDbPath + "'");
                    csLogger.msgBox(exception.ToString());
                }
            }
        }
    }
}
