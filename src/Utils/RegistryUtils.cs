using Microsoft.Win32;

namespace CALTETIXDataCollectionLib.Utils
{
    /// <summary>
    /// Registry access for the data collection classes; every call opens the key anew, so a value
    /// is read as it stands at that moment.
    /// </summary>
    public static class RegistryUtils
    {
        public static bool IsRegKeyExisting(RegistryHive hive, string parentPath, string keyName)
        {
            using (RegistryKey key = OpenKey(hive, parentPath + "\\" + keyName))
            {
                return key != null;
            }
        }

        /// <summary>
        /// Returns null when the key or the value is absent.
        /// </summary>
        public static object GetRegKeyValue(RegistryHive hive, string path, string valueName)
        {
            using (RegistryKey key = OpenKey(hive, path))
            {
                return key?.GetValue(valueName);
            }
        }

        /// <summary>
        /// Returns no names when the key is absent.
        /// </summary>
        public static string[] GetRegValueNames(RegistryHive hive, string path)
        {
            using (RegistryKey key = OpenKey(hive, path))
            {
                return key?.GetValueNames() ?? new string[0];
            }
        }

        /// <summary>
        /// Creates the key when it is absent.
        /// </summary>
        public static void SetRegKeyValue(RegistryHive hive, string path, string valueName, object value)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.CreateSubKey(path))
            {
                key.SetValue(valueName, value);
            }
        }

        private static RegistryKey OpenKey(RegistryHive hive, string path)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            {
                return baseKey.OpenSubKey(path);
            }
        }
    }
}
