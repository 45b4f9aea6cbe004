/*
 * Tests MISServer's distribution side from end to end. Each test builds a ServerUnderTest: a
 * server started from the test config, a FakeUpstream on the receiver's port, and a UDP socket
 * bound to the first profile's remote port. Frames pushed through the fake upstream land in the
 * store and go out to TestSubscriber TCP connections and to UDP datagrams, which ReadDatagram
 * splits back into MarketPacket frames. Some tests also drive the connections, step broadcast and
 * round robin windows by calling their private handlers through TestSupport. Settings live in the
 * static Constants.ConstantsObj, so the constructor resets them before every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using RENBEMEX.Common;
using RENBEMEX.MIS.DeliveryAgent;
using RENBEMEX.MIS.Distributor;
using RENBEMEX.MIS.Distributor.FeedHandler;
using RENBEMEX.MIS.UI;
using RENBEMEX.ODIN.MISServer.Left;
using RENBEMEX.ODIN.MISServer.Left.Storage;
using Xunit;

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// MISServer started as FormMISUI starts it, fed by a FakeUpstream, with a UDP socket on the
	/// first profile's port.
	/// </summary>
	sealed class ServerUnderTest : IDisposable
	{
		public readonly AppConfig Config;
		public readonly FakeUpstream Upstream;
		public readonly MISServer Server;
		/// <summary>
		/// Bound before the server starts, so datagrams the UDP delivery server sends from its
		/// first moment have a listener; ReadDatagram changes the timeout on each call.
		/// </summary>
		public readonly UdpClient Udp;

		/// <summary>
		/// change runs after the step settings are cleared and before anything binds or the server
		/// is built from Config, so it can set thresholds, profiles, step counts or limits.
		/// </summary>
		public ServerUnderTest(Action<AppConfig> change = null)
		{
			Config = TestSupport.Config(StartUpMode.SBS);
			// Cleared so UDP output carries every packet unless change adds a setting, as the step
			// count test does.
			Config.DistributionConfig.StepBroadcastSettings.Clear();
			if (change != null)
			{
				change(Config);
			}
			Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Profile.RemotePort));
			Udp.Client.ReceiveTimeout = 3000;
			// Created before Server.Start so it is already listening on the receiver's port when
			// the receiver connects out to it.
			Upstream = new FakeUpstream(Config.ReceiverConfig.TCPConfiguration.Port);
			Server = new MISServer(Config);
			Server.Start();
		}

		/// <summary>
		/// The first UDP profile, whose RemotePort the Udp socket is bound to.
		/// </summary>
		public UDPConnectionProfile Profile { get { return (UDPConnectionProfile)Config.DistributionConfig.UDPConnectionProfileList[0]; } }
		public TCPFeedHandler Tcp { get { return Server.InfoDistributor.InteractiveFeedHandler; } }
		public UDPDeliveryServer UdpServer { get { return Server.InfoDistributor.BroadcastFeedHandler.DeliveryServer; } }

		public TestSubscriber Connect(string login, int port = 0, bool ssl = false)
		{
			// Port 0 means the plain TCP delivery port from the config; the SSL test passes its
			// own port. The login string goes out as the first frame from TestSubscriber's
			// constructor.
			return new TestSubscriber(port == 0 ? Config.DistributionConfig.TCPLocalPort : port, login, ssl);
		}

		public SubscriberQueue WaitFor(string dealerId, Func<SubscriberQueue, bool> condition = null)
		{
			SubscriberQueue found = null;
			// Pumps messages until a subscriber with this dealer id, and meeting condition when
			// one is given, appears in the TCP handler's list. If Pump gives up, the last lookup
			// left found null, and null is returned.
			TestSupport.Pump(() => (found = Tcp.GetSubscriberList().FirstOrDefault(s => s.DealerId == dealerId && (condition == null || condition(s)))) != null);
			return found;
		}

		/// <summary>
		/// Frames of the next datagram, or null when none came in time.
		/// </summary>
		public List<MarketPacket> ReadDatagram(int milliseconds = 3000)
		{
			// Set on every call, because a test may shorten it (ReadDatagram(300) expects silence)
			// and the next call returns to 3000.
			Udp.Client.ReceiveTimeout = milliseconds;
			IPEndPoint from = null;
			byte[] datagram;
			try
			{
				// A receive timeout surfaces as SocketException, which the catch below turns into
				// null.
				datagram = Udp.Receive(ref from);
			}
			catch (SocketException)
			{
				return null;
			}
			List<MarketPacket> frames = new List<MarketPacket>();
			MemoryStream stream = new MemoryStream(datagram);
			MarketPacket packet;
			// One datagram can carry several frames back to back; the loop stops when
			// MarketPacket.Read returns null.
			while ((packet = MarketPacket.Read(stream, LargeMemoryPool.Instance)) != null)
			{
				frames.Add(packet);
			}
			return frames;
		}

		public void Dispose()
		{
			// The server is stopped first, then messages are pumped until its subscriber list is
			// empty, and only after that are the upstream connection and the UDP socket closed.
			Server.Stop();
			TestSupport.Pump(() => Tcp.GetSubscriberList().Length == 0);
			Upstream.Dispose();
			Udp.Close();
		}
	}

	public class DistributionTests
	{
		public DistributionTests()
		{
			// xUnit builds a new instance for each test, so every test starts with the defaults
			// even after earlier tests set SEND_RESPONSE_DATA_TCP, Enable_SSL or password
			// protection.
			TestSupport.ResetConstants();
		}

		/// <summary>
		/// Two packets are stored, then three subscribers each connect under a different
		/// SEND_RESPONSE_DATA_TCP. With 1 a subscription is answered with the stored MBOMBP packet,
		/// with 2 by a Touchline packet carrying the first 16 payload bytes ("0123456789abcdefXYZ"
		/// becomes "0123456789abcdef"), and with 3 by nothing.
		/// </summary>
		[Fact]
		public void SubscribersGetTheirKeysAndTheAnswerResponseOnSubscriptionPicks()
		{
			using (ServerUnderTest test = new ServerUnderTest())
			{
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1001, "0123456789abcdefXYZ");
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1002, "stored");
				// Waits until both frames are in MBOMBPStore, so the subscriptions below have
				// stored packets to answer with.
				Assert.True(TestSupport.Pump(() => test.Server.Store.GetStore("MBOMBPStore").Count == 2));

				// Set before each subscriber connects and subscribes, so each of D1, D2 and D3
				// runs under its own value.
				Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 1;
				TestSubscriber mbombp = test.Connect("D1");
				mbombp.Subscribe(1, 1001);
				MarketPacket answer = mbombp.Read();
				Assert.Equal(MarketPacket.MBOMBP, answer.MessageCode);
				Assert.Equal("0123456789abcdefXYZ", answer.PayloadText);

				Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 2;
				TestSubscriber touchline = test.Connect("D2");
				touchline.Subscribe(1, 1001);
				answer = touchline.Read();
				Assert.Equal(MarketPacket.Touchline, answer.MessageCode);
				Assert.Equal(1001, answer.Token);
				Assert.Equal("0123456789abcdef", answer.PayloadText);

				Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 3;
				TestSubscriber none = test.Connect("D3");
				none.Subscribe(1, 1002);
				// Mode 3 sends back no answer, so the test waits for the subscription to register
				// instead of reading.
				test.WaitFor("D3", s => s.SubscriptionList.Count == 1);

				// Live packets reach every subscriber of their token, whatever its answer mode. D3
				// only asked for 1002, and the last 500 ms read shows D1 gets nothing beyond its
				// answer and the live 1001 packet.
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1001, "live 1001");
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1002, "live 1002");
				Assert.Equal("live 1001", mbombp.Read().PayloadText);
				Assert.Equal("live 1001", touchline.Read().PayloadText);
				Assert.Equal("live 1002", none.Read().PayloadText);
				Assert.Null(mbombp.Read(500));
			}
		}

		[Fact]
		public void ConnectionsReportListsFiltersAndOpensItsWindows()
		{
			using (ServerUnderTest test = new ServerUnderTest())
			{
				TestSubscriber tcp = test.Connect("D1");
				tcp.Subscribe(1, 5);
				tcp.Subscribe(1, 6);
				TestSubscriber udp = test.Connect("U2");
				udp.Subscribe(1, 5);
				// A UDPAlive frame with token 0 flags the subscriber; WaitFor polls until the flag
				// shows on its queue.
				udp.Send(0, MarketPacket.UDPAlive, 0);
				test.WaitFor("U2", s => s.UDPAlive);
				test.WaitFor("D1", s => s.SubscriptionList.Count == 2);

				test.Upstream.Send(1, MarketPacket.MBOMBP, 5, "to TCP only");
				// Token 5 has subscribers on both connections, but the live packet reaches only
				// D1; U2, flagged UDP alive, gets nothing on TCP within 500 ms.
				Assert.Equal("to TCP only", tcp.Read().PayloadText);
				Assert.Null(udp.Read(500));
				// One delivered frame makes D1's BlockCount 1; the F9 window below shows the same
				// value.
				Assert.True(TestSupport.Pump(() => test.WaitFor("D1").ClientStatistics.BlockCount == 1));

				FormConnections form = new FormConnections(test.Tcp, test.Server.InfoDistributor.BroadcastFeedHandler);
				form.Show();
				ListView list = TestSupport.Get<ListView>(form, "listViewSubscriber");
				// D1 is the TCP subscriber and U2 the UDP alive one, which gives the title counts
				// 2, 1 and 1.
				Assert.Equal("Connections [Subscribers : 2] [UDPAlive Subscriber : 1] [TCP Subscribers : 1]", form.Text);
				Assert.Equal(new[] { "D1", "U2" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).OrderBy(t => t));

				// btnGet keeps the rows whose dealer id matches the text, here U2 only; F6 brings
				// back both rows.
				TestSupport.Get<TextBox>(form, "txtDealerID").Text = "U";
				TestSupport.Call(form, "btnGet_Click", null, EventArgs.Empty);
				Assert.Equal("U2", list.Items.Cast<ListViewItem>().Single().SubItems[1].Text);
				TestSupport.Call(form, "FormConnections_KeyDown", form, new KeyEventArgs(Keys.F6));
				Assert.Equal(2, list.Items.Count);

				ListViewItem d1 = list.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "D1");
				d1.Selected = true;
				// Presses a key in the list's handler and takes the last open form as the window
				// that key opened.
				Func<Keys, Form> press = key =>
				{
					TestSupport.Call(form, "listViewSubscriber_KeyDown", list, new KeyEventArgs(key));
					return Application.OpenForms.Cast<Form>().Last();
				};
				// F7 on D1 lists its two subscribed tokens; the status line shows ScripStore's
				// total, not D1's count.
				Form subscription = press(Keys.F7);
				Assert.IsType<FormSubscription>(subscription);
				Assert.Equal(2, TestSupport.Get<ListView>(subscription, "listViewSubscription").Items.Count);
				Assert.Equal("No of Subscribed Tokens = " + ScripStore.GetSubscriptionCount(), TestSupport.Get<ToolStripStatusLabel>(subscription, "statusLableSubscription").Text);

				Form socketInfo = press(Keys.F9);
				Assert.IsType<FormSubscriberSocketInfo>(socketInfo);
				HashDataGrid grid = TestSupport.Get<HashDataGrid>(socketInfo, "hashDataGrid");
				// The grid rows are keyed by name, and column 1 holds the value as text.
				Assert.Equal("1", ((System.Data.DataRow)grid.m_HashTable["BlockCount"])[1]);
				Assert.Equal("1", ((System.Data.DataRow)grid.m_HashTable["LastCount"])[1]);
				Assert.Equal("True", ((System.Data.DataRow)grid.m_HashTable["Buffer AsyncStatusCompleted"])[1]);

				Form queueCount = press(Keys.F10);
				Assert.IsType<FormQueueCount>(queueCount);
				Assert.Equal("2", TestSupport.Get<Label>(queueCount, "lblTotalConnCnt").Text);
				Assert.Equal("0", TestSupport.Get<Label>(queueCount, "lblNonSSLPendingCnt").Text);

				foreach (Form opened in new[] { subscription, socketInfo, queueCount, form })
				{
					opened.Dispose();
				}

				// With null handlers, F10 and F8 must open no window; F5 is also run on a socket
				// info window built without a queue.
				using (FormConnections withoutHandlers = new FormConnections(null, null))
				using (FormSubscriberSocketInfo withoutQueue = new FormSubscriberSocketInfo(null))
				{
					int open = Application.OpenForms.Count;
					TestSupport.Call(withoutHandlers, "listViewSubscriber_KeyDown", null, new KeyEventArgs(Keys.F10));
					TestSupport.Call(withoutHandlers, "listViewSubscriber_KeyDown", null, new KeyEventArgs(Keys.F8));
					Assert.Equal(open, Application.OpenForms.Count);
					TestSupport.Call(withoutQueue, "FormSubscriberSocketInfo_KeyDown", null, new KeyEventArgs(Keys.F5));
				}
				// Neither subscriber is used after its last read, so both are kept alive until
				// here and their sockets stay open while the windows count them.
				GC.KeepAlive(tcp);
				GC.KeepAlive(udp);
			}
		}

		[Fact]
		public void LoginNeedsThePasswordWhileProtectionIsOn()
		{
			// Set before the server is built. The test class constructor resets both for later
			// tests.
			Constants.ConstantsObj.MIS_PASSWORD_PROTECTION = true;
			Constants.ConstantsObj.SetPassword("pw");
			using (ServerUnderTest test = new ServerUnderTest())
			{
				// A wrong password and a login with no password both get null from Read, and D1
				// never shows up in the subscriber list; D2 with the right password registers.
				Assert.Null(test.Connect("D1|wrong").Read());
				Assert.Null(test.Connect("D1").Read());
				using (TestSubscriber right = test.Connect("D2|pw"))
				{
					Assert.NotNull(test.WaitFor("D2"));
				}
				Assert.DoesNotContain(test.Tcp.GetSubscriberList(), s => s.DealerId == "D1");
			}
		}

		[Fact]
		public void ConnectionsPastTheAllowedNumberAreClosed()
		{
			// With TCPMaxAllowedSubscribers at 1, the second connection gets null from Read and
			// CurrentConnections stays at 1.
			using (ServerUnderTest test = new ServerUnderTest(c => c.DistributionConfig.TCPMaxAllowedSubscribers = 1))
			{
				using (TestSubscriber first = test.Connect("D1"))
				{
					test.WaitFor("D1");
					Assert.Null(test.Connect("D2").Read());
					Assert.Equal(1, test.Tcp.DeliveryServer.CurrentConnections);
				}
			}
		}

		[Fact]
		public void DisconnectDisposesTheSubscriberAndDropsItsSubscriptions()
		{
			Constants.ConstantsObj.EnableLogWFH = true;
			List<string> log = new List<string>();
			// Notes can arrive on server threads, so the list is locked both when a note is added
			// and when the notes are checked.
			NotificationEventHandler note = (s, e) => { lock (log) log.Add(e.Message); };
			Notifier.Notification += note;
			using (ServerUnderTest test = new ServerUnderTest())
			{
				// The test compares against the count taken before subscribing, because
				// ScripStore's count is reached through a static call and is not tied to this
				// server.
				int before = ScripStore.GetSubscriptionCount();
				TestSubscriber subscriber = test.Connect("D1");
				subscriber.Subscribe(1, 1);
				subscriber.Subscribe(1, 2);
				// A repeated subscribe to token 2 leaves two subscriptions on the queue and adds
				// only 2 to ScripStore, yet all three subscribe frames are logged, as the count of
				// 3 at the end shows.
				subscriber.Subscribe(1, 2);
				SubscriberQueue queue = test.WaitFor("D1", s => s.SubscriptionList.Count == 2);
				Assert.Equal(before + 2, ScripStore.GetSubscriptionCount());

				// Closing the client must make the server remove the queue, mark it disposed,
				// empty its subscriptions, bring ScripStore back to the earlier count and drop
				// CurrentConnections to 0.
				subscriber.Dispose();
				Assert.True(TestSupport.Pump(() => test.Tcp.GetSubscriberList().Length == 0));
				Assert.True(queue.isDisposed);
				Assert.Empty(queue.SubscriptionList);
				Assert.Equal(before, ScripStore.GetSubscriptionCount());
				Assert.True(TestSupport.Pump(() => test.Tcp.DeliveryServer.CurrentConnections == 0));
			}
			// Notifier.Notification is static, so the handler is removed before later tests raise
			// notes.
			Notifier.Notification -= note;
			lock (log)
			{
				Assert.Contains(log, l => l.Contains("[D1] logged in from 127.0.0.1"));
				Assert.Equal(3, log.Count(l => l.Contains("[D1] subscribed NSE_EQ : ")));
				Assert.Contains(log, l => l.Contains("[D1] disconnected"));
			}
		}

		/// <summary>
		/// Makes a self-signed localhost certificate with the openssl command line, packs it with
		/// an empty password into server.pfx, and points the server's SSL port at it. The client's
		/// validation callback accepts any certificate.
		/// </summary>
		[Fact]
		public void SSLSubscriberIsSecureAndCounted()
		{
			string folder = Path.Combine(TestSupport.Folder, "ssl");
			Directory.CreateDirectory(folder);
			Func<string, int> openssl = arguments =>
			{
				ProcessStartInfo info = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true };
				// Standard error is read to the end before WaitForExit, so openssl cannot block on
				// a full pipe.
				using (Process process = Process.Start(info)) { process.StandardError.ReadToEnd(); process.WaitForExit(); return process.ExitCode; }
			};
			Assert.Equal(0, openssl("req -x509 -newkey rsa:2048 -nodes -subj /CN=localhost -days 2 -keyout key.pem -out cert.pem"));
			Assert.Equal(0, openssl("pkcs12 -export -in cert.pem -inkey key.pem -out server.pfx -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1"));
			Constants.ConstantsObj.Enable_SSL = true;
			Constants.ConstantsObj.TCPSSLPort = TestSupport.NextPort();
			Constants.ConstantsObj.ServerCertFile = Path.Combine(folder, "server.pfx");

			using (ServerUnderTest test = new ServerUnderTest())
			{
				TestSubscriber secure = test.Connect("S1", Constants.ConstantsObj.TCPSSLPort, true);
				secure.Subscribe(1, 9);
				// The subscriber reached through the SSL port is secure, and it is counted as an
				// SSL connection, not as an SSL telnet one.
				Assert.True(test.WaitFor("S1", s => s.SubscriptionList.Count == 1).DeliveryClient.IsSecure);
				Assert.Equal(1, test.Tcp.DeliveryServer.SSLConnection);
				Assert.Equal(0, test.Tcp.DeliveryServer.SSLTelnetConnections);

				test.Upstream.Send(1, MarketPacket.MBOMBP, 9, "over SSL");
				Assert.Equal("over SSL", secure.Read().PayloadText);
			}
		}

		[Fact]
		public void UDPProfileTakesItsSegmentsInBatchesOfItsThresholds()
		{
			// Queue wait size 100000 and time interval 600000 ms keep those triggers out of reach,
			// so a packet count of 2 releases a datagram; the queue size of 3 caps how many
			// packets one datagram takes.
			using (ServerUnderTest test = new ServerUnderTest(c =>
			{
				c.DistributionConfig.UDPMinClientPacketWaitCount = 2;
				c.DistributionConfig.UDPMinClientQueueWaitSize = 100000;
				c.DistributionConfig.UDPMinClientTimeWaitInterval = 600000;
				c.DistributionConfig.UDPClientQueueSize = 3;
				((UDPConnectionProfile)c.DistributionConfig.UDPConnectionProfileList[0]).SegmentId.Add(1);
			}))
			{
				// The segment 2 frame, token 100, is sent first but is not in the datagram, which
				// carries only the segment 1 tokens 1 and 2.
				test.Upstream.Send(2, MarketPacket.MBOMBP, 100);
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1);
				test.Upstream.Send(1, MarketPacket.MBOMBP, 2);
				Assert.Equal(new[] { 1, 2 }, test.ReadDatagram().Select(p => p.Token));
				// PacketSendCount counts packets, so one datagram of two frames makes it 2.
				Assert.True(TestSupport.Pump(() => test.UdpServer.PacketSendCount == 2));

				UDPDeliveryClient client = (UDPDeliveryClient)test.UdpServer.UDPClientList[test.Profile.ProfileID];
				// Changed under the client's lock. With a threshold of 10, tokens 3 to 6 stay
				// held: 7 frames arrive in all (3 earlier plus these 4), yet nothing comes within
				// 300 ms.
				lock (client) client.MinClientPacketWaitCount = 10;
				for (int token = 3; token <= 6; token++)
				{
					test.Upstream.Send(1, MarketPacket.MBOMBP, token);
				}
				Assert.True(TestSupport.Pump(() => test.Server.Store.PacketsRecd == 7));
				Assert.Null(test.ReadDatagram(300));
				// A 10 ms interval releases the held packets at most 3 per datagram, so tokens 3,
				// 4 and 5 go out and PacketSendCount moves from 2 to 5.
				lock (client) client.MinClientTimeWaitInterval = 10;
				Assert.Equal(new[] { 3, 4, 5 }, test.ReadDatagram().Select(p => p.Token));
				Assert.True(TestSupport.Pump(() => test.UdpServer.PacketSendCount == 5));
			}
		}

		[Fact]
		public void StepCountSetsHowManyPacketsOfASegmentGoOutOverUDP()
		{
			using (ServerUnderTest test = new ServerUnderTest(c =>
				c.DistributionConfig.StepBroadcastSettings.Add(new StepBroadcastSetting { SegmentId = 1, StepCount = 3 })))
			{
				for (int token = 1; token <= 6; token++)
				{
					test.Upstream.Send(1, MarketPacket.MBOMBP, token);
				}
				test.Upstream.Send(2, MarketPacket.MBOMBP, 7);
				Assert.Equal(new[] { 1 }, test.ReadDatagram().Select(p => p.Token));
				Assert.Equal(new[] { 4 }, test.ReadDatagram().Select(p => p.Token));
				Assert.Equal(new[] { 7 }, test.ReadDatagram().Select(p => p.Token));

				using (Form parent = new Form { IsMdiContainer = true, Text = "MIS" })
				{
					FormStepBroadcastSettings settings = new FormStepBroadcastSettings { MdiParent = parent };
					parent.Show();
					settings.Show();
					DataGridView grid = TestSupport.Get<DataGridView>(settings, "dgvwStepBroadcast");
					DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "NSE EQUITY");
					// Only the cell value is changed, with no Apply call; by the time the form is
					// closed InfoDistributor.StepBroadcastIndexSettings[1] is 1, so tokens 8 and 9
					// both go out.
					row.Cells[1].Value = "1";
				}
				Assert.Equal(1, InfoDistributor.StepBroadcastIndexSettings[1]);
				test.Upstream.Send(1, MarketPacket.MBOMBP, 8);
				test.Upstream.Send(1, MarketPacket.MBOMBP, 9);
				Assert.Equal(new[] { 8 }, test.ReadDatagram().Select(p => p.Token));
				Assert.Equal(new[] { 9 }, test.ReadDatagram().Select(p => p.Token));
			}
		}

		[Fact]
		public void RoundRobinResendsTheStoreUntilStoppedAndWaitsForLivePackets()
		{
			using (ServerUnderTest test = new ServerUnderTest())
			{
				test.Upstream.Send(1, MarketPacket.MBOMBP, 1);
				test.Upstream.Send(1, MarketPacket.MBOMBP, 2);
				Assert.Equal(new[] { 1 }, test.ReadDatagram().Select(p => p.Token));
				Assert.Equal(new[] { 2 }, test.ReadDatagram().Select(p => p.Token));

				FormRoundRobin form = new FormRoundRobin(test.Server.InfoDistributor);
				TestSupport.Call(form, "buttonStart_Click", null, EventArgs.Empty);
				// Right after Start no datagram comes within 400 ms, but one arrives within the
				// next 3 s.
				Assert.Null(test.ReadDatagram(400));
				Assert.NotNull(test.ReadDatagram());

				TestSupport.Call(form, "buttonStop_Click", null, EventArgs.Empty);
				// Sends already under way get 200 ms to finish before the count is sampled; after
				// that it must not change for 300 ms.
				System.Threading.Thread.Sleep(200);
				long sent = test.UdpServer.PacketSendCount;
				System.Threading.Thread.Sleep(300);
				Assert.Equal(sent, test.UdpServer.PacketSendCount);

				// Stopping the round robin does not stop live packets: token 3 still goes out.
				test.Upstream.Send(1, MarketPacket.MBOMBP, 3);
				Assert.Equal(new[] { 3 }, test.ReadDatagram().Select(p => p.Token));
				// With checkBoxOverrideMarketEvents checked, a datagram comes within 400 ms of
				// Start.
				TestSupport.Get<CheckBox>(form, "checkBoxOverrideMarketEvents").Checked = true;
				TestSupport.Call(form, "buttonStart_Click", null, EventArgs.Empty);
				Assert.NotNull(test.ReadDatagram(400));
				TestSupport.Call(form, "buttonStop_Click", null, EventArgs.Empty);
				form.Dispose();
			}
		}
	}
}
