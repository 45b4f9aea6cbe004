/*
 * Shows one subscriber connection's delivery statistics in a read-only grid and appends the remote
 * address and port to the title. The constructor keeps the queue's statistics object and adds one
 * row per counter, skipping rows whose source objects are null. Pressing F5 calls UpdateValues,
 * which re-reads some of those counters from the same object. There is no timer, so the values
 * change only when F5 is pressed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using RENBEMEX.Common;
using RENBEMEX.MIS.DeliveryAgent;
using RENBEMEX.MIS.Distributor;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Summary description for FormSubscriberSocketInfo.
	/// </summary>
	public class FormSubscriberSocketInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGridInfo;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Stays null when the queue or its statistics are null, because the grid is only built
		/// inside that check; F5 then refreshes nothing.
		/// </summary>
		HashDataGrid hashDataGrid;
		/// <summary>
		/// Statistics object of the subscriber queue, kept so that F5 can re-read it; it stays null
		/// when the grid was not built.
		/// </summary>
		DeliveryClientStatistics m_ClientStatistics;
 
		public FormSubscriberSocketInfo(SubscriberQueue subscriberQueue)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Any exception while building the rows goes to ExceptionMgr.Publish and the form
			// still opens, showing whatever rows were added before the failure.
			try
			{
				// Both must be non-null; otherwise no rows are added and the title keeps its
				// designer text.
				if (subscriberQueue!=null && subscriberQueue.ClientStatistics!= null)
				{
					hashDataGrid = new HashDataGrid(dataGridInfo);
					// Appends the remote address and port in the form [address:port] to the
					// designer title.
					this.Text = this.Text + "["
						+ subscriberQueue.RemoteAddress  + ":" 
						+ subscriberQueue.RemotePort +"]";
					m_ClientStatistics = subscriberQueue.ClientStatistics;
					hashDataGrid.Add("TotalByteRecv",subscriberQueue.ClientStatistics.TotalByteRecv.ToString());
					hashDataGrid.Add("TotalByteSend",subscriberQueue.ClientStatistics.TotalByteSend.ToString());
					hashDataGrid.Add("BlockCount",subscriberQueue.ClientStatistics.BlockCount.ToString());
					hashDataGrid.Add("SendCount",subscriberQueue.ClientStatistics.SendCount.ToString());
					// Queue rows are added only when a reply queue exists at this moment; Buffer
					// Queue Size is read here once and F5 does not refresh it.
					if(m_ClientStatistics.ClientReplyQueue != null)
					{
						hashDataGrid.Add("Buffer Queue Count",subscriberQueue.ClientStatistics.ClientReplyQueue.Count.ToString());
						hashDataGrid.Add("Buffer Queue Size",subscriberQueue.ClientStatistics.ClientReplyQueue.Size.ToString());
					}
					
					if(m_ClientStatistics.SendSocketAsyncStatus != null)
					{
						hashDataGrid.Add("Buffer BytesProcessed",subscriberQueue.ClientStatistics.SendSocketAsyncStatus.BytesProcessed.ToString());
						hashDataGrid.Add("Buffer BytesRemaining",m_ClientStatistics.SendSocketAsyncStatus.BytesRemaining.ToString());
						hashDataGrid.Add("Buffer AsyncStatusCompleted",subscriberQueue.ClientStatistics.SendSocketAsyncStatus.AsyncStatusCompleted.ToString());
						// This row shows IsCompleted as it was at construction; UpdateValues never
						// sets it.
						if(m_ClientStatistics.SendSocketAsyncStatus.AsyncResult != null)
						{
							hashDataGrid.Add("Socket AsyncStatus Completed",m_ClientStatistics.SendSocketAsyncStatus.AsyncResult.IsCompleted.ToString());
						}
					
					}
					// LastCount, LastSize and LastElapsedTime are likewise values read once when
					// the form opens.
					hashDataGrid.Add("LastCount",subscriberQueue.ClientStatistics.LastCount.ToString());

					hashDataGrid.Add("LastSize",subscriberQueue.ClientStatistics.LastSize.ToString());
					hashDataGrid.Add("LastElapsedTime",subscriberQueue.ClientStatistics.LastElapsedTime.ToString());

				}
			}
			catch(Exception x)
			{
				ExceptionMgr.Publish(x);
			}
		}

		/// <summary>
		/// KeyPreview is set, so the form receives F5 even when the grid has focus.
		/// </summary>
		private void FormSubscriberSocketInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F5)
			{
				UpdateValues();
			}
		}

		private void dataGridInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F5)
			{
				UpdateValues();
			}
		}
		/// <summary>
		/// Returns at once when the constructor did not build the grid. Otherwise it rewrites the
		/// four totals, plus the queue count and the three async-status rows when their sources are
		/// non-null.
		/// </summary>
		private void UpdateValues()
		{
			if (hashDataGrid == null)
				return;
			hashDataGrid.Set("TotalByteRecv",m_ClientStatistics.TotalByteRecv.ToString());
			hashDataGrid.Set("TotalByteSend",m_ClientStatistics.TotalByteSend.ToString());
			hashDataGrid.Set("BlockCount",m_ClientStatistics.BlockCount.ToString());
			hashDataGrid.Set("SendCount",m_ClientStatistics.SendCount.ToString());
		
			if(m_ClientStatistics.ClientReplyQueue != null)
			{
				hashDataGrid.Set("Buffer Queue Count",m_ClientStatistics.ClientReplyQueue.Count.ToString());
			}
					
			if(m_ClientStatistics.SendSocketAsyncStatus != null)
			{
				hashDataGrid.Set("Buffer BytesProcessed",m_ClientStatistics.SendSocketAsyncStatus.BytesProcessed.ToString());
				hashDataGrid.Set("Buffer BytesRemaining",m_ClientStatistics.SendSocketAsyncStatus.BytesRemaining.ToString());
				hashDataGrid.Set("Buffer AsyncStatusCompleted",m_ClientStatistics.SendSocketAsyncStatus.AsyncStatusCompleted.ToString());
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridInfo = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGridInfo)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridInfo
			// 
			this.dataGridInfo.CaptionVisible = false;
			this.dataGridInfo.DataMember = "";
			this.dataGridInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridInfo.FlatMode = true;
			this.dataGridInfo.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridInfo.Location = new System.Drawing.Point(0, 0);
			this.dataGridInfo.Name = "dataGridInfo";
			this.dataGridInfo.ReadOnly = true;
			this.dataGridInfo.Size = new System.Drawing.Size(337, 331);
			this.dataGridInfo.TabIndex = 0;
			this.dataGridInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridInfo_KeyDown);
			// 
			// FormSubscriberSocketInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(337, 331);
			this.Controls.Add(this.dataGridInfo);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "FormSubscriberSocketInfo";
			this.ShowInTaskbar = false;
			this.Text = "Subscriber Socket Information";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSubscriberSocketInfo_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.dataGridInfo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
