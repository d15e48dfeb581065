/*
 * Parameters of the predicted_time event: charge, energy and runtime values as strings.
 */
namespace DataCollection.ReportItems
{
    public class Predicted_time : EventParamsBase
    {
        public string charge_percent_start { get; set; }
        public string charge_percent_end { get; set; }
        public string total_energy_consumption { get; set; }
        public string energy_consumption_rate { get; set; }
        public string constant_k { get; set; }
        public string win_estimated_runtime_start { get; set; }
        public string win_estimated_runtime_end { get; set; }
        public string ap_estimated_runtime_start { get; set; }
        public string ap_estimated_runtime_end { get; set; }
        /// <summary>
        /// The two advice values are doubles, so they serialize as JSON numbers rather than
        /// strings.
        /// </summary>
        public double advice_infer_time { get; set; }
        public double advice_total_energy { get; set; }
    }
}
