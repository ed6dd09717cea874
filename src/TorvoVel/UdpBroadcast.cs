using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoVel
{
    public class UdpBroadcast
    {
		private List<IPEndPoint> localAdapterIPs;

		/// <summary>
		/// Creates a discovery broadcast that listens to all responses in a 3 second timeframe.
		/// </summary>
		/// <param name="requestStrings">The request strings.</param>
		/// <param name="localAdapterIP">The local adapter ip.</param>
		/// <param name="searchPort">The search port.</param>
		/// <param name="callbackAction">The callback action.</param>
		/// <returns></returns>
		private async Task<bool> SendDiscoveryBroadcast(byte[][] requestStrings, IPEndPoint localAdapterIP, int searchPort, Action<byte[]> callbackAction)
		{
			try
			{
				// Binds to the adapter address on the search port itself, so replies to that port
				// arrive on this socket; another socket already holding the port makes this throw.
				using (UdpClient udp = new UdpClient(localAdapterIP))
				{
					//Send request
					foreach (byte[] request in requestStrings)
					{
						// Every request goes out before listening starts, so a reply arriving
						// between sends still waits in the socket buffer.
						await udp.SendAsync(request, request.Length, new IPEndPoint(IPAddress.Broadcast, searchPort));
					}

					//Process response
					while (true)
					{
						// Wait for three seconds for response
						Task<UdpReceiveResult> readTask = udp.ReceiveAsync();
						// The 3 s window restarts after each datagram, so steady traffic keeps the
						// loop running past 3 s.
						await Task.WhenAny(readTask, Task.Delay(3000));	//Timeout, meaning we have discovered everyone we can discover

						// See if the task return in time
						if (!readTask.IsCompleted)
							break;

						// Packets shorter than 35 bytes are skipped as not being device replies.
						if (readTask.Result.Buffer.Length < 35)
							continue;

						// Our own broadcast is received back on the same port; a packet equal to
						// any request is dropped so it is not reported as a device.
						if (requestStrings.Any(req => req.SequenceEqual(readTask.Result.Buffer)))
							continue;

						// Runs on a thread-pool thread, possibly concurrently for several
						// adapters, so the callback must tolerate parallel calls.
						callbackAction?.Invoke(readTask.Result.Buffer);
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}		
			
		}

		/// <summary>
		/// Send broadcast on all network adapters in state Up or Unknown (Windows does in many cases not give correct answer), except virtual network vmware drivers
		/// </summary>
		/// <param name="requestStrings">The ascii request strings sent on all adapters</param>
		/// <param name="searchPort">The port number</param>
		/// <param name="callbackAction">The action to do when responses arrives</param>
		public async Task<bool> SendBroadcastAcrossNetworkInterfaces(string[] requestStrings, int searchPort, Action<byte[]> callbackAction)
		{
			if (requestStrings == null)
				throw new ArgumentNullException();

			// Each string is encoded as ASCII; characters outside ASCII become '?'.
			return await SendBroadcastAcrossNetworkInterfaces(requestStrings.Select(str => Encoding.ASCII.GetBytes(str)).ToArray(), searchPort, callbackAction);
		}

		/// <summary>
		/// Send broadcast on all network adapters in state Up or Unknown (Windows does in many cases not give correct answer), except virtual network vmware drivers
		/// </summary>
		/// <param name="requestStrings">The requests sent on all adapters</param>
		/// <param name="searchPort">The port number</param>
		/// <param name="callbackAction">The action to do when responses arrives</param>
		public async Task<bool> SendBroadcastAcrossNetworkInterfaces(byte[][] requestStrings, int searchPort, Action<byte[]> callbackAction)
		{
			if (callbackAction == null || requestStrings == null)
				throw new ArgumentNullException();

			if (searchPort < 1 || searchPort > 65535)
				throw new ArgumentException("Parameter: 'searchport' contains an invalid value");

			if (requestStrings.Length == 0)
				throw new ArgumentException("Parameter: 'requestStrings' does not contain any value");

			List<Task<bool>> tasks = new List<Task<bool>>();
			// Replaced on each search; SendSetup later uses the adapters found by the most recent
			// search and fails with a null list before any search.
			localAdapterIPs = new List<IPEndPoint>();

			foreach (NetworkInterface networkAdapter in NetworkInterface.GetAllNetworkInterfaces())
			{
				//Is state up AND not a vmware or virtual driver
				if (CannotTransmit(networkAdapter) || networkAdapter.Description.ToUpperInvariant().Contains("VMWARE") || networkAdapter.Description.ToUpperInvariant().Contains("VIRTUAL"))
					continue;

				foreach (UnicastIPAddressInformation ip in networkAdapter.GetIPProperties().UnicastAddresses)
				{
					// Only IPv4 is used, since IPAddress.Broadcast is an IPv4 address.
					if (ip.Address.AddressFamily != AddressFamily.InterNetwork)
						continue;

					IPEndPoint localAdapterIP = new IPEndPoint(ip.Address, searchPort);
					localAdapterIPs.Add(localAdapterIP);
					// The loop variable is declared per iteration, so each task captures its own
					// endpoint.
					tasks.Add(Task.Run(() => SendDiscoveryBroadcast(requestStrings, localAdapterIP, searchPort, callbackAction)));
				}
			}

			// With no usable adapter the task list is empty and the result is true.
			return !(await Task.WhenAll(tasks)).Contains(false);
		}

		/// <summary>
		/// Ignore network adapters that we cannot transmit on, or transmit on but will not reach any network due to status of the adapter.
		/// </summary>
		/// <param name="adaptor"></param>
		/// <returns></returns>
		private bool CannotTransmit(NetworkInterface adaptor)
		{
			OperationalStatus status = adaptor.OperationalStatus;
			// Unknown is treated as usable so adapters with an unreported state are still tried.
			if (status == OperationalStatus.Up || status == OperationalStatus.Unknown)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Sends the setup.
		/// </summary>
		/// <param name="setupData">The setup data.</param>
		/// <param name="localAdapterIP">The local adapter ip.</param>
		/// <returns></returns>
		private async Task<bool> SendSetup(byte[] setupData, IPEndPoint localAdapterIP)
		{
			bool completed = false;
			if (setupData == null || localAdapterIP == null)
				throw new ArgumentNullException();

			if (setupData.Length == 0)
				throw new ArgumentException("Parameter: 'setupData' does not contain any value");

			try
			{
				using (UdpClient udp = new UdpClient(localAdapterIP))
				{
					//Prepare to process answers
					string responseString = "";

					// Send request
					await udp.SendAsync(setupData, setupData.Length, new IPEndPoint(IPAddress.Broadcast, localAdapterIP.Port));

					//Wait for max 3000ms
					while (true)
					{
						// Wait for three seconds for response
						Task<UdpReceiveResult> readTask = udp.ReceiveAsync();
						// A timeout with no ack returns false; any datagram restarts the 3 s
						// window.
						await Task.WhenAny(readTask, Task.Delay(3000));	//Timeout, meaning no acknowledge arrived

						// See if the task return in time
						if (!readTask.IsCompleted)
							return completed;

						if (readTask.Result.Buffer.Length >= 3)
						{
							// Data is accumulated across datagrams so an ack split over packets is
							// still found.
							responseString += Encoding.ASCII.GetString(readTask.Result.Buffer, 0, readTask.Result.Buffer.Length);

							if (responseString.Contains("{\"r\":\"ack\"}"))
							{
								break;
							}
						}
					}

					completed = true;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
					

			return completed;
		}	

		/// <summary>
		/// Setup at answering device for continuous communication with device.
		/// </summary>
		/// <param name="setupData">The setup data.</param>
		/// <returns></returns>
		internal async Task<bool> SendSetup(byte[] setupData)
		{
			List<Task<bool>> tasks = new List<Task<bool>>();

			foreach (IPEndPoint localAdapterIP in localAdapterIPs)
			{
				tasks.Add(Task.Run(() => SendSetup(setupData, localAdapterIP)));					
			}

			//Send setup on all adapters and wait to get at least one response
			return (await Task.WhenAll(tasks)).Contains(true);
		}
	}
}
