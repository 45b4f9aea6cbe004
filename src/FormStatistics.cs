/*
 * Shows a live, read-only table of server counters: packets received per exchange segment,
 * received messages by type, items held in four stores, UDP packets sent, memory pool sizes and
 * socket pool counts. The constructor resolves the stores, the packet counters and the distributor
 * from the MISServer once, then adds every row with a placeholder value. A one-second timer then
 * calls UpdateValues, which overwrites those rows using the same label strings. Closing the form
 * only hides it, so the instance, its references and its timer stay alive and the form can be
 * shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENBEMEX.ODIN.MISServer.Left;
using RENBEMEX.ODIN.MISServer.Left.Storage;
using RENBEMEX.MIS.Distributor;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Summary description for FormStatistics.
	/// </summary>
	public class FormStatistics : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid datagridStats;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Windows Forms timer, enabled from construction with a 1000 ms interval, so its ticks run
		/// on the UI thread once a second whether the form is shown or hidden.
		/// </summary>
		private System.Windows.Forms.Timer timerRefresh;

		/// <summary>
		/// Stores fetched by name in the constructor and held for the form's lifetime; only their
		/// Count is read, for the In Store rows.
		/// </summary>
		Store m_MBOMBPStore;
		Store m_DPRStore;
		Store m_NewsStore;
		Store m_Bhavcopy;

		/// <summary>
		/// Source of the UDP sent count, which is read only for certain distributor types, and of
		/// the interactive socket pool counts.
		/// </summary>
		InfoDistributor m_Distributor;
		/// <summary>
		/// Received-packet counters read on each refresh for the per-exchange rows and the Recd
		/// rows.
		/// </summary>
		PacketsInfo m_RecdPackets;

		/// <summary>
		/// Wraps datagridStats; rows are created with Add in the constructor and rewritten with Set
		/// in UpdateValues.
		/// </summary>
		HashDataGrid hashDataGrid;

		public FormStatistics(MISServer misServer)
		{
			InitializeComponent();

			m_MBOMBPStore = misServer.Store.GetStore("MBOMBPStore");
			m_DPRStore = misServer.Store.GetStore("DPRStore");
			m_NewsStore = misServer.Store.GetStore("NewsStore");
			m_Bhavcopy = misServer.Store.GetStore("BhavCopyStore");
			m_RecdPackets = misServer.Store.Packets;
			m_Distributor = misServer.InfoDistributor;

			hashDataGrid = new HashDataGrid(datagridStats);
			// The labels passed to Add are the same strings UpdateValues passes to Set, so
			// renaming a label here means renaming it there too. This first pair acts as a header
			// row, and each tick writes the same text back into it.
			hashDataGrid.Add("Exchange","MSMQ Count");
			hashDataGrid.Add("BSE EQUITY","0");
			hashDataGrid.Add("BSE DERIVATIVE","0");
            hashDataGrid.Add("BSE CURR UNDERLYING", "0");
            hashDataGrid.Add("BSE CURR FUT","0");
            hashDataGrid.Add("NSE EQUITY", "0");
			hashDataGrid.Add("NSE DERIVATIVE","0");
			hashDataGrid.Add("MCX COMMODITY","0");
			hashDataGrid.Add("NCDEX","0");
			hashDataGrid.Add("NSEL SPOT","0");
			hashDataGrid.Add("MCXSX CURRENCY","0");
			hashDataGrid.Add("NSECDS","0");
			hashDataGrid.Add("UCX","0");
			
            // These ten rows are added only while Enable_New_Segments is true. UpdateValues tests
            // the same flag before setting them, so the two checks must stay in step.
            if (Common.Constants.ConstantsObj.Enable_New_Segments==true)
            {
			hashDataGrid.Add("MCXSX EQUITY","0");
			hashDataGrid.Add("MCXSX DERIVATIVE","0");
			hashDataGrid.Add("DSE EQUITY","0");
			hashDataGrid.Add("NMCE FUTURE","0");
			hashDataGrid.Add("DGCX","0");

			hashDataGrid.Add("BFX","0");
			hashDataGrid.Add("SMX","0");
			hashDataGrid.Add("BA","0");

			hashDataGrid.Add("DFM EQ","0");
			hashDataGrid.Add("ADX EQ","0");
            }
			hashDataGrid.Add("ACE FUT","0");
			hashDataGrid.Add("ACE SPOT","0");
			hashDataGrid.Add("MISC PRIMARY","0");
			hashDataGrid.Add("NSE EQ FIM","0");
			hashDataGrid.Add("MCXSX EQ FIM","0");


			// Rows of hash marks separate the exchange block, the received-by-type block and the
			// store and pool block.
			hashDataGrid.Add("########","########");
			hashDataGrid.Add("MBOMBP Recd", "0");
			hashDataGrid.Add("DPR Recd", "0");
			hashDataGrid.Add("BhavCopy Recd", "0");
			hashDataGrid.Add("News Recd", "0");
			hashDataGrid.Add("Others Recd", "0");
			hashDataGrid.Add("Unknown Recd", "0");
			hashDataGrid.Add("#########","#########");

			hashDataGrid.Add("MBOMBP In Store", "0");
			hashDataGrid.Add("DPR In Store", "0");
			hashDataGrid.Add("BhavCopy In Store", "0");
			hashDataGrid.Add("News In Store", "0");

			// Stays at 0 unless the distributor type is UDP or Reliable, because UpdateValues only
			// sets it for those types.
			hashDataGrid.Add("UDP Packet Sent", "0");

			hashDataGrid.Add("MemoryPool Count", "0");
			hashDataGrid.Add("MemoryPool Items", "0");

			// Both stay at 0 until the interactive delivery server has the matching pool.
			hashDataGrid.Add("SocketPool Receive Count", "0");
			hashDataGrid.Add("SocketPool Send Count", "0");
        }
		/// <summary>
		/// The designer container owns timerRefresh, because the timer was built with it, so
		/// disposing the container also disposes the timer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormStatistics));
			this.datagridStats = new System.Windows.Forms.DataGrid();
			this.timerRefresh = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.datagridStats)).BeginInit();
			this.SuspendLayout();
			// 
			// datagridStats
			// 
			this.datagridStats.DataMember = "";
			this.datagridStats.Dock = System.Windows.Forms.DockStyle.Fill;
			this.datagridStats.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.datagridStats.Name = "datagridStats";
			this.datagridStats.ReadOnly = true;
			this.datagridStats.Size = new System.Drawing.Size(296, 271);
			this.datagridStats.TabIndex = 0;
			// 
			// timerRefresh
			// 
			this.timerRefresh.Enabled = true;
			this.timerRefresh.Interval = 1000;
			this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
			// 
			// FormStatistics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(296, 271);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.datagridStats});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormStatistics";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Statistics";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormStatistics_Closing);
			((System.ComponentModel.ISupportInitialize)(this.datagridStats)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Runs once a second on the UI thread; all of the work is in UpdateValues.
		/// </summary>
		private void timerRefresh_Tick(object sender, System.EventArgs e)
		{
			UpdateValues();
		}
		/// <summary>
		/// Re-reads every counter from the objects captured in the constructor and rewrites each
		/// row as text; no rows are added or removed here.
		/// </summary>
		private void UpdateValues()
		{
			hashDataGrid.Set("Exchange","MSMQ Count");
			hashDataGrid.Set("BSE EQUITY",m_RecdPackets.CountBSEEQ.ToString());
			hashDataGrid.Set("BSE DERIVATIVE",m_RecdPackets.CountBSEDerv.ToString());
			hashDataGrid.Set("BSE CURR FUT",m_RecdPackets.CountBSECurrency.ToString());
            hashDataGrid.Set("BSE CURR UNDERLYING",m_RecdPackets.CountBSECurrencyUnderLying.ToString());
            hashDataGrid.Set("NSE EQUITY",m_RecdPackets.CountNSEEQ.ToString());
            hashDataGrid.Set("NSE DERIVATIVE", m_RecdPackets.CountNSEDerv.ToString());

			
			hashDataGrid.Set("MCX COMMODITY",m_RecdPackets.CountMCXCom.ToString());
			hashDataGrid.Set("NCDEX",m_RecdPackets.CountNCDEX.ToString());
			hashDataGrid.Set("NSEL SPOT",m_RecdPackets.CountNSELSpot.ToString());
			hashDataGrid.Set("MCXSX CURRENCY",m_RecdPackets.CountMCXSX.ToString());
			hashDataGrid.Set("NSECDS",m_RecdPackets.CountNSX.ToString());
			hashDataGrid.Set("UCX",m_RecdPackets.CountUCXCom.ToString());

            // Same flag as in the constructor, so these calls only target rows that were added.
            if (Common.Constants.ConstantsObj.Enable_New_Segments == true)
            {
                hashDataGrid.Set("MCXSX EQUITY", m_RecdPackets.CountMSEEQ.ToString());
                hashDataGrid.Set("MCXSX DERIVATIVE", m_RecdPackets.CountMSEDerv.ToString());
                hashDataGrid.Set("DSE EQUITY", m_RecdPackets.CountDSEEq.ToString());
                hashDataGrid.Set("NMCE FUTURE", m_RecdPackets.CountNMCEFUT.ToString());
                hashDataGrid.Set("DGCX", m_RecdPackets.CountDGCXCom.ToString());
                hashDataGrid.Set("BFX", m_RecdPackets.CountBFXCom.ToString());
                hashDataGrid.Set("SMX", m_RecdPackets.CountSMXCom.ToString());
                hashDataGrid.Set("BA", m_RecdPackets.CountGBOT.ToString());
                hashDataGrid.Set("DFM EQ", m_RecdPackets.CountDFM_EQ.ToString());
                hashDataGrid.Set("ADX EQ", m_RecdPackets.CountADX_EQ.ToString());
            }
			hashDataGrid.Set("ACE FUT",m_RecdPackets.CountACE_FUT.ToString());
            hashDataGrid.Set("ACE SPOT",m_RecdPackets.CountACE_SPOT.ToString());
			hashDataGrid.Set("MISC PRIMARY",m_RecdPackets.CountMISC_PRIMARY.ToString());
			hashDataGrid.Set("NSE EQ FIM",m_RecdPackets.CountNSE_EQ_DEBT.ToString());
			hashDataGrid.Set("MCXSX EQ FIM",m_RecdPackets.CountMCXSX_EQ_FIM.ToString());
			hashDataGrid.Set("#########","#########");

            hashDataGrid.Set("MBOMBP Recd",m_RecdPackets.MBOMBP.ToString());
			hashDataGrid.Set("DPR Recd",m_RecdPackets.DPR.ToString());
			hashDataGrid.Set("BhavCopy Recd",m_RecdPackets.BhavCopy.ToString());
			hashDataGrid.Set("News Recd",m_RecdPackets.News.ToString());
			hashDataGrid.Set("Others Recd",m_RecdPackets.Others.ToString());
			hashDataGrid.Set("Unknown Recd",m_RecdPackets.UnKnown.ToString());
			hashDataGrid.Set("#########","#########");

			// Current item count of each store at this tick, not a running total of items
			// received.
			hashDataGrid.Set("MBOMBP In Store",m_MBOMBPStore.Count.ToString());
			hashDataGrid.Set("DPR In Store",m_DPRStore.Count.ToString());
			hashDataGrid.Set("BhavCopy In Store",m_Bhavcopy.Count.ToString());
			hashDataGrid.Set("News In Store",m_NewsStore.Count.ToString());

            // The broadcast delivery server's count is read only for UDP or Reliable distributors;
            // for any other type the row keeps its previous value.
            if ((m_Distributor.Config.DistributorType == Common.FeedHandlerType.UDP) || (m_Distributor.Config.DistributorType == Common.FeedHandlerType.Reliable))
			{
				hashDataGrid.Set("UDP Packet Sent",m_Distributor.BroadcastFeedHandler.DeliveryServer.PacketSendCount.ToString());
			}

			// Number of pools in the shared pool list, followed by the item count of the single
			// pool instance.
			hashDataGrid.Set("MemoryPool Count",Common.LargeMemoryPool.ListOfMemoryPools.Count.ToString());
			hashDataGrid.Set("MemoryPool Items",Common.LargeMemoryPool.Instance.MemoryItems.Count.ToString());
			
			// Each pool is null-checked separately, so one row can update while the other keeps
			// its last value.
			if(m_Distributor.InteractiveFeedHandler.DeliveryServer.m_ReceivePool!= null)
			{
				hashDataGrid.Set("SocketPool Receive Count",m_Distributor.InteractiveFeedHandler.DeliveryServer.m_ReceivePool.Count.ToString());
			}
			if(m_Distributor.InteractiveFeedHandler.DeliveryServer.m_SendPool!= null)
            {
				hashDataGrid.Set("SocketPool Send Count",m_Distributor.InteractiveFeedHandler.DeliveryServer.m_SendPool.Count.ToString());
			}

		}

		/// <summary>
		/// Cancelling the close and hiding instead keeps this instance, its timer and its
		/// references for reuse; the form is disposed only when something disposes it directly.
		/// </summary>
		private void FormStatistics_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;

			this.Hide();
		}

		private void datagridStats_Resize(object sender, System.EventArgs e)
		{
		this.Text = Size.Width.ToString() + " " + Size.Height.ToString();	
		}
	}
}
