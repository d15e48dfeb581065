using DataCollection.Common;

namespace DataCollection.DataItems.Other_name2
{
    /// <summary>
    /// The "other_name2" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class Others2Data
    {
        public static Others2Data Instance { get; } = new Others2Data();
        public object GetOthersName2() => DataItemRegistry.GetEvent("other_name2");
    }
}
