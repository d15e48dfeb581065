using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using Xunit;

// The library's singletons, the registry and the files it reads are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataCollection.Tests
{
    /// <summary>
    /// Sets what the power application would have recorded: registry values under
    /// HKLM\SOFTWARE\CALTETIX and the client-id fetcher's appdata.json.
    /// </summary>
    static class TestEnvironment
    {
        public const string DataCollectionKey = @"SOFTWARE\CALTETIX\DataCollection";

        /// <summary>
        /// Removes every value that an earlier test set.
        /// </summary>
        public static void ClearRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\CALTETIX", false);
        }

        public static void SetValue(string key, string name, object value)
        {
            using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey(key))
            {
                subKey.SetValue(name, value);
            }
        }

        public static void SetSwitch(string name, object value)
        {
            SetValue(DataCollectionKey, name, value);
        }

        /// <summary>
        /// Writes appdata.json where GAConfig reads it, as the client-id fetcher does.
        /// </summary>
        public static void WriteAppData(string clientId, string groupingNum, DateTime installDate)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "NEC", "Power", "DataCollection", "DataClientIdFetcher.exe.WebView2");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "appdata.json"),
                $"{{\"GA_Client_ID\":\"{clientId}\",\"GA_Grouping_Num\":\"{groupingNum}\",\"GA_Install_Date\":\"{installDate:yyyy-MM-dd}\"}}");
            GAConfig.Instance.Load();
        }

        /// <summary>
        /// Waits, a bounded time, for what an async void job or a timer does.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
