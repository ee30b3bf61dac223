using System;
using System.Configuration;

namespace Util
{
    /// <summary>
    /// The saved settings, kept as appSettings in the running program's .config file, which is
    /// read once at the start. set* change the values and save() writes them to the file, so a
    /// value saved at one close is read at the next start.
    /// </summary>
    public static class 構成値
    {
        private static readonly Configuration 構成 = ConfigurationManager.OpenMappedExeConfiguration(
            new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile },
            ConfigurationUserLevel.None);

        //値のないキーは空文字
        public static String getString(String key)
        {
            KeyValueConfigurationElement setting = 構成.AppSettings.Settings[key];
            return setting == null ? "" : setting.Value;
        }

        public static Boolean getBool(String key)
        {
            Boolean value;
            return Boolean.TryParse(getString(key), out value) && value;
        }

        public static int getInt(String key)
        {
            int value;
            int.TryParse(getString(key), out value);
            return value;
        }

        public static void setString(String key, String value)
        {
            KeyValueConfigurationCollection settings = 構成.AppSettings.Settings;
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }
        }

        //CheckBox.IsCheckedをそのまま受け取る。保存する文字列はIsChecked.ToString()と同じ
        public static void setBool(String key, Boolean? value)
        {
            setString(key, value.ToString());
        }

        public static void setInt(String key, int value)
        {
            setString(key, value.ToString());
        }

        public static void save()
        {
            構成.Save(ConfigurationSaveMode.Modified);
        }

        //保存されている値と違うか
        public static Boolean 変化(String key, String value)
        {
            return getString(key) != value;
        }
    }
}
