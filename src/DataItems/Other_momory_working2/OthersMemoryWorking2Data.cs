using DataCollection.Common;

namespace DataCollection.DataItems.Other_momory_working2
{
    /// <summary>
    /// The "other_memory_working2" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class OthersMemoryWorking2Data
    {
        public static OthersMemoryWorking2Data Instance { get; } = new OthersMemoryWorking2Data();
        public object GetOthersMemoryWorking2() => DataItemRegistry.GetEvent("other_memory_working2");
    }
}
