using System;
using System.Windows.Forms;
using RENBEMEX.MIS.Distributor;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Dialog to start or stop round-robin distribution. It is hidden rather than closed, so one
	/// instance and its checkbox state are reused.
	/// </summary>
	public class FormRoundRobin : System.Windows.Forms.Form
	{
		private InfoDistributor m_InfoDistributor;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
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
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(16, 64);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(288, 24);
			this.checkBox1.TabIndex = 0;
			this.checkBox1.Text = "Override Market Events. ";
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(16, 32);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 24);
			this.button1.TabIndex = 1;
			this.button1.Text = "Start";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(120, 32);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(88, 24);
			this.button2.TabIndex = 1;
			this.button2.Text = "Stop";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(224, 32);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(88, 24);
			this.button3.TabIndex = 1;
			this.button3.Text = "Cancel";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// FormRoundRobin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 103);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						 this.button1,
						 this.checkBox1,
						 this.button2,
						 this.button3});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRoundRobin";
			this.Text = "Round Robin";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormRoundRobin_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			if(checkBox1.Checked)
			{
				// The first argument is start or stop and the second is the "Override Market
				// Events" checkbox.
				m_InfoDistributor.SetRoundRobinState(true,true);
			}
			else
			{
				m_InfoDistributor.SetRoundRobinState(true,false);
			}
			this.Hide();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			if(checkBox1.Checked)
			{
				m_InfoDistributor.SetRoundRobinState(false,true);
			}
			else
			{
				m_InfoDistributor.SetRoundRobinState(false,false);
			}
			this.Hide();

		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Closing is cancelled and the form hidden instead, so a later Show reuses this instance
		/// rather than a disposed one.
		/// </summary>
		private void FormRoundRobin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}
	}
}
