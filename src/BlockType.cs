/*
 * Names a kind of block. Its Block set starts empty, so blocks can be added before any row is
 * loaded.
 */
namespace GarvaVan
{
    using System.Collections.Generic;
    
    public partial class BlockType
    {
        public BlockType()
        {
            this.Block = new HashSet<Block>();
        }
    
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }
        public int ID { get; set; }
    
        public virtual ICollection<Block> Block { get; set; }
    }
}
