using System.Configuration;

namespace SELSALIO.SuperSignQueuing.Properties
{
    /// <summary>
    /// User settings: where the settings window and the queue window were last shown. Infinity
    /// means never saved, and the windows then keep their own position.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double settings_x { get { return (double)this["settings_x"]; } set { this["settings_x"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double settings_y { get { return (double)this["settings_y"]; } set { this["settings_y"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double main_x { get { return (double)this["main_x"]; } set { this["main_x"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double main_y { get { return (double)this["main_y"]; } set { this["main_y"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double main_width { get { return (double)this["main_width"]; } set { this["main_width"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Infinity")]
        public double main_height { get { return (double)this["main_height"]; } set { this["main_height"] = value; } }
    }
}
