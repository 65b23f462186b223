/*
 * Stores and reads purchase codes keyed by component name for the current company, using one
 * context per call.
 */
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarvaVan.DataAccessLayer
{
    class repoPurchaseCode
    {
        ////////////////////////////////
        internal static void Create(csPurchaseCode data)
        {
            using (pipingEntities db = new pipingEntities())
            {
                // Create works as an upsert. A row with the same ObjectName and CompanyID has its
                // Code overwritten, and otherwise a new row is added.
                PurchaseCode existingCode = db.PurchaseCode.Where(r => r.ObjectName == data.component & r.CompanyID == csDbConfig.companyCodeID).FirstOrDefault();
                if (existingCode != null)
                {
                    existingCode.Code = data.purchaseCode;
                    db.SaveChanges();
                }
                else
                {
                    db.PurchaseCode.Add(new PurchaseCode()
                    {
                        CompanyID = csDbConfig.companyCodeID,
                        Code = data.purchaseCode,
                        ObjectName = data.component                        
                    });
                    db.SaveChanges();
                }

            }
        }

        ////////////////////////////////
        internal static Dictionary<string, string> GetDictionary()
        {
            Dictionary<string, string> nameCodes= new Dictionary<string, string>();


            using (pipingEntities db = new pipingEntities())
            {
                List<PurchaseCode> codes = db.PurchaseCode.Where(r => r.CompanyID == csDbConfig.companyCodeID).ToList();
                foreach (PurchaseCode c in codes)
                    if (!nameCodes.ContainsKey(c.ObjectName))
                        nameCodes.Add(c.ObjectName, c.Code);
            }
            return nameCodes;
        }
    }
}
