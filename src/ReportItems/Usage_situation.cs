/*
 * A plain property bag that extends EventParamsBase with no behaviour; an instance holds only the
 * values set on these properties.
 */
using DataCollection.DataItems.Common;
using Newtonsoft.Json;

namespace DataCollection.ReportItems
{
    //利用状態
    public class Usage_situation : EventParamsBase
    {
        /// <summary>
        /// The first eleven properties are strings that are null until set, including the ones that
        /// look numeric; only the last four are doubles, which default to zero.
        /// </summary>
        public string state_count { get; set; }
        public string state_start_time { get; set; }
        public string state_end_time { get; set; }
        public string state_duration { get; set; }
        public string lcd_start_brightness { get; set; }
        public string lcd_end_brightness { get; set; }
        public string lcd_average_brightness { get; set; }
        public string power_blackout_time_ac { get; set; }
        public string power_blackout_time_dc { get; set; }
        public string power_suspend_time_ac { get; set; }
        public string power_suspend_time_dc { get; set; }
        public double wireless_received_rate { get; set; }
        public double wired_received_rate { get; set; }
        public double usb_access_rate { get; set; }
        public double ssd_hdd_access_rate { get; set; }

    }
}
