namespace RENBEMEX.MIS.UI
{
	partial class FormConnections
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConnections));
            this.listViewSubscriber = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDealerID = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnGet = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewSubscriber
            // 
            this.listViewSubscriber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewSubscriber.FullRowSelect = true;
            this.listViewSubscriber.Location = new System.Drawing.Point(0, 0);
            this.listViewSubscriber.Name = "listViewSubscriber";
            this.listViewSubscriber.Size = new System.Drawing.Size(569, 467);
            this.listViewSubscriber.TabIndex = 0;
            this.listViewSubscriber.UseCompatibleStateImageBehavior = false;
            this.listViewSubscriber.View = System.Windows.Forms.View.Details;
            this.listViewSubscriber.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewSubscriber_ColumnClick);
            this.listViewSubscriber.SelectedIndexChanged += new System.EventHandler(this.listViewSubscriber_SelectedIndexChanged);
            this.listViewSubscriber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewSubscriber_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "DealerID:";
            // 
            // txtDealerID
            // 
            this.txtDealerID.Location = new System.Drawing.Point(61, 8);
            this.txtDealerID.MaxLength = 100;
            this.txtDealerID.Name = "txtDealerID";
            this.txtDealerID.Size = new System.Drawing.Size(124, 20);
            this.txtDealerID.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnGet);
            this.panel1.Controls.Add(this.txtDealerID);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(569, 36);
            this.panel1.TabIndex = 3;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(191, 7);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(64, 23);
            this.btnGet.TabIndex = 3;
            this.btnGet.Text = "Get";
            this.btnGet.UseVisualStyleBackColor = true;
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listViewSubscriber);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 36);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(569, 467);
            this.panel2.TabIndex = 4;
            // 
            // FormConnections
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(569, 503);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FormConnections";
            this.ShowInTaskbar = false;
            this.Text = "Connections";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormConnections_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormConnections_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormConnections_KeyPress);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private System.Windows.Forms.ListView listViewSubscriber;
		private RENBEMEX.MIS.Distributor.FeedHandler.TCPFeedHandler m_tcpFeedHandler;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDealerID;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Panel panel2;
        private RENBEMEX.MIS.Distributor.FeedHandler.UDPFeedHandler m_Broadcaster;
        private int sortColumn;
	}
}
