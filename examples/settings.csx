// The plainest working settings for examples/Example, as the power application's installer and
// the application itself would leave them. Run as root: csharp examples/settings.csx
// It leaves send_data_without_activation alone: that switch is the installer's to set.
using System.IO;
using Microsoft.Win32;

var dataCollection = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\DataCollection");
dataCollection.SetValue("enable", "1");
dataCollection.SetValue("enable_dump_report", "1");
dataCollection.SetValue("resend_gadata_interval", "10");
dataCollection.SetValue("collect_host", "http://127.0.0.1:8765");
Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CALTETIX\PowerPredict").SetValue("last_data_id", "120");

// One sample value for each data item, as <event subkey>\<report key>=<value>.
string[] samples = {
    @"sku_hw\product_name=Laptop 14", @"sku_hw\sku_name=LT14-A1", @"sku_hw\battery_designcapacity=53000",
    @"sku_hw\cpu=Core 5 120U", @"sku_hw\physical_memory=16", @"sku_hw\display_size=14.0", @"sku_hw\systemfamily=LT",
    @"sku_sw\app_name=PowerSaver", @"sku_sw\app_version=1.2.0", @"sku_sw\measurement_reason=periodic",
    @"sku_sw\measurement_version=3", @"sku_sw\os_version=10.0.22631", @"sku_sw\preload_version=2024.1",
    @"sku_sw\polling_duration_time=60",
    @"state_battery_app\longbattery_als=1", @"state_battery_app\eco_mode=1", @"state_battery_app\longbattery_schedule=Mon-Fri",
    @"state_battery_app\smart_charge_mode=2", @"state_battery_app\smart_charge_schedule=22:00-06:00",
    @"state_battery_app\smart_charge_week=62", @"state_battery_app\smart_standby_mode=1", @"state_battery_app\advice_npu=0",
    @"state_battery_app\advice_learning=12", @"state_battery_app\advice_mse=0.031", @"state_battery_app\advice_r=0.92",
    @"predicted_time\charge_percent_start=96", @"predicted_time\charge_percent_end=71", @"predicted_time\constant_k=1.08",
    @"predicted_time\total_energy_consumption=13.2", @"predicted_time\energy_consumption_rate=6.6",
    @"predicted_time\win_estimated_runtime_start=512", @"predicted_time\win_estimated_runtime_end=380",
    @"predicted_time\ap_estimated_runtime_start=540", @"predicted_time\ap_estimated_runtime_end=402",
    @"predicted_time\advice_infer_time=0.015", @"predicted_time\advice_total_energy=12.7",
    @"battery_health\battery_cyclecount=148", @"battery_health\battery_fullchargedcapacity=50120",
    @"state_overall\ac_dc=DC", @"state_overall\energy_saver=0", @"state_overall\movie_flag=0", @"state_overall\power_suspend=0",
    @"state_overall\usage_location=office", @"state_overall\duration_after_resume=35", @"state_overall\first_after_resume=1",
    @"state_overall\max_input_delay_sum=1.5", @"state_overall\usb_memory_flag=0",
    @"state_othter1\als=1", @"state_othter1\camera=0", @"state_othter1\second_display=1", @"state_othter1\hpd=1",
    @"state_othter1\executed_ap_num=9", @"state_othter1\total_cpu_time=812.4", @"state_othter1\total_memory_working=3120.5",
    @"state_othter1\ap_changed_num=27", @"state_othter1\top_ap_name=browser.exe", @"state_othter1\top_ap_smenu_name=Browser",
    @"state_othter1\advice_display_num=2",
    @"usage_situation_1\lcd_start_brightness=80", @"usage_situation_1\lcd_end_brightness=60", @"usage_situation_1\state_count=14",
    @"usage_situation_1\power_blackout_time_ac=600", @"usage_situation_1\power_suspend_time_ac=1800",
    @"usage_situation_1\power_blackout_time_dc=300", @"usage_situation_1\power_suspend_time_dc=900",
    @"usage_situation_1\state_start_time=2026-12-13 09:00:00", @"usage_situation_1\state_end_time=2026-12-13 11:00:00",
    @"usage_situation_1\state_duration=7200", @"usage_situation_1\wireless_received_rate=1.8",
    @"usage_situation_1\wired_received_rate=0", @"usage_situation_1\usb_access_rate=0.2", @"usage_situation_1\ssd_hdd_access_rate=4.6",
    @"app_name\ap1=browser.exe", @"app_cpu_time\ap1=512.3", @"app_memory_working\ap1=1480.2",
    @"other_name\ap1=editor.exe", @"other_cpu_time\ap1=80.1", @"other_memory_working\ap1=210.7",
    @"other_name2\ap1=player.exe", @"other_cpu_time2\ap1=41.9", @"other_memory_working2\ap1=190.4",
    @"ad_energy1\ap1=2.4", @"ad_energy2\ap1=1.1",
};
foreach (string sample in samples)
{
    string[] keyAndValue = sample.Split(new[] { '=' }, 2);
    string[] eventAndName = keyAndValue[0].Split('\\');
    dataCollection.CreateSubKey(eventAndName[0]).SetValue(eventAndName[1], keyAndValue[1]);
}

// appdata.json, where GAConfig reads what the client-id fetcher saves.
string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
    "NEC", "Power", "DataCollection", "DataClientIdFetcher.exe.WebView2");
DirectoryInfo folder = Directory.CreateDirectory(appData);
File.WriteAllText(Path.Combine(appData, "appdata.json"), "{\"GA_Client_ID\":\"1234567890.1765600000\",\"GA_Grouping_Num\":\"0\",\"GA_Install_Date\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\"}");
Console.WriteLine("Settings written to HKLM\\SOFTWARE\\CALTETIX and " + appData);
