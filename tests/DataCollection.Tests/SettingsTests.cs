/*
 * Each test clears the registry, writes the switches or appdata.json it needs and then calls
 * Initialize or Load on the library singletons or reads data items directly. The singletons keep
 * their fields from earlier tests, so tests set GroupingMax and GroupingDuration themselves before
 * relying on them, and any switch read only at Initialize needs Initialize called again after it
 * changes. The checks cover credential choice, the post URL, the client-id store, the grouping and
 * enable gates, session ids and how data items parse registry values.
 */
using DataCollection.DataItems.Common;
using DataCollection.DataItems.Sku_hw;
using DataCollection.DataItems.Sku_sw;
using DataCollection.DataItems.State_battery_app;
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace DataCollection.Tests
{
    /// <summary>
    /// The switches, credentials, config and grouping rule that decide what is sent, and where.
    /// </summary>
    public class SettingsTests
    {
        public SettingsTests()
        {
            TestEnvironment.ClearRegistry();
        }

        [Fact]
        public void Initialize_PicksThePairByUseDevId_AndFallsBackOnEmptyValues()
        {
            TestEnvironment.SetSwitch("api_secret_develop", "dev-secret");
            TestEnvironment.SetSwitch("measurement_id_develop", "");
            TestEnvironment.SetSwitch("api_secret_product", "");
            TestEnvironment.SetSwitch("measurement_id_product", "G-PRODUCT");

            // With the develop pair chosen, "dev-secret" is used, while the empty develop
            // measurement id falls back to its default.
            TestEnvironment.SetSwitch("use_dev_id_for_ga", "1");
            GASubscribe.Instance.Initialize();
            Assert.Equal("dev-secret", GASubscribe.Instance.SecretKey);
            Assert.Equal(Constants.MEASUREMENT_ID_DEVELOP_DEFAULTVALUE, GASubscribe.Instance.Measurement_id);

            // Initialize must run again after use_dev_id_for_ga changes. For the product pair, the
            // empty secret falls back to its default, and the measurement id "G-PRODUCT" is used
            // as set.
            TestEnvironment.SetSwitch("use_dev_id_for_ga", "0");
            GASubscribe.Instance.Initialize();
            Assert.Equal(Constants.API_SECRET_PRODUCT_DEFAULTVALUE, GASubscribe.Instance.SecretKey);
            Assert.Equal("G-PRODUCT", GASubscribe.Instance.Measurement_id);
        }

        [Fact]
        public void PostLink_TakesTheDebugPathInDevelopMode_OnTheCollectHost()
        {
            GASubscribe.Instance.Initialize();
            // No credential switches are set, so the link carries the product defaults.
            string query = "mp/collect?measurement_id=" + Constants.MEASUREMENT_ID_PRODUCT_DEFAULTVALUE
                + "&api_secret=" + Constants.API_SECRET_PRODUCT_DEFAULTVALUE;
            Assert.Equal("https://www.google-analytics.com/" + query, GASubscribe.Instance.PostLink);

            // develop_mode takes effect without a new Initialize, because PostLink reads it on
            // each access. collect_host below needs Initialize.
            TestEnvironment.SetSwitch("develop_mode", "2");
            Assert.Equal("https://www.google-analytics.com/debug/" + query, GASubscribe.Instance.PostLink);

            TestEnvironment.SetSwitch("collect_host", "http://127.0.0.1:8765");
            GASubscribe.Instance.Initialize();
            Assert.Equal("http://127.0.0.1:8765/debug/" + query, GASubscribe.Instance.PostLink);
        }

        [Fact]
        public void SaveClientId_KeepsGroupingNumberAndInstallDate()
        {
            // The appdata has no client id and group "7", so the test can see which fields
            // SaveClientId keeps.
            TestEnvironment.WriteAppData("", "7", new DateTime(2026, 3, 1));
            GAConfig.Instance.SaveClientId("123.456");
            // Changing GroupingNum in memory and reloading shows that the file still holds "7"
            // after SaveClientId.
            GAConfig.Instance.GroupingNum = "not saved";
            GAConfig.Instance.Load();

            Assert.Equal("123.456", GAConfig.Instance.ClinetID);
            Assert.Equal("7", GAConfig.Instance.GroupingNum);
            Assert.Equal("2026-03-01", GAConfig.Instance.InstallDate);
            Assert.False(GAConfig.Instance.IsUsingDefaultCliendId());
            // INVALID_CLIENT_ID counts as the default id, while any real id does not.
            GAConfig.Instance.ClinetID = Constants.INVALID_CLIENT_ID;
            Assert.True(GAConfig.Instance.IsUsingDefaultCliendId());
        }

        [Fact]
        public void IsEnableByGrouping_SendsOnlyWhenTheRotatedGroupIsZero()
        {
            // Set directly, so values left by another test's Initialize don't change the
            // arithmetic.
            PostGrouping.Instance.GroupingMax = 15;
            PostGrouping.Instance.GroupingDuration = 6;
            // The rule's own example: 14 months, group 3 gives (2 + 3) % 15 = 5.
            TestEnvironment.WriteAppData("123.456", "3", DateTime.Now.AddMonths(-14));
            Assert.False(GAUtility.Instance.IsEnableByGrouping());
            // 0 months and group 0 give (0 / 6 + 0) % 15 = 0, so sending is allowed.
            TestEnvironment.WriteAppData("123.456", "0", DateTime.Now);
            Assert.True(GAUtility.Instance.IsEnableByGrouping());
            // (12 / 6 + 13) % 15 = 0: the group comes round again.
            TestEnvironment.WriteAppData("123.456", "13", DateTime.Now.AddMonths(-12));
            Assert.True(GAUtility.Instance.IsEnableByGrouping());
        }

        [Fact]
        public void IsEnableFromUI_ReadsZeroAsOff_OtherNumbersAsOn_GarbageAsOff()
        {
            // With no enable value at all, sending is off.
            Assert.False(GAUtility.Instance.IsEnableFromUI());
            TestEnvironment.SetSwitch("enable", "0");
            Assert.False(GAUtility.Instance.IsEnableFromUI());
            TestEnvironment.SetSwitch("enable", "2");
            Assert.True(GAUtility.Instance.IsEnableFromUI());
            TestEnvironment.SetSwitch("enable", "on");
            Assert.False(GAUtility.Instance.IsEnableFromUI());
        }

        [Fact]
        public void GetGroupingData_RegistryOverridesDefaults_ABadMaxLeavesTheDuration()
        {
            // Both registry values replace the defaults once Initialize runs.
            TestEnvironment.SetSwitch("grouping_max", "20");
            TestEnvironment.SetSwitch("grouping_duration", "3");
            PostGrouping.Instance.Initialize();
            Assert.Equal(20, PostGrouping.Instance.GroupingMax);
            Assert.Equal(3, PostGrouping.Instance.GroupingDuration);

            PostGrouping.Instance.GroupingMax = 15;
            PostGrouping.Instance.GroupingDuration = 6;
            // A non-numeric grouping_max leaves the current 15, and grouping_duration 3 is not
            // applied either, so both fields keep their values.
            TestEnvironment.SetSwitch("grouping_max", "many");
            PostGrouping.Instance.Initialize();
            Assert.Equal(15, PostGrouping.Instance.GroupingMax);
            Assert.Equal(6, PostGrouping.Instance.GroupingDuration);
        }

        [Fact]
        public void SessionID_IsANineteenDigitDecimalThatChangesBetweenReads()
        {
            string first = SessionIdData.Instance.SessionID;
            // Two reads with a pause between them; each read yields a fresh value rather than a
            // cached one.
            Thread.Sleep(5);
            string second = SessionIdData.Instance.SessionID;
            Assert.Matches(@"^\d{19}$", first);
            Assert.Matches(@"^\d{19}$", second);
            Assert.NotEqual(first, second);
        }

        [Fact]
        public void DataItems_ReadMissingAsEmptyOrZero_NumbersInvariantly_GarbageAsZero()
        {
            string sku_sw = TestEnvironment.DataCollectionKey + @"\sku_sw";
            // Missing keys read as an empty string or 0 rather than throwing.
            Assert.Equal("", ProductNameData.Instance.ProductName);
            Assert.Equal(0, PollingDurationTimeData.Instance.PollingDurationTime);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // German culture uses a comma decimal separator, so getting 0.25 from "0.25" shows
                // the parse does not depend on the thread's culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                TestEnvironment.SetValue(TestEnvironment.DataCollectionKey + @"\state_battery_app", "advice_mse", "0.25");
                Assert.Equal(0.25, AdviceMseData.Instance.AdviceMse);
            }
            finally
            {
                // Restores the culture for later tests on this thread, even if the assertion
                // fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // A non-numeric string reads as 0 rather than throwing.
            TestEnvironment.SetValue(sku_sw, "polling_duration_time", "soon");
            Assert.Equal(0, PollingDurationTimeData.Instance.PollingDurationTime);
        }
    }
}
