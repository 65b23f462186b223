/*
 * Manages rows of the Channel table whose Type is "Channel"; repoCabletray uses the same table for
 * cable trays. Listings follow the visibility rule of ShowTo 1 or the current company code, and
 * creation writes company-owned rows after a duplicate check. Thickness is converted between text
 * and number with the invariant culture in both directions, so its string form uses a period as
 * the decimal separator regardless of machine settings.
 */
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System;

namespace GarvaVan.DataAccessLayer
{
    class repoChannel
    {
        /// <summary>
        /// Filters and orders the same way as repoCabletray.GetObjects, but includes core rows by
        /// default and also fills the thickness and isolation strings. A null thickness is shown as
        /// "0", and a thickness of 2.5 becomes "2.5" on any culture.
        /// </summary>
        internal static List<csChannel> GetObjects(bool onlyCompany = false)
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<Channel> recs = new List<Channel>();
                if (onlyCompany) recs = db.Channel.Where(r => r.ShowTo == csDbConfig.companyCodeID).ToList();
                else recs = db.Channel.Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).ToList();

                recs = recs.Where(r => r.Type == "Channel").ToList();


                List<csChannel> objs = recs
                    .OrderBy(r => r.HousingMaterial.Name)
                    .ThenBy(r => r.Width)
                    .ThenBy(r => r.Height)
                    .Select(r => new csChannel()
                    {
                        RecID = r.ID,
                        WidthStr = r.Width.ToString(),
                        HeightStr = r.Height.ToString(),
                        ThicknessStr = (r.Thickness is null) ? "0" : Convert.ToString(r.Thickness, CultureInfo.InvariantCulture),
                        Material = r.HousingMaterial.Name,
                        IsolationStr = r.Isolation.ToString()
                    }
                    ).ToList();
                return objs;
            }
        }

        /// <summary>
        /// Strings follow the pattern "CHANNEL_width_height_material". Thickness and isolation are
        /// left out, so channels that differ only there give the same string, and Distinct keeps
        /// one.
        /// </summary>
        internal static List<string> GetComponentList()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<Channel> recs = db.Channel
                   .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.Type == "Channel") //For Core and Company
                   .ToList();

                /* return Objects as Array -> CHANNEL_H_L_MAT */
                List<string> recsArray = new List<string>();
                foreach (Channel r in recs)
                {
                    string item = string.Format("CHANNEL_{0}_{1}_{2}", r.Width, r.Height, r.HousingMaterial.Name);
                    recsArray.Add(item);
                }
                recsArray = recsArray.Distinct().ToList();
                return recsArray;
            }
        }

        /// <summary>
        /// Unlike trays, isolation comes from the input object and thickness is parsed from
        /// ThicknessStr; text that cannot be parsed throws inside the try and returns Failed. The
        /// duplicate check adds exact thickness equality to the width, height, material, type and
        /// isolation match, across both core and company rows.
        /// </summary>
        internal static csEnum.DatabaseRecordCreateResult Create(csChannel obj)
        {

            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    var thk = Convert.ToDouble(obj.ThicknessStr, CultureInfo.InvariantCulture);
                    string type = "Channel";
                    Channel channel = new Channel()
                    {
                        Width = obj.Width,
                        Height = obj.Height,
                        Thickness = thk,
                        MaterialID = obj.MaterialID,
                        Type = type,
                        Isolation = obj.Isolation,
                        Radius = 10,
                        AddedBy = csDbConfig.companyCodeID,
                        ShowTo = csDbConfig.companyCodeID
                    };

                    Channel checkRec = db.Channel.Where(r => r.Width == channel.Width & r.Height == channel.Height & r.Thickness == thk & r.MaterialID == channel.MaterialID & r.Type == channel.Type & r.Isolation == channel.Isolation & new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)).FirstOrDefault();
                    if (checkRec != null) return csEnum.DatabaseRecordCreateResult.AlreadyExist;

                    db.Channel.Add(channel);
                    db.SaveChanges();

                    return csEnum.DatabaseRecordCreateResult.Successful;
                }
            }
            catch { return csEnum.DatabaseRecordCreateResult.Failed; }
        }

        /// <summary>
        /// Deletes any Channel row whose ID is listed, whatever its Type. An empty list succeeds
        /// without changes, and an exception gives Failed.
        /// </summary>
        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    db.Channel.RemoveRange(db.Channel.Where(r => recIDs.Contains(r.ID)));
                    db.SaveChanges();
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
            }
            catch { return csEnum.DatabaseRecordDeleteResult.Failed; }
        }
    }
}
