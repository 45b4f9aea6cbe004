using System;
using System.Windows.Forms;
using RENBEMEX.Common;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Asks for the password twice. OK closes the dialog with DialogResult.OK only when both
	/// entries are alike and not empty; the password's hash is then kept in Constants.
	/// </summary>
	public class FormPasswordProtection : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.Label labelConfirm;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.TextBox textBoxConfirm;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		public FormPasswordProtection()
		{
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
		private void InitializeComponent()
		{
			this.labelPassword = new System.Windows.Forms.Label();
			this.labelConfirm = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.textBoxConfirm = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(16, 20);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(112, 20);
			this.labelPassword.TabIndex = 4;
			this.labelPassword.Text = "Password :";
			this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(136, 20);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(160, 20);
			this.textBoxPassword.TabIndex = 0;
			// 
			// labelConfirm
			// 
			this.labelConfirm.Location = new System.Drawing.Point(16, 52);
			this.labelConfirm.Name = "labelConfirm";
			this.labelConfirm.Size = new System.Drawing.Size(112, 20);
			this.labelConfirm.TabIndex = 5;
			this.labelConfirm.Text = "Confirm Password :";
			this.labelConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxConfirm
			// 
			this.textBoxConfirm.Location = new System.Drawing.Point(136, 52);
			this.textBoxConfirm.Name = "textBoxConfirm";
			this.textBoxConfirm.PasswordChar = '*';
			this.textBoxConfirm.Size = new System.Drawing.Size(160, 20);
			this.textBoxConfirm.TabIndex = 1;
			// 
			// labelMessage
			// 
			this.labelMessage.ForeColor = System.Drawing.Color.Red;
			this.labelMessage.Location = new System.Drawing.Point(16, 80);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(280, 20);
			this.labelMessage.TabIndex = 6;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(136, 108);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(221, 108);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			// 
			// FormPasswordProtection
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(312, 144);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelConfirm);
			this.Controls.Add(this.textBoxConfirm);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPasswordProtection";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Password Protection";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// An empty first entry is rejected before comparing, so two empty entries never pass.
			if (textBoxPassword.Text.Length == 0)
			{
				labelMessage.Text = "Please enter a password.";
				return;
			}
			if (textBoxPassword.Text != textBoxConfirm.Text)
			{
				labelMessage.Text = "The two entries differ.";
				// Only the confirmation is cleared, leaving the first entry to retype against.
				textBoxConfirm.Text = "";
				return;
			}
			// The password is stored before DialogResult is set. Setting DialogResult closes a
			// modal dialog and hands OK to the caller.
			Constants.ConstantsObj.SetPassword(textBoxPassword.Text);
			this.DialogResult = DialogResult.OK;
		}
	}
}
