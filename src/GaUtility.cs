/*
 * Decides from registry values and install-date grouping whether reports may be sent and whether a
 * debug copy is dumped. Every check returns false on a missing value or any exception, so a broken
 * setting turns a feature off rather than failing the caller.
 */
using DataCollection.DataItems.Common;
using Logging;
using Microsoft.Win32;
using CALTETIXDataCollectionLib.Utils;
using System;

namespace DataCollection
{
    public class GAUtility
    {
        /// <summary>
        /// Single shared instance; the class holds no state, and every check reads the registry or
        /// config afresh.
        /// </summary>
        public static GAUtility Instance { get; } = new GAUtility();

        /// <summary>
        /// Reads the enable value under the data-collection registry path. Any non-zero integer
        /// gives true, while a missing key, an empty value or text that int.Parse rejects gives
        /// false.
        /// </summary>
        public bool IsEnableFromUI()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsEnableFromUI begin");
            bool isEnable = false;
            try
            {
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, Constants.CALTETIX_REG_PATH, Constants.DATACOLLECTION_REG_KEY_NAME))
                {
                    string regValue = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.ENABLE_REG_KEY_NAME)?.ToString();
                    if (!string.IsNullOrEmpty(regValue))
                    {
                        isEnable = int.Parse(regValue) == 0 ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsEnableFromUI has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsEnableFromUI end, isEnable: {isEnable}");
            return isEnable;
        }

        /// <summary>
        /// Turns sending on in a rotating monthly schedule. Every GroupingDuration months the
        /// machine's group number advances by one, modulo GroupingMax, and sending is on only while
        /// that number is 0. For example, 19 months after install with duration 6, stored group 12
        /// and max 15: 19 / 6 = 3, and (3 + 12) % 15 = 0, so the result is true. With stored group
        /// 2 the number is 5, so the result is false.
        /// </summary>
        public bool IsEnableByGrouping()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsEnableByGrouping begin");
            bool isEnable = false;
            try
            {
                //get install date
                DateTime installDate = DateTime.Parse(GAConfig.Instance.InstallDate);
                //diff date
                int diffMonth = Math.Abs((DateTime.Now.Year - installDate.Year) * 12 + DateTime.Now.Month - installDate.Month);
                // The month difference counts calendar months only and ignores days, and Math.Abs
                // makes it non-negative. An unparsable install date or grouping number, or a zero
                // duration or maximum, throws and yields false.
                if (diffMonth >= 0)
                {                   
                    //calculate new grouping number
                    int newGroupingNumber = (diffMonth / PostGrouping.Instance.GroupingDuration +
                        (int.Parse(GAConfig.Instance.GroupingNum))) % PostGrouping.Instance.GroupingMax;

                    Logger.Log(Logger.LogSeverity.Info, $"IsEnableByGrouping new grouping num: {GAConfig.Instance.GroupingNum} -> {newGroupingNumber}");

                    //is the new number matched?
                    isEnable = (newGroupingNumber == 0) ? true : false;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsEnableByGrouping has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsEnableByGrouping end, isEnable: {isEnable}");
            return isEnable;
        }

        /// <summary>
        /// Same pattern as IsEnableFromUI, but for the dump setting that SaveReport checks before
        /// writing the debug copy.
        /// </summary>
        public bool IsEnableDumpReport()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsEnableDumpReport begin");
            bool isEnable = false;
            try
            {
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, Constants.CALTETIX_REG_PATH, Constants.DATACOLLECTION_REG_KEY_NAME))
                {
                    string regValue = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.ENABLE_DUMP_REPORT_REG_KEY_NAME)?.ToString();
                    if (!string.IsNullOrEmpty(regValue))
                    {
                        isEnable = int.Parse(regValue) == 0 ? false : true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsEnableDumpReport has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsEnableDumpReport end, isEnable: {isEnable}");
            return isEnable;
        }
    }
}
