/*
 * Supplies penetration length labels from the database, such as "mm300" for a PenLength of 300,
 * with duplicates removed, and a fixed list of material codes.
 */
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
	class repoPenetration
	{
		internal static string[] GetPenLengths()
		{
			using (pipingEntities db = new pipingEntities())
			{
				return db.Penetration.Where(r => new int[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList().Select(r => $"mm{r.PenLength}").Distinct().ToArray();
			}
		}

		internal static string[] GetPenMaterials()
		{
			return new string[] { "ST", "ALU", "GRP", "KSF" };
		}
		
	}
}
