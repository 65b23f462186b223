/*
 * Resolves and interprets the current company code held in csDbConfig.companyCodeID, which the
 * repositories read when filtering by visibility.
 */
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    class repoCompany
    {
        /// <summary>
        /// Treats -1 as unresolved and returns at once for any other value, so once a code is set,
        /// later calls do nothing. The row must match the configured reference ID, name and type,
        /// plus the plug-in name. If no row matches, a message box is shown and companyCodeID stays
        /// unchanged.
        /// </summary>
        internal static void getCompanyCode()
        {
            if (csDbConfig.companyCodeID != -1) return;

            using (generalEntities db = new generalEntities())
            {
                EntityCompanyCode rec = db.EntityCompanyCode.Where(r => r.ReferenceID == csAppConfig.companyRefId & r.ReferenceName == csAppConfig.companyRefName & r.ReferenceType == csAppConfig.companyRefType & r.PlugIn == "GarvaVan").FirstOrDefault();
                if (rec == null)
                {
                    csLogger.msgBox("Please contact with software@plugin-vendor.example for floating license activation!");
                    return;
                }
                csDbConfig.companyCodeID = rec.CompanyID;
            }
        }

        /// <summary>
        /// Maps a few known company codes to a fixed standard name. Any other code, including the
        /// unresolved -1, gets the same name as code 0.
        /// </summary>
        internal static string getCompanyStandardName()
        {
            switch (csDbConfig.companyCodeID)
            {
                case 0:
                    return "Valvivel";
                case 94:
                    return "Sealine Marine Engineering";
                case 1125:
                    return "Northport Yard";
                case 1206:
                    return "Baltic Hulls";
                case 1205:
                    return "Coastal Works";
                case 1158:
                    return "Meridian Fleet";
            }
            return "Valvivel";
        }
    }
}
