/*
 * Holds the grouping period and group count that IsEnableByGrouping uses, with defaults of 15
 * groups and 6 months that registry values can override.
 */
using Logging;
using Microsoft.Win32;
using CALTETIXDataCollectionLib.Utils;
using System;

namespace DataCollection
{
    public class PostGrouping
    {
        public static PostGrouping Instance { get; } = new PostGrouping();

        #region Data Items
        /// <summary>
        /// Number of groups; the rotating group number wraps at this value. Zero makes
        /// IsEnableByGrouping throw and return false.
        /// </summary>
        public int GroupingMax { get; set; } = 15;

        /// <summary>
        /// Months each group number stays in place before it advances by one.
        /// </summary>
        public int GroupingDuration { get; set; } = 6;
        #endregion

        /// <summary>
        /// Loads the registry overrides; calling it again re-reads them and replaces the current
        /// values.
        /// </summary>
        public void Initialize()
        {
            Logger.Log(Logger.LogSeverity.Info, "Initialize begin");
            try
            {
                GetGroupingData();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "Initialize has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, "Initialize end");
        }

        public void GetGroupingData()
        {
            Logger.Log(Logger.LogSeverity.Info, "GetGroupingData begin");
            try
            {
                // Both values are read inside one try, so an unparsable maximum throws before the
                // duration is read and leaves the duration at its earlier value. A missing or
                // empty value also keeps the earlier value.
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, Constants.CALTETIX_REG_PATH, Constants.DATACOLLECTION_REG_KEY_NAME))
                {
                    string tempMaxValue = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.GROUPING_MAX_REG_KEY_NAME)?.ToString();
                    if(!string.IsNullOrEmpty(tempMaxValue))
                    {
                        GroupingMax = int.Parse(tempMaxValue);
                    }

                    string tempDurationValue = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.GROUPING_DURATION_REG_KEY_NAME)?.ToString();
                    if (!string.IsNullOrEmpty(tempDurationValue))
                    {
                        GroupingDuration = int.Parse(tempDurationValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "GetGroupingData has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, "GetGroupingData end");
        }
    }
}
