/*
 * Checks ConfigureDialog's captions and defaults, how the base's features and addresses seed it,
 * and how its settings are saved on OK and left alone on invalid input or Cancel. Tests that need
 * the modal dialog drive it through Ui.Run, which returns the captions of any message boxes it
 * closed. Settings.Default is reset before each test and reloaded from storage after a change, so
 * an assertion sees what was saved rather than what is only held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using TorvoVel.Properties;
using Xunit;

namespace TorvoVel.Tests
{
    public class ConfigureDialogTests
    {
        public ConfigureDialogTests()
        {
            // Restores the stored settings to their defaults so that values saved by an earlier
            // test do not change what a dialog loads.
            Settings.Default.Reset();
        }

        /// <summary>
        /// Collects one set of values per network adapter as strings, since the dialog's choices
        /// depend on the machine and a test accepts any of them.
        /// </summary>
        private static string[] FromAdapters(Func<IPInterfaceProperties, IEnumerable<object>> values)
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(a => values(a.GetIPProperties())).Select(v => v.ToString()).ToArray();
        }

        /// <summary>
        /// True only for text that parses as an IPv4 address, so fe80::1 gives false.
        /// </summary>
        private static bool IsIPv4(string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text, out address) && address.AddressFamily == AddressFamily.InterNetwork;
        }

        [Fact]
        public void Load_ShowsCaptionsDefaultsAndTheBaseAddress()
        {
            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP) { IPv4 = IPAddress.Parse("10.77.0.2") })
            {
                dialog.Show();
                Assert.Equal(NotionProBaseUtil.LocRM.GetString("Target"), Ui.Find<Label>(dialog, "targetLabel").Text);
                Assert.Equal(NotionProBaseUtil.LocRM.GetString("OkButton"), Ui.Find<Button>(dialog, "okButton").Text);
                // The default target is the NotionServerFormat text followed by the DNS suffix of
                // some adapter.
                Assert.Contains(dialog.Target, FromAdapters(p => new[] { NotionProBaseUtil.LocRM.GetString("NotionServerFormat") + p.DnsSuffix }));
                Assert.Equal(10997, dialog.TargetPort);
                // With FixedIP, the base's IPv4 address fills the address edit.
                Assert.Equal("10.77.0.2", Ui.Find<TextBox>(dialog, "ipEdit").Text);
                Assert.True(dialog.staticIPCheck.Enabled);
            }

            // Without the FixedIP feature there is no address and no static IP.
            using (ConfigureDialog dialog = new ConfigureDialog(0) { IPv4 = IPAddress.Parse("10.77.0.2") })
            {
                dialog.Show();
                // Feature flags of 0 leave the edit empty even though IPv4 was given.
                Assert.Equal("", Ui.Find<TextBox>(dialog, "ipEdit").Text);
                Assert.False(dialog.staticIPCheck.Enabled);
            }
        }

        [Fact]
        public void Construct_ReplacesStoredAddressesOfTheOtherFamilyAndFillsTheMask()
        {
            // Gateway and DNS are stored as IPv6 and the mask left empty, while the family stays
            // at its default, which these asserts take to be IPv4.
            Settings.Default.IPGateway = "fe80::1";
            Settings.Default.IPDns = "fe80::1";
            Settings.Default.IPSubnet = "";

            using (new ConfigureDialog(FeatureFlags.FixedIP))
            {
                // Each stored value must be replaced by a matching adapter value or left empty,
                // and the mask may also fall back to 255.255.255.0.
                Assert.Contains(Settings.Default.IPGateway, FromAdapters(p => p.GatewayAddresses.Select(g => g.Address).Where(a => a.AddressFamily == AddressFamily.InterNetwork)).Concat(new[] { "" }));
                Assert.Contains(Settings.Default.IPDns, FromAdapters(p => p.DnsAddresses.Where(a => a.AddressFamily == AddressFamily.InterNetwork)).Concat(new[] { "" }));
                Assert.Contains(Settings.Default.IPSubnet, FromAdapters(p => p.UnicastAddresses.Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork).Select(u => u.IPv4Mask)).Concat(new[] { "255.255.255.0" }));
            }
        }

        [Fact]
        public void StaticIPCheck_EnablesTheGroup_AndTheFamilyIsSavedAndReloadedAtOnce()
        {
            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP))
            {
                dialog.Show();
                dialog.staticIPCheck.Checked = true;
                Assert.True(dialog.StaticIPGroup.Enabled);

                Ui.Find<RadioButton>(dialog, "ipv6Check").Checked = true;
                // Reload rereads storage, so the family must have been saved the moment the radio
                // button changed, with the gateway switched to a non-IPv4 value that the edit also
                // shows.
                Settings.Default.Reload();
                Assert.True(Settings.Default.IsIPv6);
                Assert.False(IsIPv4(Settings.Default.IPGateway));
                Assert.Equal(Settings.Default.IPGateway, Ui.Find<TextBox>(dialog, "gatewayEdit").Text);
            }
        }

        [Fact]
        public void Apply_WithValidInput_SavesAndCloses_AndANewDialogShowsIt()
        {
            DialogResult result = DialogResult.None;
            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP))
            {
                // An empty caption list means OK raised no message box.
                Assert.Empty(Ui.Run(() => result = dialog.ShowDialog(), d =>
                {
                    Ui.Find<TextBox>(d, "targetEdit").Text = "targetmachine";
                    d.staticIPCheck.Checked = true;
                    Ui.Find<TextBox>(d, "ipEdit").Text = "10.77.0.50";
                    Ui.Click(d, "okButton");
                }));
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("10.77.0.50", dialog.IP.ToString());
            }

            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP))
            {
                dialog.Show();
                // A fresh dialog loads the saved target, and DHCP is off because static IP was
                // checked.
                Assert.Equal("targetmachine", dialog.Target);
                Assert.False(dialog.DhcpEnabled);
            }
        }

        /// <summary>
        /// The first case has no target, and the second gives an IPv6 address while the family is
        /// left at its default.
        /// </summary>
        [Theory]
        [InlineData("", false, "", "InvalidTargetTitle")]
        [InlineData("targetmachine", true, "fe80::50", "InvalidInputTitle")]
        public void Apply_WithInvalidInput_ShowsWhyAndStaysOpen(string target, bool staticIP, string ip, string caption)
        {
            DialogResult result = DialogResult.None;
            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP))
            {
                Assert.Equal(new[] { NotionProBaseUtil.LocRM.GetString(caption) }, Ui.Run(() => result = dialog.ShowDialog(), d =>
                {
                    Ui.Find<TextBox>(d, "targetEdit").Text = target;
                    d.staticIPCheck.Checked = staticIP;
                    Ui.Find<TextBox>(d, "ipEdit").Text = ip;
                    Ui.Click(d, "okButton");
                }));
                // The dialog stayed open after OK, so Ui.Run closed it with Abort.
                Assert.Equal(DialogResult.Abort, result);
            }
            Settings.Default.Reload();
            // Nothing was saved, because the stored target differs from the one typed.
            Assert.NotEqual(target, Settings.Default.Target);
        }

        [Fact]
        public void Cancel_SavesNothing()
        {
            DialogResult result = DialogResult.None;
            using (ConfigureDialog dialog = new ConfigureDialog(FeatureFlags.FixedIP))
            {
                string target = Settings.Default.Target;
                Ui.Run(() => result = dialog.ShowDialog(), d =>
                {
                    Ui.Find<TextBox>(d, "targetEdit").Text = "targetmachine";
                    Ui.Click(d, "cancelButton");
                });
                Assert.Equal(DialogResult.Cancel, result);
                // Cancel leaves the stored target as it was before the dialog opened.
                Settings.Default.Reload();
                Assert.Equal(target, Settings.Default.Target);
            }
        }
    }
}
