/*
 * Each class here is a singleton whose properties pass the "predicted_time" subkey and one value
 * name to DataItemRegistry, so every get opens the registry again and nothing is cached. The
 * string properties return the stored value as invariant text: a DWORD of 80 reads as "80" and an
 * absent value as "". The double properties parse that same text, so 80 gives 80.0.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.Predicted_time
{
    // Values of the "predicted_time" event, read from its registry subkey at each access.
    public class ChargePercentData
    {
        public static ChargePercentData Instance { get; } = new ChargePercentData();
        /// <summary>
        /// Start and end are two separate reads, so if the subkey is rewritten between them, the
        /// pair can come from different recordings.
        /// </summary>
        public string ChargePercentStart => DataItemRegistry.GetString("predicted_time", "charge_percent_start");
        public string ChargePercentEnd => DataItemRegistry.GetString("predicted_time", "charge_percent_end");
    }

    public class ConstantKData
    {
        public static ConstantKData Instance { get; } = new ConstantKData();
        public string ConstantK => DataItemRegistry.GetString("predicted_time", "constant_k");
    }

    public class EnergyConsumptionData
    {
        public static EnergyConsumptionData Instance { get; } = new EnergyConsumptionData();
        public string EnergyConsumptionTotal => DataItemRegistry.GetString("predicted_time", "total_energy_consumption");
        public string EnergyConsumptionAverage => DataItemRegistry.GetString("predicted_time", "energy_consumption_rate");
    }

    public class EstimatedRuntimeData
    {
        public static EstimatedRuntimeData Instance { get; } = new EstimatedRuntimeData();
        public string WinEstimatedRuntimeStart => DataItemRegistry.GetString("predicted_time", "win_estimated_runtime_start");
        public string WinEstimatedRuntimeEnd => DataItemRegistry.GetString("predicted_time", "win_estimated_runtime_end");
        public string ApEstimatedRuntimeStart => DataItemRegistry.GetString("predicted_time", "ap_estimated_runtime_start");
        public string ApEstimatedRuntimeEnd => DataItemRegistry.GetString("predicted_time", "ap_estimated_runtime_end");
    }

    public class AdviceInferTimeData
    {
        public static AdviceInferTimeData Instance { get; } = new AdviceInferTimeData();
        /// <summary>
        /// Text that does not parse, such as "n/a", gives 0 and an error log line naming
        /// predicted_time\advice_infer_time, so a failed parse and a recorded zero both return 0.
        /// </summary>
        public double AdviceInferTime => DataItemRegistry.GetDouble("predicted_time", "advice_infer_time");
    }

    public class AdviceTotalEnergyData
    {
        public static AdviceTotalEnergyData Instance { get; } = new AdviceTotalEnergyData();
        public double AdviceTotalEnergy => DataItemRegistry.GetDouble("predicted_time", "advice_total_energy");
    }
}
