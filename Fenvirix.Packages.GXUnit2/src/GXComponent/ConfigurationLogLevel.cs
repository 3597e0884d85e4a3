/*
 * Exposes the log storage level as a setting a property grid can show, through one lazily created
 * instance. Nothing is cached in the object. Each get reads the user setting "Log Level Storage"
 * and falls back to "Only errors", and each set writes the setting straight back.
 */
using Artech.Common.Helpers;
using System.ComponentModel;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    public class ConfigurationLogLevel
    {
        private static ConfigurationLogLevel instance = null;
        public static ConfigurationLogLevel getInstance()
        {
            if (instance == null)
                 instance = new ConfigurationLogLevel();
            return instance;        
        
        }

        private ConfigurationLogLevel() { }

        [TypeConverter(typeof(LogLevel))]
        [Category("Log")]
        [DisplayName("Log Level Storage")]
        [Description("It indicates the level of storage for the log.")]
        public string LogLevelStorage
        {
            get
            { return ConfigurationHelper.GetUserSetting("Log Level Storage", "Only errors"); }
            set
            { ConfigurationHelper.SetUserSetting("Log Level Storage", value); }
        }










    }
}
