/*
 * Hardware description sent in the sku_hw event, each value as a string.
 */
namespace DataCollection.ReportItems
{
    public class Sku_hw : EventParamsBase
    {
        public string systemfamily { get; set; }
        public string product_name { get; set; }
        public string sku_name { get; set; }
        public string cpu { get; set; }
        public string physical_memory { get; set; }
        public string display_size { get; set; }
        public string battery_designcapacity { get; set; }
    }
}
