using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TorvoVel.Tests
{
    /// <summary>
    /// Plays the base inside the test's own network namespace: it takes the broadcasts to the
    /// search port, keeps each one, and sends back the datagrams that answer gives for it.
    /// </summary>
    internal sealed class TestBase : IDisposable
    {
        // Bound to the broadcast address, so it shares the port with the search's own sockets.
        private readonly UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Broadcast, NotionProBaseUtil.SearchPort));
        private readonly UdpClient sender = new UdpClient();
        internal readonly List<string> Received = new List<string>();

        internal TestBase(Func<string, string[]> answer)
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    UdpReceiveResult request = await listener.ReceiveAsync();
                    string text = Encoding.ASCII.GetString(request.Buffer);
                    lock (Received)
                        Received.Add(text);
                    foreach (string datagram in answer(text))
                        sender.Send(Encoding.ASCII.GetBytes(datagram), datagram.Length, request.RemoteEndPoint);
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
            sender.Close();
        }
    }
}
