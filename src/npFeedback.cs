/*
 * Stores one feedback message with the sender's email, a license duration and an optional creation
 * date. It is tied to a company through CompanyID.
 */
namespace GarvaVan
{
    using System;
    
    public partial class npFeedback
    {
        public int ID { get; set; }
        public string Email { get; set; }
        public string Message { get; set; }
        public int CompanyID { get; set; }
        public int LicenseDuration { get; set; }
        public Nullable<System.DateTime> CreateDate { get; set; }
    
        public virtual CompanyCode CompanyCode { get; set; }
    }
}
