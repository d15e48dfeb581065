/*
 * Each test rebuilds the registry, the cache database and appdata.json, starts the HTTP collect
 * server on a free loopback port and initializes the library singletons in the constructor's
 * order, then drives GAReport.PostReport or GaDbHelper's resend timer. The checks look at three
 * outputs: what the server accepted, the rows in the GA4DataSet table, and the dump file. The
 * library posts and resends in the background, so assertions block on the server's Accepted
 * collection with a timeout or poll through TestEnvironment.WaitUntil. Dispose stops the resend
 * timer and the server and clears the registry.
 */
using CyviVio.Utils;
using DataCollection.DataItems.Usage_situation_1;
using DataCollection.Helper;
using GaCollect;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PowerPredictLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Timers;
using Xunit;

namespace DataCollection.Tests
{
    /// <summary>
    /// The report job, its gates, the cache and the resend timer, against the stand-in collect
    /// server on 127.0.0.1, started as the power application starts the library.
    /// </summary>
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// DataBaseHelper.GetLastDataId reads last_data_id from this key, so the tests set it there
        /// to open or close the stored-data gate.
        /// </summary>
        private const string PowerPredictKey = @"SOFTWARE\CALTETIX\PowerPredict";
        private readonly CollectServer _server;
        /// <summary>
        /// The base URL has no trailing slash: collect_host takes it bare, and the server gets it
        /// with "/" appended.
        /// </summary>
        private readonly string _host;

        public ReportTests()
        {
            TestEnvironment.ClearRegistry();
            // Starts each test without the cached reports of the previous one, so CachedRows
            // counts only what this test caused.
            File.Delete(Constants.GA_DB_FILEPATH);
            // Binding to port 0 makes the OS pick a free port; its number is read and the listener
            // released before the collect server takes that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _host = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new CollectServer(_host + "/");
            _server.Start();

            // Opens every gate but activation. last_data_id equals the threshold, which passes,
            // while one less closes it. Group "0" with a fresh install date rotates to (0 /
            // duration + 0) % max = 0, so the grouping gate is open too.
            TestEnvironment.SetSwitch("enable", "1");
            TestEnvironment.SetSwitch("collect_host", _host);
            TestEnvironment.SetValue(PowerPredictKey, "last_data_id", PowerPredictConfig.Instance.l_Initial2_data);
            TestEnvironment.WriteAppData("123.456", "0", DateTime.Now);
            // Order matters: GAReport.Initialize takes SecretKey and Measurement_id from
            // GASubscribe and ClinetID from GAConfig, so it runs after GASubscribe.Initialize and
            // after WriteAppData has loaded appdata.json.
            GASubscribe.Instance.Initialize();
            PostGrouping.Instance.Initialize();
            GaDbHelper.Instance.Initialize(() => { });
            GAReport.Instance.Initialize(GASubscribe.Instance.SecretKey, GASubscribe.Instance.Measurement_id, GAConfig.Instance.ClinetID);
        }

        public void Dispose()
        {
            // Finialize also stops the resend timer, as the last resend test checks.
            GaDbHelper.Instance.Finialize();
            _server.Stop();
            // Leaves no send_data_without_activation behind for a later start.
            TestEnvironment.ClearRegistry();
        }

