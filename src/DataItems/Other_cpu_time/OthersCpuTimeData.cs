using DataCollection.Common;

namespace DataCollection.DataItems.Other_cpu_time
{
    /// <summary>
    /// The "other_cpu_time" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class OthersCpuTimeData
    {
        public static OthersCpuTimeData Instance { get; } = new OthersCpuTimeData();
        public object GetOthersCpuTime() => DataItemRegistry.GetEvent("other_cpu_time");
    }
}
