/*
 * Builds a usage report from many collected data items, serializes it to JSON and posts it over
 * HTTP, caching the JSON locally when it cannot be sent. Initialize must run first: it stores the
 * settings and client id and queries WMI for the license status of products whose name starts with
 * "windows". PostReport is the entry point. It sends only when the registry UI switch and the
 * month-based grouping check both pass, and then only if the license flag is set or a registry
 * override allows sending without it. PushGoogleAnalysis gets the JSON from MakeReport, which also
 * writes a debug copy through SaveReport, and a successful post advances the saved state count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CALTETIXDataCollectionLib.Utils;
using DataCollection.ReportItems;
using System.Net.Http;
using System.Management;
using Logging;
using DataCollection.DataItems.Other_name;
using DataCollection.DataItems.Other_cpu_time;
using DataCollection.DataItems.Other_memory_working;
using DataCollection.DataItems.Other_name2;
using DataCollection.DataItems.Other_cpu_time2;
using DataCollection.DataItems.Other_momory_working2;
using DataCollection.DataItems.Ad_energy1;
using DataCollection.DataItems.Ad_energy2;
using PowerPredictLib;
using System.Web.Script.Serialization;
using PowerPredictLib.Helper;
using PowerPredictLib.Processes;
using DataCollection.DataItems.Common;
using DataCollection.DataItems.State_battery_app;
using DataCollection.DataItems.Battery_health;
using DataCollection.DataItems.State_overall;
using DataCollection.DataItems.State_other1;
using DataCollection.DataItems.Usage_situation_1;
using DataCollection.DataItems.App_name;
using DataCollection.DataItems.App_cpu_time;
using DataCollection.DataItems.App_memory_working;
using DataCollection.Helper;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace DataCollection
{
    public class GAReport
    {
        /// <summary>
        /// Single shared instance created when the type is first used. The private constructor
        /// keeps callers from making others, so the fields below are process-wide state.
        /// </summary>
        public static GAReport Instance { get; } = new GAReport();

        /// <summary>
        /// Written only by CheckOSLicenseStatus and read by PostReport. It stays false until
        /// Initialize has run the WMI query, so a report posted before that goes through the
        /// registry override path.
        /// </summary>
        private bool _os_license_status = false;

        /// <summary>
        /// Starts as an empty string rather than null, so PostReport's null check passes even if
        /// Initialize was never called; only a null passed to Initialize trips it.
        /// </summary>
        private string _secret_key = string.Empty;

        private string _measurement_id = string.Empty;  
        
        /// <summary>
        /// Quote-stripped copy of the client id. MakeReport reads the id from GAConfig instead,
        /// which Initialize sets to the same value.
        /// </summary>
        private string _client_id = string.Empty;

        private GAReport()
        {
        }

        /// <summary>
        /// Stores the settings, then runs the license query. Every failure is logged and swallowed,
        /// so callers get no signal that setup was incomplete.
        /// </summary>
        public void Initialize(string secret_key, string measurement_id, string client_id)
        {
            Logger.Log(Logger.LogSeverity.Info, "Initialize begin, measurement_id:" + measurement_id +
                ", client_id:" + client_id);
            try
            {
                _secret_key = secret_key;
                _measurement_id = measurement_id;
                // Strips double quotes from both ends, so "\"abc\"" becomes abc, and writes the
                // result to both GAConfig and _client_id in one chained assignment. A null
                // client_id throws here after the key and measurement id are already stored; that
                // skips CheckOSLicenseStatus and leaves the license flag unchanged.
                GAConfig.Instance.ClinetID = _client_id = client_id.Trim(new char[] {'"'});
                CheckOSLicenseStatus();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "Initialize has exception: " + ex.Message);               
            }

            Logger.Log(Logger.LogSeverity.Info, "Initialize end");
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its outcome. The try block
        /// catches exceptions thrown both before and after the await, so nothing escapes to the
        /// caller.
        /// </summary>
        public async void PostReport()
        {
            Logger.Log(Logger.LogSeverity.Info, "PostReport begin");
            try
            {
                // Guards only against null; empty strings pass.
                if(_secret_key == null || _measurement_id == null)
                {
                    Logger.Log(Logger.LogSeverity.Error, "PostReport, _secret_key or _measurement_id");
                    return;
                }
                // Both checks read current registry and config values on every call, so a change
                // to either takes effect on the next report without reinitializing.
                if (GAUtility.Instance.IsEnableFromUI() && GAUtility.Instance.IsEnableByGrouping())
                {
                    bool pushResult = false;

                    Logger.Log(Logger.LogSeverity.Error, $"PostReport, os licens status: {_os_license_status}");
                    // When the license flag is set the report is always pushed. Without it, the
                    // report is pushed only when IsSendDataWithoutActivation returns true;
                    // otherwise pushResult stays false and nothing is cached.
                    if (_os_license_status)
                    {                     
                        pushResult = await PushGoogleAnalysis();
                    }
                    else
                    {
                        if (IsSendDataWithoutActivation())
                        {                       
                            pushResult = await PushGoogleAnalysis();
                        }
                    }

                    // The saved state count advances only after a successful post; a cached or
                    // skipped report leaves it as it was.
                    if (pushResult)
                    {
                        StateCountData.Instance.UpdateSavedStateCount();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "PostReport has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, "PostReport end");
        }

        /// <summary>
        /// Queries WMI for licensing products that have a partial product key and a name starting
        /// with "windows", then sets _os_license_status from their LicenseStatus. Any WMI failure
        /// is logged and leaves the flag at its previous value.
        /// </summary>
        private void CheckOSLicenseStatus()
        {
            Logger.Log(Logger.LogSeverity.Info, "CheckOSLicenseStatus begin");
            try
            {
                ManagementScope m_Scope = new ManagementScope("root\\CIMV2");
                // Connects explicitly, so a bad namespace or an access failure throws here and
                // lands in the catch before any query runs.
                m_Scope.Connect();

                ObjectQuery m_SearchString = new ObjectQuery(
                    "SELECT PartialProductKey, Description, LicenseStatus, Name FROM " +
                    "SoftwareLicensingProduct " +
                    "WHERE PartialProductKey IS NOT NULL " +
                    "AND " +
                    "Name LIKE 'windows%'"
                    );

                using (ManagementObjectSearcher m_Searcher = new ManagementObjectSearcher(m_Scope, m_SearchString))
                {               
                    using (ManagementObjectCollection objMOC = m_Searcher.Get())
                    {
                        // Every matching row overwrites the flag, so when there are several
                        // products the last one enumerated decides. With no rows the flag keeps
                        // its prior value.
                        foreach (ManagementObject objState in objMOC)
                        {
                            if (!String.IsNullOrEmpty(objState["LicenseStatus"].ToString()))
                            {
                                // Only the exact text "1" sets true; any other non-empty status
                                // sets false.
                                _os_license_status = objState["LicenseStatus"].ToString() == "1" ? true : false;
                            }
                        }
                    }
                }           

            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "CheckOSLicenseStatus has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, $"CheckOSLicenseStatus end, _os_license_status: {_os_license_status}");
        }

        /// <summary>
        /// Reads HKLM\SOFTWARE\CALTETIX\DataCollection\send_data_without_activation. Any non-zero
        /// integer enables sending; a missing key, empty value or unparsable text gives false.
        /// </summary>
        public bool IsSendDataWithoutActivation()
        {
            Logger.Log(Logger.LogSeverity.Info, "IsSendDataWithoutActivation begin");
            bool isEnable = false;
            try
            {
                if (RegistryUtils.IsRegKeyExisting(RegistryHive.LocalMachine, @"SOFTWARE\CALTETIX", @"DataCollection"))
                {
                    string regValue = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, @"SOFTWARE\CALTETIX\DataCollection", @"send_data_without_activation")?.ToString();
                    if(!string.IsNullOrEmpty(regValue))
                    {
                        isEnable = int.Parse(regValue) == 0 ? false : true;
                    }                   
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "IsSendDataWithoutActivation has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, $"IsSendDataWithoutActivation end, isEnable: {isEnable}");
            return isEnable;
        }

        /// <summary>
        /// Returns true only when a report was built and the POST returned a success status. Apart
        /// from the case where MakeReport yields nothing, every failing path stores the JSON with
        /// GaDbHelper.CacheReport before returning false.
        /// </summary>
        private async Task<bool> PushGoogleAnalysis()
        {
            Logger.Log(Logger.LogSeverity.Info, "PushGoogleAnalysis begin");
            bool pushResult = false;
            bool clientIdNull = false;
            string jsonString = MakeReport(ref clientIdNull);
            // Too little data, or a failure while building, gives an empty string. This path
            // caches nothing, and PostReport does not advance the state count.
            if (string.IsNullOrEmpty(jsonString))
            {
                Logger.Log(Logger.LogSeverity.Warning, "PushGoogleAnalysis json string is empty or null, return");
                return pushResult;
            }

            // clientIdNull reflects the id MakeReport put into the JSON, while the second check
            // asks GAConfig directly. In either case the built report is cached instead of sent,
            // and Load is called so a later call can find the id.
            if (clientIdNull || !GAConfig.Instance.IsCliendIdExist())
            {
                GaDbHelper.Instance.CacheReport(jsonString);
                Logger.Log(Logger.LogSeverity.Info, "PushGoogleAnalysis _client_id is invalid, try to load config file");
                GAConfig.Instance.Load();
                return pushResult;
            }          

            // A new client is created for each report and disposed when the block ends. The body
            // is the JSON text with an application/json content type.
            using (var client = new HttpClient())
            {
                var content = new StringContent(jsonString);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(@"application/json");
                try
                {
                    // The target URL comes from GASubscribe.PostLink.
                    var response = await client.PostAsync(GASubscribe.Instance.PostLink, content);
                    Logger.Log(Logger.LogSeverity.Info, $"response result: {response.StatusCode}");
                    // A non-success status such as 400 or 500 gives false without throwing.
                    // Network errors and timeouts throw and are logged below.
                    pushResult = response.IsSuccessStatusCode;                
                }
                catch (Exception ex)
                {
                    Logger.Log(Logger.LogSeverity.Error, "PushGoogleAnalysis has exception: " + ex.Message);
                }
                finally
                {
                    // Runs after both the success path and the exception path, so a report is
                    // cached exactly when it was not accepted, whether because of the status code
                    // or because of an exception.
                    if (!pushResult)
                    {
                        GaDbHelper.Instance.CacheReport(jsonString);
                    }
                }                
            }
            Logger.Log(Logger.LogSeverity.Info, $"PushGoogleAnalysis end, pushResult: {pushResult}");
            return pushResult;
        }


        /// <summary>
        /// Builds the report JSON from the current values of the data-item singletons and returns
        /// it. Returns an empty string when there is too little data or building fails. The ref
        /// flag tells the caller whether the client id written into the JSON was null or empty.
        /// </summary>
        string MakeReport(ref bool clientIdNull)
        {
            Logger.Log(Logger.LogSeverity.Info, "MakeReport begin");

            string jsonReport = string.Empty;
            int LastDataId = DataBaseHelper.GetLastDataId();
            Logger.Log(Logger.LogSeverity.Info, $"MakeReport LastDataId:{LastDataId}");           
            // The newest stored data id must reach the l_Initial2_data threshold. With a threshold
            // of 10 and a last id of 9, this returns before the try, so the finally call to
            // ProcessInformation.GaReport does not run.
            if (LastDataId < PowerPredictConfig.Instance.l_Initial2_data)
            {
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport end.Data Not Enough l_Initial2_data.");
                return jsonReport;
            }

            string sessionID = SessionIdData.Instance.SessionID;
            // Copies the session id into the static SessionIdHelper.sessionId before any event is
            // built, so code that reads that static during this report sees the same id stamped on
            // every event here.
            SessionIdHelper.sessionId = sessionID;
            Logger.Log(Logger.LogSeverity.Info, $"MakeReport sessionid:{sessionID}");
            try
            {
                #region Json
                RootObject data = new RootObject();

                data.client_id = GAConfig.Instance.ClinetID;
                // Set inside the try, so an exception thrown before this line leaves the caller's
                // flag at false.
                clientIdNull = string.IsNullOrEmpty(data.client_id);
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport ClinetID:{data.client_id}, clientIdNull:{clientIdNull}");
                // Typed as object so that Event instances and the values returned by the app,
                // other and ad getters can share one list. Events are serialized in the order they
                // are added.
                List<object> events = new List<object>();

                //sku_Hw
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport sku_hw");
                // Each Event serializes as a name plus a params object. The @ only lets the C#
                // keyword serve as a property name; the JSON key is params.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "sku_hw",
                    @params = new DataCollection.ReportItems.Sku_hw
                    {
                        session_id = sessionID,
                        product_name = DataCollection.DataItems.Sku_hw.ProductNameData.Instance.ProductName,
                        sku_name = DataCollection.DataItems.Sku_hw.SkuNameData.Instance.SkuName,
                        battery_designcapacity = DataCollection.DataItems.Sku_hw.BatteryDesigncapacityData.Instance.BatteryDesigncapacity,
                        cpu = DataCollection.DataItems.Sku_hw.CpuData.Instance.Cpu,
                        physical_memory = DataCollection.DataItems.Sku_hw.PhysicalMemoryData.Instance.PhysicalMemory,
                        display_size = DataCollection.DataItems.Sku_hw.DisplaySizeData.Instance.DisplaySize,
                        systemfamily = DataCollection.DataItems.Sku_hw.SystemFamilyData.Instance.SystemFamily
                    }
                });

                //sku_Sw
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport sku_sw");
                // target_user_group is always sent as an empty string.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "sku_sw",
                    @params = new DataCollection.ReportItems.Sku_sw
                    {
                        session_id = sessionID,
                        app_name = DataCollection.DataItems.Sku_sw.AppNameData.Instance.AppName,
                        app_version = DataCollection.DataItems.Sku_sw.AppVersionData.Instance.AppVersion,
                        measurement_reason = DataCollection.DataItems.Sku_sw.MeasurementReasonData.Instance.MeasurementReason,
                        measurement_version = DataCollection.DataItems.Sku_sw.MeasurementVersionData.Instance.MeasurementVersion,
                        os_version = DataCollection.DataItems.Sku_sw.OsVersionData.Instance.OsVersion,
                        preload_version = DataCollection.DataItems.Sku_sw.PreloadVersionData.Instance.PreloadVersion,
                        target_user_group = "",
                        polling_duration_time = DataCollection.DataItems.Sku_sw.PollingDurationTimeData.Instance.PollingDurationTime
                    }
                });

                //State_battery_app
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport state_battery_app");
                // Every value here comes from the State_battery_app data items, read at the moment
                // the report is built; none is left empty.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "state_battery_app",
                    @params = new DataCollection.ReportItems.State_battery_app
                    {
                        session_id = sessionID,
                        longbattery_als = DataCollection.DataItems.State_battery_app.LongBatteryAlsData.Instance.AlsData,
                        eco_mode = DataCollection.DataItems.State_battery_app.EcoModeData.Instance.ECOMode,
                        longbattery_schedule = DataCollection.DataItems.State_battery_app.LongbatteryScheduleData.Instance.CalenderData,
                        smart_charge_mode = DataCollection.DataItems.State_battery_app.SmartChargeModeData.Instance.SmartChargeMode,
                        smart_charge_schedule = DataCollection.DataItems.State_battery_app.SmartChargeScheduleData.Instance.CalenderData,
                        smart_charge_week = DataCollection.DataItems.State_battery_app.SmartChargeWeekData.Instance.SmartChargeWeek,
                        smart_standby_mode = DataCollection.DataItems.State_battery_app.SmartStandyModeData.Instance.SmartStandyData,
                        advice_npu = DataCollection.DataItems.State_battery_app.AdviceNpuData.Instance.AdviceNpu,
                        advice_learning = DataCollection.DataItems.State_battery_app.AdviceLearningData.Instance.AdviceLearning,
                        advice_mse = DataCollection.DataItems.State_battery_app.AdviceMseData.Instance.AdviceMse,
                        advice_r = DataCollection.DataItems.State_battery_app.AdviceRData.Instance.AdviceR
                    }
                });

                //predicted_time
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport predicted_time");
                // For charge percent and for each runtime pair, the start and end values are read
                // from the same data-item instance.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "predicted_time",
                    @params = new DataCollection.ReportItems.Predicted_time
                    {
                        session_id = sessionID,
                        charge_percent_start = DataCollection.DataItems.Predicted_time.ChargePercentData.Instance.ChargePercentStart,
                        charge_percent_end = DataCollection.DataItems.Predicted_time.ChargePercentData.Instance.ChargePercentEnd,
                        constant_k = DataCollection.DataItems.Predicted_time.ConstantKData.Instance.ConstantK,
                        total_energy_consumption = DataCollection.DataItems.Predicted_time.EnergyConsumptionData.Instance.EnergyConsumptionTotal,
                        energy_consumption_rate = DataCollection.DataItems.Predicted_time.EnergyConsumptionData.Instance.EnergyConsumptionAverage,
                        win_estimated_runtime_start = DataCollection.DataItems.Predicted_time.EstimatedRuntimeData.Instance.WinEstimatedRuntimeStart,
                        win_estimated_runtime_end = DataCollection.DataItems.Predicted_time.EstimatedRuntimeData.Instance.WinEstimatedRuntimeEnd,
                        ap_estimated_runtime_start = DataCollection.DataItems.Predicted_time.EstimatedRuntimeData.Instance.ApEstimatedRuntimeStart,
                        ap_estimated_runtime_end = DataCollection.DataItems.Predicted_time.EstimatedRuntimeData.Instance.ApEstimatedRuntimeEnd,
                        advice_infer_time = DataCollection.DataItems.Predicted_time.AdviceInferTimeData.Instance.AdviceInferTime,
                        advice_total_energy = DataCollection.DataItems.Predicted_time.AdviceTotalEnergyData.Instance.AdviceTotalEnergy
                    }
                });

                //battery_health
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport battery_health");
                // battery_start_date is GAConfig.InstallDate, the same string IsEnableByGrouping
                // parses to count months since install.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "battery_health",
                    @params = new DataCollection.ReportItems.Battery_health
                    {
                        session_id = sessionID,
                        battery_cyclecount = DataCollection.DataItems.Battery_health.BatteryCycleCountData.Instance.BatteryCycleCount,
                        battery_fullchargedcapacity = DataCollection.DataItems.Battery_health.BatteryFullChargedCapacityData.Instance.BatteryFullchargedCapacity,
                        battery_start_date = GAConfig.Instance.InstallDate
                    }
                });

                //state_overall
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport state_overall");
                // usage_behavior and virus_scan are always sent empty.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "state_overall",
                    @params = new DataCollection.ReportItems.State_overall
                    {
                        session_id = sessionID,
                        ac_dc = DataCollection.DataItems.State_overall.ACDCData.Instance.ACDC,
                        energy_saver = DataCollection.DataItems.State_overall.EnergySaverData.Instance.EnergySaver,
                        movie_flag = DataCollection.DataItems.State_overall.MovieFlagData.Instance.MovieFlag,
                        power_suspend = DataCollection.DataItems.State_overall.PowerSuspendData.Instance.PowerSuspend,
                        usage_behavior = "",
                        usage_location = DataCollection.DataItems.State_overall.UsageLocationData.Instance.UsageLocation,
                        virus_scan = "",
                        duration_after_resume = DataCollection.DataItems.State_overall.DurationAfterResumeData.Instance.DurationAfterResume,
                        first_after_resume = DataCollection.DataItems.State_overall.FirstAfterResumeData.Instance.FirstAfterResume,
                        max_input_delay_sum = DataCollection.DataItems.State_overall.MaxInputDelaySumData.Instance.MaxInputDelaySum,
                        usb_memory_flag = DataCollection.DataItems.State_overall.UsbMemoryFlagData.Instance.UsbMemoryFlag
                    }
                });

                //state_othter1
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport state_othter1");
                // The event name "state_othter1" is sent exactly as written, and bluetooth is
                // always empty.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "state_othter1",
                    @params = new DataCollection.ReportItems.State_othter
                    {
                        session_id = sessionID,
                        als = DataCollection.DataItems.State_other1.AlsData.Instance.Als,
                        bluetooth = "",
                        camera = DataCollection.DataItems.State_other1.CameraData.Instance.Camera,
                        second_display = DataCollection.DataItems.State_other1.SecondDisplayData.Instance.SecondDisplay,
                        hpd = DataCollection.DataItems.State_other1.HpdData.Instance.HPDStatus,
                        executed_ap_num = DataCollection.DataItems.State_other1.ExecutedApNumData.Instance.ExecutedApNum,
                        total_cpu_time = DataCollection.DataItems.State_other1.TotalCpuTimeData.Instance.TotalCpuTime,
                        total_memory_working = DataCollection.DataItems.State_other1.TotalMemoryWorkingData.Instance.TotalMemoryWorking,
                        ap_changed_num = DataCollection.DataItems.State_other1.ApChangedNumData.Instance.ApChangedNum,
                        top_ap_name = DataCollection.DataItems.State_other1.TopApNameData.Instance.TopApName,
                        top_ap_smenu_name = DataCollection.DataItems.State_other1.TopApSMenuNameData.Instance.TopApSMenuName,
                        advice_display_num = DataCollection.DataItems.State_other1.AdviceDisplayNumData.Instance.AdviceDisplayNum
                    }
                });

                //usage_situation_1
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport usage_situation_1");
                // lcd_average_brightness is always empty. state_count comes from StateCountData,
                // whose saved count PostReport advances after a successful post.
                events.Add(new DataCollection.ReportItems.Event
                {
                    name = "usage_situation_1",
                    @params = new DataCollection.ReportItems.Usage_situation
                    {
                        session_id = sessionID,
                        lcd_average_brightness = "",
                        lcd_start_brightness = DataCollection.DataItems.Usage_situation_1.LcdBrightnessData.Instance.LcdStartBrightness,
                        lcd_end_brightness = DataCollection.DataItems.Usage_situation_1.LcdBrightnessData.Instance.LcdEndBrightness,
                        state_count = DataCollection.DataItems.Usage_situation_1.StateCountData.Instance.StateCount,
                        power_blackout_time_ac = DataCollection.DataItems.Usage_situation_1.PowerBlackoutTimeAcData.Instance.PowerBlackoutTimeAc,
                        power_suspend_time_ac = DataCollection.DataItems.Usage_situation_1.PowerSuspendTimeAcData.Instance.PowerSuspendTimeAc,
                        power_blackout_time_dc = DataCollection.DataItems.Usage_situation_1.PowerBlackoutTimeDcData.Instance.PowerBlackoutTimeDc,
                        power_suspend_time_dc = DataCollection.DataItems.Usage_situation_1.PowerSuspendTimeDcData.Instance.PowerSuspendTimeDc,
                        state_start_time = DataCollection.DataItems.Usage_situation_1.StateTimeData.Instance.StateStartTime,
                        state_end_time = DataCollection.DataItems.Usage_situation_1.StateTimeData.Instance.StateEndTime,
                        state_duration = DataCollection.DataItems.Usage_situation_1.StateTimeData.Instance.StateDuration,
                        wireless_received_rate = DataCollection.DataItems.Usage_situation_1.WirelessReceivedRateData.Instance.WirelessReceivedRate,
                        wired_received_rate = DataCollection.DataItems.Usage_situation_1.WiredReceivedRate.Instance.WiredReceived,
                        usb_access_rate = DataCollection.DataItems.Usage_situation_1.UsbAccessRateData.Instance.UsbAccessRate,
                        ssd_hdd_access_rate = DataCollection.DataItems.Usage_situation_1.SsdHddAccessRateData.Instance.SsdHddAccessRate
                    }
                });

                //app_name
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport app_name");
                // The remaining eleven events come ready-made from the getters below, so their
                // names and fields are set there, not here.
                events.Add(AppsData.Instance.GetAppsName());

                //app_cpu_time
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport app_cpu_time");
                events.Add(AppsCpuTimeData.Instance.GetAppsCpuTime());

                //app_memory_working
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport app_memory_working");
                events.Add(AppsMemoryWorkingData.Instance.GetAppsMemoryWorking());

                //other_name
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport other_name");
                events.Add(OthersData.Instance.GetOthersName());

                //other_cpu_time
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport other_cpu_time");
                events.Add(OthersCpuTimeData.Instance.GetOthersCpuTime());

                //app_memory_working
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport app_memory_working");
                events.Add(OthersMemoryWorkingData.Instance.GetOthersMemoryWorking());

                //other_name2
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport other_name2");
                events.Add(Others2Data.Instance.GetOthersName2());

                //other_cpu_time2
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport other_cpu_time2");
                events.Add(OthersCpuTime2Data.Instance.GetOthersCpuTime2());

                //app_memory_working2
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport app_memory_working2");
                events.Add(OthersMemoryWorking2Data.Instance.GetOthersMemoryWorking2());

                //ad_energy1
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport ad_energy1");
                events.Add(AdEnergy1Data.Instance.GetAdEnergy1());

                //ad_energy2
                Logger.Log(Logger.LogSeverity.Info, $"MakeReport ad_energy2");
                events.Add(AdEnergy2Data.Instance.GetAdEnergy2());

                Logger.Log(Logger.LogSeverity.Info, $"data.events");
                // Nineteen events in all: eight built above and eleven from the getters.
                data.events = events;

                Logger.Log(Logger.LogSeverity.Info, $"serializer");
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // JavaScriptSerializer writes public properties under their C# names, so the JSON
                // keys match the report item property names, such as client_id and session_id.
                jsonReport = serializer.Serialize(data);

                // Writes the debug copy before returning. SaveReport catches its own errors, so a
                // dump failure cannot empty jsonReport.
                SaveReport(sessionID, jsonReport);
                #endregion
            }
            catch (Exception ex)
            {
                // An exception while building or serializing leaves jsonReport empty, because it
                // is assigned only after Serialize succeeds. The caller then treats the report as
                // missing.
                Logger.Log(Logger.LogSeverity.Error, "MakeReport has exception: " + ex.Message);
            }
            finally
            {
                // Runs whether building succeeded or failed, but not after the too-little-data
                // return above, which lies outside the try.
                ProcessInformation.Instance.GaReport();
            }
            Logger.Log(Logger.LogSeverity.Info, "MakeReport end");
            return jsonReport;
        }

        /// <summary>
        /// Writes the report to
        /// CommonApplicationData\CALTETIX\DataCollection\CachedReport\&lt;session id&gt; only when
        /// enable_dump_report is non-zero. A later report with the same session id overwrites the
        /// file.
        /// </summary>
        private void SaveReport(string sessionId, string jsonReport)
        {
            Logger.Log(Logger.LogSeverity.Info, "SaveReport begin");
            try
            {
                if (!GAUtility.Instance.IsEnableDumpReport())
                {
                    Logger.Log(Logger.LogSeverity.Info, "SaveReport dump report is disable, return");
                    return;
                }

                // CommonApplicationData is the machine-wide program data folder, so every user
                // account writes to the same dump location.
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                folderPath += @"\NEC\DataCollection\CachedReport";

                // CreateDirectory also creates any missing parent folders.
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }

                // The session id is the whole file name, with no extension.
                var path = System.IO.Path.Combine(folderPath, sessionId);
                // jsonReport is already JSON text, so JsonConvert writes it as one quoted, escaped
                // JSON string, and Indented changes nothing for a single string value. Reading the
                // file back takes one deserialization to recover the report text.
                var serializedJson = JsonConvert.SerializeObject(jsonReport, Formatting.Indented);
                System.IO.File.WriteAllText(path, serializedJson);               
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, "SaveReport has exception: " + ex.Message);
            }
            Logger.Log(Logger.LogSeverity.Info, "SaveReport end");
        }
    }
}
