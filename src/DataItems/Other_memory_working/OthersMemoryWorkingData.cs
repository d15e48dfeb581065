using DataCollection.Common;

namespace DataCollection.DataItems.Other_memory_working
{
    /// <summary>
    /// The "other_memory_working" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class OthersMemoryWorkingData
    {
        public static OthersMemoryWorkingData Instance { get; } = new OthersMemoryWorkingData();
        public object GetOthersMemoryWorking() => DataItemRegistry.GetEvent("other_memory_working");
    }
}
