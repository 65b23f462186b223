/*
 * Names a hose type with a code string and two company links. The set of hoses belonging to the
 * type is created empty by the constructor.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class HoseType
    {
        public HoseType()
        {
            this.Hose = new HashSet<Hose>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public string Code { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<Hose> Hose { get; set; }
    }
}
