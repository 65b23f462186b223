/*
 * A company holding only an ID and a name, exposed through draftingEntities.
 */
namespace GarvaVan
{
    public partial class DraftingCompany
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
