using DataCollection.Common;

namespace DataCollection.DataItems.Ad_energy1
{
    /// <summary>
    /// The "ad_energy1" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class AdEnergy1Data
    {
        public static AdEnergy1Data Instance { get; } = new AdEnergy1Data();
        public object GetAdEnergy1() => DataItemRegistry.GetEvent("ad_energy1");
    }
}
