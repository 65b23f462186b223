using System.Configuration;

namespace GarvaVan.Properties
{
    internal sealed partial class Settings
    {
        public override void Save()
        {
            SetEachAgain(this);
            base.Save();
        }

        /// <summary>
        /// Mono's settings provider writes the settings left unchanged in this session as empty values; setting each
        /// one again keeps them.
        /// </summary>
        internal static void SetEachAgain(ApplicationSettingsBase settings)
        {
            foreach (SettingsProperty property in settings.Properties)
                settings[property.Name] = settings[property.Name];
        }
    }

    internal sealed partial class AutoRouteSettings
    {
        public override void Save()
        {
            Settings.SetEachAgain(this);
            base.Save();
        }
    }
}
