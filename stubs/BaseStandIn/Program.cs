// Stands in for the base device, which is hardware and is not rebuilt here. It answers the
// program's search with its own IPv4 address and the feature flags given on its command line,
// acknowledges every setup, and prints every datagram it gets.
// usage: BaseStandIn.exe PORT FEATURES
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

static class BaseStandIn
{
    static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        int features = int.Parse(args[1]);
        IPAddress own = NetworkInterface.GetAllNetworkInterfaces()
            .Where(a => a.OperationalStatus == OperationalStatus.Up && a.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(a => a.GetIPProperties().UnicastAddresses)
            .First(u => u.Address.AddressFamily == AddressFamily.InterNetwork).Address;

        using (UdpClient udp = new UdpClient(port))
        {
            Console.WriteLine("Base stand-in at " + own + ", port " + port + ", features " + features);
            while (true)
            {
                IPEndPoint sender = null;
                string text = Encoding.ASCII.GetString(udp.Receive(ref sender));
                Console.WriteLine(sender + ": " + text);

                string answer = null;
                if (text.Contains("\"c\":\"search\""))
                    answer = "{\"r\":\"search\",\"ip\":\"" + own + "\",\"features\":" + features + "}";
                else if (text.Contains("\"c\":\"setup\""))
                    answer = "{\"r\":\"ack\"}";
                if (answer != null)
                    udp.Send(Encoding.ASCII.GetBytes(answer), answer.Length, sender);
            }
        }
    }
}
