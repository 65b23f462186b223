using System.Configuration;

namespace GarvaVan.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono's settings provider writes the settings left unchanged in this session as empty values; setting each
        /// one again keeps them.
        /// </summary>
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }
    }
}
