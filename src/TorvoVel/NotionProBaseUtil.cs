/*
 * Finds a base by broadcasting a search on SearchPort, lets the user edit its setup in
 * ConfigureDialog, then sends that setup and reports the result. The search callback fills found
 * under the gate lock. The reply's addresses and features then seed the dialog. On OK, the
 * dialog's values are serialized into a setup datagram and sent through the same UdpBroadcast
 * instance that ran the search. The result is logged and shown in a localized message box, while
 * cancelling the dialog ends without sending anything.
 */
using System;
using System.Net;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using LogFile;

namespace TorvoVel
{
    static class NotionProBaseUtil
    {
        /// <summary>
        /// Holds the localized captions and messages, and the tests look up the same keys through
        /// it to check what the dialog and message boxes show.
        /// </summary>
        internal static readonly ResourceManager LocRM = new ResourceManager(
            "TorvoVel.BaseUtilStrings",
            typeof(NotionProBaseUtil).Assembly);

        /// <summary>
        /// The port on which a base answers the search and takes its setup.
        /// </summary>
        internal const int SearchPort = 10998;

        /// <summary>
        /// A base's answer to the search, such as {"r":"search","ip":"...","features":1}.
        /// </summary>
        private class BaseReply
        {
            /// <summary>
            /// Lower-case names match the keys of the reply JSON, and ipv6 stays null when a reply
            /// has no such key.
            /// </summary>
            public string ip { get; set; }
            public string ipv6 { get; set; }
            /// <summary>
            /// The reply's number becomes flags, so 1 gives FixedIP and a missing key gives 0.
            /// </summary>
            public FeatureFlags features { get; set; }
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            JavaScriptSerializer json = new JavaScriptSerializer();
            UdpBroadcast udp = new UdpBroadcast();
            BaseReply found = null;
            object gate = new object();

            try
            {
                // No form exists yet, so waiting here cannot deadlock.
                udp.SendBroadcastAcrossNetworkInterfaces(new[] { "{\"c\":\"search\"}" }, SearchPort, reply =>
                {
                    // Replies arrive on pool threads, possibly several at once.
                    lock (gate)
                    {
                        string text = Encoding.ASCII.GetString(reply);
                        CLogFile.WriteEntry("Base answered: " + text);
                        // Only the first reply is kept, and later ones are only logged.
                        if (found == null)
                            found = json.Deserialize<BaseReply>(text);
                    }
                }).Wait();
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps the AggregateException that Wait throws.
                CLogFile.WriteError("Search failed: " + ex.GetBaseException().Message);
            }

            // With no reply, this empty reply gives no features and null addresses, since TryParse
            // fails on null and leaves the out value null.
            found = found ?? new BaseReply();
            IPAddress ipv4, ipv6;
            IPAddress.TryParse(found.ip, out ipv4);
            IPAddress.TryParse(found.ipv6, out ipv6);

            using (ConfigureDialog dialog = new ConfigureDialog(found.features) { IPv4 = ipv4, IPv6 = ipv6 })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                // The JSON keys follow the property order here, and an address the dialog leaves
                // unset is written as null.
                string setup = json.Serialize(new
                {
                    c = "setup",
                    target = dialog.Target,
                    port = dialog.TargetPort,
                    dhcp = dialog.DhcpEnabled,
                    ipv6 = dialog.IsIPv6,
                    ip = dialog.IP?.ToString(),
                    dns = dialog.DnsAddress?.ToString(),
                    gateway = dialog.GatewayAddress?.ToString(),
                    mask = dialog.SubnetMask?.ToString()
                });

                // Stays the failure key unless the base acknowledges, so an exception also shows
                // the failure message.
                string outcome = "SetupFailed";
                try
                {
                    // Runs off the UI thread, whose synchronization context the dialog installed.
                    if (Task.Run(() => udp.SendSetup(Encoding.ASCII.GetBytes(setup))).Result)
                    {
                        CLogFile.WriteEntry("Setup acknowledged: " + setup);
                        outcome = "SetupDone";
                    }
                    else
                    {
                        CLogFile.WriteError("No base acknowledged the setup: " + setup);
                    }
                }
                catch (Exception ex)
                {
                    CLogFile.WriteError("Setup failed: " + ex.GetBaseException().Message);
                }

                // outcome is a resource key, so SetupDone or SetupFailed picks the localized text.
                MessageBox.Show(LocRM.GetString(outcome), LocRM.GetString("SetupTitle"));
            }
        }
    }
}
