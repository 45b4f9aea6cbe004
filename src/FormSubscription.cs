/*
 * A window that lists the subscription keys passed in by the caller, one per row under a single
 * "Key" column. Two status labels show the size of that list and the count returned by
 * ScripStore.GetSubscriptionCount(). The constructor stores the list, builds the controls and then
 * fills the view. Pressing Ctrl+C in the list copies the table to the clipboard as tab-separated
 * text.
 */
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace RENBEMEX.MIS.UI
{
	public class FormSubscription : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private int m_SubscriberId;
		private System.Windows.Forms.ListView listViewSubscription;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel statusLable;
		private System.Windows.Forms.ToolStripStatusLabel statusLableSubscription;
		private ArrayList m_SubscriptionList;

		public FormSubscription(int subscriberId, ArrayList subscriptionList)
		{
			m_SubscriberId = subscriberId;
			m_SubscriptionList = subscriptionList;
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// ShowList must run after InitializeComponent, because it uses the list view and
			// labels that method creates.
			ShowList();
		}

		private void ShowList()
        {
			// Clear removes the columns as well as the items, which is why the Key column is added
			// again here.
			listViewSubscription.Clear();
			ColumnHeader colHeader = new ColumnHeader();
			colHeader.Text = "Key";
			colHeader.Width = listViewSubscription.Width;
			listViewSubscription.Columns.Add(colHeader);
			for (int i = 0; i < m_SubscriptionList.Count; i++)
			{
				// Each element must be a TheKey, or this cast throws InvalidCastException.
				RENBEMEX.ODIN.MISServer.Left.Storage.TheKey key = (RENBEMEX.ODIN.MISServer.Left.Storage.TheKey)m_SubscriptionList[i];
				ListViewItem item = new ListViewItem();
				item.Text = key.ToString();
				listViewSubscription.Items.Add(item);
			}
			statusLable.Text = "No of Subscribed Tokens = " + m_SubscriptionList.Count;
			// This count comes from ScripStore rather than this form's list, so the two labels can
			// show different numbers.
			statusLableSubscription.Text = "No of Subscribed Tokens = " + RENBEMEX.ODIN.MISServer.Left.Storage.ScripStore.GetSubscriptionCount();
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.listViewSubscription = new System.Windows.Forms.ListView();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLable = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusLableSubscription = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewSubscription
			// 
			this.listViewSubscription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewSubscription.Location = new System.Drawing.Point(0, 0);
			this.listViewSubscription.Name = "listViewSubscription";
			this.listViewSubscription.Size = new System.Drawing.Size(337, 331);
			this.listViewSubscription.TabIndex = 0;
			this.listViewSubscription.UseCompatibleStateImageBehavior = false;
			this.listViewSubscription.View = System.Windows.Forms.View.Details;
			this.listViewSubscription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listViewSubscription_KeyPress);
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLable,
            this.statusLableSubscription});
			this.statusStrip.Location = new System.Drawing.Point(0, 309);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(337, 22);
			this.statusStrip.TabIndex = 1;
			this.statusStrip.Tag = "";
			// 
			// statusLable
			// 
			this.statusLable.AutoToolTip = true;
			this.statusLable.Name = "statusLable";
			this.statusLable.Size = new System.Drawing.Size(0, 17);
			// 
			// statusLableSubscription
			// 
			this.statusLableSubscription.Name = "statusLableSubscription";
			this.statusLableSubscription.Size = new System.Drawing.Size(0, 17);
			this.statusLableSubscription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// FormSubscription
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(337, 331);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.listViewSubscription);
			this.Name = "FormSubscription";
			this.Text = "Subscription";
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void listViewSubscription_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character code 3 is what Ctrl+C produces in KeyPress.
			if(e.KeyChar == 3)
			{
				StringBuilder sb = new StringBuilder();
				for(int i=0; i< listViewSubscription.Columns.Count; i++)
				{
					sb.Append(listViewSubscription.Columns[i].Text);
					sb.Append("\t");
				}
				// The result is a header line followed by one line per item, with a tab after
				// every cell, including the last one.
				sb.Append("\n");
				for(int i=0; i< listViewSubscription.Items.Count; i++)
				{
					for(int j=0; j< listViewSubscription.Columns.Count; j++)
					{
						sb.Append(listViewSubscription.Items[i].SubItems[j].Text);
						sb.Append("\t");
					}
					sb.Append("\n");
				}
				Clipboard.Clear();
				Clipboard.SetText(sb.ToString());
			}
		}
	}

	public delegate void ExitEventHandler(bool Ischecked);
}
