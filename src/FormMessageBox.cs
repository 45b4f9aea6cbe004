/*
 * Shows a small fixed dialog with a caption, a message and a checkbox, and passes the checkbox
 * state to a callback supplied by the caller when OK is pressed. The caller sets RegisterEvent
 * before showing the form. OK only invokes that callback and leaves closing to it or to Cancel,
 * which closes the form without calling it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Summary description for FormMessageBox.
	/// </summary>
    public class FormMessageBox : System.Windows.Forms.Form
    {
        private System.Windows.Forms.RichTextBox txtMessage;
        private System.Windows.Forms.CheckBox chkDump;
        private System.Windows.Forms.GroupBox grpBox;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// Receives the checkbox state at the moment OK is clicked.
        /// </summary>
        public delegate void ExitEventHandler(bool bDump);
        private event ExitEventHandler CallMethod;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// frmName is the caption, displayMessage fills the borderless text box, and chktext labels
        /// the checkbox.
        /// </summary>
        public FormMessageBox(string frmName, string displayMessage, string chktext)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Set after InitializeComponent so these values replace the designer's empty text.
            this.Text = frmName;
            txtMessage.Text = displayMessage;
            chkDump.Text = chktext;            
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


        /// <summary>
        /// Assigning replaces any earlier handler rather than adding one, because the setter writes
        /// the delegate straight into the event's backing field.
        /// </summary>
        public ExitEventHandler RegisterEvent
        {
            get { return CallMethod; }
            set { CallMethod = value; }
        }

        #region Windows Form Designer Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtMessage = new System.Windows.Forms.RichTextBox();
            this.chkDump = new System.Windows.Forms.CheckBox();
            this.grpBox = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessage.Location = new System.Drawing.Point(40, 24);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(208, 32);
            this.txtMessage.TabIndex = 2;
            this.txtMessage.Text = "";
            // 
            // chkDump
            // 
            this.chkDump.Location = new System.Drawing.Point(40, 96);
            this.chkDump.Name = "chkDump";
            this.chkDump.Size = new System.Drawing.Size(176, 24);
            this.chkDump.TabIndex = 3;
            // 
            // grpBox
            // 
            this.grpBox.Location = new System.Drawing.Point(8, 8);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(280, 120);
            this.grpBox.TabIndex = 4;
            this.grpBox.TabStop = false;
            this.grpBox.Enter += new System.EventHandler(this.grpBox_Enter);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(160, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(56, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(96, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(56, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormMessageBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(304, 141);
            this.Controls.Add(this.chkDump);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMessageBox_Closing);
            this.Load += new System.EventHandler(this.FormMessageBox_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Requires RegisterEvent to be set; invoking the delegate when none was assigned
            // throws NullReferenceException. The form stays open after the callback returns.
            RegisterEvent(chkDump.Checked);            
        }

        private void FormMessageBox_Load(object sender, System.EventArgs e)
        {
            this.Icon = null;
        }

        private void grpBox_Enter(object sender, System.EventArgs e)
        {
        
        }

        private void FormMessageBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
