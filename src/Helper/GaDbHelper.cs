/*
 * Stores report JSON encrypted in a local GA4DataSet table and sends it again on a timer.
 * Initialize creates the table and starts the timer, using an interval read from the registry. It
 * also keeps a callback for when no client ID is configured. CacheReport inserts rows; each timer
 * tick reads every row, decrypts it, replaces a missing client ID, and posts it to
 * GASubscribe.Instance.PostLink, deleting the row only on a success status. Finialize stops the
 * timer and raises a flag, so a pass that is already running does not restart it. Each method
 * catches and logs its own exceptions instead of throwing them.
 */
using DataCollection.ReportItems;
using Logging;
using Microsoft.Win32;
using CyviVio.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Script.Serialization;
using System.Threading;
using System.Timers;
using DataCollection.Helper;
using CALTETIXDataCollectionLib.Utils;
using Timer = System.Timers.Timer;

namespace DataCollection.Helper
{
    /// <summary>
    /// One decrypted row of GA4DataSet: ID is the table key that DeleteReport needs, and Data is
    /// the plain report JSON.
    /// </summary>
    public class GA4ReportItem
    {
        public int ID { get; set; }
        public string Data { get; set; }
    }

    public class GaDbHelper
    {
        public static GaDbHelper Instance { get; } = new GaDbHelper();

        /// <summary>
        /// Null until InitializeReSendTimer succeeds, which is why every use goes through ?.
        /// </summary>
        private Timer _garesend_timer;
        private JavaScriptSerializer _serializer;
        /// <summary>
        /// Invoked by a tick that finds no client ID in GAConfig.
        /// </summary>
        private Action fetchClientEvent;
        // Set by Finialize so a pass still running does not start the timer again when it ends.
        private volatile bool _finialized;

        private GaDbHelper()
        {

        }

