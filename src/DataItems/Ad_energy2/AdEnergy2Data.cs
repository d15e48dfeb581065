using DataCollection.Common;

namespace DataCollection.DataItems.Ad_energy2
{
    /// <summary>
    /// The "ad_energy2" event: the report's session id and every value recorded under its subkey.
    /// </summary>
    public class AdEnergy2Data
    {
        public static AdEnergy2Data Instance { get; } = new AdEnergy2Data();
        public object GetAdEnergy2() => DataItemRegistry.GetEvent("ad_energy2");
    }
}
