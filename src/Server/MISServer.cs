using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using RENBEMEX.Common;
using RENBEMEX.MIS.Distributor;
using RENBEMEX.ODIN.MISServer.Left.Storage;

namespace RENBEMEX.ODIN.MISServer.Left
{
	/// <summary>
	/// The server: a receiver that fills the store, and a distributor that hands frames on to
	/// subscribers.
	/// </summary>
	public class MISServer
	{
		public readonly AppConfig Config;
		public readonly InternalStore Store;
		public readonly InfoDistributor InfoDistributor;
		readonly MISReceiver m_Receiver;

		public MISServer(AppConfig config)
		{
			Config = config;
			Store = new InternalStore();
			InfoDistributor = new InfoDistributor(config.DistributionConfig, Store);
			m_Receiver = new MISReceiver(config.ReceiverConfig.TCPConfiguration, Store, InfoDistributor);
		}

		public void Start()
		{
			InfoDistributor.Start();
			m_Receiver.Start();
		}

		public void Stop()
		{
			m_Receiver.Stop();
			InfoDistributor.Stop();
		}
	}

	/// <summary>
	/// Connects over TCP to the upstream (the MIS/SBS address of the receiver's
	/// TCPConfiguration), reads its frames into the store and hands market data to the
	/// distributor. It connects again whenever the upstream is missing or goes away, until Stop.
	/// </summary>
	public class MISReceiver
	{
		const int RetryInterval = 1000;

		readonly EndPointConfiguration m_Upstream;
		readonly InternalStore m_Store;
		readonly InfoDistributor m_Distributor;
		volatile bool m_Running;
		TcpClient m_Client;

		public MISReceiver(EndPointConfiguration upstream, InternalStore store, InfoDistributor distributor)
		{
			m_Upstream = upstream;
			m_Store = store;
			m_Distributor = distributor;
		}

		public void Start()
		{
			m_Running = true;
			Thread thread = new Thread(Run);
			thread.Name = "MISReceiver";
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			m_Running = false;
			TcpClient client = m_Client;
			if (client != null)
			{
				client.Close();
			}
		}

		void Run()
		{
			bool reported = false;
			while (m_Running)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						client.Connect(m_Upstream.IPAddress, m_Upstream.Port);
						m_Client = client;
						reported = false;
						Notifier.Notify("Connected to MIS/SBS " + m_Upstream.IPAddress + ":" + m_Upstream.Port);
						NetworkStream stream = client.GetStream();
						MarketPacket packet;
						while (m_Running && (packet = MarketPacket.Read(stream, LargeMemoryPool.Instance)) != null)
						{
							if (m_Store.Receive(packet))
							{
								m_Distributor.Distribute(packet);
							}
						}
					}
					if (m_Running)
					{
						Notifier.Notify("MIS/SBS " + m_Upstream.IPAddress + ":" + m_Upstream.Port + " closed the connection");
					}
				}
				catch (Exception ex)
				{
					if (m_Running && !reported)
					{
						Notifier.Notify("MIS/SBS " + m_Upstream.IPAddress + ":" + m_Upstream.Port + " not reachable, retrying : " + ex.Message);
						reported = true;
					}
				}
				m_Client = null;
				if (m_Running)
				{
					Thread.Sleep(RetryInterval);
				}
			}
		}
	}
}
