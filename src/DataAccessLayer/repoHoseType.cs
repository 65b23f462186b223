/*
 * Lists, deletes and adds hose types, each call in its own context. Listings return rows whose
 * ShowTo is 1 or the current company code, ordered by name, and new types are tagged with that
 * company code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
	class repoHoseType
	{
		internal static List<HoseType> getRecs()
		{
			using (pipingEntities db = new pipingEntities())
			{
				return db.HoseType
						.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
						.OrderBy(r => r.Name)
						.ToList();
			}
		}

		internal static void delete(List<int> hoseTypeIDs)
		{
			using (pipingEntities db = new pipingEntities())
			{
				db.HoseType.RemoveRange(db.HoseType.Where(r => hoseTypeIDs.Contains(r.ID)));
				db.SaveChanges();
			}
		}

		internal static void create(string name, string code)
		{
			using (pipingEntities db = new pipingEntities())
			{
				db.HoseType.Add(new HoseType() { Name = name, Code = code, AddedBy = csDbConfig.companyCodeID, ShowTo = csDbConfig.companyCodeID });
				db.SaveChanges();
			}
		}
	}
}
