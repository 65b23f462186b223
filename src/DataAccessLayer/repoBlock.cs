/*
 * Reads and changes Block rows in the piping database, each method opening its own pipingEntities
 * context and disposing it before it returns. Most listings keep only rows whose ShowTo is 1 or
 * the current csDbConfig.companyCodeID, while GetCustomLibrary filters by AddedBy instead.
 * GetReducerObj builds a size fragment through GetReducerNameDimPart and a connection-type
 * fragment from the layer path, then runs narrower searches before broader ones. Many failures
 * become return values, such as a blank csReducer or a Failed delete result, instead of
 * exceptions.
 */
using GarvaVan.Logic.Enums;
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GarvaVan.DataAccessLayer
{
    class repoBlock
    {
        /// <summary>
        /// Returns one underscore-joined string per visible block of the given type name. Missing
        /// dimension, pressure or standard links are written as fixed placeholder words, so every
        /// string keeps the same number of parts. For example, type "Valve", name "V1", material
        /// "Steel" and no dimension gives a string whose fourth part is "DimensionNotDefined". When
        /// nothing matches, the method returns an empty list.
        /// </summary>
        internal static List<string> GetComponentList(string type)
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<csBlock> blocks = db.Block
                     .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo) & r.BlockType.Name == type) //For Core and Company
                    .Select(r => new csBlock()
                     {
                         Name = r.Name,
                         Material = r.HousingMaterial.Name,
                         Dimension = r.DimensionID == null ? "DimensionNotDefined" : r.Dimension.Name,
                         PressureNominale = r.PressureNominaleID == null ? "PressureNotDefined" : r.PressureNominale.Name,
                         Standard = r.StandardID == null ? "StandardNotDefined" : r.Standard.Name
                     }).ToList();

                /* return Objects as Array -> Type_Name_MaterialName_DimensionName_StandardName_PressureNominaleName */
                List<string> recsArray = new List<string>();
                foreach (csBlock b in blocks)
                {
                    // The type argument is used as the prefix instead of the row's own type name;
                    // the two agree because the query kept only rows whose BlockType.Name equals
                    // it.
                    string name = type + "_" + b.Name + "_" + b.Material + "_" + b.Dimension + "_" + b.Standard + "_" + b.PressureNominale;
                    recsArray.Add(name);
                }
                return recsArray;
            }
        }

        /// <summary>
        /// These are the names that GetComponentList compares with BlockType.Name.
        /// </summary>
        internal static List<string> GetTypes()
        {
            using (pipingEntities db = new pipingEntities())
            {
                return db.BlockType
                .Where(r => new[] { 1, csDbConfig.companyCodeID }.Contains(r.ShowTo)) //For Core and Company
                .OrderBy(r => r.Name)
                .Select(r => r.Name).ToList();
            }
        }

        /// <summary>
        /// Finds the reducer block for a joint between two pipes of different nominal size. Only
        /// the layer path, the two DN strings and pipe1Mat steer the search; reducerName appears
        /// only in log messages. The result is a csReducer filled from the first matching row, or a
        /// blank csReducer when nothing is found or any step throws.
        /// </summary>
        internal static csReducer GetReducerObj(string pipe1LayerFullPath, string pipe1DN, string pipe2DN, string pipe1Mat, string reducerName)
        {
            using (pipingEntities db = new pipingEntities())
            {
                try
                {
                    // Opening the connection here keeps it open for all the queries below instead
                    // of once per query, and the 60-second timeout applies to each of them.
                    if (db.Database.Connection.State == ConnectionState.Closed) db.Database.Connection.Open();
                    db.Database.CommandTimeout = 60;

                    Block reducerRec = null;
                    string pipe1Layer = pipe1LayerFullPath;

                    string matConnTypeInfo = "";
                    // Size fragment such as "_DN80-DN50", larger size first, which block names
                    // must contain.
                    string nameDimPart = GetReducerNameDimPart(pipe1DN, pipe2DN);

                    try
                    {
                        // Takes the second-to-last "::" segment of the path and the text after its
                        // first underscore; for example "X::PIPE_Welded_A::Y" gives "Welded". A
                        // path with fewer than two segments, or a segment without an underscore,
                        // throws inside this try and leaves matConnTypeInfo empty.
                        string[] lastLayers = pipe1Layer.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                        matConnTypeInfo = lastLayers[lastLayers.Length - 2].Split("_".ToArray())[1];
                    }
                    catch (Exception) { }


                    // Hot and chilled layers only get reducers whose name carries the same suffix.
                    // "-Hot" is tested first, so a path containing both suffixes is treated as
                    // hot. Every branch requires block type ID 9, the size fragment and the
                    // housing material of pipe 1.
                    if (pipe1Layer.Contains("-Hot"))
                        reducerRec = (from r in db.Block
                                      where r.Name.Contains(nameDimPart) & r.Name.Contains(matConnTypeInfo) & r.BlockTypeID == 9 & r.HousingMaterial.Name == pipe1Mat & r.Name.Contains("-Hot")
                                      select r).FirstOrDefault();
                    else if (pipe1Layer.Contains("-Chilled"))
                        reducerRec = (from r in db.Block
                                      where r.Name.Contains(nameDimPart) & r.Name.Contains(matConnTypeInfo) & r.BlockTypeID == 9 & r.HousingMaterial.Name == pipe1Mat & r.Name.Contains("-Chilled")
                                      select r).FirstOrDefault();
                    else
                    {
                        // First search for reducers with connection type which is included in layer name!
                        reducerRec = (from r in db.Block
                                      where r.Name.Contains(nameDimPart) & r.Name.Contains(matConnTypeInfo) & r.BlockTypeID == 9 & r.HousingMaterial.Name == pipe1Mat & !r.Name.Contains("-Chilled") & !r.Name.Contains("-Hot")
                                      select r).FirstOrDefault();

                        // If nothing found then search for connection type independent!
                        if (reducerRec == null) reducerRec = (from r in db.Block
                                                              where r.Name.Contains(nameDimPart) & r.BlockTypeID == 9 & r.HousingMaterial.Name == pipe1Mat & !r.Name.Contains("-Chilled") & !r.Name.Contains("-Hot")
                                                              select r).FirstOrDefault();
                    }

                    // The not-found case and the exception case return the same blank csReducer;
                    // only the logged message differs.
                    if (reducerRec == null)
                    {
                        csLogger.log($"FAILED TO FIND '{reducerName}' IN DATABASE!");
                        return new csReducer();
                    }

                    // Dimension and material are not copied. Pressure and standard fall back to
                    // the same placeholders that GetComponentList uses.
                    csReducer reducer = new csReducer()
                    {
                        Data = reducerRec.Data,
                        Name = reducerRec.Name,
                        PressureNominale = reducerRec.PressureNominaleID == null ? "PressureNotDefined" : reducerRec.PressureNominale.Name,
                        Standard = reducerRec.StandardID == null ? "StandardNotDefined" : reducerRec.Standard.Name
                    };

                    return reducer;
                }
                catch (Exception)
                {
                    csLogger.log($"FAILED TO RETRIEVE '{reducerName}' FROM DATABASE!");
                    return new csReducer();
                }
            }
        }

        /// <summary>
        /// Orders the two sizes so the larger comes first, after stripping "DN", "Ø" and inch marks
        /// before parsing. For "DN50" and "DN80", 50 &gt; 80 is false, so the result is
        /// "_DN80-DN50". Equal sizes take the else branch and put pipe2DN first.
        /// </summary>
        private static string GetReducerNameDimPart(string pipe1DN, string pipe2DN)
        {
            try
            {
                double pipe1DNInt = double.Parse(pipe1DN.Replace("DN", "").Replace("Ø", "").Replace("\"", ""));
                double pipe2DNInt = double.Parse(pipe2DN.Replace("DN", "").Replace("Ø", "").Replace("\"", ""));

                if (pipe1DNInt > pipe2DNInt)
                    return "_" + pipe1DN + "-" + pipe2DN;
                else
                    return "_" + pipe2DN + "-" + pipe1DN;
            }
            catch
            {
                // If either value is still not a number after stripping, the sizes are kept in the
                // order they were given.
                return "_" + pipe1DN + "-" + pipe2DN;
            }
        }

        /// <summary>
        /// Selects by AddedBy rather than ShowTo, so it returns only blocks the current company
        /// created and not the core ones shown to it.
        /// </summary>
        internal static List<csBlock> GetCustomLibrary()
        {
            using (pipingEntities db = new pipingEntities())
            {
                List<csBlock> recs = db.Block
                    .Where(r => r.AddedBy == csDbConfig.companyCodeID)
                    .Select(r => new csBlock()
                    {
                        ID = r.ID,
                        Name = r.Name,
                        Type = r.BlockType.Name,
                        Dimension = r.Dimension.Name,
                        Material = r.HousingMaterial.Name,
                        PressureNominale = r.PressureNominale.Name,
                        Standard = r.Standard.Name
                    })
                    .ToList();

                return recs;
            }
        }

        /// <summary>
        /// Removes every block whose ID is in recIDs and saves them in one call. An empty list
        /// removes nothing and still reports Successful. Any exception, including one from
        /// SaveChanges, gives Failed.
        /// </summary>
        internal static csEnum.DatabaseRecordDeleteResult Delete(List<int> recIDs)
        {
            try
            {
                using (pipingEntities db = new pipingEntities())
                {
                    db.Block.RemoveRange(db.Block.Where(r => recIDs.Contains(r.ID)));
                    db.SaveChanges();
                    return csEnum.DatabaseRecordDeleteResult.Successful;
                }
            }
            catch { return csEnum.DatabaseRecordDeleteResult.Failed; }
        }

        /// <summary>
        /// Copies only the name, block type, material and dimension IDs onto the stored row; all
        /// other columns keep their values.
        /// </summary>
        internal static void Update(csBlock block)
        {
            using (pipingEntities db = new pipingEntities())
            {
                Block blockRec = db.Block.FirstOrDefault(r => r.ID == block.ID);
                blockRec.Name = block.Name;
                blockRec.BlockTypeID = block.BlockTypeID;
                blockRec.MaterialID = block.MaterialID;
                blockRec.DimensionID = block.DimensionID;

                db.SaveChanges();
            }
        }

        /// <summary>
        /// Returns null when no row has that ID.
        /// </summary>
        internal static Block GetRecord(int recID)
        {
            using (pipingEntities db = new pipingEntities())
            {
                Block rec = db.Block.FirstOrDefault(r => r.ID == recID);
                return rec;
            }
        }
    }
}
