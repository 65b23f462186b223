/*
 * Stores one named string value and an info note for a plug-in, with no links to other entities.
 */
namespace GarvaVan
{
    public partial class PluginParameter
    {
        public int ID { get; set; }
        public string Plugin { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Info { get; set; }
    }
}
