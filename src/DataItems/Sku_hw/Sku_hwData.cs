/*
 * Each of the seven classes exposes one "sku_hw" value as a string through
 * DataItemRegistry.GetString. Nothing here is parsed, so no value in this file produces a parse
 * log line. A missing value reads as "", and a numeric registry value reads as its invariant text.
 */
using DataCollection.Common;

namespace DataCollection.DataItems.Sku_hw
{
    // Values of the "sku_hw" event, read from its registry subkey at each access.
    public class ProductNameData
    {
        public static ProductNameData Instance { get; } = new ProductNameData();
        public string ProductName => DataItemRegistry.GetString("sku_hw", "product_name");
    }

    public class SkuNameData
    {
        public static SkuNameData Instance { get; } = new SkuNameData();
        public string SkuName => DataItemRegistry.GetString("sku_hw", "sku_name");
    }

    public class BatteryDesigncapacityData
    {
        public static BatteryDesigncapacityData Instance { get; } = new BatteryDesigncapacityData();
        /// <summary>
        /// The design capacity comes back as text, for instance "45000" from a DWORD of 45000, so a
        /// caller that needs a number must parse it.
        /// </summary>
        public string BatteryDesigncapacity => DataItemRegistry.GetString("sku_hw", "battery_designcapacity");
    }

    public class CpuData
    {
        public static CpuData Instance { get; } = new CpuData();
        public string Cpu => DataItemRegistry.GetString("sku_hw", "cpu");
    }

    public class PhysicalMemoryData
    {
        public static PhysicalMemoryData Instance { get; } = new PhysicalMemoryData();
        public string PhysicalMemory => DataItemRegistry.GetString("sku_hw", "physical_memory");
    }

    public class DisplaySizeData
    {
        public static DisplaySizeData Instance { get; } = new DisplaySizeData();
        public string DisplaySize => DataItemRegistry.GetString("sku_hw", "display_size");
    }

    public class SystemFamilyData
    {
        public static SystemFamilyData Instance { get; } = new SystemFamilyData();
        /// <summary>
        /// The value name is "systemfamily" with no underscore, unlike the property name, and it
        /// must match the recorded name exactly.
        /// </summary>
        public string SystemFamily => DataItemRegistry.GetString("sku_hw", "systemfamily");
    }
}
