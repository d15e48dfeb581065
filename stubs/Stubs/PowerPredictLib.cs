// Plain stand-in for the power application's prediction engine (PowerPredictLib), which is not
// rebuilt here: a default threshold, the last data id the application stored (from the registry)
// and a log line when a report is made.
using Logging;
using Microsoft.Win32;
using System;

namespace PowerPredictLib
{
    public class PowerPredictConfig
    {
        public static PowerPredictConfig Instance { get; } = new PowerPredictConfig();

        /// <summary>
        /// How much power data must be stored before a report is made.
        /// </summary>
        public int l_Initial2_data { get; } = 100;
    }
}

namespace PowerPredictLib.Helper
{
    public static class DataBaseHelper
    {
        /// <summary>
        /// HKLM\SOFTWARE\CALTETIX\PowerPredict\last_data_id, 0 when absent.
        /// </summary>
        public static int GetLastDataId()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CALTETIX\PowerPredict"))
            {
                return Convert.ToInt32(key?.GetValue("last_data_id") ?? 0);
            }
        }
    }
}

namespace PowerPredictLib.Processes
{
    public class ProcessInformation
    {
        public static ProcessInformation Instance { get; } = new ProcessInformation();

        public void GaReport()
        {
            Logger.Log(Logger.LogSeverity.Info, "PowerPredict: told that a GA report was made");
        }
    }
}
