/*
 * Returns the imperial dimensions whose ShowTo is 1 or the current company code. They are ordered
 * by the value ParseImperialInchString gives each name, not alphabetically, and that sort runs in
 * memory after ToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarvaVan.Logic.Extensions;

namespace GarvaVan.DataAccessLayer
{
	class repoImperialDimension
	{
		internal static List<Logic.Objects.csDimension> GetObjects()
		{
			using (pipingEntities db = new pipingEntities())
			{
				List<Logic.Objects.csDimension> recs = db.ImperialDimension.
					Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo))
					.Select(r => new Logic.Objects.csDimension() { ID = r.ID, Name = r.Name, AddedBy = r.AddedBy, ShowTo = r.ShowTo }).ToList();
				List<Logic.Objects.csDimension> ObjectsList = recs.OrderBy(d => d.Name.ParseImperialInchString()).ToList();

				return ObjectsList;
			}
		}
	}
}
