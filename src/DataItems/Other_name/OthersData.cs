using DataCollection.Common;

namespace DataCollection.DataItems.Other_name
{
    /// <summary>
    /// The "other_name" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class OthersData
    {
        public static OthersData Instance { get; } = new OthersData();
        public object GetOthersName() => DataItemRegistry.GetEvent("other_name");
    }
}
