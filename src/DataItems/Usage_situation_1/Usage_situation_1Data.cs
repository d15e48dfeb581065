/*
 * Eleven classes read "usage_situation_1" values through DataItemRegistry, and all of them but one
 * are plain getters. StateCountData keeps state: its StateCount getter records the raw state_count
 * it read and returns the difference from saved_state_count. UpdateSavedStateCount then writes
 * that recorded value back as the new saved_state_count, so for each report the getter must run
 * before the update.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.Usage_situation_1
{
    // Values of the "usage_situation_1" event, read from its registry subkey at each access.
    public class LcdBrightnessData
    {
        public static LcdBrightnessData Instance { get; } = new LcdBrightnessData();
        public string LcdStartBrightness => DataItemRegistry.GetString("usage_situation_1", "lcd_start_brightness");
        public string LcdEndBrightness => DataItemRegistry.GetString("usage_situation_1", "lcd_end_brightness");
    }

    /// <summary>
    /// The state count since the last successful post: the recorded state_count less the
    /// saved_state_count that UpdateSavedStateCount stored.
    /// </summary>
    public class StateCountData
    {
        public static StateCountData Instance { get; } = new StateCountData();

        /// <summary>
        /// Holds the state_count from the most recent StateCount get and starts at 0. It is shared
        /// by every caller of Instance, so the latest get decides what UpdateSavedStateCount
        /// stores.
        /// </summary>
        private int _last_state_count;

        public string StateCount
        {
            get
            {
                _last_state_count = DataItemRegistry.GetInt("usage_situation_1", "state_count");
                // For example, state_count 15 and saved_state_count 10 give "5". A missing
                // saved_state_count counts as 0 and gives "15". The result is not clamped, so 3
                // against 10 gives "-7".
                return (_last_state_count - DataItemRegistry.GetInt("usage_situation_1", "saved_state_count")).ToString();
            }
        }

        /// <summary>
        /// Saves the state_count that the last StateCount read, so the next report counts from it.
        /// </summary>
        public void UpdateSavedStateCount()
        {
            // The boxed int is written as a registry value, and the subkey is created if it is
            // absent. Calling this before any StateCount get stores 0, so the next StateCount
            // returns the whole recorded count.
            DataItemRegistry.SetValue("usage_situation_1", "saved_state_count", _last_state_count);
        }
    }

    public class PowerBlackoutTimeAcData
    {
        public static PowerBlackoutTimeAcData Instance { get; } = new PowerBlackoutTimeAcData();
        public string PowerBlackoutTimeAc => DataItemRegistry.GetString("usage_situation_1", "power_blackout_time_ac");
    }

    public class PowerSuspendTimeAcData
    {
        public static PowerSuspendTimeAcData Instance { get; } = new PowerSuspendTimeAcData();
        public string PowerSuspendTimeAc => DataItemRegistry.GetString("usage_situation_1", "power_suspend_time_ac");
    }

    public class PowerBlackoutTimeDcData
    {
        public static PowerBlackoutTimeDcData Instance { get; } = new PowerBlackoutTimeDcData();
        public string PowerBlackoutTimeDc => DataItemRegistry.GetString("usage_situation_1", "power_blackout_time_dc");
    }

    public class PowerSuspendTimeDcData
    {
        public static PowerSuspendTimeDcData Instance { get; } = new PowerSuspendTimeDcData();
        public string PowerSuspendTimeDc => DataItemRegistry.GetString("usage_situation_1", "power_suspend_time_dc");
    }

    public class StateTimeData
    {
        public static StateTimeData Instance { get; } = new StateTimeData();
        public string StateStartTime => DataItemRegistry.GetString("usage_situation_1", "state_start_time");
        public string StateEndTime => DataItemRegistry.GetString("usage_situation_1", "state_end_time");
        /// <summary>
        /// Start time, end time and duration are three independent reads, returned as recorded text
        /// with no parsing into dates or time spans.
        /// </summary>
        public string StateDuration => DataItemRegistry.GetString("usage_situation_1", "state_duration");
    }

    public class WirelessReceivedRateData
    {
        public static WirelessReceivedRateData Instance { get; } = new WirelessReceivedRateData();
        public double WirelessReceivedRate => DataItemRegistry.GetDouble("usage_situation_1", "wireless_received_rate");
    }

    public class WiredReceivedRate
    {
        public static WiredReceivedRate Instance { get; } = new WiredReceivedRate();
        /// <summary>
        /// WiredReceivedRate has no Data suffix and its property is named WiredReceived, but it
        /// reads wired_received_rate and parses it as a double, as the other rate classes do.
        /// </summary>
        public double WiredReceived => DataItemRegistry.GetDouble("usage_situation_1", "wired_received_rate");
    }

    public class UsbAccessRateData
    {
        public static UsbAccessRateData Instance { get; } = new UsbAccessRateData();
        public double UsbAccessRate => DataItemRegistry.GetDouble("usage_situation_1", "usb_access_rate");
    }

    public class SsdHddAccessRateData
    {
        public static SsdHddAccessRateData Instance { get; } = new SsdHddAccessRateData();
        public double SsdHddAccessRate => DataItemRegistry.GetDouble("usage_situation_1", "ssd_hdd_access_rate");
    }
}
