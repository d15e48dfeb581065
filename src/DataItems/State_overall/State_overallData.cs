/*
 * Nine singletons expose the "state_overall" values: six return text, DurationAfterResume returns
 * an int, FirstAfterResume a bool and MaxInputDelaySum a double. Each get reads the subkey afresh,
 * with no caching between reports.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.State_overall
{
    // Values of the "state_overall" event, read from its registry subkey at each access.
    public class ACDCData
    {
        public static ACDCData Instance { get; } = new ACDCData();
        /// <summary>
        /// ac_dc and the other flags returned as strings here come back as recorded text without
        /// conversion to bool, so "0" stays "0".
        /// </summary>
        public string ACDC => DataItemRegistry.GetString("state_overall", "ac_dc");
    }

    public class EnergySaverData
    {
        public static EnergySaverData Instance { get; } = new EnergySaverData();
        public string EnergySaver => DataItemRegistry.GetString("state_overall", "energy_saver");
    }

    public class MovieFlagData
    {
        public static MovieFlagData Instance { get; } = new MovieFlagData();
        public string MovieFlag => DataItemRegistry.GetString("state_overall", "movie_flag");
    }

    public class PowerSuspendData
    {
        public static PowerSuspendData Instance { get; } = new PowerSuspendData();
        public string PowerSuspend => DataItemRegistry.GetString("state_overall", "power_suspend");
    }

    public class UsageLocationData
    {
        public static UsageLocationData Instance { get; } = new UsageLocationData();
        public string UsageLocation => DataItemRegistry.GetString("state_overall", "usage_location");
    }

    public class DurationAfterResumeData
    {
        public static DurationAfterResumeData Instance { get; } = new DurationAfterResumeData();
        public int DurationAfterResume => DataItemRegistry.GetInt("state_overall", "duration_after_resume");
    }

    public class FirstAfterResumeData
    {
        public static FirstAfterResumeData Instance { get; } = new FirstAfterResumeData();
        /// <summary>
        /// first_after_resume goes through GetInt first: "1" or "2" give true, and "0" or a missing
        /// value give false. "true" fails int.Parse, logs an error and gives false.
        /// </summary>
        public bool FirstAfterResume => DataItemRegistry.GetBool("state_overall", "first_after_resume");
    }

    public class MaxInputDelaySumData
    {
        public static MaxInputDelaySumData Instance { get; } = new MaxInputDelaySumData();
        /// <summary>
        /// A max_input_delay_sum of "250.5" gives 250.5, and an empty value gives 0.
        /// </summary>
        public double MaxInputDelaySum => DataItemRegistry.GetDouble("state_overall", "max_input_delay_sum");
    }

    public class UsbMemoryFlagData
    {
        public static UsbMemoryFlagData Instance { get; } = new UsbMemoryFlagData();
        public string UsbMemoryFlag => DataItemRegistry.GetString("state_overall", "usb_memory_flag");
    }
}
