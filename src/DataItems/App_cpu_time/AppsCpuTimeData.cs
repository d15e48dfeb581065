using DataCollection.Common;

namespace DataCollection.DataItems.App_cpu_time
{
    /// <summary>
    /// The "app_cpu_time" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class AppsCpuTimeData
    {
        public static AppsCpuTimeData Instance { get; } = new AppsCpuTimeData();
        public object GetAppsCpuTime() => DataItemRegistry.GetEvent("app_cpu_time");
    }
}
