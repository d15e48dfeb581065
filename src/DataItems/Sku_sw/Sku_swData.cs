/*
 * Each class wraps one "sku_sw" value. Six of them return the stored text through GetString, and
 * PollingDurationTimeData returns an int through GetInt. Every access reads the registry again, so
 * a value the power application writes after startup shows up on the next get.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.Sku_sw
{
    // Values of the "sku_sw" event, read from its registry subkey at each access.
    public class AppNameData
    {
        public static AppNameData Instance { get; } = new AppNameData();
        public string AppName => DataItemRegistry.GetString("sku_sw", "app_name");
    }

    public class AppVersionData
    {
        public static AppVersionData Instance { get; } = new AppVersionData();
        public string AppVersion => DataItemRegistry.GetString("sku_sw", "app_version");
    }

    public class MeasurementReasonData
    {
        public static MeasurementReasonData Instance { get; } = new MeasurementReasonData();
        public string MeasurementReason => DataItemRegistry.GetString("sku_sw", "measurement_reason");
    }

    public class MeasurementVersionData
    {
        public static MeasurementVersionData Instance { get; } = new MeasurementVersionData();
        public string MeasurementVersion => DataItemRegistry.GetString("sku_sw", "measurement_version");
    }

    public class OsVersionData
    {
        public static OsVersionData Instance { get; } = new OsVersionData();
        public string OsVersion => DataItemRegistry.GetString("sku_sw", "os_version");
    }

    public class PreloadVersionData
    {
        public static PreloadVersionData Instance { get; } = new PreloadVersionData();
        public string PreloadVersion => DataItemRegistry.GetString("sku_sw", "preload_version");
    }

    public class PollingDurationTimeData
    {
        public static PollingDurationTimeData Instance { get; } = new PollingDurationTimeData();
        /// <summary>
        /// GetInt parses the text with the invariant culture, so "60" gives 60 and a missing value
        /// gives 0. "1.5" fails int.Parse, logs sku_sw\polling_duration_time as an error and gives
        /// 0.
        /// </summary>
        public int PollingDurationTime => DataItemRegistry.GetInt("sku_sw", "polling_duration_time");
    }
}
