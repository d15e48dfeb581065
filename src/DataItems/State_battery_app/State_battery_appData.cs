/*
 * Eleven singletons expose the "state_battery_app" values: eight as strings, AdviceLearningData as
 * an int, and AdviceMseData and AdviceRData as doubles. Each get reads the subkey again through
 * DataItemRegistry. None of the classes holds state, so the order in which a report reads them
 * does not change any result.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.State_battery_app
{
    // Values of the "state_battery_app" event, read from its registry subkey at each access.
    public class LongBatteryAlsData
    {
        public static LongBatteryAlsData Instance { get; } = new LongBatteryAlsData();
        public string AlsData => DataItemRegistry.GetString("state_battery_app", "longbattery_als");
    }

    public class EcoModeData
    {
        public static EcoModeData Instance { get; } = new EcoModeData();
        public string ECOMode => DataItemRegistry.GetString("state_battery_app", "eco_mode");
    }

    public class LongbatteryScheduleData
    {
        public static LongbatteryScheduleData Instance { get; } = new LongbatteryScheduleData();
        /// <summary>
        /// LongbatteryScheduleData.CalenderData and SmartChargeScheduleData.CalenderData share a
        /// property name but read different values, longbattery_schedule and smart_charge_schedule.
        /// </summary>
        public string CalenderData => DataItemRegistry.GetString("state_battery_app", "longbattery_schedule");
    }

    public class SmartChargeModeData
    {
        public static SmartChargeModeData Instance { get; } = new SmartChargeModeData();
        public string SmartChargeMode => DataItemRegistry.GetString("state_battery_app", "smart_charge_mode");
    }

    public class SmartChargeScheduleData
    {
        public static SmartChargeScheduleData Instance { get; } = new SmartChargeScheduleData();
        public string CalenderData => DataItemRegistry.GetString("state_battery_app", "smart_charge_schedule");
    }

    public class SmartChargeWeekData
    {
        public static SmartChargeWeekData Instance { get; } = new SmartChargeWeekData();
        public string SmartChargeWeek => DataItemRegistry.GetString("state_battery_app", "smart_charge_week");
    }

    public class SmartStandyModeData
    {
        public static SmartStandyModeData Instance { get; } = new SmartStandyModeData();
        public string SmartStandyData => DataItemRegistry.GetString("state_battery_app", "smart_standby_mode");
    }

    public class AdviceNpuData
    {
        public static AdviceNpuData Instance { get; } = new AdviceNpuData();
        public string AdviceNpu => DataItemRegistry.GetString("state_battery_app", "advice_npu");
    }

    public class AdviceLearningData
    {
        public static AdviceLearningData Instance { get; } = new AdviceLearningData();
        /// <summary>
        /// A value of "3" gives 3. An empty or missing value gives 0 with no log line, because
        /// Parse returns the default before calling int.Parse on empty text.
        /// </summary>
        public int AdviceLearning => DataItemRegistry.GetInt("state_battery_app", "advice_learning");
    }

    public class AdviceMseData
    {
        public static AdviceMseData Instance { get; } = new AdviceMseData();
        /// <summary>
        /// advice_mse and advice_r are parsed with the invariant culture, so "0.25" gives 0.25
        /// whatever the machine's locale. Text such as "none" gives 0 and an error log line.
        /// </summary>
        public double AdviceMse => DataItemRegistry.GetDouble("state_battery_app", "advice_mse");
    }

    public class AdviceRData
    {
        public static AdviceRData Instance { get; } = new AdviceRData();
        public double AdviceR => DataItemRegistry.GetDouble("state_battery_app", "advice_r");
    }
}
