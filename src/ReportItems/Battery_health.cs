/*
 * Parameters of the battery_health report event, all sent as strings.
 */
namespace DataCollection.ReportItems
{
    public class Battery_health : EventParamsBase
    {
        public string battery_fullchargedcapacity { get; set; }
        public string battery_cyclecount { get; set; }
        public string battery_start_date { get; set; }

    }
}
