/*
 * Keeps a per-company counter for a named event, together with the time it last changed.
 */
namespace GarvaVan
{
    using System;
    
    public partial class EventCounter
    {
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public double Counter { get; set; }
        /// <summary>
        /// Non-nullable, so every row carries a timestamp.
        /// </summary>
        public System.DateTime LastEdit { get; set; }
        public string Event { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
    }
}
