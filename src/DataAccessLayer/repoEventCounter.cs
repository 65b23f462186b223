/*
 * Keeps one usage counter row for each pair of event name and company code.
 */
using System;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    class repoEventCounter
    {
        /// <summary>
        /// Adds one to the matching counter and stamps LastEdit with local time, or creates the row
        /// with a count of 1 the first time the event is seen. Any exception is swallowed, so a
        /// failed count never reaches the caller.
        /// </summary>
        internal static void Increase(string eventType)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    EventCounter rec = db.EventCounter.FirstOrDefault(r => r.Event == eventType & r.CompanyID == csDbConfig.companyCodeID);

                    // Add rec if not exist!
                    if (rec != null)
                    {
                        rec.Counter = rec.Counter + 1;
                        rec.LastEdit = DateTime.Now;
                        db.SaveChanges();
                    }
                    else
                    {
                        EventCounter newRec = new EventCounter()
                        {
                            CompanyID = csDbConfig.companyCodeID,
                            Event = eventType,
                            LastEdit = DateTime.Now,
                            Counter = 1
                        };
                        db.EventCounter.Add(newRec);
                        db.SaveChanges();
                    }
                }
            }
            catch { }
        }
    }
}
