using DataCollection.Common;

namespace DataCollection.DataItems.App_memory_working
{
    /// <summary>
    /// The "app_memory_working" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class AppsMemoryWorkingData
    {
        public static AppsMemoryWorkingData Instance { get; } = new AppsMemoryWorkingData();
        public object GetAppsMemoryWorking() => DataItemRegistry.GetEvent("app_memory_working");
    }
}
