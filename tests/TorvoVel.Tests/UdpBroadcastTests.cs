/*
 * Exercises UdpBroadcast against a TestBase. A search hands each accepted reply to the callback,
 * and short replies and echoes of the request are dropped. SendSetup reports whether the base
 * acknowledged, and bad arguments throw. Every SendSetup call here follows a search on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace TorvoVel.Tests
{
    public class UdpBroadcastTests
    {
        private const string Search = "{\"c\":\"search\"}";
        private const string Reply = "{\"r\":\"search\",\"ip\":\"10.77.0.2\",\"features\":1}";

        /// <summary>
        /// Collects replies as ASCII text, and the list is locked because the callback may run on
        /// several threads at once.
        /// </summary>
        private static async Task<List<string>> SearchWith(UdpBroadcast udp, params string[] requests)
        {
            List<string> replies = new List<string>();
            await udp.SendBroadcastAcrossNetworkInterfaces(requests, NotionProBaseUtil.SearchPort, reply =>
            {
                lock (replies)
                    replies.Add(Encoding.ASCII.GetString(reply));
            });
            return replies;
        }

        [Fact]
        public async Task Search_HandsTheBaseReplyToTheCallback()
        {
            using (TestBase testBase = new TestBase(request => new[] { Reply }))
            {
                // The base saw the exact search, and its reply reached the callback unchanged.
                Assert.Contains(Reply, await SearchWith(new UdpBroadcast(), Search));
                Assert.Contains(Search, testBase.Received);
            }
        }

        [Fact]
        public async Task Search_SkipsShortRepliesAndEchoesOfTheRequest()
        {
            // The request is long enough that its echo cannot be dropped for being short, only for
            // repeating the request.
            string request = "{\"c\":\"search\",\"id\":\"a request of 35 bytes or more\"}";
            // These 34 characters of the full reply must be dropped as too short.
            string shortReply = Reply.Substring(0, 34);
            using (new TestBase(r => new[] { shortReply, r, Reply }))
            {
                List<string> replies = await SearchWith(new UdpBroadcast(), request);
                Assert.NotEmpty(replies);
                // Only the full reply gets through, however many times it arrives.
                Assert.All(replies, reply => Assert.Equal(Reply, reply));
            }
        }

        /// <summary>
        /// The acknowledgment comes either whole or split over two datagrams, and both must count.
        /// </summary>
        [Theory]
        [InlineData("{\"r\":\"ack\"}")]
        [InlineData("{\"r\":", "\"ack\"}")]
        public async Task SendSetup_IsTrueWhenTheBaseAcknowledges(params string[] ack)
        {
            string setup = "{\"c\":\"setup\",\"target\":\"targetmachine\"}";
            using (TestBase testBase = new TestBase(r => r == Search ? new[] { Reply } : ack))
            {
                UdpBroadcast udp = new UdpBroadcast();
                await SearchWith(udp, Search);
                Assert.True(await udp.SendSetup(Encoding.ASCII.GetBytes(setup)));
                Assert.Contains(setup, testBase.Received);
            }
        }

        [Fact]
        public async Task SendSetup_IsFalseWithoutAnAckWithinThreeSeconds()
        {
            using (new TestBase(r => r == Search ? new[] { Reply } : new string[0]))
            {
                UdpBroadcast udp = new UdpBroadcast();
                await SearchWith(udp, Search);
                DateTime start = DateTime.Now;
                Assert.False(await udp.SendSetup(Encoding.ASCII.GetBytes("{\"c\":\"setup\"}")));
                // False comes only after waiting at least three seconds for an acknowledgment that
                // never arrives.
                Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(3));
            }
        }

        [Fact]
        public async Task ArgumentsAreChecked()
        {
            UdpBroadcast udp = new UdpBroadcast();
            Action<byte[]> ignore = reply => { };
            await Assert.ThrowsAsync<ArgumentNullException>(() => udp.SendBroadcastAcrossNetworkInterfaces((string[])null, NotionProBaseUtil.SearchPort, ignore));
            await Assert.ThrowsAsync<ArgumentNullException>(() => udp.SendBroadcastAcrossNetworkInterfaces(new[] { Search }, NotionProBaseUtil.SearchPort, null));
            // Ports 0 and 65536 lie just outside the UDP port range and are rejected.
            await Assert.ThrowsAsync<ArgumentException>(() => udp.SendBroadcastAcrossNetworkInterfaces(new[] { Search }, 0, ignore));
            await Assert.ThrowsAsync<ArgumentException>(() => udp.SendBroadcastAcrossNetworkInterfaces(new[] { Search }, 65536, ignore));
            // An empty request list is rejected too.
            await Assert.ThrowsAsync<ArgumentException>(() => udp.SendBroadcastAcrossNetworkInterfaces(new string[0], NotionProBaseUtil.SearchPort, ignore));

            // SendSetup's checks are tested after a search, as in normal use.
            await SearchWith(udp, Search);
            await Assert.ThrowsAsync<ArgumentNullException>(() => udp.SendSetup(null));
            await Assert.ThrowsAsync<ArgumentException>(() => udp.SendSetup(new byte[0]));
        }
    }
}
