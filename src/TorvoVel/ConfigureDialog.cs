/*
 * Collects a target host and port plus optional static IP settings, seeded from saved application
 * settings and the machine's network adapter. The constructor runs SetDefaultConfiguration, which
 * fills blank or wrong-family settings from an adapter and saves them; Load then localizes the
 * labels and calls SetDefaultValues to copy those settings into the controls. Switching address
 * family saves the flag and reruns both steps. On OK the input is validated, SaveDefaultValues
 * writes it back, and callers read the result through the properties, which parse the controls on
 * each access.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Resources;

namespace TorvoVel
{
    public partial class ConfigureDialog : Form
    {
        /// <summary>
        /// Bit flags; only FixedIP is tested, in SetDefaultValues, to decide whether the static IP
        /// option is offered.
        /// </summary>
        private FeatureFlags features;
        /// <summary>
        /// Used here only for the default target prefix; labels and messages come from
        /// NotionProBaseUtil.LocRM instead.
        /// </summary>
        private ResourceManager locRM;

        public string Target
        {
            get { return targetEdit.Text; }
        }

        public int TargetPort
        {
            // The control's range is 0 to 65535, so the cast from decimal is exact.
            get { return (int)targetPortEdit.Value; }
        }

        /// <summary>
        /// Parsed anew on each read; text that is not an address gives null, and the family is not
        /// checked here.
        /// </summary>
        public IPAddress IP
        {
            get { return GetIPAddress(ipEdit.Text); }
        }

        /// <summary>
        /// Not filled in this class; SetDefaultValues shows whichever of these matches the saved
        /// IsIPv6 flag, or an empty box when it is null.
        /// </summary>
        public IPAddress IPv4 { get; set; }
        public IPAddress IPv6 { get; set; }

        /// <summary>
        /// Purely the inverse of the checkbox, even when the checkbox is disabled and unchecked.
        /// </summary>
        public bool DhcpEnabled
        {
            get { return !staticIPCheck.Checked; }
        }

        public bool IsIPv6
        {
            get { return ipv6Check.Checked; }
        }

        public IPAddress DnsAddress
        {
            get { return GetIPAddress(dnsEdit.Text); }
        }

        public IPAddress GatewayAddress
        {
            get { return GetIPAddress(gatewayEdit.Text); }
        }

        public IPAddress SubnetMask
        {
            get { return GetIPAddress(subnetMaskEdit.Text); }
        }

        private IPAddress GetIPAddress(string input)
        {
            IPAddress address;
            IPAddress.TryParse(input, out address);
            return address;
        }

        public ConfigureDialog(FeatureFlags features)
        {
            this.features = features;

            // Must be assigned before SetDefaultConfiguration, which reads the default target
            // prefix from it.
            locRM = new ResourceManager(
                "TorvoVel.BaseUtilStrings",
                typeof(ConfigureDialog).Assembly);

            InitializeComponent();
            SetDefaultConfiguration();
            // The IPv6 radio can still show as checked when the saved flag says so; it just cannot
            // be picked by the user.
            ipv6Check.Enabled = false;
        }

        private void staticIPCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts the group disabled, so the static fields are editable only while
            // this box is ticked.
            StaticIPGroup.Enabled = staticIPCheck.Checked;
        }

        /// <summary>
        /// True only if the text parses and has the requested family; "fe80::1" fails for
        /// InterNetwork.
        /// </summary>
        private bool ValidateIPEdit(TextBox edit, AddressFamily family)
        {
            IPAddress address;
            if (IPAddress.TryParse(edit.Text, out address) &&
                address.AddressFamily == family)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void SetDefaultValues()
        {
            // Without FixedIP the static option is greyed out and unchecked, so DhcpEnabled
            // reports true.
            if ((features & FeatureFlags.FixedIP) != 0)
            {
                if (Properties.Settings.Default.IsIPv6)
                    ipEdit.Text = IPv6 == null ? "" : IPv6.ToString();
                else
                    ipEdit.Text = IPv4 == null ? "" : IPv4.ToString();
                staticIPCheck.Enabled = true;
                // CheckedChanged also syncs the group, but assigning it here covers the case where
                // Checked does not change.
                staticIPCheck.Checked = StaticIPGroup.Enabled = !Properties.Settings.Default.UseDHCP;
                subnetMaskEdit.Text = Properties.Settings.Default.IPSubnet;
                gatewayEdit.Text = Properties.Settings.Default.IPGateway;
                dnsEdit.Text = Properties.Settings.Default.IPDns;

            }
            else
            {
                ipEdit.Text = "";
                staticIPCheck.Checked = staticIPCheck.Enabled =
                    StaticIPGroup.Enabled = false;
            }

            targetEdit.Text = Properties.Settings.Default.Target;
            // NumericUpDown throws ArgumentOutOfRangeException if the saved port is outside 0 to
            // 65535.
            targetPortEdit.Value = Properties.Settings.Default.TargetPort;

            // CheckedChanged fires only on a real change; after a family switch these reassign the
            // values just saved, so the handler does not re-enter.
            ipv6Check.Checked = Properties.Settings.Default.IsIPv6;
            ipv4Check.Checked = !Properties.Settings.Default.IsIPv6;
        }

        /// <summary>
        /// The IP address text itself is not persisted, only the family flag and the other fields.
        /// </summary>
        private void SaveDefaultValues()
        {
            Properties.Settings.Default.Target = targetEdit.Text;
            Properties.Settings.Default.TargetPort = (int)targetPortEdit.Value;
            Properties.Settings.Default.UseDHCP = !staticIPCheck.Checked;
            Properties.Settings.Default.IPSubnet = subnetMaskEdit.Text;
            Properties.Settings.Default.IPGateway = gatewayEdit.Text;
            Properties.Settings.Default.IPDns = dnsEdit.Text;
            Properties.Settings.Default.IsIPv6 = ipv6Check.Checked;
            Properties.Settings.Default.Save();
        }

        private void SetDefaultConfiguration()
        {
            NetworkInterface adapter = GetDefaultAdapter();
            IPInterfaceProperties adapterProperties = adapter.GetIPProperties();

            // Read from settings rather than the radios; ipCheck_CheckedChanged saves the flag
            // first so both agree.
            AddressFamily family = Properties.Settings.Default.IsIPv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;

            if (string.IsNullOrEmpty(Properties.Settings.Default.Target))
            {
                // Default target is the resource prefix followed by the chosen adapter's DNS
                // suffix.
                Properties.Settings.Default.Target = locRM.GetString("NotionServerFormat") + adapterProperties.DnsSuffix;
            }

            // A saved IPv4 gateway is replaced after switching to IPv6, since it no longer matches
            // the family.
            if (string.IsNullOrEmpty(Properties.Settings.Default.IPGateway) ||
                    !IsMatchingAddressFamily(Properties.Settings.Default.IPGateway, family))
            {
                GatewayIPAddressInformation gateway = adapterProperties.GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == family);
                Properties.Settings.Default.IPGateway = gateway != null ? gateway.Address.ToString() : "";
            }

            // Only for IPv4 and only when empty; under IPv6 the saved subnet is left as it is.
            if (family == AddressFamily.InterNetwork && string.IsNullOrEmpty(Properties.Settings.Default.IPSubnet))
            {
                UnicastIPAddressInformation address = adapterProperties.UnicastAddresses.FirstOrDefault(u =>
                        u.IPv4Mask != null &&
                        u.Address.AddressFamily == family);
                Properties.Settings.Default.IPSubnet = address != null ? address.IPv4Mask.MapToIPv4().ToString() : "255.255.255.0";
            }

            if (string.IsNullOrEmpty(Properties.Settings.Default.IPDns) ||
                    !IsMatchingAddressFamily(Properties.Settings.Default.IPDns, family))
            {
                IPAddress dns = adapterProperties.DnsAddresses.FirstOrDefault(d => d.AddressFamily == family);
                Properties.Settings.Default.IPDns = dns != null ? dns.ToString() : "";
            }

            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Returns the first up adapter with a DNS suffix; otherwise the last up adapter scanned;
        /// if none is up, the first adapter listed, or null when there are none.
        /// </summary>
        private NetworkInterface GetDefaultAdapter()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            NetworkInterface first = adapters.FirstOrDefault();
            foreach (NetworkInterface adapter in adapters)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                    first = adapter;
                    if (!String.IsNullOrEmpty(properties.DnsSuffix))
                    {
                        return adapter;
                    }
                }
            }
            return first;
        }

        /// <summary>
        /// Unparsable or empty text counts as not matching.
        /// </summary>
        private bool IsMatchingAddressFamily(string field, AddressFamily family)
        {
            IPAddress address = GetIPAddress(field);
            return address != null && address.AddressFamily == family;
        }

        private void ipCheck_CheckedChanged(object sender, EventArgs e)
        {
            // A subnet mask applies to IPv4 only.
            subnetMaskEdit.Enabled = ipv4Check.Checked;
            // Saved before reloading because both reload steps read the family from settings.
            Properties.Settings.Default.IsIPv6 = ipv6Check.Checked;
            Properties.Settings.Default.Save();
            // Only the family's addresses are reloaded; the target, port and static choice keep
            // the user's unsaved edits.
            string target = targetEdit.Text;
            decimal targetPort = targetPortEdit.Value;
            bool staticIP = staticIPCheck.Checked;
            SetDefaultConfiguration();
            SetDefaultValues();
            targetEdit.Text = target;
            targetPortEdit.Value = targetPort;
            // Restoring Checked also re-syncs StaticIPGroup.Enabled through
            // staticIPCheck_CheckedChanged when the value changes.
            staticIPCheck.Checked = staticIP;

        }

        private void okButton_Click(object sender, EventArgs e)
        {
            AddressFamily family = ipv4Check.Checked ? AddressFamily.InterNetwork : AddressFamily.InterNetworkV6;
            // CheckHostName returns Unknown for empty or malformed names, so the target is
            // rejected before any IP field is looked at.
            if (Uri.CheckHostName(targetEdit.Text) == UriHostNameType.Unknown)
            {
                MessageBox.Show(
                    this,
                    NotionProBaseUtil.LocRM.GetString("InvalidTarget"),
                    NotionProBaseUtil.LocRM.GetString("InvalidTargetTitle"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else if (
                (staticIPCheck.Checked &&
                ValidateIPEdit(ipEdit, family) &&
                ValidateIPEdit(dnsEdit, family) &&
                ValidateIPEdit(gatewayEdit, family) &&
                (family == AddressFamily.InterNetworkV6 || ValidateIPEdit(subnetMaskEdit, family)))
                || !staticIPCheck.Checked)
            {
                SaveDefaultValues();
                // Setting DialogResult closes the modal dialog with OK; on either error message
                // the dialog stays open.
                DialogResult = DialogResult.OK;
            }

            else
            {
                MessageBox.Show(
                    this,
                    NotionProBaseUtil.LocRM.GetString("InvalidInput"),
                    NotionProBaseUtil.LocRM.GetString("InvalidInputTitle"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private void ConfigureDialog_Load(object sender, EventArgs e)
        {
            ResourceManager LocRM = NotionProBaseUtil.LocRM;
            targetGroup.Text = LocRM.GetString("TargetSystem");
            targetLabel.Text = LocRM.GetString("Target");
            targetPortLabel.Text = LocRM.GetString("TargetPort");
            staticIPCheck.Text = LocRM.GetString("StaticIPCheck");
            StaticIPGroup.Text = LocRM.GetString("StaticIPGroup");
            ipv4Check.Text = LocRM.GetString("IPv4Check");
            ipv6Check.Text = LocRM.GetString("IPv6Check");
            ipLabel.Text = LocRM.GetString("IPLabel");
            gatewayLabel.Text = LocRM.GetString("GatewayLabel");
            dnsLabel.Text = LocRM.GetString("DNSLabel");
            subnetLabel.Text = LocRM.GetString("SubnetLabel");
            okButton.Text = LocRM.GetString("OkButton");
            cancelButton.Text = LocRM.GetString("CancelButton");
            // Runs here, after the labels are localized, so the controls show the settings saved
            // by SetDefaultConfiguration.
            SetDefaultValues();
        }
    }
}
