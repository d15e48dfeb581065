/*
 * Eleven singletons read values from one subkey, and each property calls DataItemRegistry with the
 * same event literal and its own value name. Text values come back as stored. ExecutedApNum,
 * ApChangedNum and AdviceDisplayNum are parsed as int, and TotalCpuTime and TotalMemoryWorking as
 * double. Any parse failure gives 0 and a log line.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.State_other1
{
    // Values of the "state_othter1" event (named so in MakeReport and in the registry), read from
    // its registry subkey at each access.
    public class AlsData
    {
        public static AlsData Instance { get; } = new AlsData();
        /// <summary>
        /// The event literal is joined into the registry path, so it must match the subkey name
        /// character for character. A mismatch opens an absent key and gives "" or 0 rather than an
        /// exception.
        /// </summary>
        public string Als => DataItemRegistry.GetString("state_othter1", "als");
    }

    public class CameraData
    {
        public static CameraData Instance { get; } = new CameraData();
        public string Camera => DataItemRegistry.GetString("state_othter1", "camera");
    }

    public class SecondDisplayData
    {
        public static SecondDisplayData Instance { get; } = new SecondDisplayData();
        public string SecondDisplay => DataItemRegistry.GetString("state_othter1", "second_display");
    }

    public class HpdData
    {
        public static HpdData Instance { get; } = new HpdData();
        public string HPDStatus => DataItemRegistry.GetString("state_othter1", "hpd");
    }

    public class ExecutedApNumData
    {
        public static ExecutedApNumData Instance { get; } = new ExecutedApNumData();
        /// <summary>
        /// A DWORD count arrives as its decimal text and parses back, so 7 gives 7. A string such
        /// as "7 apps" fails int.Parse and gives 0.
        /// </summary>
        public int ExecutedApNum => DataItemRegistry.GetInt("state_othter1", "executed_ap_num");
    }

    public class TotalCpuTimeData
    {
        public static TotalCpuTimeData Instance { get; } = new TotalCpuTimeData();
        public double TotalCpuTime => DataItemRegistry.GetDouble("state_othter1", "total_cpu_time");
    }

    public class TotalMemoryWorkingData
    {
        public static TotalMemoryWorkingData Instance { get; } = new TotalMemoryWorkingData();
        public double TotalMemoryWorking => DataItemRegistry.GetDouble("state_othter1", "total_memory_working");
    }

    public class ApChangedNumData
    {
        public static ApChangedNumData Instance { get; } = new ApChangedNumData();
        public int ApChangedNum => DataItemRegistry.GetInt("state_othter1", "ap_changed_num");
    }

    public class TopApNameData
    {
        public static TopApNameData Instance { get; } = new TopApNameData();
        /// <summary>
        /// TopApName and TopApSMenuName are separate reads, so they can disagree if the subkey is
        /// rewritten between the two gets.
        /// </summary>
        public string TopApName => DataItemRegistry.GetString("state_othter1", "top_ap_name");
    }

    public class TopApSMenuNameData
    {
        public static TopApSMenuNameData Instance { get; } = new TopApSMenuNameData();
        public string TopApSMenuName => DataItemRegistry.GetString("state_othter1", "top_ap_smenu_name");
    }

    public class AdviceDisplayNumData
    {
        public static AdviceDisplayNumData Instance { get; } = new AdviceDisplayNumData();
        public int AdviceDisplayNum => DataItemRegistry.GetInt("state_othter1", "advice_display_num");
    }
}
