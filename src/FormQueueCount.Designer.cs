namespace RENBEMEX.MIS.UI
{
    partial class FormQueueCount
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>   
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblSSLConnCnt = new System.Windows.Forms.Label();
            this.lblTotalConnCnt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblSSLPendingCnt = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblNonSSLPendingCnt = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblNonSSLPendingCnt);
            this.groupBox1.Controls.Add(this.lblSSLPendingCnt);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblSSLConnCnt);
            this.groupBox1.Controls.Add(this.lblTotalConnCnt);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(226, 138);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Queue Count";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(121, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "SSL Connection Count: ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(124, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Total connection Count: ";
            // 
            // lblSSLConnCnt
            // 
            this.lblSSLConnCnt.AutoSize = true;
            this.lblSSLConnCnt.Location = new System.Drawing.Point(187, 81);
            this.lblSSLConnCnt.Name = "lblSSLConnCnt";
            this.lblSSLConnCnt.Size = new System.Drawing.Size(13, 13);
            this.lblSSLConnCnt.TabIndex = 1;
            this.lblSSLConnCnt.Text = "0";
            // 
            // lblTotalConnCnt
            // 
            this.lblTotalConnCnt.AutoSize = true;
            this.lblTotalConnCnt.Location = new System.Drawing.Point(187, 26);
            this.lblTotalConnCnt.Name = "lblTotalConnCnt";
            this.lblTotalConnCnt.Size = new System.Drawing.Size(13, 13);
            this.lblTotalConnCnt.TabIndex = 0;
            this.lblTotalConnCnt.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "SSL Pending Count: ";
            // 
            // lblSSLPendingCnt
            // 
            this.lblSSLPendingCnt.AutoSize = true;
            this.lblSSLPendingCnt.Location = new System.Drawing.Point(187, 109);
            this.lblSSLPendingCnt.Name = "lblSSLPendingCnt";
            this.lblSSLPendingCnt.Size = new System.Drawing.Size(13, 13);
            this.lblSSLPendingCnt.TabIndex = 5;
            this.lblSSLPendingCnt.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "NonSSL Pending Count: ";
            // 
            // lblNonSSLPendingCnt
            // 
            this.lblNonSSLPendingCnt.AutoSize = true;
            this.lblNonSSLPendingCnt.Location = new System.Drawing.Point(187, 53);
            this.lblNonSSLPendingCnt.Name = "lblNonSSLPendingCnt";
            this.lblNonSSLPendingCnt.Size = new System.Drawing.Size(13, 13);
            this.lblNonSSLPendingCnt.TabIndex = 6;
            this.lblNonSSLPendingCnt.Text = "0";
            // 
            // FormQueueCount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(250, 162);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormQueueCount";
            this.Text = "Queue Count";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblSSLConnCnt;
        private System.Windows.Forms.Label lblTotalConnCnt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblSSLPendingCnt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblNonSSLPendingCnt;
    }
}
