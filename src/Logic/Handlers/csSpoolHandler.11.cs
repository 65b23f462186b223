namespace GarvaVan.Logic.Handlers
{
    internal partial class csSpoolHandler
    {
    }
}
