/*
 * Three result enums report how a database create, update or delete attempt ended; update and
 * delete share four outcomes, while create has three and no NotAllowed.
 */
namespace GarvaVan.Logic.Enums
{
    internal class csEnum
    {
        internal enum DatabaseRecordCreateResult
        {
            Successful,
            AlreadyExist,
            Failed,
        }
        internal enum DatabaseRecordUpdateResult
        {
            Successful,
            HasConnections,
            Failed,
            NotAllowed
        }
        internal enum DatabaseRecordDeleteResult
        {
            Successful,
            HasConnections,
            Failed,
            NotAllowed
        }
    }
}
