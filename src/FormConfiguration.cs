/*
 * Shows the application's receiver and distributor configuration, taken from an AppConfig object,
 * together with SSL settings read from Constants.ConstantsObj. A two-node tree on the left
 * switches between two overlapping group boxes, and within each box panels are shown, hidden or
 * moved to match the startup mode and the distributor type. InitializeApp clears and refills every
 * control, and it runs from the constructor, on Load and on each visibility change, so the display
 * follows the current Config. Every text box is read-only and every combo box and checkbox is
 * disabled, so nothing is edited here. Closing is cancelled and the form is only hidden, so one
 * instance is reused.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using RENBEMEX.Common;

namespace RENBEMEX.MIS.UI
{
	/// <summary>
	/// Summary description for FormConfiguration.
	/// </summary>
    #region FormConfiguration
	public class FormConfiguration : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TreeView treeViewConfiguration;
		private System.Windows.Forms.ImageList imageListTree;
		private System.Windows.Forms.GroupBox groupBoxInfoReceiver;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxTCPConfigurationPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTCPConfigurationIPAddress;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxOMSConfigurationPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxOMSConfigurationIPAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxDBServer;
        private System.Windows.Forms.TextBox textBoxDatabase;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxUserId;
        private System.Windows.Forms.Panel panelSBS;
        private System.Windows.Forms.Panel panelMIS;
        private System.Windows.Forms.ComboBox comboBoxStartUpMode;
        private System.Windows.Forms.TextBox textBoxMSMQFormat;
        private System.Windows.Forms.TextBox textBoxMSMQPath;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox textBoxRecoveryMSMQPath;
        private System.Windows.Forms.TextBox textBoxRecoveryMSMQFormat;


        /// <summary>
        /// Holds the configuration that InitializeApp reads; replacing it through Config does not
        /// refresh the controls until the next Load or visibility change.
        /// </summary>
        private RENBEMEX.Common.AppConfig m_Config = null;

        private System.Windows.Forms.GroupBox groupBoxInfoDistributor;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox comboBoxDistributorMode;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxLocalIPAddress;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxLocalPort;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxMaximumAllowedSubscribers;
        private System.Windows.Forms.Panel panelTCPIP;
        private System.Windows.Forms.ListView listViewUDPProfile;
        private System.Windows.Forms.Panel panelUDP;
        private System.Windows.Forms.CheckBox checkBoxTCPCompressData;
        private System.Windows.Forms.CheckBox checkBoxUDPCompressData;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
		private System.ComponentModel.IContainer components;

        public RENBEMEX.Common.AppConfig Config
        {
            get { return m_Config; }
            set { m_Config = value; }
        }

        /// <summary>
        /// Config is stored before InitializeApp runs because the loaders read it; a null Config
        /// throws on the first access to Config.Mode.
        /// </summary>
        public FormConfiguration( RENBEMEX.Common.AppConfig Config )
		{
			//
			// Required for Windows Form Designer support
			//
			m_Config = Config;

			InitializeComponent();

            InitializeApp();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases components, the container that owns imageListTree.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfiguration));
            this.treeViewConfiguration = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxInfoDistributor = new System.Windows.Forms.GroupBox();
            this.panelUDP = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.listViewUDPProfile = new System.Windows.Forms.ListView();
            this.checkBoxUDPCompressData = new System.Windows.Forms.CheckBox();
            this.panelTCPIP = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxMaximumAllowedSubscribers = new System.Windows.Forms.TextBox();
            this.checkBoxTCPCompressData = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxLocalIPAddress = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxLocalPort = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.comboBoxDistributorMode = new System.Windows.Forms.ComboBox();
            this.groupBoxInfoReceiver = new System.Windows.Forms.GroupBox();
            this.panelMIS = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxRecoveryMSMQFormat = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxRecoveryMSMQPath = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxUserId = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxDatabase = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxDBServer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxOMSConfigurationPort = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxOMSConfigurationIPAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxMSMQFormat = new System.Windows.Forms.TextBox();
            this.textBoxMSMQPath = new System.Windows.Forms.TextBox();
            this.panelSBS = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxTCPConfigurationPort = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTCPConfigurationIPAddress = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxStartUpMode = new System.Windows.Forms.ComboBox();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.panelSSL = new System.Windows.Forms.Panel();
            this.label19 = new System.Windows.Forms.Label();
            this.lblSSLCertificate = new System.Windows.Forms.Label();
            this.lblSSLPort = new System.Windows.Forms.Label();
            this.txtServerCertificateFile = new System.Windows.Forms.TextBox();
            this.txtSSLPort = new System.Windows.Forms.TextBox();
            this.chkSSLEnabled = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.groupBoxInfoDistributor.SuspendLayout();
            this.panelUDP.SuspendLayout();
            this.panelTCPIP.SuspendLayout();
            this.groupBoxInfoReceiver.SuspendLayout();
            this.panelMIS.SuspendLayout();
            this.panelSBS.SuspendLayout();
            this.panelSSL.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewConfiguration
            // 
            this.treeViewConfiguration.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeViewConfiguration.Location = new System.Drawing.Point(0, 0);
            this.treeViewConfiguration.Name = "treeViewConfiguration";
            this.treeViewConfiguration.Size = new System.Drawing.Size(150, 470);
            this.treeViewConfiguration.TabIndex = 0;
            this.treeViewConfiguration.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewConfiguration_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(150, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(6, 470);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBoxInfoDistributor);
            this.panel1.Controls.Add(this.groupBoxInfoReceiver);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(156, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(495, 470);
            this.panel1.TabIndex = 2;
            // 
            // groupBoxInfoDistributor
            // 
            this.groupBoxInfoDistributor.Controls.Add(this.panelSSL);
            this.groupBoxInfoDistributor.Controls.Add(this.panelUDP);
            this.groupBoxInfoDistributor.Controls.Add(this.panelTCPIP);
            this.groupBoxInfoDistributor.Controls.Add(this.label15);
            this.groupBoxInfoDistributor.Controls.Add(this.comboBoxDistributorMode);
            this.groupBoxInfoDistributor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxInfoDistributor.Location = new System.Drawing.Point(0, 0);
            this.groupBoxInfoDistributor.Name = "groupBoxInfoDistributor";
            this.groupBoxInfoDistributor.Size = new System.Drawing.Size(495, 470);
            this.groupBoxInfoDistributor.TabIndex = 1;
            this.groupBoxInfoDistributor.TabStop = false;
            this.groupBoxInfoDistributor.Text = "InfoDistributor";
            // 
            // panelUDP
            // 
            this.panelUDP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUDP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelUDP.Controls.Add(this.label18);
            this.panelUDP.Controls.Add(this.listViewUDPProfile);
            this.panelUDP.Controls.Add(this.checkBoxUDPCompressData);
            this.panelUDP.Location = new System.Drawing.Point(16, 374);
            this.panelUDP.Name = "panelUDP";
            this.panelUDP.Size = new System.Drawing.Size(473, 88);
            this.panelUDP.TabIndex = 21;
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(9, 2);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(457, 19);
            this.label18.TabIndex = 20;
            this.label18.Text = "UDP";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewUDPProfile
            // 
            this.listViewUDPProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewUDPProfile.Location = new System.Drawing.Point(9, 43);
            this.listViewUDPProfile.Name = "listViewUDPProfile";
            this.listViewUDPProfile.Size = new System.Drawing.Size(454, 31);
            this.listViewUDPProfile.TabIndex = 17;
            this.listViewUDPProfile.UseCompatibleStateImageBehavior = false;
            // 
            // checkBoxUDPCompressData
            // 
            this.checkBoxUDPCompressData.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUDPCompressData.Enabled = false;
            this.checkBoxUDPCompressData.Location = new System.Drawing.Point(10, 19);
            this.checkBoxUDPCompressData.Name = "checkBoxUDPCompressData";
            this.checkBoxUDPCompressData.Size = new System.Drawing.Size(115, 17);
            this.checkBoxUDPCompressData.TabIndex = 16;
            this.checkBoxUDPCompressData.Text = "Compress Data :";
            // 
            // panelTCPIP
            // 
            this.panelTCPIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTCPIP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelTCPIP.Controls.Add(this.label17);
            this.panelTCPIP.Controls.Add(this.label13);
            this.panelTCPIP.Controls.Add(this.textBoxMaximumAllowedSubscribers);
            this.panelTCPIP.Controls.Add(this.checkBoxTCPCompressData);
            this.panelTCPIP.Controls.Add(this.label14);
            this.panelTCPIP.Controls.Add(this.textBoxLocalIPAddress);
            this.panelTCPIP.Controls.Add(this.label16);
            this.panelTCPIP.Controls.Add(this.textBoxLocalPort);
            this.panelTCPIP.Location = new System.Drawing.Point(16, 77);
            this.panelTCPIP.Name = "panelTCPIP";
            this.panelTCPIP.Size = new System.Drawing.Size(470, 163);
            this.panelTCPIP.TabIndex = 20;
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(5, 5);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(453, 19);
            this.label17.TabIndex = 19;
            this.label17.Text = "TCP";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(11, 130);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(184, 19);
            this.label13.TabIndex = 18;
            this.label13.Text = "Maximum Allowed Subscribers:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxMaximumAllowedSubscribers
            // 
            this.textBoxMaximumAllowedSubscribers.Location = new System.Drawing.Point(204, 128);
            this.textBoxMaximumAllowedSubscribers.Name = "textBoxMaximumAllowedSubscribers";
            this.textBoxMaximumAllowedSubscribers.ReadOnly = true;
            this.textBoxMaximumAllowedSubscribers.Size = new System.Drawing.Size(197, 21);
            this.textBoxMaximumAllowedSubscribers.TabIndex = 17;
            this.textBoxMaximumAllowedSubscribers.Text = "textBoxMaximumAllowedSubscribers";
            // 
            // checkBoxTCPCompressData
            // 
            this.checkBoxTCPCompressData.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxTCPCompressData.Enabled = false;
            this.checkBoxTCPCompressData.Location = new System.Drawing.Point(100, 101);
            this.checkBoxTCPCompressData.Name = "checkBoxTCPCompressData";
            this.checkBoxTCPCompressData.Size = new System.Drawing.Size(116, 17);
            this.checkBoxTCPCompressData.TabIndex = 16;
            this.checkBoxTCPCompressData.Text = "Compress Data :";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(31, 43);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(165, 19);
            this.label14.TabIndex = 13;
            this.label14.Text = "Local IPAddress :";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxLocalIPAddress
            // 
            this.textBoxLocalIPAddress.Location = new System.Drawing.Point(204, 41);
            this.textBoxLocalIPAddress.Name = "textBoxLocalIPAddress";
            this.textBoxLocalIPAddress.ReadOnly = true;
            this.textBoxLocalIPAddress.Size = new System.Drawing.Size(197, 21);
            this.textBoxLocalIPAddress.TabIndex = 12;
            this.textBoxLocalIPAddress.Text = "textBoxLocalIPAddress";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(30, 72);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(165, 19);
            this.label16.TabIndex = 15;
            this.label16.Text = "LocalPort :";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxLocalPort
            // 
            this.textBoxLocalPort.Location = new System.Drawing.Point(204, 70);
            this.textBoxLocalPort.Name = "textBoxLocalPort";
            this.textBoxLocalPort.ReadOnly = true;
            this.textBoxLocalPort.Size = new System.Drawing.Size(197, 21);
            this.textBoxLocalPort.TabIndex = 14;
            this.textBoxLocalPort.Text = "textBoxLocalPort";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(23, 36);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(119, 20);
            this.label15.TabIndex = 19;
            this.label15.Text = "Distributor Mode :";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxDistributorMode
            // 
            this.comboBoxDistributorMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDistributorMode.Enabled = false;
            this.comboBoxDistributorMode.Location = new System.Drawing.Point(153, 30);
            this.comboBoxDistributorMode.Name = "comboBoxDistributorMode";
            this.comboBoxDistributorMode.Size = new System.Drawing.Size(186, 21);
            this.comboBoxDistributorMode.TabIndex = 18;
            // 
            // groupBoxInfoReceiver
            // 
            this.groupBoxInfoReceiver.Controls.Add(this.panelMIS);
            this.groupBoxInfoReceiver.Controls.Add(this.panelSBS);
            this.groupBoxInfoReceiver.Controls.Add(this.label9);
            this.groupBoxInfoReceiver.Controls.Add(this.comboBoxStartUpMode);
            this.groupBoxInfoReceiver.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxInfoReceiver.Location = new System.Drawing.Point(0, 0);
            this.groupBoxInfoReceiver.Name = "groupBoxInfoReceiver";
            this.groupBoxInfoReceiver.Size = new System.Drawing.Size(495, 470);
            this.groupBoxInfoReceiver.TabIndex = 0;
            this.groupBoxInfoReceiver.TabStop = false;
            this.groupBoxInfoReceiver.Text = "InfoReceiver";
            // 
            // panelMIS
            // 
            this.panelMIS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMIS.Controls.Add(this.label10);
            this.panelMIS.Controls.Add(this.textBoxRecoveryMSMQFormat);
            this.panelMIS.Controls.Add(this.label12);
            this.panelMIS.Controls.Add(this.textBoxRecoveryMSMQPath);
            this.panelMIS.Controls.Add(this.label11);
            this.panelMIS.Controls.Add(this.textBoxUserId);
            this.panelMIS.Controls.Add(this.label7);
            this.panelMIS.Controls.Add(this.textBoxDatabase);
            this.panelMIS.Controls.Add(this.label8);
            this.panelMIS.Controls.Add(this.textBoxDBServer);
            this.panelMIS.Controls.Add(this.label5);
            this.panelMIS.Controls.Add(this.textBoxOMSConfigurationPort);
            this.panelMIS.Controls.Add(this.label6);
            this.panelMIS.Controls.Add(this.textBoxOMSConfigurationIPAddress);
            this.panelMIS.Controls.Add(this.label3);
            this.panelMIS.Controls.Add(this.label4);
            this.panelMIS.Controls.Add(this.textBoxMSMQFormat);
            this.panelMIS.Controls.Add(this.textBoxMSMQPath);
            this.panelMIS.Location = new System.Drawing.Point(23, 160);
            this.panelMIS.Name = "panelMIS";
            this.panelMIS.Size = new System.Drawing.Size(463, 290);
            this.panelMIS.TabIndex = 19;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(25, 262);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(169, 19);
            this.label10.TabIndex = 33;
            this.label10.Text = "Recovery MSMQ Format :";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRecoveryMSMQFormat
            // 
            this.textBoxRecoveryMSMQFormat.Location = new System.Drawing.Point(201, 262);
            this.textBoxRecoveryMSMQFormat.Name = "textBoxRecoveryMSMQFormat";
            this.textBoxRecoveryMSMQFormat.ReadOnly = true;
            this.textBoxRecoveryMSMQFormat.Size = new System.Drawing.Size(197, 21);
            this.textBoxRecoveryMSMQFormat.TabIndex = 32;
            this.textBoxRecoveryMSMQFormat.Text = "textBoxRecoveryMSMQFormat";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(28, 233);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(166, 19);
            this.label12.TabIndex = 31;
            this.label12.Text = "Recovery MSMQ Path :";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxRecoveryMSMQPath
            // 
            this.textBoxRecoveryMSMQPath.Location = new System.Drawing.Point(201, 233);
            this.textBoxRecoveryMSMQPath.Name = "textBoxRecoveryMSMQPath";
            this.textBoxRecoveryMSMQPath.ReadOnly = true;
            this.textBoxRecoveryMSMQPath.Size = new System.Drawing.Size(197, 21);
            this.textBoxRecoveryMSMQPath.TabIndex = 30;
            this.textBoxRecoveryMSMQPath.Text = "textBoxRecoveryMSMQPath";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(25, 205);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(169, 19);
            this.label11.TabIndex = 29;
            this.label11.Text = "User Id  :";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxUserId
            // 
            this.textBoxUserId.Location = new System.Drawing.Point(201, 205);
            this.textBoxUserId.Name = "textBoxUserId";
            this.textBoxUserId.ReadOnly = true;
            this.textBoxUserId.Size = new System.Drawing.Size(197, 21);
            this.textBoxUserId.TabIndex = 28;
            this.textBoxUserId.Text = "textBoxUserId";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(28, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(166, 19);
            this.label7.TabIndex = 27;
            this.label7.Text = "Database :";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxDatabase
            // 
            this.textBoxDatabase.Location = new System.Drawing.Point(201, 176);
            this.textBoxDatabase.Name = "textBoxDatabase";
            this.textBoxDatabase.ReadOnly = true;
            this.textBoxDatabase.Size = new System.Drawing.Size(197, 21);
            this.textBoxDatabase.TabIndex = 26;
            this.textBoxDatabase.Text = "textBoxDatabase";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(25, 145);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(169, 19);
            this.label8.TabIndex = 25;
            this.label8.Text = "DBServer  :";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxDBServer
            // 
            this.textBoxDBServer.Location = new System.Drawing.Point(201, 145);
            this.textBoxDBServer.Name = "textBoxDBServer";
            this.textBoxDBServer.ReadOnly = true;
            this.textBoxDBServer.Size = new System.Drawing.Size(197, 21);
            this.textBoxDBServer.TabIndex = 24;
            this.textBoxDBServer.Text = "textBoxDBServer  ";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(28, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(166, 19);
            this.label5.TabIndex = 23;
            this.label5.Text = "OMS Port :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxOMSConfigurationPort
            // 
            this.textBoxOMSConfigurationPort.Location = new System.Drawing.Point(201, 114);
            this.textBoxOMSConfigurationPort.Name = "textBoxOMSConfigurationPort";
            this.textBoxOMSConfigurationPort.ReadOnly = true;
            this.textBoxOMSConfigurationPort.Size = new System.Drawing.Size(197, 21);
            this.textBoxOMSConfigurationPort.TabIndex = 22;
            this.textBoxOMSConfigurationPort.Text = "textBoxOMSConfigurationPort";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(25, 82);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(169, 19);
            this.label6.TabIndex = 21;
            this.label6.Text = "OMS IPAddress :";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxOMSConfigurationIPAddress
            // 
            this.textBoxOMSConfigurationIPAddress.Location = new System.Drawing.Point(201, 82);
            this.textBoxOMSConfigurationIPAddress.Name = "textBoxOMSConfigurationIPAddress";
            this.textBoxOMSConfigurationIPAddress.ReadOnly = true;
            this.textBoxOMSConfigurationIPAddress.Size = new System.Drawing.Size(197, 21);
            this.textBoxOMSConfigurationIPAddress.TabIndex = 20;
            this.textBoxOMSConfigurationIPAddress.Text = "textBoxOMSConfigurationIPAddress";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(28, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(166, 19);
            this.label3.TabIndex = 19;
            this.label3.Text = "MSMQ Format :";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(28, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(166, 19);
            this.label4.TabIndex = 17;
            this.label4.Text = "MSMQ Path :";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxMSMQFormat
            // 
            this.textBoxMSMQFormat.Location = new System.Drawing.Point(201, 51);
            this.textBoxMSMQFormat.Name = "textBoxMSMQFormat";
            this.textBoxMSMQFormat.ReadOnly = true;
            this.textBoxMSMQFormat.Size = new System.Drawing.Size(197, 21);
            this.textBoxMSMQFormat.TabIndex = 18;
            this.textBoxMSMQFormat.Text = "textBoxMSMQFormat";
            // 
            // textBoxMSMQPath
            // 
            this.textBoxMSMQPath.Location = new System.Drawing.Point(201, 20);
            this.textBoxMSMQPath.Name = "textBoxMSMQPath";
            this.textBoxMSMQPath.ReadOnly = true;
            this.textBoxMSMQPath.Size = new System.Drawing.Size(197, 21);
            this.textBoxMSMQPath.TabIndex = 16;
            this.textBoxMSMQPath.Text = "textBoxMSMQPath";
            // 
            // panelSBS
            // 
            this.panelSBS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSBS.Controls.Add(this.label2);
            this.panelSBS.Controls.Add(this.textBoxTCPConfigurationPort);
            this.panelSBS.Controls.Add(this.label1);
            this.panelSBS.Controls.Add(this.textBoxTCPConfigurationIPAddress);
            this.panelSBS.Location = new System.Drawing.Point(23, 63);
            this.panelSBS.Name = "panelSBS";
            this.panelSBS.Size = new System.Drawing.Size(463, 85);
            this.panelSBS.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(28, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(166, 19);
            this.label2.TabIndex = 7;
            this.label2.Text = "MIS/SBS Port :";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxTCPConfigurationPort
            // 
            this.textBoxTCPConfigurationPort.Location = new System.Drawing.Point(201, 51);
            this.textBoxTCPConfigurationPort.Name = "textBoxTCPConfigurationPort";
            this.textBoxTCPConfigurationPort.ReadOnly = true;
            this.textBoxTCPConfigurationPort.Size = new System.Drawing.Size(197, 21);
            this.textBoxTCPConfigurationPort.TabIndex = 6;
            this.textBoxTCPConfigurationPort.Text = "textBoxTCPConfigurationPort";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(28, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 19);
            this.label1.TabIndex = 5;
            this.label1.Text = "MIS/SBS IPAddress :";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxTCPConfigurationIPAddress
            // 
            this.textBoxTCPConfigurationIPAddress.Location = new System.Drawing.Point(201, 20);
            this.textBoxTCPConfigurationIPAddress.Name = "textBoxTCPConfigurationIPAddress";
            this.textBoxTCPConfigurationIPAddress.ReadOnly = true;
            this.textBoxTCPConfigurationIPAddress.Size = new System.Drawing.Size(197, 21);
            this.textBoxTCPConfigurationIPAddress.TabIndex = 4;
            this.textBoxTCPConfigurationIPAddress.Text = "textBoxTCPConfigurationIPAddress";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(22, 39);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(119, 20);
            this.label9.TabIndex = 17;
            this.label9.Text = "StartUp Mode :";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxStartUpMode
            // 
            this.comboBoxStartUpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStartUpMode.Enabled = false;
            this.comboBoxStartUpMode.Location = new System.Drawing.Point(153, 33);
            this.comboBoxStartUpMode.Name = "comboBoxStartUpMode";
            this.comboBoxStartUpMode.Size = new System.Drawing.Size(185, 21);
            this.comboBoxStartUpMode.TabIndex = 16;
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "");
            this.imageListTree.Images.SetKeyName(1, "");
            // 
            // panelSSL
            // 
            this.panelSSL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSSL.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSSL.Controls.Add(this.chkSSLEnabled);
            this.panelSSL.Controls.Add(this.txtSSLPort);
            this.panelSSL.Controls.Add(this.txtServerCertificateFile);
            this.panelSSL.Controls.Add(this.lblSSLPort);
            this.panelSSL.Controls.Add(this.lblSSLCertificate);
            this.panelSSL.Controls.Add(this.label19);
            this.panelSSL.Location = new System.Drawing.Point(16, 246);
            this.panelSSL.Name = "panelSSL";
            this.panelSSL.Size = new System.Drawing.Size(470, 122);
            this.panelSSL.TabIndex = 22;
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold);
            this.label19.Location = new System.Drawing.Point(3, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(453, 26);
            this.label19.TabIndex = 0;
            this.label19.Text = "SSL";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSSLCertificate
            // 
            this.lblSSLCertificate.Location = new System.Drawing.Point(34, 55);
            this.lblSSLCertificate.Name = "lblSSLCertificate";
            this.lblSSLCertificate.Size = new System.Drawing.Size(162, 23);
            this.lblSSLCertificate.TabIndex = 1;
            this.lblSSLCertificate.Text = "ServerCertificateFile:";
            this.lblSSLCertificate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSSLPort
            // 
            this.lblSSLPort.Location = new System.Drawing.Point(95, 81);
            this.lblSSLPort.Name = "lblSSLPort";
            this.lblSSLPort.Size = new System.Drawing.Size(100, 23);
            this.lblSSLPort.TabIndex = 2;
            this.lblSSLPort.Text = "SSL Port:";
            this.lblSSLPort.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtServerCertificateFile
            // 
            this.txtServerCertificateFile.Location = new System.Drawing.Point(204, 56);
            this.txtServerCertificateFile.Name = "txtServerCertificateFile";
            this.txtServerCertificateFile.ReadOnly = true;
            this.txtServerCertificateFile.Size = new System.Drawing.Size(197, 21);
            this.txtServerCertificateFile.TabIndex = 3;
            // 
            // txtSSLPort
            // 
            this.txtSSLPort.Location = new System.Drawing.Point(204, 84);
            this.txtSSLPort.Name = "txtSSLPort";
            this.txtSSLPort.ReadOnly = true;
            this.txtSSLPort.Size = new System.Drawing.Size(197, 21);
            this.txtSSLPort.TabIndex = 4;
            // 
            // chkSSLEnabled
            // 
            this.chkSSLEnabled.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSSLEnabled.Enabled = false;
            this.chkSSLEnabled.Location = new System.Drawing.Point(127, 28);
            this.chkSSLEnabled.Name = "chkSSLEnabled";
            this.chkSSLEnabled.Size = new System.Drawing.Size(90, 19);
            this.chkSSLEnabled.TabIndex = 5;
            this.chkSSLEnabled.Text = "SSL Enabled:";
            this.chkSSLEnabled.UseVisualStyleBackColor = true;
            // 
            // FormConfiguration
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(651, 470);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treeViewConfiguration);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormConfiguration";
            this.ShowInTaskbar = false;
            this.Text = "Configuration";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormConfiguration_Closing);
            this.Load += new System.EventHandler(this.FormConfiguration_Load);
            this.VisibleChanged += new System.EventHandler(this.FormConfiguration_VisibleChanged);
            this.panel1.ResumeLayout(false);
            this.groupBoxInfoDistributor.ResumeLayout(false);
            this.panelUDP.ResumeLayout(false);
            this.panelTCPIP.ResumeLayout(false);
            this.panelTCPIP.PerformLayout();
            this.groupBoxInfoReceiver.ResumeLayout(false);
            this.panelMIS.ResumeLayout(false);
            this.panelMIS.PerformLayout();
            this.panelSBS.ResumeLayout(false);
            this.panelSBS.PerformLayout();
            this.panelSSL.ResumeLayout(false);
            this.panelSSL.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// These SSL controls are declared after the designer method but are created and placed
        /// inside it, like the other fields.
        /// </summary>
        private System.Windows.Forms.Panel panelSSL;
        private System.Windows.Forms.TextBox txtSSLPort;
        private System.Windows.Forms.TextBox txtServerCertificateFile;
        private System.Windows.Forms.Label lblSSLPort;
        private System.Windows.Forms.Label lblSSLCertificate;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox chkSSLEnabled;
		#endregion

        #region Methods
        /// <summary>
        /// Each step clears what it fills, so repeated calls from Load and VisibleChanged replace
        /// items instead of adding duplicates.
        /// </summary>
        private void InitializeApp() 
        {
            BuildTree();
            LoadInfoReceiverSettings(Config);
            LoadInfoDistributorSettings(Config);
        }

        private void BuildTree() 
        {
            treeViewConfiguration.BeginUpdate();

            treeViewConfiguration.Nodes.Clear();
            treeViewConfiguration.ImageList = imageListTree;

            // Node indexes 0 and 1 are the cases handled in treeViewConfiguration_AfterSelect;
            // image 0 is shown normally and image 1 when the node is selected.
            treeViewConfiguration.Nodes.Add(new TreeNode("InfoReceiver", 0, 1));
            treeViewConfiguration.Nodes.Add(new TreeNode("InfoDistributor", 0, 1));

            treeViewConfiguration.EndUpdate();
            // Both group boxes are docked to fill panel1, so they overlap, and only their Visible
            // flags decide which one is seen.
            groupBoxInfoDistributor.Top = groupBoxInfoReceiver.Top;
            groupBoxInfoDistributor.Left = groupBoxInfoReceiver.Left;
        }
        
        private void LoadInfoReceiverSettings(RENBEMEX.Common.AppConfig Config)
        {
            comboBoxStartUpMode.Items.Clear();
            // The combo box holds one item, the current mode, selected at index 0; since it is
            // disabled it only displays the mode.
            comboBoxStartUpMode.Items.Add(Config.Mode.ToString());
            comboBoxStartUpMode.SelectedIndex = 0;       

            // The designer puts panelMIS at y=160 and panelSBS at y=63; after this both sit at 63,
            // so whichever one is visible appears directly under the mode combo.
            panelMIS.Top = panelSBS.Top;
            panelMIS.Left = panelSBS.Left;

            // If the mode is neither MIS nor SBS and the static ApplicationStartupMode is not
            // FEED_HANDLER, neither branch runs and both panels keep their previous visibility.
            if( Config.Mode == StartUpMode.MIS )
            {
                panelMIS.Visible = true;
                panelSBS.Visible = false;
            }
            else if (Config.Mode == StartUpMode.SBS || RENBEMEX.Common.AppConfig.ApplicationStartupMode == StartUpMode.FEED_HANDLER)
            {
                panelMIS.Visible = false;
                panelSBS.Visible = true;
            }
    

            // All fields are filled whatever the mode, so hidden panels still hold current values.
            textBoxTCPConfigurationIPAddress.Text = Config.ReceiverConfig.TCPConfiguration.IPAddress;
            textBoxTCPConfigurationPort.Text = Config.ReceiverConfig.TCPConfiguration.Port.ToString();

            textBoxMSMQPath.Text = Config.ReceiverConfig.MSMQConfiguration.Path;
            textBoxMSMQFormat.Text = Config.ReceiverConfig.MSMQConfiguration.Format.ToString();
            
            textBoxOMSConfigurationIPAddress.Text = Config.ReceiverConfig.OMSConfiguration.IPAddress;
            textBoxOMSConfigurationPort.Text = Config.ReceiverConfig.OMSConfiguration.Port.ToString();

            textBoxDatabase.Text = Config.ReceiverConfig.DatabaseConfiguration.Database;
            textBoxDBServer.Text = Config.ReceiverConfig.DatabaseConfiguration.DBServer;
            textBoxUserId.Text = Config.ReceiverConfig.DatabaseConfiguration.UserId;

            textBoxRecoveryMSMQPath.Text = Config.RecoveryConfig.Path;
            textBoxRecoveryMSMQFormat.Text = Config.RecoveryConfig.Format.ToString();
        }

        private void LoadInfoDistributorSettings(RENBEMEX.Common.AppConfig Config)
        {
            UDPConnectionProfile UDPConnectionProfileObj = null;

            comboBoxDistributorMode.Items.Clear();
            // As with the startup mode, the combo box shows only the configured distributor type,
            // at index 0.
            comboBoxDistributorMode.Items.Add(Config.DistributionConfig.DistributorType.ToString());
            comboBoxDistributorMode.SelectedIndex = 0;

            // Only the TCP branch sets panelSSL.Visible; the UDP and TCPUDP branches leave the SSL
            // panel as it was.
            if( Config.DistributionConfig.DistributorType == FeedHandlerType.TCP )
            {
                panelTCPIP.Visible = true;
                panelUDP.Visible = false;
                panelSSL.Visible = true;
            }
            else if( Config.DistributionConfig.DistributorType == FeedHandlerType.UDP )
            {
                panelTCPIP.Visible = false;
                panelUDP.Visible = true;
                // With UDP alone the TCP panel is hidden, so the UDP panel moves up into its
                // place; a TCPUDP load moves it back below the SSL panel.
                panelUDP.Top = panelTCPIP.Top;
            }
            else if( Config.DistributionConfig.DistributorType == FeedHandlerType.TCPUDP )
            {
                panelTCPIP.Visible = true;
                panelUDP.Visible = true;
                // With the designer layout, panelTCPIP ends at 77+163=240 and panelSSL spans 246
                // to 368, so the gap is 6 and the UDP panel is placed at 368+6=374.
                panelUDP.Top = panelSSL.Bottom + (panelSSL.Top - panelTCPIP.Bottom);
            }

            textBoxLocalIPAddress.Text = Config.DistributionConfig.TCPLocalIp;
            textBoxLocalPort.Text = Config.DistributionConfig.TCPLocalPort.ToString();
            checkBoxTCPCompressData.Checked = Config.DistributionConfig.TCPCompressData;
            textBoxMaximumAllowedSubscribers.Text = Config.DistributionConfig.TCPMaxAllowedSubscribers.ToString();
            checkBoxUDPCompressData.Checked = Config.DistributionConfig.UDPCompressData;

            // The SSL values come from the shared constants object, not from Config, so they do
            // not change when Config is replaced.
            txtServerCertificateFile.Text = Constants.ConstantsObj.ServerCertFile;
            txtSSLPort.Text = Constants.ConstantsObj.TCPSSLPort.ToString();
            // The disabled checkbox only reflects the Enable_SSL flag.
            if (Constants.ConstantsObj.Enable_SSL)
            {
                chkSSLEnabled.Checked = true;
            }
            else
            {
                chkSSLEnabled.Checked = false;
            }

            // Details view is needed for the column headers and subitems to appear; the columns
            // are cleared first so repeated loads do not add more.
            listViewUDPProfile.View = System.Windows.Forms.View.Details;

            listViewUDPProfile.Columns.Clear();
            System.Windows.Forms.ColumnHeader columnHeaderName = new System.Windows.Forms.ColumnHeader();
            columnHeaderName.Text = "Name";
            listViewUDPProfile.Columns.Add(columnHeaderName);

            System.Windows.Forms.ColumnHeader columnHeaderRemoteAddress = new System.Windows.Forms.ColumnHeader();
            columnHeaderRemoteAddress.Text = "RemoteAddress";
            listViewUDPProfile.Columns.Add(columnHeaderRemoteAddress);

            System.Windows.Forms.ColumnHeader columnHeaderRemotePort = new System.Windows.Forms.ColumnHeader();
            columnHeaderRemotePort.Text = "RemotePort";
            listViewUDPProfile.Columns.Add(columnHeaderRemotePort);

            System.Windows.Forms.ColumnHeader columnHeaderMulticastGroup = new System.Windows.Forms.ColumnHeader();
            columnHeaderMulticastGroup.Text = "MulticastGroup";
            listViewUDPProfile.Columns.Add(columnHeaderMulticastGroup);

            System.Windows.Forms.ColumnHeader columnHeaderLocalAddress = new System.Windows.Forms.ColumnHeader();
            columnHeaderLocalAddress.Text = "LocalAddress";
            listViewUDPProfile.Columns.Add(columnHeaderLocalAddress);

            System.Windows.Forms.ColumnHeader columnHeaderSegments = new System.Windows.Forms.ColumnHeader();
            columnHeaderSegments.Text = "SegmentIds";
            listViewUDPProfile.Columns.Add(columnHeaderSegments);

            listViewUDPProfile.Items.Clear();
           

            // Each profile becomes one row. The list entries are cast to UDPConnectionProfile, so
            // any other element type throws InvalidCastException.
            for( int UDPConnectionProfileCount = 0; UDPConnectionProfileCount < Config.DistributionConfig.UDPConnectionProfileList.Count; UDPConnectionProfileCount++ )
            {
                UDPConnectionProfileObj = (UDPConnectionProfile) Config.DistributionConfig.UDPConnectionProfileList[UDPConnectionProfileCount];

                // Subitems must be added in the same order as the columns above: name, remote
                // address, remote port, multicast group, local address, segments.
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.Text = UDPConnectionProfileObj.ProfileName;
                lvi.SubItems.Add(UDPConnectionProfileObj.RemoteAddress);
                lvi.SubItems.Add(UDPConnectionProfileObj.RemotePort.ToString());
                lvi.SubItems.Add(UDPConnectionProfileObj.MulticastGroup);
                lvi.SubItems.Add(UDPConnectionProfileObj.LocalAddress);

                 // Segment ids are wrapped in braces and joined, for example ids 3 and 7 give
                 // "{3}{7}"; a profile with no segments gets an empty cell.
                 string Segments = "";
                 for( int Count = 0; Count < UDPConnectionProfileObj.SegmentId.Count; Count++ )
                 {
                     Segments = Segments + "{" + UDPConnectionProfileObj.SegmentId[Count].ToString() + "}";
                 }

                lvi.SubItems.Add(Segments);
                listViewUDPProfile.Items.Add(lvi);
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// The constructor has already loaded everything, so this reload only picks up Config
        /// changes made since construction.
        /// </summary>
        private void FormConfiguration_Load(object sender, System.EventArgs e)
        {
            InitializeApp();
        }
        
        private void treeViewConfiguration_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // The indexes are those of the two root nodes built in BuildTree; any other index
            // leaves both group boxes as they are.
            switch( e.Node.Index )
            {
                case 0:
                {
                    groupBoxInfoReceiver.Visible = true;
                    groupBoxInfoDistributor.Visible = false;
                    break;
                }
                case 1:
                {
                    groupBoxInfoReceiver.Visible = false;
                    groupBoxInfoDistributor.Visible = true;
                    break;
                }
            }
        }
        /// <summary>
        /// Cancelling the close and hiding keeps the instance alive for the next display, so
        /// closing it never disposes it.
        /// </summary>
        private void FormConfiguration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// This event fires on both show and hide, so the controls are reloaded from Config in both
        /// cases.
        /// </summary>
        private void FormConfiguration_VisibleChanged(object sender, System.EventArgs e)
        {
            InitializeApp();
        }

        #endregion
	}
    #endregion
}
