/*
 * Shows each message raised by Notifier.Notification in a read-only, unwrapped text box that fills
 * the window. The constructor builds the controls. It may then change the box's colour and font
 * from two ConstantsObj switches, and the first switch wins if both are set. Next it creates the
 * handle and subscribes to the notifications. Any close request is cancelled, so the form and its
 * subscription stay alive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RENBEMEX.Common;
using static RENBEMEX.Common.Constants;

namespace RENBEMEX.MIS.UI
{
	public class FormNotifierLogs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxLog;
        private System.ComponentModel.Container components = null;

		public FormNotifierLogs()
		{           
			Console.WriteLine("Thread Id : " + System.Threading.Thread.CurrentThread.GetHashCode());
			
			InitializeComponent();

            if (ConstantsObj.Enable_WFH_SBS_API)
            {
                textBoxLog.BackColor = Color.AliceBlue;
            }
            else if (ConstantsObj.WFH_API_INTL)
            {
                textBoxLog.BackColor = Color.RosyBrown;
                textBoxLog.Font = new Font("Vrinda", 12);
            }
			// The handle is made here, on the constructing UI thread, so that InvokeRequired is true
			// for a worker thread's notification even before the window is shown.
			CreateHandle();
			Notifier.Notification +=new NotificationEventHandler(Notifier_Notification);
		}

		private void Notifier_Notification(object sender, NotificationEventArgs e)
		{
			if(this.InvokeRequired)
			{
				// Invoke blocks the notifying thread until this same handler has run again on the
				// UI thread, where InvokeRequired is false.
				this.Invoke(new NotificationEventHandler(Notifier_Notification),new object[] {this,e});
				return;
			}
			
			// Messages are joined as given, and no line break is added between them.
			textBoxLog.AppendText(e.Message);
			
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
            this.textBoxLog = new System.Windows.Forms.TextBox();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FormNotifierLogs));
            this.SuspendLayout();
            // 
            // textBoxLog
            // 
            this.textBoxLog.BackColor = System.Drawing.Color.Ivory;
            this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxLog.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular,
                                                            System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.textBoxLog.ForeColor = System.Drawing.Color.MidnightBlue;
            this.textBoxLog.Location = new System.Drawing.Point(0, 0);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLog.Size = new System.Drawing.Size(454, 379);
            this.textBoxLog.TabIndex = 0;
            this.textBoxLog.WordWrap = false;
            // 
            // FormNotifierLogs
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(454, 379);
            this.Controls.Add(this.textBoxLog);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "FormNotifierLogs";
            this.Text = "Logs";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormNotifierLogs_Closing);
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		private void FormNotifierLogs_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
		}
	}
}
