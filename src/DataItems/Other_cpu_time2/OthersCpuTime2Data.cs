using DataCollection.Common;

namespace DataCollection.DataItems.Other_cpu_time2
{
    /// <summary>
    /// The "other_cpu_time2" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class OthersCpuTime2Data
    {
        public static OthersCpuTime2Data Instance { get; } = new OthersCpuTime2Data();
        public object GetOthersCpuTime2() => DataItemRegistry.GetEvent("other_cpu_time2");
    }
}
