using CALTETIXDataCollectionLib.Utils;
using DataCollection.Helper;
using Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DataCollection.Common
{
    /// <summary>
    /// Reads the data items that the power application records under
    /// HKLM\SOFTWARE\CALTETIX\DataCollection\&lt;event&gt;, one value per report key, at every access.
    /// A missing value gives "" or 0; an unparsable number gives 0 and a log line.
    /// </summary>
    public static class DataItemRegistry
    {
        public static string GetString(string eventName, string valueName)
        {
            return Convert.ToString(RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, EventPath(eventName), valueName), CultureInfo.InvariantCulture);
        }

        public static int GetInt(string eventName, string valueName)
        {
            return Parse(eventName, valueName, value => int.Parse(value, CultureInfo.InvariantCulture));
        }

        public static double GetDouble(string eventName, string valueName)
        {
            return Parse(eventName, valueName, value => double.Parse(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Any non-zero integer is true, as for the switches under DataCollection.
        /// </summary>
        public static bool GetBool(string eventName, string valueName)
        {
            return GetInt(eventName, valueName) != 0;
        }

        public static void SetValue(string eventName, string valueName, object value)
        {
            RegistryUtils.SetRegKeyValue(RegistryHive.LocalMachine, EventPath(eventName), valueName, value);
        }

        /// <summary>
        /// One whole event: name is the subkey, params holds the report's session id and every
        /// value under the subkey.
        /// </summary>
        public static object GetEvent(string eventName)
        {
            string path = EventPath(eventName);
            var parameters = new Dictionary<string, object> { { "session_id", SessionIdHelper.sessionId } };
            foreach (string valueName in RegistryUtils.GetRegValueNames(RegistryHive.LocalMachine, path))
            {
                parameters[valueName] = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, path, valueName);
            }
            return new Dictionary<string, object> { { "name", eventName }, { "params", parameters } };
        }

        private static string EventPath(string eventName)
        {
            return Constants.DATACOLLECTION_REG_PATH + "\\" + eventName;
        }

        private static T Parse<T>(string eventName, string valueName, Func<string, T> parse)
        {
            string value = GetString(eventName, valueName);
            try
            {
                return string.IsNullOrEmpty(value) ? default(T) : parse(value);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"{eventName}\\{valueName} has exception: " + ex.Message);
                return default(T);
            }
        }
    }
}
