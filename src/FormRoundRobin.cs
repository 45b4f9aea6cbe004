/*
 * A fixed dialog with no control box that turns round-robin distribution on or off in the
 * InfoDistributor passed to the constructor. Start and Stop each call SetRoundRobinState, passing
 * true or false first and the checkbox state second, then hide the form. Cancel only hides it.
 * Closing is cancelled and turned into a hide, so the same instance can be shown again with its
 * checkbox state kept.
 */
using System;
using System.Windows.Forms;
using RENBEMEX.MIS.Distributor;

namespace RENBEMEX.MIS.UI
{
	public class FormRoundRobin : System.Windows.Forms.Form
	{
		private InfoDistributor m_InfoDistributor;
		private System.Windows.Forms.CheckBox checkBoxOverrideMarketEvents;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public FormRoundRobin(InfoDistributor distro)
		{
			m_InfoDistributor = distro;
			InitializeComponent();
		}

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
			this.checkBoxOverrideMarketEvents = new System.Windows.Forms.CheckBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkBoxOverrideMarketEvents
			// 
			this.checkBoxOverrideMarketEvents.Location = new System.Drawing.Point(16, 64);
			this.checkBoxOverrideMarketEvents.Name = "checkBoxOverrideMarketEvents";
			this.checkBoxOverrideMarketEvents.Size = new System.Drawing.Size(288, 24);
			this.checkBoxOverrideMarketEvents.TabIndex = 0;
			this.checkBoxOverrideMarketEvents.Text = "Override Market Events. ";
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(16, 32);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(88, 24);
			this.buttonStart.TabIndex = 1;
			this.buttonStart.Text = "Start";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(120, 32);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(88, 24);
			this.buttonStop.TabIndex = 1;
			this.buttonStop.Text = "Stop";
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(224, 32);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 24);
			this.buttonCancel.TabIndex = 1;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// FormRoundRobin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 103);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						 this.buttonStart,
						 this.checkBoxOverrideMarketEvents,
						 this.buttonStop,
						 this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRoundRobin";
			this.Text = "Round Robin";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormRoundRobin_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			// Both branches differ only in the second argument, which always equals the checkbox's
			// Checked value.
			if(checkBoxOverrideMarketEvents.Checked)
			{
				m_InfoDistributor.SetRoundRobinState(true,true);
			}
			else
			{
				m_InfoDistributor.SetRoundRobinState(true,false);
			}
			this.Hide();
		}

		private void buttonStop_Click(object sender, System.EventArgs e)
		{
			if(checkBoxOverrideMarketEvents.Checked)
			{
				m_InfoDistributor.SetRoundRobinState(false,true);
			}
			else
			{
				m_InfoDistributor.SetRoundRobinState(false,false);
			}
			this.Hide();

		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		private void FormRoundRobin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}
	}
}
