/*
 * Battery application settings and advice results sent in the state_battery_app event.
 */
namespace DataCollection.ReportItems
{
    public class State_battery_app : EventParamsBase
    {
        public string eco_mode { get; set; }
        public string longbattery_als { get; set; }
        public string longbattery_schedule { get; set; }
        public string smart_standby_mode { get; set; }
        public string smart_charge_mode { get; set; }
        public string smart_charge_week { get; set; }
        public string smart_charge_schedule { get; set; }
       
        /// <summary>
        /// The advice results are numeric and serialize as JSON numbers, not strings.
        /// </summary>
        public int advice_learning { get; set; }
        public double advice_mse { get; set; }
        public double advice_r { get; set; }

        /// <summary>
        /// Defaults to an empty string, so it serializes as "" rather than null when no value is
        /// assigned.
        /// </summary>
        public string advice_npu { get; set; } = "";
    }
}