        /// <summary>
        /// Clearing _finialized lets the timer restart again after an earlier Finialize. Each step
        /// catches its own errors, so a table failure still lets the timer start. _serializer is
        /// assigned only after the timer is running; a tick that sees it null posts the stored JSON
        /// unchanged.
        /// </summary>
        public void Initialize(Action fetchClientEvent)
        {
            Logger.Log(Logger.LogSeverity.Info, $"Initialize begin");
            try
            {
                _finialized = false;
                InitializeDbFile();
                InitializeReSendTimer();
                this.fetchClientEvent = fetchClientEvent;
                _serializer = new JavaScriptSerializer();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"Initialize has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"Initialize end");
        }


        /// <summary>
        /// Stops the timer without disposing it; a later Initialize builds a new one.
        /// </summary>
        public void Finialize()
        {
            Logger.Log(Logger.LogSeverity.Info, $"Finialize begin");
            try
            {
                _finialized = true;
                _garesend_timer?.Stop();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"Finialize has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"Finialize end");
        }

        /// <summary>
        /// The report is encrypted before insert and gets its ID from AUTOINCREMENT; if the insert
        /// fails, the error is only logged and the report is not kept.
        /// </summary>
        public void CacheReport(string report)
        {
            Logger.Log(Logger.LogSeverity.Info, $"CacheReport begin");
            try
            {
                string sql = @"insert into GA4DataSet(Data) Values(@Data)";
                var parameters = new Dictionary<string, object>()
                {
                    { "@Data", CrytoHelper.Encrypt(report) },
                };
                DbHelper.Instance.ExecuteSqlNonQuery(Constants.GA_DB_FILEPATH, sql, parameters);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"CacheReport has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"CacheReport end");
        }

        /// <summary>
        /// Called only after a successful POST; if the delete fails, the row stays and is posted
        /// again on the next pass.
        /// </summary>
        void DeleteReport(int id)
        {
            Logger.Log(Logger.LogSeverity.Info, $"DeleteReport begin,id:{id}");
            try
            {
                string sql = @"delete from GA4DataSet where ID=@ID";
                var parameters = new Dictionary<string, object>()
                {
                    { "@ID", id }
                };
                DbHelper.Instance.ExecuteSqlNonQuery(Constants.GA_DB_FILEPATH, sql, parameters);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"DeleteReport has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"DeleteReport end");
        }

        void InitializeDbFile()
        {
            Logger.Log(Logger.LogSeverity.Info, $"InitializeDbFile begin");
            try
            {
                // IF NOT EXISTS keeps rows cached by earlier runs, so they are still resent after
                // a restart.
                string sql = @"CREATE TABLE IF NOT EXISTS GA4DataSet(ID INTEGER PRIMARY KEY AUTOINCREMENT, Data TEXT);";
                DbHelper.Instance.InitializeDbFile(Constants.GA_DB_FILEPATH, sql);
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"InitializeDbFile has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"InitializeDbFile end");
        }

        void InitializeReSendTimer()
        {
            Logger.Log(Logger.LogSeverity.Info, $"InitializeReSendTimer begin");
            try
            {
                // The default is 3600 seconds, one hour; a registry value of "600" gives 600 *
                // 1000 = 600000 ms. A non-numeric value makes int.Parse throw, and a value of zero
                // or below makes the Timer constructor throw; either way the error is logged and
                // no timer exists.
                int interval_sec = 3600;
                var value = RegistryUtils.GetRegKeyValue(RegistryHive.LocalMachine, Constants.DATACOLLECTION_REG_PATH, Constants.RESEND_GADATA_INTERVAL_REG_KEY_NAME)?.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    interval_sec = int.Parse(value);
                }
                _garesend_timer = new Timer(interval_sec * 1000);
                _garesend_timer.Elapsed += OnReSendTimerElapsed;
                _garesend_timer.Start();
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"InitializeReSendTimer has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"InitializeReSendTimer end");
        }

        /// <summary>
        /// Runs as async void on a timer thread. It handles rows one at a time in the order the
        /// query returns them, awaits each POST, and sleeps 2 s between rows.
        /// </summary>
        async void OnReSendTimerElapsed(object sender, ElapsedEventArgs e)
        {
            Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed begin");
            try
            {
                // Stopping first keeps a slow pass from overlapping the next tick; finally
                // restarts it on every exit path unless Finialize has run.
                _garesend_timer?.Stop();
                // Reloading picks up a client ID stored since the last tick.
                GAConfig.Instance.Load();

                // The pass exits without sending anything, but finally still restarts the timer,
                // so the cached rows wait for a later tick that finds an ID.
                if (!GAConfig.Instance.IsCliendIdExist())
                {
                    Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed IsCliendIdExist:false, restart fetch process, exit resend");
                    fetchClientEvent?.Invoke();
                    return;
                }
                // If either check is false, nothing is posted and all rows stay cached.
                if (GAUtility.Instance.IsEnableFromUI() && GAUtility.Instance.IsEnableByGrouping())
                {
                    var reportList = GetAllGAReport();
                    foreach (var report in reportList)
                    {
                        string reportjson = report.Data;
                        // Deserialized only to inspect client_id; if this yields null, the stored
                        // JSON is posted as it is.
                        var reportdata = _serializer?.Deserialize<RootObject>(reportjson);
                        if (reportdata != null)
                        {
                            Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed reportdata.client_id: {reportdata.client_id}");
                            // Empty IDs and the invalid default ID are both replaced by the
                            // configured client ID before posting.
                            if (string.IsNullOrEmpty(reportdata.client_id) || Constants.INVALID_CLIENT_ID.Equals(reportdata.client_id))
                            {
                                reportdata.client_id = GAConfig.Instance.ClinetID;
                                Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed client id invalid, using new client id: {reportdata.client_id}");
                                // Only a report whose ID was replaced is reserialized; the stored
                                // row keeps its old ID, and a failed post sends the same
                                // replacement again later.
                                reportjson = JsonConvert.SerializeObject(reportdata);
                                Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed set report {report.ID} clientId.");
                            }
                        }

                        using (var client = new HttpClient())
                        {
                            HttpContent content = new StringContent(reportjson);
                            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                            // If PostAsync throws, the loop ends in catch, and the rows not yet
                            // handled are left for the next tick.
                            var response = await client.PostAsync(GASubscribe.Instance.PostLink, content);
                            Logger.Log(Logger.LogSeverity.Info, $"response result: {response.StatusCode}");
                            // A non-success status keeps the row, so it is retried on the next
                            // pass.
                            if (response.IsSuccessStatusCode)
                            {
                                DeleteReport(report.ID);
                            }
                        }
                        Thread.Sleep(2000);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"OnReSendTimerElapsed has exception: {ex.Message}");
            }
            finally
            {
                // Restarting here covers the early return and the exception path, as well as a
                // normal finish.
                if (!_finialized)
                {
                    Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed restart ga resend timer");
                    _garesend_timer?.Start();
                }
            }
            Logger.Log(Logger.LogSeverity.Info, $"OnReSendTimerElapsed end");
        }

        /// <summary>
        /// Column 0 is parsed as the ID and column 1 is decrypted as the data. If any row fails,
        /// the exception is logged and the rows read before it are still returned.
        /// </summary>
        List<GA4ReportItem> GetAllGAReport()
        {
            Logger.Log(Logger.LogSeverity.Info, $"GetAllGAReport begin");
            List<GA4ReportItem> retList = new List<GA4ReportItem>();
            try
            {
                string sql = @"SELECT * FROM GA4DataSet;";
                var objlist = DbHelper.Instance.ExecuteSqlWithQuery(Constants.GA_DB_FILEPATH, sql);
                foreach (var item in objlist)
                {
                    retList.Add(new GA4ReportItem()
                    {
                        ID = int.Parse(item.GetValue(0).ToString()),
                        Data = CrytoHelper.Decrypt(item.GetValue(1).ToString())
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.LogSeverity.Error, $"GetAllGAReport has exception: {ex.Message}");
            }
            Logger.Log(Logger.LogSeverity.Info, $"GetAllGAReport end");
            return retList;
        }
    }
}
