/*
 * Two singletons give the battery_health event's cycle count and full-charged capacity as unparsed
 * strings, so an absent value reads as "" rather than 0.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.Battery_health
{
    // Values of the "battery_health" event, read from its registry subkey at each access.
    public class BatteryCycleCountData
    {
        public static BatteryCycleCountData Instance { get; } = new BatteryCycleCountData();
        /// <summary>
        /// Kept as text rather than read through GetInt, so a non-numeric value comes back as it
        /// stands, with no log line.
        /// </summary>
        public string BatteryCycleCount => DataItemRegistry.GetString("battery_health", "battery_cyclecount");
    }

    public class BatteryFullChargedCapacityData
    {
        public static BatteryFullChargedCapacityData Instance { get; } = new BatteryFullChargedCapacityData();
        public string BatteryFullchargedCapacity => DataItemRegistry.GetString("battery_health", "battery_fullchargedcapacity");
    }
}
