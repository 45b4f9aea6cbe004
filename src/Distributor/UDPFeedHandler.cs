using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RENBEMEX.Common;
using RENBEMEX.ODIN.MISServer.Left.Storage;

namespace RENBEMEX.MIS.DeliveryAgent
{
	/// <summary>
	/// Broadcasts frames to one UDP profile. Frames wait until MinClientPacketWaitCount of them
	/// or MinClientQueueWaitSize bytes are there, or MinClientTimeWaitInterval ms have passed,
	/// and go out together; at most ClientQueueSize wait, later ones are dropped. The
	/// thresholds are read and written under lock (this).
	/// </summary>
	public class UDPDeliveryClient
	{
		/// <summary>
		/// Kept under the 65,507-byte limit on a UDP payload over IPv4.
		/// </summary>
		const int MaxDatagramSize = 65000;

		public int ClientQueueSize;
		public int MinClientPacketWaitCount;
		public int MinClientQueueWaitSize;
		public int MinClientTimeWaitInterval;

		readonly UDPConnectionProfile m_Profile;
		readonly UDPDeliveryServer m_Server;
		readonly UdpClient m_Socket;
		readonly IPEndPoint m_Target;
		readonly List<byte[]> m_Waiting = new List<byte[]>();
		readonly Stopwatch m_SinceSend = Stopwatch.StartNew();
		int m_WaitingSize;

		public UDPDeliveryClient(UDPConnectionProfile profile, DistributionConfiguration config, UDPDeliveryServer server)
		{
			m_Profile = profile;
			m_Server = server;
			ClientQueueSize = config.UDPClientQueueSize;
			MinClientPacketWaitCount = config.UDPMinClientPacketWaitCount;
			MinClientQueueWaitSize = config.UDPMinClientQueueWaitSize;
			MinClientTimeWaitInterval = config.UDPMinClientTimeWaitInterval;
			// With no local address the socket binds to every interface; port 0 takes any free
			// port.
			string local = Methods.IsStringEmpty(profile.LocalAddress) ? "0.0.0.0" : profile.LocalAddress;
			m_Socket = new UdpClient(new IPEndPoint(IPAddress.Parse(local), 0));
			// A multicast group, when set, replaces the remote address. RemotePort is used either
			// way.
			string remote = Methods.IsStringEmpty(profile.MulticastGroup) ? profile.RemoteAddress : profile.MulticastGroup;
			m_Target = new IPEndPoint(IPAddress.Parse(remote), profile.RemotePort);
		}

		public bool TakesSegment(int marketSegmentId)
		{
			return m_Profile.SegmentId.Count == 0 || m_Profile.SegmentId.Contains(marketSegmentId);
		}

		public void Enqueue(byte[] frame)
		{
			lock (this)
			{
				// When full, the new frame is dropped, not the oldest. With ClientQueueSize 3 and
				// a count threshold of 10, tokens 3, 4 and 5 wait and 6 is lost.
				if (m_Waiting.Count >= ClientQueueSize)
				{
					return;
				}
				m_Waiting.Add(frame);
				m_WaitingSize += frame.Length;
				// Either threshold sends. With the default count of 1, every frame goes out at
				// once.
				if (m_Waiting.Count >= MinClientPacketWaitCount || m_WaitingSize >= MinClientQueueWaitSize)
				{
					Flush();
				}
			}
		}

		/// <summary>
		/// Sends what waits once MinClientTimeWaitInterval has passed since the last send.
		/// </summary>
		public void OnTimer()
		{
			lock (this)
			{
				// The server's timer calls this every 10 ms, so the interval is kept only to about
				// that step.
				if (m_Waiting.Count > 0 && m_SinceSend.ElapsedMilliseconds >= MinClientTimeWaitInterval)
				{
					Flush();
				}
			}
		}

