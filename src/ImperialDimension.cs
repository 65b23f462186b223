/*
 * Names an imperial size linked to two company rows. The imperial pipes that use it are held in a
 * collection the constructor creates empty.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class ImperialDimension
    {
        public ImperialDimension()
        {
            this.ImperialPipe = new HashSet<ImperialPipe>();
        }
    
        public int ID { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
        public virtual CompanyCode CompanyCode1 { get; set; }
        public virtual ICollection<ImperialPipe> ImperialPipe { get; set; }
    }
}
