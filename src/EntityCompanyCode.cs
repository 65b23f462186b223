/*
 * Tags an external reference, given by its ID, name, type and plug-in string, with a company ID.
 * It has no navigation property, so the company is found by CompanyID alone.
 */
namespace GarvaVan
{
    public partial class EntityCompanyCode
    {
        public int ID { get; set; }
        public string ReferenceID { get; set; }
        public string ReferenceName { get; set; }
        public string PlugIn { get; set; }
        public int CompanyID { get; set; }
        public string ReferenceType { get; set; }
    }
}
