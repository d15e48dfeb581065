using DataCollection.Common;

namespace DataCollection.DataItems.App_name
{
    /// <summary>
    /// The "app_name" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class AppsData
    {
        public static AppsData Instance { get; } = new AppsData();
        public object GetAppsName() => DataItemRegistry.GetEvent("app_name");
    }
}
