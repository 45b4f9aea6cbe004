/*
 * Tests two helper windows opened under an MDI parent. The threshold window, which F8 opens from
 * the connections report, edits the first profile's live UDP client and AppConfig.Instance
 * together and refuses bad input with a message box. The step broadcast window lists one row per
 * configured segment and writes its counts into InfoDistributor.StepBroadcastIndexSettings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RENBEMEX.Common;
using RENBEMEX.MIS.DeliveryAgent;
using RENBEMEX.MIS.Distributor;
using RENBEMEX.MIS.UI;
using RENBEMEX.ODIN.MISServer.Left;
using RENBEMEX.ODIN.MISServer.Left.Storage;
using Xunit;

namespace RENBEMEX.MIS.Tests
{
	public class HelperWindowTests
	{
		public HelperWindowTests()
		{
			TestSupport.ResetConstants();
		}

		[Fact]
		public void F8RetunesTheFirstProfilesLiveClientAndF11OpensTheLogClientWindow()
		{
			using (ServerUnderTest test = new ServerUnderTest())
			using (Form parent = new Form { IsMdiContainer = true })
			{
				FormConnections connections = new FormConnections(test.Tcp, test.Server.InfoDistributor.BroadcastFeedHandler) { MdiParent = parent };
				parent.Show();
				connections.Show();
				ListView list = TestSupport.Get<ListView>(connections, "listViewSubscriber");
				TestSupport.Call(connections, "listViewSubscriber_KeyDown", list, new KeyEventArgs(Keys.F8));
				FormThresholdConfig threshold = parent.MdiChildren.OfType<FormThresholdConfig>().Single();
				// The window starts from the client's current packet wait count, 1 under the test
				// config.
				Assert.Equal("1", TestSupport.Get<TextBox>(threshold, "txtPacketWaitCount").Text);

				TestSupport.Get<TextBox>(threshold, "txtPacketWaitCount").Text = "3";
				TestSupport.Get<TextBox>(threshold, "txtQwaitsize").Text = "100000";
				TestSupport.Get<TextBox>(threshold, "txtTimeInterval").Text = "600000";
				// Update writes the new count both to the live client and to AppConfig.Instance.
				TestSupport.Click(threshold, "Update");
				UDPDeliveryClient client = (UDPDeliveryClient)test.UdpServer.UDPClientList[test.Profile.ProfileID];
				Assert.Equal(3, client.MinClientPacketWaitCount);
				Assert.Equal(3, AppConfig.Instance.DistributionConfig.UDPMinClientPacketWaitCount);

				TestSupport.Get<TextBox>(threshold, "txtPacketWaitCount").Text = "4";
				TestSupport.Get<TextBox>(threshold, "txtTimeInterval").Text = "ten";
				// The handler that presses OK is registered before the click, because the message
				// box is modal and opens inside the Update handler. After it closes, both values
				// still hold 3, not 4.
				TestSupport.OnForm(TestSupport.IsMessageBox, box => TestSupport.Click(box, "OK"));
				TestSupport.Click(threshold, "Update");
				Assert.Equal(3, client.MinClientPacketWaitCount);
				Assert.Equal(3, AppConfig.Instance.DistributionConfig.UDPMinClientPacketWaitCount);

				for (int token = 1; token <= 3; token++)
				{
					test.Upstream.Send(1, MarketPacket.MBOMBP, token);
				}
				// With the count at 3 and the other thresholds out of reach, three packets go out
				// together as one datagram.
				Assert.Equal(new[] { 1, 2, 3 }, test.ReadDatagram().Select(p => p.Token));

				TestSupport.Call(connections, "listViewSubscriber_KeyDown", list, new KeyEventArgs(Keys.F11));
				Assert.Single(parent.MdiChildren.OfType<FormLogClientData>());
			}
		}

		[Fact]
		public void StepCountRowsOfEverySegmentApplyToTheirOwnIdAndOversizedCountsAreRefused()
		{
			AppConfig config = TestSupport.Config(StartUpMode.SBS);
			config.DistributionConfig.StepBroadcastSettings.Clear();
			config.DistributionConfig.StepBroadcastSettings.Add(new StepBroadcastSetting { SegmentId = (int)MarketSegmentIds.UCX_FO, StepCount = 2 });
			config.DistributionConfig.StepBroadcastSettings.Add(new StepBroadcastSetting { SegmentId = (int)MarketSegmentIds.ACE_FUT, StepCount = 4 });
			// Built but never started; the window below then lists exactly the two configured
			// segments.
			new MISServer(config);

			using (Form parent = new Form { IsMdiContainer = true, Text = "MIS" })
			{
				FormStepBroadcastSettings settings = new FormStepBroadcastSettings { MdiParent = parent };
				parent.Show();
				settings.Show();
				DataGridView grid = TestSupport.Get<DataGridView>(settings, "dgvwStepBroadcast");
				Assert.True(TestSupport.Pump(() => grid.Rows.Count == 2));
				Func<string, DataGridViewCell> count = name => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Cells[1];

				count("UCX DERIVATIVES").Value = "5";
				count("ACE FUTURES").Value = "7";
				TestSupport.Call(settings, "btnApply_Click", null, EventArgs.Empty);
				// Apply writes each row's count under its own segment id and adds no entries for
				// other segments, so the map keeps 2 entries.
				Assert.Equal(5, InfoDistributor.StepBroadcastIndexSettings[(int)MarketSegmentIds.UCX_FO]);
				Assert.Equal(7, InfoDistributor.StepBroadcastIndexSettings[(int)MarketSegmentIds.ACE_FUT]);
				Assert.Equal(2, InfoDistributor.StepBroadcastIndexSettings.Count);

				string caption = null;
				// Registered before the edit, because the oversized value is checked as soon as
				// the cell is set.
				TestSupport.OnForm(TestSupport.IsMessageBox, box => { caption = box.Text; TestSupport.Click(box, "OK"); });
				count("UCX DERIVATIVES").Value = "40000";
				Assert.Equal("MIS", caption);
				// The refused value 40000 is replaced by the previous 5, so a later Apply leaves 5
				// in place.
				Assert.Equal("5", count("UCX DERIVATIVES").Value);
				Assert.Equal(5, InfoDistributor.StepBroadcastIndexSettings[(int)MarketSegmentIds.UCX_FO]);
				TestSupport.Call(settings, "btnApply_Click", null, EventArgs.Empty);
				Assert.Equal(5, InfoDistributor.StepBroadcastIndexSettings[(int)MarketSegmentIds.UCX_FO]);
			}
		}
	}
}