		void Flush()
		{
			int index = 0;
			while (index < m_Waiting.Count)
			{
				int size = 0, count = 0;
				// The count == 0 case lets one frame over MaxDatagramSize go out alone instead of
				// looping forever. Frames of 40000, 30000 and 20000 bytes make two datagrams:
				// 40000, then 50000.
				while (index + count < m_Waiting.Count && (count == 0 || size + m_Waiting[index + count].Length <= MaxDatagramSize))
				{
					size += m_Waiting[index + count].Length;
					count++;
				}
				byte[] datagram = new byte[size];
				int offset = 0;
				for (int i = index; i < index + count; i++)
				{
					Buffer.BlockCopy(m_Waiting[i], 0, datagram, offset, m_Waiting[i].Length);
					offset += m_Waiting[i].Length;
				}
				try
				{
					m_Socket.Send(datagram, datagram.Length, m_Target);
					// Counts frames, not datagrams, and only those sent. Frames of a failed
					// datagram are still cleared below.
					m_Server.AddSent(count);
				}
				catch (Exception ex)
				{
					ExceptionMgr.Publish(ex);
				}
				index += count;
			}
			m_Waiting.Clear();
			m_WaitingSize = 0;
			// The wait interval restarts even when a send failed.
			m_SinceSend.Restart();
		}

		public void Close()
		{
			m_Socket.Close();
		}
	}

	/// <summary>
	/// One UDPDeliveryClient per connection profile, keyed by ProfileID.
	/// </summary>
	public class UDPDeliveryServer
	{
		public readonly Hashtable UDPClientList = new Hashtable();
		long m_PacketSendCount;
		Timer m_Timer;

		public UDPDeliveryServer(DistributionConfiguration config)
		{
			foreach (UDPConnectionProfile profile in config.UDPConnectionProfileList)
			{
				// A repeated ProfileID replaces the earlier client in the table.
				UDPClientList[profile.ProfileID] = new UDPDeliveryClient(profile, config, this);
			}
		}

		/// <summary>
		/// Frames sent.
		/// </summary>
		public long PacketSendCount
		{
			get { return Interlocked.Read(ref m_PacketSendCount); }
		}

		internal void AddSent(int count)
		{
			Interlocked.Add(ref m_PacketSendCount, count);
		}

		public void Start()
		{
			// Every 10 ms, starting 10 ms from now, each client may flush by time.
			m_Timer = new Timer(delegate { foreach (UDPDeliveryClient client in Clients()) client.OnTimer(); }, null, 10, 10);
		}

		public void Stop()
		{
			// Allows Stop to be called before Start.
			if (m_Timer != null)
			{
				m_Timer.Dispose();
			}
			foreach (UDPDeliveryClient client in Clients())
			{
				client.Close();
			}
		}

		public void Send(MarketPacket packet)
		{
			foreach (UDPDeliveryClient client in Clients())
			{
				if (client.TakesSegment(packet.MarketSegmentId))
				{
					client.Enqueue(packet.Data);
				}
			}
		}

		UDPDeliveryClient[] Clients()
		{
			// Send, Stop and the timer iterate over a copy taken under SyncRoot, not the table
			// itself. The order of clients is unspecified.
			lock (UDPClientList.SyncRoot)
			{
				UDPDeliveryClient[] clients = new UDPDeliveryClient[UDPClientList.Count];
				UDPClientList.Values.CopyTo(clients, 0);
				return clients;
			}
		}
	}
}

namespace RENBEMEX.MIS.Distributor.FeedHandler
{
	using RENBEMEX.MIS.DeliveryAgent;

	public class UDPFeedHandler
	{
		public readonly UDPDeliveryServer DeliveryServer;

		public UDPFeedHandler(DistributionConfiguration config)
		{
			DeliveryServer = new UDPDeliveryServer(config);
		}

		public void Start()
		{
			DeliveryServer.Start();
		}

		public void Stop()
		{
			DeliveryServer.Stop();
		}

		public void Distribute(MarketPacket packet)
		{
			DeliveryServer.Send(packet);
		}
	}
}
