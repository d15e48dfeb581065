/*
 * Software and measurement details sent in the sku_sw event.
 */
namespace DataCollection.ReportItems
{
    public class Sku_sw : EventParamsBase
    {
        public string os_version { get; set; }
        public string preload_version { get; set; }
        public string app_name { get; set; }
        public string app_version { get; set; }
        public string target_user_group { get; set; }
        public string measurement_reason { get; set; }
        public string measurement_version { get; set; }
        /// <summary>
        /// The only numeric field here, so it is sent as a JSON number; MakeReport always sets
        /// target_user_group to empty.
        /// </summary>
        public int polling_duration_time { get; set; }
    }
}
