using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using RENBEMEX.Common;
using RENBEMEX.ODIN.MISServer.Left.Storage;

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// The upstream side of the receiver: listens where the receiver connects and sends frames.
	/// </summary>
	sealed class FakeUpstream : IDisposable
	{
		readonly TcpListener m_Listener;
		readonly System.Threading.Tasks.Task<TcpClient> m_Accept;
		TcpClient m_Client;

		public FakeUpstream(int port)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Listener.Start();
			m_Accept = m_Listener.AcceptTcpClientAsync();
		}

		public void Send(short segment, short code, int token, string payload = "data", int timeStamp = 1)
		{
			if (m_Client == null)
			{
				// Messages are pumped meanwhile: the program's log window takes notes on this
				// thread while its receiver connects.
				TestSupport.Pump(() => m_Accept.IsCompleted, 10000);
				m_Client = m_Accept.Result;
			}
			byte[] frame = MarketPacket.Build(segment, code, token, timeStamp, Encoding.UTF8.GetBytes(payload));
			m_Client.GetStream().Write(frame, 0, frame.Length);
		}

		public void Dispose()
		{
			if (m_Client != null)
			{
				m_Client.Close();
			}
			m_Listener.Stop();
		}
	}

	/// <summary>
	/// A subscriber's side of the delivery server.
	/// </summary>
	sealed class TestSubscriber : IDisposable
	{
		readonly TcpClient m_Client;
		readonly Stream m_Stream;
		static readonly LargeMemoryPool s_Pool = new LargeMemoryPool(1024, 1);

		public TestSubscriber(int port, string login, bool ssl = false)
		{
			m_Client = new TcpClient("127.0.0.1", port);
			m_Client.ReceiveTimeout = 3000;
			m_Stream = m_Client.GetStream();
			if (ssl)
			{
				SslStream stream = new SslStream(m_Stream, false, (s, c, ch, e) => true);
				stream.AuthenticateAsClient("localhost");
				m_Stream = stream;
			}
			Send(0, MarketPacket.Login, 0, login);
		}

		public void Send(short segment, short code, int token, string payload = "")
		{
			byte[] frame = MarketPacket.Build(segment, code, token, 0, Encoding.UTF8.GetBytes(payload));
			m_Stream.Write(frame, 0, frame.Length);
			m_Stream.Flush();
		}

		public void Subscribe(short segment, int token)
		{
			Send(segment, MarketPacket.Subscribe, token);
		}

		/// <summary>
		/// The next frame, or null when the server closed the connection or none came in time.
		/// </summary>
		public MarketPacket Read(int milliseconds = 3000)
		{
			m_Client.ReceiveTimeout = milliseconds;
			try
			{
				return MarketPacket.Read(m_Stream, s_Pool);
			}
			catch (IOException)
			{
				return null;
			}
		}

		public void Dispose()
		{
			m_Client.Close();
		}
	}
}
