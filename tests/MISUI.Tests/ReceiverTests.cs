/*
 * Tests the receiving side, both end to end and piece by piece. In the end-to-end tests, a fake
 * upstream sends framed packets over loopback TCP to a running program. Its store counts and keeps
 * them, and the status bar, title, statistics and store-contents forms show the results. Other
 * tests feed InternalStore and MarketPacket.Read directly. The store's logging flags and product
 * version live in the shared Constants object, and log notes go through the static Notifier, so
 * tests reset one and detach from the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RENBEMEX.Common;
using RENBEMEX.MIS.UI;
using RENBEMEX.ODIN.MISServer.Left;
using RENBEMEX.ODIN.MISServer.Left.Storage;
using Xunit;

namespace RENBEMEX.MIS.Tests
{
	public class ReceiverTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so this puts back any logging flag that an
		/// earlier test switched on.
		/// </summary>
		public ReceiverTests()
		{
			TestSupport.ResetConstants();
		}

		/// <summary>
		/// Sends eight frames: two MBOMBP on NSE_EQ, then one each of DPR, BhavCopy, News, Indices,
		/// code 99 and ProductVersion. Code 99 is the one the tooltip counts as unknown, and the
		/// ProductVersion text ends up in the window title.
		/// </summary>
		static void SendMarket(FakeUpstream upstream)
		{
			upstream.Send((short)MarketSegmentIds.NSE_EQ, MarketPacket.MBOMBP, 1001);
			upstream.Send((short)MarketSegmentIds.NSE_EQ, MarketPacket.MBOMBP, 1002);
			upstream.Send((short)MarketSegmentIds.BSE_EQ, MarketPacket.DPR, 2001);
			upstream.Send((short)MarketSegmentIds.BSE_FO, MarketPacket.BhavCopy, 2001);
			upstream.Send((short)MarketSegmentIds.MCX_FUT, MarketPacket.News, 0, "headline");
			upstream.Send((short)MarketSegmentIds.NSE_FO, MarketPacket.Indices, 26000);
			upstream.Send((short)MarketSegmentIds.UCX_SPOT, 99, 1);
			upstream.Send(0, MarketPacket.ProductVersion, 0, "2.5.1");
		}

		[Fact]
		public void ReceivedFramesReachStatusBarTitleStatisticsAndStoreContents()
		{
			AppConfig config = TestSupport.Config(StartUpMode.SBS);
			using (FakeUpstream upstream = new FakeUpstream(config.ReceiverConfig.TCPConfiguration.Port))
			using (RunningProgram program = new RunningProgram(config))
			{
				SendMarket(upstream);
				// Waits until all eight frames are counted, including the unknown and version
				// frames, before Tick refreshes the form.
				Assert.True(TestSupport.Pump(() => program.Server.Store.PacketsRecd == 8));
				program.Tick();

				StatusBar statusBar = TestSupport.Get<StatusBar>(program.Form, "statusBarMISUI");
				Assert.Equal("Recv :8", statusBar.Panels[1].Text);
				Assert.Contains("UnKnown : 1", statusBar.Panels[1].ToolTipText);
				Assert.EndsWith("Ver 2.5.1", program.Form.Text);

				TestSupport.Call(program.Form, "menuItemShowStatistics_Click", null, EventArgs.Empty);
				FormStatistics statistics = TestSupport.Get<FormStatistics>(program.Form, "formStatistics");
				TestSupport.Call(statistics, "UpdateValues");
				HashDataGrid grid = TestSupport.Get<HashDataGrid>(statistics, "hashDataGrid");
				// Reads column 1 of the DataRow that the grid's hash table keeps under the given
				// row name.
				Func<string, string> row = name => ((System.Data.DataRow)grid.m_HashTable[name])[1].ToString();
				// NSE EQUITY is 2 from the two NSE_EQ frames, NSE DERIVATIVE is 1 from the NSE_FO
				// indices frame, and UCX is 1 from the code 99 frame.
				Assert.Equal("2", row("NSE EQUITY"));
				Assert.Equal("1", row("NSE DERIVATIVE"));
				Assert.Equal("1", row("UCX"));
				Assert.Equal("2", row("MBOMBP Recd"));
				Assert.Equal("1", row("Others Recd"));
				Assert.Equal("1", row("Unknown Recd"));
				Assert.Equal("2", row("MBOMBP In Store"));
				Assert.Equal("1", row("News In Store"));

				TestSupport.Call(program.Form, "menuItemShowStoreContents_Click", null, EventArgs.Empty);
				FormStoreContents contents = TestSupport.Get<FormStoreContents>(program.Form, "formStoreContents");
				ListView stores = TestSupport.Get<ListView>(contents, "listViewStores");
				Assert.Equal(new[] { "MBOMBPStore", "DPRStore", "BhavCopyStore", "NewsStore", "BCastIndicesStore" }, stores.Items.Cast<ListViewItem>().Select(i => i.Text));
				stores.Items[0].Selected = true;
				TestSupport.Call(contents, "listViewStores_SelectedIndexChanged", stores, EventArgs.Empty);
				Assert.Equal("MBOMBPStore[2]", stores.Items[0].Text);
				ListView items = TestSupport.Get<ListView>(contents, "listViewStoreContents");
				// The frames are sorted because the order of the list items is not part of what is
				// checked.
				Assert.Equal(new[] { "NSE_EQ : 1001", "NSE_EQ : 1002" }, items.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
				StoreItem item = (StoreItem)items.Items[0].Tag;
				// Bytes 6 and 7 of the stored frame hold the packet code.
				Assert.Equal(MarketPacket.MBOMBP, BitConverter.ToInt16(item.GetData(), 6));
			}
		}

		[Fact]
		public void ReceiverConnectsAgainWhenTheUpstreamReturns()
		{
			AppConfig config = TestSupport.Config(StartUpMode.SBS);
			List<string> log = new List<string>();
			NotificationEventHandler note = (s, e) => { lock (log) log.Add(e.Message); };
			Notifier.Notification += note;
			MISServer server = new MISServer(config);
			try
			{
				// The server starts before anything listens on the port, so the first note must
				// report it as not reachable.
				server.Start();
				Assert.True(TestSupport.Pump(() => { lock (log) return log.Any(l => l.Contains("not reachable")); }));
				using (FakeUpstream upstream = new FakeUpstream(config.ReceiverConfig.TCPConfiguration.Port))
				{
					upstream.Send(1, MarketPacket.MBOMBP, 1);
					Assert.True(TestSupport.Pump(() => server.Store.PacketsRecd == 1));
				}
				// The second upstream uses the same port after the first is disposed, so the count
				// reaching 2 shows that the receiver connected again.
				using (FakeUpstream upstream = new FakeUpstream(config.ReceiverConfig.TCPConfiguration.Port))
				{
					upstream.Send(1, MarketPacket.MBOMBP, 2);
					Assert.True(TestSupport.Pump(() => server.Store.PacketsRecd == 2));
				}
				lock (log) Assert.Contains(log, l => l.Contains("closed the connection"));
			}
			finally
			{
				Notifier.Notification -= note;
				server.Stop();
			}
		}

		[Fact]
		public void StoreKeepsTheLatestFramePerKeyAndEveryNewsAndPassesOnlyMarketData()
		{
			InternalStore store = new InternalStore();
			Func<short, short, int, string, bool> receive = (segment, code, token, text) =>
				store.Receive(new MarketPacket(MarketPacket.Build(segment, code, token, 0, Encoding.UTF8.GetBytes(text))));

			Assert.True(receive(1, MarketPacket.MBOMBP, 7, "old"));
			// The same segment and token replace the earlier frame, which is why the store holds 2
			// entries: (1,7) and (2,7).
			Assert.True(receive(1, MarketPacket.MBOMBP, 7, "new"));
			Assert.True(receive(2, MarketPacket.MBOMBP, 7, "other segment"));
			Assert.True(receive(1, MarketPacket.News, 7, "first"));
			// News frames with the same key are all kept, not replaced.
			Assert.True(receive(1, MarketPacket.News, 7, "second"));
			// A false return still counts the frame: PacketsRecd reaches 7, and CountNSEEQ is 6
			// from the six segment-1 frames.
			Assert.False(receive(1, 42, 7, "unknown"));
			// ProductVersion is not passed on but sets the shared version and its received flag.
			Assert.False(receive(1, MarketPacket.ProductVersion, 0, "9.9"));

			ScripStore mbombp = (ScripStore)store.GetStore("MBOMBPStore");
			Assert.Equal(2, mbombp.Count);
			Assert.Equal("new", new MarketPacket(mbombp.Get(new TheKey(1, 7)).GetData()).PayloadText);
			Assert.Equal(2, store.GetStore("NewsStore").Count);
			Assert.Equal(7, store.PacketsRecd);
			Assert.Equal(1, store.Packets.UnKnown);
			Assert.Equal(3, store.Packets.MBOMBP);
			Assert.Equal(6, store.Packets.CountNSEEQ);
			Assert.Equal("9.9", Constants.ConstantsObj.ProductVersion);
			Assert.True(Constants.ConstantsObj.ProductVersionReceived);
		}

		[Fact]
		public void ReceiveAndScripStoreLogsFollowTheirMenuFlags()
		{
			List<string> log = new List<string>();
			NotificationEventHandler note = (s, e) => log.Add(e.Message);
			Notifier.Notification += note;
			try
			{
				InternalStore store = new InternalStore();
				MarketPacket packet = new MarketPacket(MarketPacket.Build(1, MarketPacket.MBOMBP, 5, 0, new byte[0]));
				store.Receive(packet);
				// With the shipped flags, Receive logs nothing.
				Assert.Empty(log);

				Constants.ConstantsObj.EnableReceivingDetails = true;
				store.Receive(packet);
				Assert.Single(log);
				Assert.Contains("Token : 5", log[0]);

				Constants.ConstantsObj.EnableReceivingDetails = false;
				Constants.ConstantsObj.Enable_ScripStoreLogs = true;
				store.Receive(packet);
				Assert.Equal(2, log.Count);
				// With only the scrip-store flag on, the note names the store, segment and token.
				Assert.Contains("MBOMBPStore updated NSE_EQ : 5", log[1]);
			}
			finally
			{
				Notifier.Notification -= note;
			}
		}

		[Fact]
		public void FrameReaderRefusesABadLengthAndGivesItsBufferBack()
		{
			LargeMemoryPool pool = new LargeMemoryPool(64, 2);
			byte[] frame = MarketPacket.Build(3, MarketPacket.MBOMBP, 9, 4, new byte[100]);
			// Four bytes holding the value 3 follow the valid frame, as the length of a second
			// frame.
			MemoryStream stream = new MemoryStream(frame.Concat(BitConverter.GetBytes(3)).ToArray());

			MarketPacket packet = MarketPacket.Read(stream, pool);
			Assert.Equal(frame, packet.Data);
			// After a good read the pool is back to 2, so the buffer was returned.
			Assert.Equal(2, pool.Count);
			// A length of 3 makes Read throw IOException.
			Assert.Throws<IOException>(() => MarketPacket.Read(stream, pool));
			// A frame cut to 20 bytes makes Read return null rather than throw.
			Assert.Null(MarketPacket.Read(new MemoryStream(MarketPacket.Build(3, MarketPacket.MBOMBP, 9, 4, new byte[10]).Take(20).ToArray()), pool));
			// The pool still holds 2 after both failed reads, so their buffers were given back.
			Assert.Equal(2, pool.Count);
		}
	}
}
