/*
 * Tests the Analytics logger through the requests that it has the Countly stub print. xUnit builds
 * a new instance for each test. The constructor calls CreateLogger before redirecting Console
 * output to a fresh StringWriter, so that call's request stays out of the capture and Sent holds
 * only what the test itself caused. Sent unescapes the capture so the assertions can match plain
 * JSON.
 */
using CountlySDK;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Logger.Tests
{
    // One class: Analytics.Instance and the SDK behind it are shared, so these tests must not run in parallel.
    public class AnalyticsTests
    {
        private readonly IAnalyticsLogger logger = Analytics.Instance;

        private readonly StringWriter output = new StringWriter();

        public AnalyticsTests()
        {
            // As the app does at startup; this also switches the SDK's logging on.
            logger.CreateLogger();
            Console.SetOut(output);
        }

        /// <summary>
        /// The stub escapes each parameter block, so this unescapes it. Each request ends with
        /// Environment.NewLine from Console.WriteLine, and the InstallDriver test's EndsWith check
        /// depends on that.
        /// </summary>
        private string Sent => Uri.UnescapeDataString(output.ToString());

        // The jobs

        [Fact]
        public async Task CreateLogger_BeginsSessionWithConfigAndSetsDeviceId()
        {
            logger.AppVersion = "2.1";
            // CreateLogger is called again after the redirect so that its begin_session request is
            // captured. StartsWith holds because nothing else is printed before it.
            logger.CreateLogger();

            Assert.Equal(await Countly.GetDeviceId(), Analytics.DeviceId);
            Assert.StartsWith("https://analytics.example/i?app_key=YOUR_APP_KEY&device_id=" + Analytics.DeviceId
                + "&begin_session=1&app_version=2.1", Sent);
        }

        [Fact]
        public async Task DisposeLogger_EndsSession()
        {
            await logger.DisposeLogger();

            // The duration value is not checked: it is the whole seconds since the last
            // SessionBegin, truncated by the int cast, so it varies from run to run.
            Assert.Contains("&end_session=1&session_duration=", Sent);
        }

        [Fact]
        public void RecordEvent_ByName_SendsCountOneAndUnsetResellerAsNull()
        {
            logger.Reseller = null;
            logger.RecordEvent(Analytics.Event.InstallDriver);

            // A null Reseller reaches the segmentation as a null string, which the JSON serializer
            // writes as null.
            Assert.EndsWith("&events=[{\"key\":\"Install Driver\",\"count\":1,\"segmentation\":{\"reseller\":null}}]" + Environment.NewLine, Sent);
        }

        [Fact]
        public void RecordEvent_WithProperties_SendsResellerFirstThenValuesAsText()
        {
            // Values are sent as text, so 0.5 would become "0,5" under a comma-decimal culture. A
            // null value is sent as an empty string, and reseller always comes first.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            logger.Reseller = "Acme";
            logger.RecordEvent(Analytics.Event.PresetSaved, new Dictionary<string, object>
            {
                { Analytics.Property.EffectIntensity, 0.5 },
                { Analytics.Property.Preset, null }
            });

            Assert.Contains("\"key\":\"Preset Saved\",\"count\":1,\"segmentation\":{\"reseller\":\"Acme\",\"Effect Intensity\":\"0.5\",\"Preset\":\"\"}", Sent);
        }

        [Fact]
        public void Profile_KeepsEmailAndCustomProperties()
        {
            logger.Email = "user@example.com";
            logger.AddCustomProperty(Analytics.Property.AccountType, Analytics.AccountType_Google);

            Assert.Equal("user@example.com", logger.Email);
            Assert.Equal("user@example.com", Analytics.Instance.UserDetails.Email);
            Assert.Equal(Analytics.AccountType_Google, logger.GetCustomProperty(Analytics.Property.AccountType));
        }

        [Fact]
        public void RecordException_SendsMessageStackTracePairsAndUnhandledFlag()
        {
            try
            {
                throw new InvalidOperationException("boom");
            }
            catch (InvalidOperationException error)
            {
                // Passing true marks the exception as unhandled, which the stub negates into
                // _nonfatal false.
                logger.RecordException(error, new Dictionary<string, string> { { Analytics.Property.Context, "Test" } }, true);
            }

            // The exception was thrown, so it has a stack trace, and .NET trace lines begin with "
            // at ".
            Assert.Contains("&crash={\"_name\":\"boom\",\"_error\":\"   at ", Sent);
            Assert.Contains("\"_nonfatal\":false,\"_custom\":{\"Context\":\"Test\"}}", Sent);
        }

        // Error paths and the rules that the comments name

        [Fact]
        public void RecordEvent_NullProperties_ThrowsAndRecordsNothing()
        {
            Assert.Throws<NullReferenceException>(() => logger.RecordEvent(Analytics.Event.Feedback, null));
            // The output is empty, so the failure happens before any request is built.
            Assert.Empty(Sent);
        }

        [Fact]
        public void RecordException_NullException_Throws()
        {
            Assert.Throws<NullReferenceException>(() => logger.RecordException(null));
        }

        [Fact]
        public void CustomProperty_FollowsDictionaryRulesForMissingAndRepeatedNames()
        {
            Assert.Throws<KeyNotFoundException>(() => logger.GetCustomProperty("Never Added"));

            logger.AddCustomProperty(Analytics.Property.Campaign, "Spring");
            Assert.Throws<ArgumentException>(() => logger.AddCustomProperty(Analytics.Property.Campaign, "Summer"));
        }
    }
}
