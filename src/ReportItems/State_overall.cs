/*
 * A plain property bag that extends EventParamsBase with no behaviour; its names and types alone
 * define what an instance holds.
 */
using DataCollection.DataItems.Common;
using Newtonsoft.Json;
using DataCollection.Common;

namespace DataCollection.ReportItems
{
    //状態 （総合）
    public class State_overall: EventParamsBase
    {
        public string ac_dc { get; set; }
        public string power_suspend { get; set; }
        public string energy_saver { get; set; }
        public string movie_flag { get; set; }
        public string usage_location { get; set; }
        public string usage_behavior { get; set; }
        public string virus_scan { get; set; }
        public int duration_after_resume { get; set; }
        /// <summary>
        /// This is the only bool here, and it reads false until it is assigned.
        /// </summary>
        public bool first_after_resume { get; set; }
        public double max_input_delay_sum { get; set; }
        public string usb_memory_flag { get; set; }
    }
}
