/*
 * Exposes user-scoped settings through one synchronized shared instance; the assembly attribute
 * configures log4net from the application's configuration file.
 */
using System.Configuration;

[assembly: log4net.Config.XmlConfigurator]

namespace Ber.Properties
{
    /// <summary>The program's user settings (user.config).</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True until a value is saved to the user's settings.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }
    }
}