        [Fact]
        public void PostReport_SendsOneReportOfTheRecordedItems_ThenCountsStatesFromTheSavedCount()
        {
            string items = TestEnvironment.DataCollectionKey + @"\";
            TestEnvironment.SetValue(items + "sku_hw", "product_name", "Laptop 14");
            TestEnvironment.SetValue(items + "sku_sw", "polling_duration_time", 30);
            TestEnvironment.SetValue(items + "state_battery_app", "advice_mse", "0.25");
            TestEnvironment.SetValue(items + "state_overall", "first_after_resume", "1");
            TestEnvironment.SetValue(items + "usage_situation_1", "state_count", "5");
            TestEnvironment.SetValue(items + "app_name", "ap1", "editor.exe");
            // Mono gives no activation, so this switch is needed for the report to be sent at all.
            TestEnvironment.SetSwitch("send_data_without_activation", "1");

            GAReport.Instance.PostReport();

            // The post happens in the background; TryTake waits up to 30 s for the first accepted
            // body.
            Assert.True(_server.Accepted.TryTake(out string body, 30000));
            JObject report = JObject.Parse(body);
            Assert.Equal("123.456", (string)report["client_id"]);
            var events = (JArray)report["events"];
            // Every item appears once, in this fixed order, even those whose registry keys were
            // never set.
            Assert.Equal(new[] { "sku_hw", "sku_sw", "state_battery_app", "predicted_time", "battery_health",
                "state_overall", "state_othter1", "usage_situation_1", "app_name", "app_cpu_time", "app_memory_working",
                "other_name", "other_cpu_time", "other_memory_working", "other_name2", "other_cpu_time2",
                "other_memory_working2", "ad_energy1", "ad_energy2" }, events.Select(e => (string)e["name"]));
            Assert.Matches(@"^\d{19}$", SessionIdHelper.sessionId);
            Assert.All(events, e => Assert.Equal(SessionIdHelper.sessionId, (string)e["params"]["session_id"]));
            // Renders a param as compact JSON, so its type is checked as well as its value.
            // "Laptop 14" and state_count "5" stay strings, the int 30 stays a number, the string
            // "0.25" becomes a number and "1" for first_after_resume becomes true.
            Func<int, string, string> json = (index, key) => events[index]["params"][key].ToString(Formatting.None);
            Assert.Equal("\"Laptop 14\"", json(0, "product_name"));
            Assert.Equal("30", json(1, "polling_duration_time"));
            Assert.Equal("0.25", json(2, "advice_mse"));
            Assert.Equal("true", json(5, "first_after_resume"));
            Assert.Equal("\"5\"", json(7, "state_count"));
            Assert.Equal("\"editor.exe\"", json(8, "ap1"));
            // Without enable_dump_report no dump file is written.
            Assert.False(File.Exists(DumpPath()));

            // saved_state_count appears after the post. Raising state_count from 5 to 8 then gives
            // StateCount "3", which is counted from the saved value; reading it posts nothing.
            Assert.True(TestEnvironment.WaitUntil(() => Microsoft.Win32.Registry.GetValue(
                @"HKEY_LOCAL_MACHINE\" + items + "usage_situation_1", "saved_state_count", null) != null));
            TestEnvironment.SetValue(items + "usage_situation_1", "state_count", "8");
            Assert.Equal("3", StateCountData.Instance.StateCount);
            Assert.Empty(_server.Accepted);
        }

        [Fact]
        public void PostReport_SendsAndCachesNothingWhileAGateIsClosed()
        {
            // Mono has no WMI: the OS counts as not activated.
            AssertNothingSentOrCached();

            // Closes one gate at a time: first activation (above), then the enable switch, then
            // last_data_id one below PowerPredictConfig's threshold.
            TestEnvironment.SetSwitch("send_data_without_activation", "1");
            TestEnvironment.SetSwitch("enable", "0");
            AssertNothingSentOrCached();

            TestEnvironment.SetSwitch("enable", "1");
            TestEnvironment.SetValue(PowerPredictKey, "last_data_id", PowerPredictConfig.Instance.l_Initial2_data - 1);
            AssertNothingSentOrCached();
        }

        [Fact]
        public void PostReport_CachesTheReportEncrypted_WhenRefusedOrWithoutClientId()
        {
            TestEnvironment.SetSwitch("send_data_without_activation", "1");
            // Points the library at the /refused path. GASubscribe is reinitialized so its link
            // picks up the new host.
            TestEnvironment.SetSwitch("collect_host", _host + "/refused");
            GASubscribe.Instance.Initialize();
            GAReport.Instance.PostReport();
            Assert.True(TestEnvironment.WaitUntil(() => CachedRows().Count == 1));
            // The stored Data never holds the plain text, only its encrypted form, yet decrypting
            // it gives back the report with its client id.
            Assert.DoesNotContain("client_id", (string)CachedRows()[0][1]);
            Assert.Equal("123.456", (string)JObject.Parse(CachedReports()[0])["client_id"]);

            // An empty client id skips the post, and the report is still cached with client_id "".
            TestEnvironment.WriteAppData("", "0", DateTime.Now);
            GAReport.Instance.PostReport();
            Assert.True(TestEnvironment.WaitUntil(() => CachedRows().Count == 2));
            Assert.Equal("", (string)JObject.Parse(CachedReports()[1])["client_id"]);
            Assert.Empty(_server.Accepted);
        }

        [Fact]
        public void ResendTimer_PostsCachedReportsWithTheConfigsClientId_AndKeepsRefusedOnes()
        {
            string events = ",\"events\":[{\"name\":\"sku_hw\",\"params\":{\"session_id\":\"1\"}}]}";
            string refused = "{\"client_id\":\"123.456\",\"events\":[]}";
            // The test expects this report to be refused again and kept. The other two, whose
            // client ids are empty or INVALID_CLIENT_ID, are expected to be posted with the
            // config's id and removed.
            GaDbHelper.Instance.CacheReport(refused);
            GaDbHelper.Instance.CacheReport("{\"client_id\":\"\"" + events);
            GaDbHelper.Instance.CacheReport("{\"client_id\":\"" + Constants.INVALID_CLIENT_ID + "\"" + events);
            // Restarts the helper so the new resend_gadata_interval takes effect and the pass runs
            // within the wait.
            GaDbHelper.Instance.Finialize();
            TestEnvironment.SetSwitch("resend_gadata_interval", "1");
            GaDbHelper.Instance.Initialize(() => { });

            Assert.True(TestEnvironment.WaitUntil(() => _server.Accepted.Count == 2 && CachedRows().Count == 1));
            Assert.All(_server.Accepted, body => Assert.Equal("123.456", (string)JObject.Parse(body)["client_id"]));
            Assert.Equal(new[] { refused }, CachedReports());

            // Finialize while the pass waits after its last post: the pass must not restart the timer.
            GaDbHelper.Instance.Finialize();
            // The timer is private, so reflection reads it. WaitUntil returning false means it
            // stayed disabled for the whole 5 seconds.
            var timer = (Timer)typeof(GaDbHelper).GetField("_garesend_timer", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GaDbHelper.Instance);
            Assert.False(TestEnvironment.WaitUntil(() => timer.Enabled, 5));
        }

        [Fact]
        public void PostReport_DumpsTheReportNamedBySessionId()
        {
            // Both switches are needed: the send gate opens, and the dump is written.
            TestEnvironment.SetSwitch("send_data_without_activation", "1");
            TestEnvironment.SetSwitch("enable_dump_report", "1");
            GAReport.Instance.PostReport();

            Assert.True(_server.Accepted.TryTake(out string body, 30000));
            // The file holds the posted body as a JSON string literal, so it is deserialized to a
            // string before comparing.
            Assert.Equal(body, JsonConvert.DeserializeObject<string>(File.ReadAllText(DumpPath())));
        }

        private void AssertNothingSentOrCached()
        {
            GAReport.Instance.PostReport();
            // A closed gate shows as no post within one second and no cached rows.
            Assert.False(_server.Accepted.TryTake(out _, 1000));
            Assert.Empty(CachedRows());
        }

        private static List<object[]> CachedRows()
        {
            // Ordering by ID keeps the indices in the order the reports were cached.
            return DbHelper.Instance.ExecuteSqlWithQuery(Constants.GA_DB_FILEPATH, "SELECT ID, Data FROM GA4DataSet ORDER BY ID");
        }

        private static string[] CachedReports()
        {
            // Data holds Base64 of machine-scope data-protection ciphertext; decrypting it gives
            // the report JSON.
            return CachedRows().Select(row => CrytoHelper.Decrypt((string)row[1])).ToArray();
        }

        private static string DumpPath()
        {
            // The session id is read after the report, so the path names that report's session.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "NEC", "DataCollection", "CachedReport", SessionIdHelper.sessionId);
        }
    }
}
