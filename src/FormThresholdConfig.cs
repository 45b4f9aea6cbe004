/*
 * Lets an operator view and change four thresholds of the UDP delivery client. The constructor
 * fills the text boxes from the distribution config and ticks the hidden MSMQ priority box from
 * its flag. Update parses all four boxes, then writes each value both to the config and to the
 * live client for the first UDP connection profile. This form never reads the checkbox state back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RENBEMEX.Common;
using System.Collections;
using RENBEMEX.MIS.Distributor.FeedHandler;
using RENBEMEX.MIS.DeliveryAgent;

namespace RENBEMEX.MIS.UI
{
	public class FormThresholdConfig : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chkMSMQPriority;
		private System.Windows.Forms.TextBox txtTimeInterval;
		private System.Windows.Forms.TextBox txtQwaitsize;
		private System.Windows.Forms.TextBox txtPacketWaitCount;
		private System.Windows.Forms.TextBox txtQsize;
		private System.Windows.Forms.Button btnUpdate;

		/// <summary>
		/// UDP feed handler whose delivery server holds the client table searched on Update.
		/// </summary>
		UDPFeedHandler m_Broadcaster;

		/// <summary>
		/// Shows the values currently stored in the distribution config, not the values held by the
		/// live client.
		/// </summary>
		public FormThresholdConfig(UDPFeedHandler udpFeedHandler)
		{
			InitializeComponent();
			txtQsize.Text = AppConfig.Instance.DistributionConfig.UDPClientQueueSize.ToString();
			txtPacketWaitCount.Text = AppConfig.Instance.DistributionConfig.UDPMinClientPacketWaitCount.ToString();
			txtQwaitsize.Text = AppConfig.Instance.DistributionConfig.UDPMinClientQueueWaitSize.ToString();
            txtTimeInterval.Text = AppConfig.Instance.DistributionConfig.UDPMinClientTimeWaitInterval.ToString();
            if (Constants.ConstantsObj.Enable_MSMQ_Thread_Priority)
                chkMSMQPriority.Checked = true;
            m_Broadcaster = udpFeedHandler;

		}
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			// All four values are read first, so text that is not a number changes nothing.
			int queueSize, packetWaitCount, queueWaitSize, timeWaitInterval;
			// TryParse accepts a sign and surrounding spaces, so " -5 " parses to -5 and is
			// applied. The || chain stops at the first box that fails.
			if (!int.TryParse(txtQsize.Text, out queueSize) || !int.TryParse(txtPacketWaitCount.Text, out packetWaitCount)
				|| !int.TryParse(txtQwaitsize.Text, out queueWaitSize) || !int.TryParse(txtTimeInterval.Text, out timeWaitInterval))
			{
				MessageBox.Show("Please enter integer values!!!", this.Text);
				return;
			}
			Hashtable hashtable = m_Broadcaster.DeliveryServer.UDPClientList;
			// Only the client keyed by the ProfileID of the first entry in
			// UDPConnectionProfileList is updated; clients for other profiles keep their old
			// values.
			UDPDeliveryClient UDPClient = (UDPDeliveryClient)hashtable[((UDPConnectionProfile)AppConfig.Instance.DistributionConfig.UDPConnectionProfileList[0]).ProfileID];
			// Holding the client's monitor means code that also locks this client sees all four
			// values change together rather than a partly updated set.
			lock (UDPClient)
			{
				// Each value goes to the config and to the live client.
				AppConfig.Instance.DistributionConfig.UDPClientQueueSize = queueSize;
				UDPClient.ClientQueueSize = queueSize;
				AppConfig.Instance.DistributionConfig.UDPMinClientPacketWaitCount = packetWaitCount;
				UDPClient.MinClientPacketWaitCount = packetWaitCount;
				AppConfig.Instance.DistributionConfig.UDPMinClientQueueWaitSize = queueWaitSize;
				UDPClient.MinClientQueueWaitSize = queueWaitSize;
				AppConfig.Instance.DistributionConfig.UDPMinClientTimeWaitInterval = timeWaitInterval;
				UDPClient.MinClientTimeWaitInterval = timeWaitInterval;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.chkMSMQPriority = new System.Windows.Forms.CheckBox();
			this.txtTimeInterval = new System.Windows.Forms.TextBox();
			this.txtQwaitsize = new System.Windows.Forms.TextBox();
			this.txtPacketWaitCount = new System.Windows.Forms.TextBox();
			this.txtQsize = new System.Windows.Forms.TextBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(33, 43);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "QueueSize";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(33, 85);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(91, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "PacketWaitCount";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(33, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(81, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "QueueWaitSize";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(33, 175);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(87, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "TimeWaitInterval";
			// 
			// chkMSMQPriority
			// 
			this.chkMSMQPriority.AutoSize = true;
			this.chkMSMQPriority.Location = new System.Drawing.Point(36, 216);
			this.chkMSMQPriority.Name = "chkMSMQPriority";
			this.chkMSMQPriority.Size = new System.Drawing.Size(206, 17);
			this.chkMSMQPriority.TabIndex = 9;
			this.chkMSMQPriority.Text = "MSMQ Thread Priority (Above Normal)";
			this.chkMSMQPriority.UseVisualStyleBackColor = true;
			this.chkMSMQPriority.Visible = false;
			// 
			// txtTimeInterval
			// 
			this.txtTimeInterval.Location = new System.Drawing.Point(155, 175);
			this.txtTimeInterval.Name = "txtTimeInterval";
			this.txtTimeInterval.Size = new System.Drawing.Size(100, 20);
			this.txtTimeInterval.TabIndex = 8;
			// 
			// txtQwaitsize
			// 
			this.txtQwaitsize.Location = new System.Drawing.Point(155, 125);
			this.txtQwaitsize.Name = "txtQwaitsize";
			this.txtQwaitsize.Size = new System.Drawing.Size(100, 20);
			this.txtQwaitsize.TabIndex = 7;
			// 
			// txtPacketWaitCount
			// 
			this.txtPacketWaitCount.Location = new System.Drawing.Point(155, 82);
			this.txtPacketWaitCount.Name = "txtPacketWaitCount";
			this.txtPacketWaitCount.Size = new System.Drawing.Size(100, 20);
			this.txtPacketWaitCount.TabIndex = 6;
			// 
			// txtQsize
			// 
			this.txtQsize.Location = new System.Drawing.Point(155, 36);
			this.txtQsize.Name = "txtQsize";
			this.txtQsize.Size = new System.Drawing.Size(100, 20);
			this.txtQsize.TabIndex = 5;
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new System.Drawing.Point(98, 255);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new System.Drawing.Size(75, 23);
			this.btnUpdate.TabIndex = 10;
			this.btnUpdate.Text = "Update";
			this.btnUpdate.UseVisualStyleBackColor = true;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// FormThresholdConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(292, 290);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.txtQsize);
			this.Controls.Add(this.txtPacketWaitCount);
			this.Controls.Add(this.txtQwaitsize);
			this.Controls.Add(this.txtTimeInterval);
			this.Controls.Add(this.chkMSMQPriority);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "FormThresholdConfig";
			this.Text = "FormThresholdConfig";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
