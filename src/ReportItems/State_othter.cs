/*
 * A plain property bag that extends EventParamsBase and has no logic; its property names and types
 * are the whole of the data an instance carries.
 */
using DataCollection.DataItems.Common;
using Newtonsoft.Json;
using DataCollection.Common;

namespace DataCollection.ReportItems
{
    //状態 （その他）
    public class State_othter: EventParamsBase
    {
        /// <summary>
        /// The string properties stay null and the numeric ones stay zero until they are assigned.
        /// </summary>
        public string als { get; set; }
        public string hpd { get; set; }
        public string camera { get; set; }
        public string bluetooth { get; set; }
        public string second_display { get; set; }
        public int executed_ap_num { get; set; }
        public double total_cpu_time { get; set; }
        public double total_memory_working { get; set; }
        public int ap_changed_num { get; set; }
        public string top_ap_name { get; set; }
        public string top_ap_smenu_name { get; set; }
        public int advice_display_num { get; set; }
    }
}
