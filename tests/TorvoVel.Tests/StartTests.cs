/*
 * Runs the program's Main end to end, once against a TestBase that answers the search and
 * acknowledges the setup, and once with no base at all. The constructor resets settings and the
 * log's counters, so the error count checked afterwards covers only that run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LogFile;
using TorvoVel.Properties;
using Xunit;

namespace TorvoVel.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            Settings.Default.Reset();
            CLogFile.ClearCounts();
        }

        private static void Main()
        {
            // Main is private, static and takes no arguments, so it is found with NonPublic and
            // Static and invoked with no target.
            typeof(NotionProBaseUtil).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void Main_FindsTheBase_ConfiguresIt_AndSendsTheSetup()
        {
            string shown = null;
            using (TestBase testBase = new TestBase(request => request.Contains("search")
                ? new[] { "{\"r\":\"search\",\"ip\":\"10.77.0.2\",\"features\":1}" }
                : new[] { "{\"r\":\"ack\"}" }))
            {
                // The only message box is the closing one with the SetupTitle caption.
                Assert.Equal(new[] { NotionProBaseUtil.LocRM.GetString("SetupTitle") }, Ui.Run(Main, dialog =>
                {
                    shown = Ui.Find<TextBox>(dialog, "ipEdit").Text;
                    dialog.staticIPCheck.Checked = true;
                    Ui.Find<TextBox>(dialog, "ipEdit").Text = "10.77.0.50";
                    Ui.Click(dialog, "okButton");
                }));

                Assert.Equal("10.77.0.2", shown);
                // The setup the base received carries the static address typed in, in the
                // serializer's key order.
                Assert.Contains(testBase.Received, r => r.StartsWith("{\"c\":\"setup\"") && r.Contains("\"dhcp\":false,\"ipv6\":false,\"ip\":\"10.77.0.50\""));
                Assert.Contains(" : Setup acknowledged: ", File.ReadAllLines(LogFileTests.Log).Last());
                Assert.Equal(0, CLogFile.Errors);
            }
        }

        [Fact]
        public void Main_WithoutABase_OpensWithNoAddress_AndLogsTheFailedSetup()
        {
            bool staticIP = true;
            Ui.Run(Main, dialog =>
            {
                staticIP = dialog.staticIPCheck.Enabled;
                Ui.Click(dialog, "okButton");
            });

            // With no reply, Main falls back to an empty reply, so static IP is disabled, and OK
            // sends a setup that nobody acknowledges.
            Assert.False(staticIP);
            Assert.Contains(" Error: No base acknowledged the setup: ", File.ReadAllLines(LogFileTests.Log).Last());
        }
    }
}
