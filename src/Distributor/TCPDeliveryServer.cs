using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using RENBEMEX.Common;

namespace RENBEMEX.MIS.DeliveryAgent
{
	/// <summary>
	/// Accepts subscriber connections on the TCP port, and with SSL on the SSL port through an
	/// SslStream, and runs the handler for each on its own thread until it disconnects.
	/// Connections past the allowed number are closed at once.
	/// </summary>
	public class TCPDeliveryServer
	{
		/// <summary>
		/// Set once the server listens; the helper programs wait for it.
		/// </summary>
		public static readonly ManualResetEvent startMarketToday = new ManualResetEvent(false);

		public readonly LargeMemoryPool m_ReceivePool = new LargeMemoryPool(64 * 1024, 4);
		public readonly LargeMemoryPool m_SendPool = new LargeMemoryPool(64 * 1024, 8);

		public int CurrentConnections;
		/// <summary>
		/// SSL subscribers that logged in.
		/// </summary>
		public int SSLConnection;
		/// <summary>
		/// SSL connections not logged in yet.
		/// </summary>
		public int SSLTelnetConnections;

		readonly string m_LocalIp;
		readonly int m_LocalPort;
		readonly int m_MaxSubscribers;
		readonly Action<DeliveryClient> m_Handler;
		readonly List<TcpListener> m_Listeners = new List<TcpListener>();
		readonly List<DeliveryClient> m_Clients = new List<DeliveryClient>();
		X509Certificate2 m_Certificate;
		volatile bool m_Running;

		public TCPDeliveryServer(string localIp, int localPort, int maxSubscribers, Action<DeliveryClient> handler)
		{
			m_LocalIp = localIp;
			m_LocalPort = localPort;
			m_MaxSubscribers = maxSubscribers;
			m_Handler = handler;
		}

		/// <summary>
		/// Listens on the TCP port, and on sslPort when it is above 0 with the certificate file
		/// (a PKCS#12 file with an empty password). Without a usable certificate the SSL port
		/// stays closed and the log says why.
		/// </summary>
		public void Start(int sslPort, string certificateFile)
		{
			m_Running = true;
			Listen(m_LocalPort, false);
			if (sslPort > 0)
			{
				try
				{
					m_Certificate = new X509Certificate2(certificateFile, "");
					Listen(sslPort, true);
				}
				catch (Exception ex)
				{
					Notifier.Notify("SSL subscribers not served : " + ex.Message);
				}
			}
			startMarketToday.Set();
		}

		public void Stop()
		{
			m_Running = false;
			foreach (TcpListener listener in m_Listeners)
			{
				listener.Stop();
			}
			lock (m_Clients)
			{
				foreach (DeliveryClient client in m_Clients.ToArray())
				{
					client.Close();
				}
			}
		}

		void Listen(int port, bool secure)
		{
			TcpListener listener = new TcpListener(IPAddress.Parse(m_LocalIp), port);
			listener.Start();
			m_Listeners.Add(listener);
			Notifier.Notify("Listening for " + (secure ? "SSL " : "") + "subscribers on " + m_LocalIp + ":" + port);
			Thread thread = new Thread(() => Accept(listener, secure));
			thread.Name = "TCPDeliveryServer " + port;
			thread.IsBackground = true;
			thread.Start();
		}

		void Accept(TcpListener listener, bool secure)
		{
			while (m_Running)
			{
				Socket socket;
				try
				{
					socket = listener.AcceptSocket();
				}
				catch (Exception)
				{
					return;
				}
				if (CurrentConnections >= m_MaxSubscribers)
				{
					Notifier.Notify("Connection from " + socket.RemoteEndPoint + " refused : " + m_MaxSubscribers + " subscribers allowed");
					socket.Close();
					continue;
				}
				Interlocked.Increment(ref CurrentConnections);
				Thread thread = new Thread(() => Serve(socket, secure));
				thread.Name = "Subscriber " + socket.RemoteEndPoint;
				thread.IsBackground = true;
				thread.Start();
			}
		}

		void Serve(Socket socket, bool secure)
		{
			DeliveryClient client = null;
			if (secure)
			{
				Interlocked.Increment(ref SSLTelnetConnections);
			}
			try
			{
				Stream stream = new NetworkStream(socket, true);
				if (secure)
				{
					SslStream ssl = new SslStream(stream, false);
					ssl.AuthenticateAsServer(m_Certificate, false, System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls, false);
					stream = ssl;
				}
				client = new DeliveryClient(socket, stream, secure, m_SendPool, m_ReceivePool);
				lock (m_Clients) m_Clients.Add(client);
				m_Handler(client);
			}
			catch (Exception ex)
			{
				if (m_Running)
				{
					Notifier.Notify("Subscriber connection ended : " + ex.Message);
				}
			}
			finally
			{
				if (client != null)
				{
					lock (m_Clients) m_Clients.Remove(client);
					client.Close();
					if (secure && client.LoggedIn)
					{
						Interlocked.Decrement(ref SSLConnection);
					}
				}
				else
				{
					socket.Close();
				}
				if (secure && (client == null || !client.LoggedIn))
				{
					Interlocked.Decrement(ref SSLTelnetConnections);
				}
				Interlocked.Decrement(ref CurrentConnections);
			}
		}

		/// <summary>
		/// Moves a secure connection from pending to logged in.
		/// </summary>
		public void LoggedIn(DeliveryClient client)
		{
			client.LoggedIn = true;
			if (client.IsSecure)
			{
				Interlocked.Decrement(ref SSLTelnetConnections);
				Interlocked.Increment(ref SSLConnection);
			}
		}
	}
}
