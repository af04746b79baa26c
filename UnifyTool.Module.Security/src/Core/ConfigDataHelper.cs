using System;
using System.Collections.Generic;
using System.IO;

namespace UnifyTool.Module.Security.Core
{
    /// <summary>
    /// The certificate authority's settings: its name and its PKCS#12 bytes (Base64), kept in a
    /// plain settings file beside the program, one "key=value" a line.
    /// </summary>
    public static class ConfigDataHelper
    {
        private const string SecurityNameKey = "SecurityNameKey";
        private const string SecurityValueKey = "SecurityValueKey";

        private static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Security.ini");

        /// <summary>
        /// The settings last read or saved; both keys are always present, empty when no CA is set.
        /// </summary>
        public static Dictionary<string, string> SettingVals { get; private set; }

        /// <summary>
        /// Reads the settings file into SettingVals.
        /// </summary>
        public static void GetSettings()
        {
            var vals = new Dictionary<string, string> { { SecurityNameKey, "" }, { SecurityValueKey, "" } };
            if (File.Exists(SettingsFile))
            {
                foreach (string line in File.ReadAllLines(SettingsFile))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        vals[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            SettingVals = vals;
        }

        /// <summary>
        /// Writes the CA's name and Base64 PKCS#12 bytes; empty values remove the CA. False when
        /// the file cannot be written.
        /// </summary>
        public static bool SaveSettings(string name, string value)
        {
            try
            {
                File.WriteAllLines(SettingsFile, new[] { SecurityNameKey + "=" + name, SecurityValueKey + "=" + value });
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            SettingVals = new Dictionary<string, string> { { SecurityNameKey, name }, { SecurityValueKey, value } };
            return true;
        }
    }
}
