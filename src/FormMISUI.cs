/*
 * Main MDI window of the process, which sets up an MISServer instance and wraps it in menus, a
 * status bar and a tray icon. The constructor hooks assembly resolution first, so that dependent
 * assemblies are read from MISDlls and passed through a native routine before loading. The first
 * visibility change runs InitializeApp once. It reads Config.xml, checks the startup mode and
 * settings, creates misServer and the child forms, and starts worker threads. A one-second timer
 * then copies server counters into the status bar, and menu handlers flip flags on the shared
 * Constants.ConstantsObj. Closing only hides the window; the process ends through ExitApp or
 * FormMISUI_Closed, both of which call Environment.Exit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using RENBEMEX.Common;
using RENBEMEX.ODIN.MISServer.Left;
using RENBEMEX.MIS.DeliveryAgent;
using System.Security.Cryptography;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RENBEMEX.MIS.UI
{
	public class FormMISUI : System.Windows.Forms.Form
	{
		#region -
		#region Form Controls
		private System.Windows.Forms.StatusBar statusBarMISUI;
		private System.Windows.Forms.MainMenu mainMenuMISUI;
		private System.Windows.Forms.MenuItem menuItemSystem;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemReports;
		private System.Windows.Forms.MenuItem menuItemWindow;
		private System.Windows.Forms.MenuItem menuItemConfiguration;
		private System.Windows.Forms.MenuItem menuItemReportsSeparator;
		private System.Windows.Forms.MenuItem menuItemSystemSeparator;
		private System.Windows.Forms.MenuItem menuItemLog;
		#endregion

		#region Global Objects

		/// <summary>
		/// Named mutex created only in MIS startup mode; its name is system-wide, so a second
		/// MIS-mode process finds it already created and exits.
		/// </summary>
		private Mutex SingleInstance;
		/// <summary>
		/// Stays null until InitializeApp gets past its Config.xml checks. It is read by the timer
		/// and by most menu handlers.
		/// </summary>
		private MISServer				misServer;
		private FormConfiguration		formConfiguration;
		private FormNotifierLogs		formNotifierLogs;
		private FormConnections         formConnections;
		private FormStoreContents		formStoreContents;
		private FormStatistics			formStatistics;
        private FormRoundRobin          formRoundRobin;
		private System.Windows.Forms.MenuItem menuItemConnections;
		private System.Windows.Forms.StatusBarPanel statusBarMessage;
		private System.Windows.Forms.StatusBarPanel statusBarPacketRecv;
		private System.Windows.Forms.StatusBarPanel statusBarPacketSend;
		private System.Windows.Forms.Timer timerStatistic;
		private System.Windows.Forms.MenuItem menuItemShowStatistics;
		private System.Windows.Forms.MenuItem menuItemStoreContents;
		private System.Windows.Forms.ContextMenu StatusBarContextMenu;
		private System.Windows.Forms.MenuItem menuItemShowHide;
		private System.Windows.Forms.MenuItem menuItemTraySeparator;
		private System.Windows.Forms.MenuItem menuItemTrayExit;
		private System.Windows.Forms.NotifyIcon StatusBarNotification;

		#endregion

		#region Private Members
		AppConfig m_Config;
		private System.Windows.Forms.StatusBarPanel statusBarPanelConnection;
		private System.Windows.Forms.MenuItem menuItemUtil;
		private System.Windows.Forms.MenuItem menuItemUtilRoundRobin;
		private System.Windows.Forms.MenuItem menuItemUtilPasswordProtect;
		private System.Windows.Forms.MenuItem mnuItmStepBCastSettings;
		private System.Windows.Forms.MenuItem mnuItmResponseOnRequest;
        private System.Windows.Forms.MenuItem mnuItmResponseMBOMBP;
        private System.Windows.Forms.MenuItem mnuItmResponseTouchline;
        private System.Windows.Forms.MenuItem mnuItmNoResponse;
        private System.Windows.Forms.MenuItem MenuItemEnableLogs;
        private System.Windows.Forms.MenuItem menuItemMISReceiveLog;
        private System.Windows.Forms.MenuItem menuItemWFHLog;
        private System.Windows.Forms.MenuItem menuItemScripStoreLog;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Kept in a field so that StartMIS, running on this thread, can log its own
		/// ManagedThreadId.
		/// </summary>
		System.Threading.Thread startMISThread = null;

        /// <summary>
        /// Called by the resolve handler with the path of MIS.bin, the first element of the file's
        /// byte array, the array length in and out, and an error code out. Afterwards the handler
        /// reads the bytes back from the same array and uses narrDataLen as the count of valid
        /// bytes.
        /// </summary>
        [DllImport("ObfuscateUtilityDll.dll", EntryPoint = "?fnResolveAssembly@@YG_NPADPAEAAH2@Z", CharSet = CharSet.Ansi)]
        public static extern bool fnResolveAssembly(string cBinFileName, ref byte arrData, ref int narrDataLen, ref int nErrNumber);

		#endregion

		#endregion

		public FormMISUI()
		{
		
			// Registered before InitializeComponent and before any other code runs. Any later load
			// that the runtime cannot satisfy through normal probing then reaches
			// FormMISUI_AssemblyResolve.
			System.Threading.Thread.GetDomain().AssemblyResolve += new ResolveEventHandler( FormMISUI_AssemblyResolve );
			InitializeComponent();
		}

        /// <summary>
        /// Raised by the runtime only after its normal probing fails. Returning null lets the usual
        /// load failure go ahead, and returning an Assembly satisfies the request.
        /// </summary>
        private System.Reflection.Assembly FormMISUI_AssemblyResolve(System.Object sender, ResolveEventArgs args)
        {
            // Both this path and the MISDlls folder are built from the current working directory,
            // not the executable's folder, so the process must be started from its install folder.
            string strAsmbFullPath = System.Environment.CurrentDirectory + "\\MIS.bin";
            
            try
            {
                System.AppDomain appDomain = (System.AppDomain)sender;

                {
                    byte[] MyComponentSig = loadFile(System.Environment.CurrentDirectory + "\\MISDlls\\" + args.Name);
                    // When loadFile returns null, reading Length here throws; the catch below
                    // turns that into a null result, so a missing DLL simply fails to resolve.
                    int narrDataLen = MyComponentSig.Length;
                    if (MyComponentSig != null && MyComponentSig.Length > 0)
                    {
                        byte[] arrData;

                        // Seeded with a value other than -1 so that only an explicit -1 from the
                        // native call counts as "bin file not found".
                        int iOutLen = -2;
                        fnResolveAssembly(strAsmbFullPath, ref MyComponentSig[0], ref narrDataLen, ref iOutLen);
                        if (iOutLen == -1)
                        {
                            System.Windows.Forms.MessageBox.Show("ResolveHandler : Bin File Not Found", "", System.Windows.Forms.MessageBoxButtons.OK);
                            return null;
                        }
                        // Only narrDataLen bytes, as left by the native call, are copied, so
                        // trailing bytes of the original buffer are not part of the image.
                        arrData = new byte[narrDataLen];
                        System.Buffer.BlockCopy(MyComponentSig, 0, arrData, 0, narrDataLen);
                        // Loads the assembly from the in-memory image into the domain that raised
                        // the event.
                        System.Reflection.Assembly loadedAssem = appDomain.Load(arrData);
                        return loadedAssem;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Maps an assembly name to "&lt;name&gt;.dll" and returns the whole file as bytes. Any
        /// failure, such as a missing file or an access error, is swallowed and gives null.
        /// </summary>
        private static byte[] loadFile(string filename)
        {
            try
            {
                // A comma at index 0 fails the > 0 test, so that name is treated as having no
                // comma and keeps its full text.
                if (filename.IndexOf(",", 0) > 0)
                {
                    filename = filename.Substring(0, filename.IndexOf(",", 0)) + ".dll";
                }
                else
                {
                    filename = filename + ".dll";
                }

                System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open);
                // The buffer size comes from the file length cast to int, and one Read call fills
                // it.
                byte[] buffer = new byte[(int)fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                fs.Close();
                return buffer;

            }
            catch (Exception)
            {
            }

            return null;

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are disposed on an explicit Dispose; the base class releases
			// the window handle in both cases.
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMISUI));
			this.statusBarMISUI = new System.Windows.Forms.StatusBar();
			this.statusBarMessage = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPacketRecv = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPacketSend = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelConnection = new System.Windows.Forms.StatusBarPanel();
			this.mainMenuMISUI = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemSystem = new System.Windows.Forms.MenuItem();
			this.menuItemConfiguration = new System.Windows.Forms.MenuItem();
			this.menuItemLog = new System.Windows.Forms.MenuItem();
			this.menuItemSystemSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItemReports = new System.Windows.Forms.MenuItem();
			this.menuItemConnections = new System.Windows.Forms.MenuItem();
			this.menuItemReportsSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemShowStatistics = new System.Windows.Forms.MenuItem();
			this.menuItemStoreContents = new System.Windows.Forms.MenuItem();
			this.menuItemUtil = new System.Windows.Forms.MenuItem();
			this.menuItemUtilRoundRobin = new System.Windows.Forms.MenuItem();
			this.menuItemUtilPasswordProtect = new System.Windows.Forms.MenuItem();
			this.mnuItmStepBCastSettings = new System.Windows.Forms.MenuItem();
			this.mnuItmResponseOnRequest = new System.Windows.Forms.MenuItem();
			this.mnuItmResponseMBOMBP = new System.Windows.Forms.MenuItem();
			this.mnuItmResponseTouchline = new System.Windows.Forms.MenuItem();
			this.mnuItmNoResponse = new System.Windows.Forms.MenuItem();
			this.MenuItemEnableLogs = new System.Windows.Forms.MenuItem();
			this.menuItemMISReceiveLog = new System.Windows.Forms.MenuItem();
			this.menuItemWFHLog = new System.Windows.Forms.MenuItem();
			this.menuItemWindow = new System.Windows.Forms.MenuItem();
			this.timerStatistic = new System.Windows.Forms.Timer(this.components);
			this.StatusBarContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemShowHide = new System.Windows.Forms.MenuItem();
			this.menuItemTraySeparator = new System.Windows.Forms.MenuItem();
			this.menuItemTrayExit = new System.Windows.Forms.MenuItem();
			this.StatusBarNotification = new System.Windows.Forms.NotifyIcon(this.components);
			this.menuItemScripStoreLog = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.statusBarMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPacketRecv)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPacketSend)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).BeginInit();
			this.SuspendLayout();
			// 
			// statusBarMISUI
			// 
			this.statusBarMISUI.Location = new System.Drawing.Point(0, 401);
			this.statusBarMISUI.Name = "statusBarMISUI";
			this.statusBarMISUI.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							  this.statusBarMessage,
																							  this.statusBarPacketRecv,
																							  this.statusBarPacketSend,
																							  this.statusBarPanelConnection});
			this.statusBarMISUI.ShowPanels = true;
			this.statusBarMISUI.Size = new System.Drawing.Size(644, 20);
			this.statusBarMISUI.TabIndex = 1;
			this.statusBarMISUI.Text = "Ready...";
			// 
			// statusBarMessage
			// 
			this.statusBarMessage.Name = "statusBarMessage";
			this.statusBarMessage.Text = "Ready...";
			this.statusBarMessage.Width = 300;
			// 
			// statusBarPacketRecv
			// 
			this.statusBarPacketRecv.Name = "statusBarPacketRecv";
			// 
			// statusBarPacketSend
			// 
			this.statusBarPacketSend.Name = "statusBarPacketSend";
			// 
			// statusBarPanelConnection
			// 
			this.statusBarPanelConnection.Name = "statusBarPanelConnection";
			// 
			// mainMenuMISUI
			// 
			this.mainMenuMISUI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemSystem,
																						  this.menuItemReports,
																						  this.menuItemUtil,
																						  this.menuItemWindow});
			// 
			// menuItemSystem
			// 
			this.menuItemSystem.Index = 0;
			this.menuItemSystem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemConfiguration,
																					   this.menuItemLog,
																					   this.menuItemSystemSeparator,
																					   this.menuItemExit});
			this.menuItemSystem.Text = "&System";
			// 
			// menuItemConfiguration
			// 
			this.menuItemConfiguration.Index = 0;
			this.menuItemConfiguration.Text = "&Configuration";
			this.menuItemConfiguration.Click += new System.EventHandler(this.menuItemConfiguration_Click);
			// 
			// menuItemLog
			// 
			this.menuItemLog.Index = 1;
			this.menuItemLog.Text = "&Log";
			this.menuItemLog.Click += new System.EventHandler(this.menuItemLog_Click);
			// 
			// menuItemSystemSeparator
			// 
			this.menuItemSystemSeparator.Index = 2;
			this.menuItemSystemSeparator.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 3;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemReports
			// 
			this.menuItemReports.Index = 1;
			this.menuItemReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemConnections,
																					   this.menuItemReportsSeparator,
																					   this.menuItemShowStatistics,
																					   this.menuItemStoreContents});
			this.menuItemReports.Text = "&Reports";
			// 
			// menuItemConnections
			// 
			this.menuItemConnections.Index = 0;
			this.menuItemConnections.Text = "Connectio&ns";
			this.menuItemConnections.Click += new System.EventHandler(this.menuItemConnections_Click);
			// 
			// menuItemReportsSeparator
			// 
			this.menuItemReportsSeparator.Index = 1;
			this.menuItemReportsSeparator.Text = "-";
			// 
			// menuItemShowStatistics
			// 
			this.menuItemShowStatistics.Index = 2;
			this.menuItemShowStatistics.Text = "Show &Statistics";
			this.menuItemShowStatistics.Click += new System.EventHandler(this.menuItemShowStatistics_Click);
			// 
			// menuItemStoreContents
			// 
			this.menuItemStoreContents.Index = 3;
			this.menuItemStoreContents.Text = "Store &Contents";
			this.menuItemStoreContents.Click += new System.EventHandler(this.menuItemShowStoreContents_Click);
			// 
			// menuItemUtil
			// 
			this.menuItemUtil.Index = 2;
			this.menuItemUtil.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemUtilRoundRobin,
																						 this.menuItemUtilPasswordProtect,
																						 this.mnuItmStepBCastSettings,
																						 this.mnuItmResponseOnRequest,
																						 this.MenuItemEnableLogs});
			this.menuItemUtil.Text = "&Util";
			// 
			// menuItemUtilRoundRobin
			// 
			this.menuItemUtilRoundRobin.Index = 0;
			this.menuItemUtilRoundRobin.Text = "Round Robin";
			this.menuItemUtilRoundRobin.Click += new System.EventHandler(this.menuItemUtilRoundRobin_Click);
			// 
			// menuItemUtilPasswordProtect
			// 
			this.menuItemUtilPasswordProtect.Index = 1;
			this.menuItemUtilPasswordProtect.Text = "&Password Protection";
			this.menuItemUtilPasswordProtect.Click += new System.EventHandler(this.menuItemUtilPasswordProtect_Click);
			// 
			// mnuItmStepBCastSettings
			// 
			this.mnuItmStepBCastSettings.Index = 2;
			this.mnuItmStepBCastSettings.Text = "Step Broadcast Settings";
			this.mnuItmStepBCastSettings.Click += new System.EventHandler(this.mnuItmStepBCastSettings_Click);
			// 
			// mnuItmResponseOnRequest
			// 
			this.mnuItmResponseOnRequest.Index = 3;
			this.mnuItmResponseOnRequest.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.mnuItmResponseMBOMBP,
																									 this.mnuItmResponseTouchline,
																									 this.mnuItmNoResponse});
			this.mnuItmResponseOnRequest.Text = "ResponseOnSubscription";
			// 
			// mnuItmResponseMBOMBP
			// 
			this.mnuItmResponseMBOMBP.Checked = true;
			this.mnuItmResponseMBOMBP.Index = 0;
			this.mnuItmResponseMBOMBP.Text = "MBOMBP";
			this.mnuItmResponseMBOMBP.Click += new System.EventHandler(this.mnuItmResponseMBOMBP_Click);
			// 
			// mnuItmResponseTouchline
			// 
			this.mnuItmResponseTouchline.Index = 1;
			this.mnuItmResponseTouchline.Text = "Touchline";
			this.mnuItmResponseTouchline.Click += new System.EventHandler(this.mnuItmResponseTouchline_Click);
			// 
			// mnuItmNoResponse
			// 
			this.mnuItmNoResponse.Index = 2;
			this.mnuItmNoResponse.Text = "No";
			this.mnuItmNoResponse.Click += new System.EventHandler(this.mnuItmNoResponse_Click);
			// 
			// MenuItemEnableLogs
			// 
			this.MenuItemEnableLogs.Index = 4;
			this.MenuItemEnableLogs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.menuItemMISReceiveLog,
																								this.menuItemWFHLog,
																								this.menuItemScripStoreLog});
			this.MenuItemEnableLogs.Text = "Enable Logging";
			this.MenuItemEnableLogs.Click += new System.EventHandler(this.MenuItemEnableLogs_Click);
			// 
			// menuItemMISReceiveLog
			// 
			this.menuItemMISReceiveLog.Index = 0;
			this.menuItemMISReceiveLog.Text = "MIS Receive Log";
			this.menuItemMISReceiveLog.Click += new System.EventHandler(this.menuItemMISReceiveLog_Click);
			// 
			// menuItemWFHLog
			// 
			this.menuItemWFHLog.Index = 1;
			this.menuItemWFHLog.Text = "WFH Log";
			this.menuItemWFHLog.Click += new System.EventHandler(this.menuItemWFHLog_Click);
			// 
			// menuItemWindow
			// 
			this.menuItemWindow.Index = 3;
			this.menuItemWindow.MdiList = true;
			this.menuItemWindow.Text = "&Window";
			// 
			// timerStatistic
			// 
			this.timerStatistic.Interval = 1000;
			this.timerStatistic.Tick += new System.EventHandler(this.timerStatistic_Tick);
			// 
			// StatusBarContextMenu
			// 
			this.StatusBarContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.menuItemShowHide,
																								  this.menuItemTraySeparator,
																								  this.menuItemTrayExit});
			// 
			// menuItemShowHide
			// 
			this.menuItemShowHide.Index = 0;
			this.menuItemShowHide.Text = "Show/Hide";
			this.menuItemShowHide.Click += new System.EventHandler(this.menuItemShowHide_Click);
			// 
			// menuItemTraySeparator
			// 
			this.menuItemTraySeparator.Index = 1;
			this.menuItemTraySeparator.Text = "-";
			// 
			// menuItemTrayExit
			// 
			this.menuItemTrayExit.Index = 2;
			this.menuItemTrayExit.Text = "Exit";
			this.menuItemTrayExit.Click += new System.EventHandler(this.menuItemTrayExit_Click);
			// 
			// StatusBarNotification
			// 
			this.StatusBarNotification.ContextMenu = this.StatusBarContextMenu;
			this.StatusBarNotification.Icon = ((System.Drawing.Icon)(resources.GetObject("StatusBarNotification.Icon")));
			this.StatusBarNotification.Text = "MIS/SBS";
			this.StatusBarNotification.Visible = true;
			// 
			// menuItemScripStoreLog
			// 
			this.menuItemScripStoreLog.Index = 2;
			this.menuItemScripStoreLog.Text = "Scrip Store Log";
			this.menuItemScripStoreLog.Click += new System.EventHandler(this.menuItemScripStoreLog_Click);
			// 
			// FormMISUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(644, 421);
			this.Controls.Add(this.statusBarMISUI);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.Menu = this.mainMenuMISUI;
			this.Name = "FormMISUI";
			this.Text = "Market Information Server (HPC+)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMISUI_Closing);
			this.Closed += new System.EventHandler(this.FormMISUI_Closed);
			this.Load += new System.EventHandler(this.FormMISUI_Load);
			this.VisibleChanged += new System.EventHandler(this.FormMISUI_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.statusBarMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPacketRecv)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPacketSend)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelConnection)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		
		/// <summary>
		/// Shows the current thread's name and the exception message. The signature matches
		/// Application.ThreadException.
		/// </summary>
		void PlsHandle(object sender, ThreadExceptionEventArgs e)
		{
			MessageBox.Show(Thread.CurrentThread.Name + "  " + e.Exception.Message);
		}

		/// <summary>
		/// Runs once, from the first VisibleChanged. The order matters: configuration and the mode
		/// checks come first, misServer is created only if TCPIPToNotifyOMS is set, and the child
		/// forms that take misServer parts are built last.
		/// </summary>
		private void InitializeApp()
		{
			if(misServer == null)
			{
				#region Notification
				// Created first and shown at once, as an MDI child, before any Notifier.Notify
				// call in this method.
				formNotifierLogs = new FormNotifierLogs();
				formNotifierLogs.MdiParent = this;
				formNotifierLogs.Show();

				m_Config = new AppConfig();
				m_Config.ReadXML(System.Environment.CurrentDirectory+"\\MISDlls\\Config.xml");

				if(Constants.ConstantsObj.ROUNDROBIN_Enabled)
				{
					menuItemUtilRoundRobin.Enabled = true;
				}
				else
				{
					menuItemUtilRoundRobin.Enabled = false;
				}

				// Holding the mutex as initial owner marks this process as the MIS-mode instance.
				// If isValueCreated is false, the mutex already existed and the process exits with
				// code 0.
				if(AppConfig.ApplicationStartupMode == StartUpMode.MIS)
				{
					bool isValueCreated;
					SingleInstance = new Mutex(true,"Market Information Server: MIS Mode",out isValueCreated);
					if(!isValueCreated)
					{
						MessageBox.Show("Market Information Server is already running in MIS Mode!","Primary Market Information Server",MessageBoxButtons.OK);
						Environment.Exit(0);
					}
				}
					

                formConfiguration = new FormConfiguration(m_Config);
				formConfiguration.MdiParent = this;

				// Tray tooltip defaults to the configured mode; the WFH/MISHPC branch below
				// replaces it.
				StatusBarNotification.Text = m_Config.Mode.ToString();

                if ((AppConfig.ApplicationStartupMode == StartUpMode.MISHPC) || (AppConfig.ApplicationStartupMode == StartUpMode.WFH))
                {
                    this.Text = "Web Feed Handler ID: " + m_Config.ID + " ( INTEGRATED - " + (Constants.ConstantsObj.Enable_Receive_HPC_Bcast ? "H" : "I") + "/" + (Constants.ConstantsObj.Version_Integrated ? "I" : "H") + ") Ver ";
                    StatusBarNotification.Text = "WebFeedHandler";
                    // Either API flag makes WFHAPITags.DAT mandatory; without it the process ends
                    // with exit code 100 before misServer is created.
                    if ((Constants.ConstantsObj.Enable_WFH_SBS_API)||(Constants.ConstantsObj.WFH_API_INTL))
                    {
                        this.Text += "        WFH API  ";
                        if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\MISDlls\\WFHAPITags.DAT"))
                        {
                            string[] TagArr = System.IO.File.ReadAllLines(System.Environment.CurrentDirectory + "\\MISDlls\\WFHAPITags.DAT");
                            // Only the first line of WFHAPITags.DAT is passed to the tag store.
                            // Any later lines are ignored; an empty file gives no tags.
                            WFHAPITagStorage.UpdateAPITagStore(TagArr.Length > 0 ? TagArr[0] : string.Empty);
                        }
                        else
                        {
                            Notifier.Notify("Required Tag File Does Not Exist!!!!");
                            MessageBox.Show("Required Tag File Does Not Exist!!!! Update File And Retry.", "WFH API", MessageBoxButtons.OK);
                            Environment.Exit(100);
                        }
                    }
                }
                else
                {
                    // Outside the WFH/MISHPC modes the title carries the assembly's product
                    // version straight away.
                    this.Text = "Market Information Server :  ( INTEGRATED - " + (Constants.ConstantsObj.Enable_Receive_HPC_Bcast ? "H" : "I") + "/" + (Constants.ConstantsObj.Version_Integrated ? "I" : "H") + ") Ver " + Application.ProductVersion;
                }

				Notifier.Notify("Version "+ m_Config.OMSVersion);
				#endregion
	
				// An empty TCPIPToNotifyOMS stops setup here. The timer, misServer and the
				// Connections, Statistics and Store Contents forms are then never created, and
				// VisibleChanged is already unhooked, so setup is not retried.
				if(Methods.IsStringEmpty(m_Config.DistributionConfig.TCPIPToNotifyOMS))
				{
					Notifier.Notify("Pls specify TCPIPToNotifyOMS in Config.xml, and restart the Application");
					return;
				}
				
				// A port of zero or below is only logged; startup continues.
				if(m_Config.DistributionConfig.TCPPortToNotifyOMS<=0)
				{
					Notifier.Notify(m_Config.DistributionConfig.TCPPortToNotifyOMS.ToString() + " Not a valid TCPPortToNotifyOMS in Config.xml.System would continue anyway this info is been sent to OMS");
				}
				
				// Enabling the timer before misServer exists is harmless. A Windows Forms timer
				// ticks through the UI message loop, so no tick can run until this method, which
				// is on the UI thread, returns.
				timerStatistic.Enabled = true;
				misServer = new MISServer(m_Config);

				// 1, 2 and 3 select MBOMBP, Touchline and No; the same encoding is written by the
				// three response menu handlers. Any other value leaves the designer default, with
				// MBOMBP checked.
				switch (Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP)
				{
				
					case 1:					
						mnuItmNoResponse.Checked = false;
						mnuItmResponseTouchline.Checked = false;
						mnuItmResponseMBOMBP.Checked = true;
						break;
				
					case 2:
						mnuItmNoResponse.Checked = false;
						mnuItmResponseTouchline.Checked = true;
						mnuItmResponseMBOMBP.Checked = false;
						break;
				
					case 3:
						mnuItmNoResponse.Checked = true;
						mnuItmResponseTouchline.Checked = false;
						mnuItmResponseMBOMBP.Checked = false;
						break;
				}

                // Only the scrip-store log item is synced from Constants at startup; the WFH and
                // receive-log items start unchecked.
                menuItemScripStoreLog.Checked = RENBEMEX.Common.Constants.ConstantsObj.Enable_ScripStoreLogs;

				// misServer.Start runs on a separate thread, while the child forms below are built
				// on the UI thread from the same misServer object.
				StartMISThread();
				
				#region Sub Forms
				formConnections = new FormConnections(misServer.InfoDistributor.InteractiveFeedHandler,misServer.InfoDistributor.BroadcastFeedHandler);
				formConnections.MdiParent = this;
				
				formStatistics = new FormStatistics(misServer);
				formStatistics.MdiParent = this;

				formStoreContents = new FormStoreContents(misServer.Store);
				formStoreContents.MdiParent = this;

                // This tests m_Config.Mode, not AppConfig.ApplicationStartupMode, which decided
                // the single-instance and title branches above.
                if (m_Config.Mode == StartUpMode.MIS)
                {
                    if (Constants.ConstantsObj.Enable_IPC_Channel)
                    {
                        StartIPCSharedMemThread();
                    }
                    StartMarketTodayThread();
                }
				#endregion
			}
		}

		/// <summary>
		/// The thread's name is read back by the log line in StartMIS.
		/// </summary>
		void StartMISThread()
		{
			startMISThread = new Thread(new ThreadStart(StartMIS));
			startMISThread.Name = "MISUI";
			startMISThread.Start();
		}

		/// <summary>
		/// Runs on the "MISUI" thread so that misServer.Start does not block the UI thread; the
		/// timer restart afterwards re-enables a timer already set on at 562.
		/// </summary>
		void StartMIS()
		{
			Notifier.Notify(Thread.CurrentThread.Name + " ThreadId : " + startMISThread.ManagedThreadId.ToString());
			misServer.Start();
			timerStatistic.Start();
		}

		void StartMarketTodayThread()
		{
			Thread threadMarketTodayApp = new Thread(new ThreadStart(StartMarketToday));
			threadMarketTodayApp.Name = "MarketToday";
			threadMarketTodayApp.Start();

		}

		/// <summary>
		/// Blocks on TCPDeliveryServer.startMarketToday until it is signalled. It then starts
		/// MarketToday.UI.exe only if the file exists and no process of that name is running.
		/// </summary>
		void StartMarketToday()
		{
			TCPDeliveryServer.startMarketToday.WaitOne();
            if (ExecuteApplication.bAppExeExists(Environment.CurrentDirectory + "\\MISDlls\\MarketToday\\MarketToday.UI.exe"))
            {
                if (!ExecuteApplication.IsAppRunning("MarketToday.UI"))
                {
                    if (ExecuteApplication.ExecuteApp(Environment.CurrentDirectory + "\\MISDlls\\MarketToday\\MarketToday.UI.exe"))
                    {
                        Notifier.Notify("Market Today exe Started Successfuly");
                    }
                }
	        }
            Thread.CurrentThread.Abort();
        }

        /// <summary>
        /// Same pattern as StartMarketTodayThread, for the IPC helper; it is started only when
        /// Enable_IPC_Channel is set.
        /// </summary>
        void StartIPCSharedMemThread()
        {
            Thread threadIPCSharedMemApp = new Thread(new ThreadStart(StartIPCSharedMemApp));
            threadIPCSharedMemApp.Name = "ReservedFeedHandler";
            threadIPCSharedMemApp.Start();

        }

        void StartIPCSharedMemApp()
        {
            // Waits on the same startMarketToday handle as StartMarketToday before launching
            // ReservedFeedHandler.exe through ExecuteIPCApp.
            TCPDeliveryServer.startMarketToday.WaitOne();
            if (ExecuteApplication.bAppExeExists(Environment.CurrentDirectory + "\\MISDlls\\ReservedFeedHandler\\ReservedFeedHandler.exe"))
            {
                if (!ExecuteApplication.IsAppRunning("ReservedFeedHandler"))
                {
                    if (ExecuteApplication.ExecuteIPCApp(Environment.CurrentDirectory + "\\MISDlls\\ReservedFeedHandler\\ReservedFeedHandler.exe"))
                    {
                        Notifier.Notify("ReservedFeedHandler.exe Started Successfuly");
                    }
                }
            }
            Thread.CurrentThread.Abort();
        }

		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread. The
		/// unhandled-exception hook is attached before the form, and so before the resolve hook,
		/// exists.
		/// </summary>
		[STAThread]
		static void Main()
        {
           System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            
			Application.Run(new FormMISUI());
		}

		/// <summary>
		/// Writes a process dump, then publishes the exception. The dump goes under
		/// BaseDirectory\MISLogs and is named by day, abbreviated month, four-digit year, hours,
		/// minutes and seconds.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string filename = AppDomain.CurrentDomain.BaseDirectory + "MISLogs\\" + DateTime.Now.ToString("ddMMMyyyyHHmmss") + ".dmp";

            Notifier.Notify("Please wait while system generates a dump file. This can take few minutes...");
                    
            ProcessDumpGenerator.GenerateDumpFile(filename);

            Exception ex = (Exception)e.ExceptionObject;
			if (ex != null) 
			{
				ExceptionMgr.Publish(ex);
			}
		}



		/// <summary>
		/// The configuration form is created once in InitializeApp and reshown on each click.
		/// </summary>
		private void menuItemConfiguration_Click(object sender, System.EventArgs e)
		{
			formConfiguration.Show();
		}

		private void menuItemLog_Click(object sender, System.EventArgs e)
		{
			formNotifierLogs.MdiParent = this;
			formNotifierLogs.Show();
		}

		private void menuItemStop_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Stops the timer, closes the mutex handle and ends the process with code 0.
		/// </summary>
		private void FormMISUI_Closed(object sender, System.EventArgs e)
		{
			timerStatistic.Enabled = false;

			misServer = null;

			SingleInstance.Close();
			System.Environment.Exit(0);
		}

		/// <summary>
		/// Unhooks itself before calling InitializeApp. Without that, every hide and show from the
		/// tray would raise VisibleChanged again.
		/// </summary>
		private void FormMISUI_VisibleChanged(object sender, System.EventArgs e)
		{
			this.VisibleChanged -=  new EventHandler(FormMISUI_VisibleChanged);
			InitializeApp();
		}
		private void menuItemConnections_Click(object sender, System.EventArgs e)
		{
			formConnections.Show();
		}

		/// <summary>
		/// Runs every 1000 ms on the UI thread. Either feed handler may be null, and its panel then
		/// keeps its previous text.
		/// </summary>
		private void timerStatistic_Tick(object sender, System.EventArgs e)
		{
			statusBarMessage.Text = "Mode : " + misServer.Config.Mode;
            if (misServer.InfoDistributor.BroadcastFeedHandler!=null)
            {
                statusBarPacketSend.Text = "Sent :" + misServer.InfoDistributor.BroadcastFeedHandler.DeliveryServer.PacketSendCount;
            }
			statusBarPacketRecv.Text = "Recv :" + misServer.Store.PacketsRecd;
            if (misServer.InfoDistributor.InteractiveFeedHandler != null)
            {
                statusBarPanelConnection.Text = "Connections : " + misServer.InfoDistributor.InteractiveFeedHandler.DeliveryServer.CurrentConnections;
            }

            // The flag is consumed and cleared, so the title is rebuilt once each time a new
            // ProductVersion arrives.
            if (Constants.ConstantsObj.ProductVersionReceived)
            {
                this.Text = "Web Feed Handler : " + m_Config.ID + " ( INTEGRATED - " + (Constants.ConstantsObj.Enable_Receive_HPC_Bcast ? "H" : "I") + "/" + (Constants.ConstantsObj.Version_Integrated ? "I" : "H") + ") Ver " + Constants.ConstantsObj.ProductVersion;
                Constants.ConstantsObj.ProductVersionReceived = false;
            }


			statusBarPacketRecv.ToolTipText = misServer.Store.Packets.ToString();
		}
		
		/// <summary>
		/// ExitApp runs only through GenerateDumpFile, that is, when the dialog raises
		/// RegisterEvent with the checkbox state.
		/// </summary>
		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			FormMessageBox FormMsgBox = new FormMessageBox("Exit", "Do You Want To Exit ?", "Create Dump File");
			FormMsgBox.RegisterEvent += new FormMessageBox.ExitEventHandler(GenerateDumpFile);
			FormMsgBox.ShowDialog();
		}
		
		/// <summary>
		/// In MIS mode the helper processes started by the worker threads are killed first, then
		/// the server is stopped if it exists, and the process exits with code 0.
		/// </summary>
		private void ExitApp()
		{
            if (m_Config.Mode == StartUpMode.MIS)
            {
                ExecuteApplication.KillOtherApp("MarketToday.UI");
                ExecuteApplication.KillOtherApp("ReservedFeedHandler");
            }
			if (misServer != null)
			{
				misServer.Stop();
			}
			Environment.Exit(0);		
		}

		/// <summary>
		/// Ischecked is the dialog's "Create Dump File" checkbox. This dump goes under the current
		/// directory, while the unhandled-exception dump uses BaseDirectory.
		/// </summary>
		private void GenerateDumpFile(bool Ischecked)
		{
			if (Ischecked)
			{
				string filename = Environment.CurrentDirectory + "\\MISLogs\\" + DateTime.Now.ToString("ddMMMyyyyHHmmss")  + ".dmp";

				Notifier.Notify("Please wait while system generates a dump file. This can take few minutes...");
                
				ProcessDumpGenerator.GenerateDumpFile(filename);
			}
			ExitApp();
		}

		private void menuItemShowStatistics_Click(object sender, System.EventArgs e)
		{
			formStatistics.Show();
		}

		private void menuItemShowStoreContents_Click(object sender, System.EventArgs e)
		{
			formStoreContents.Show();
		}

		/// <summary>
		/// Syncs the password menu check from Constants before the first VisibleChanged runs
		/// InitializeApp.
		/// </summary>
		private void FormMISUI_Load(object sender, System.EventArgs e)
		{
			
			if (Constants.ConstantsObj.MIS_PASSWORD_PROTECTION)
            {
                menuItemUtilPasswordProtect.Checked = true;
            }
			else
			{
                menuItemUtilPasswordProtect.Checked = false;

            }

            // Trim removes only leading and trailing '&', so "&Password Protection" prints
            // cleanly. PadRight(7) pads "Enable" to the length of "Disable", giving "*** Password
            // Protection Enable  ***".
            Notifier.Notify("*** " + menuItemUtilPasswordProtect.Text.Trim(new char[] { '&' }) +
                         " " + GetPasswordProtectionStatus(menuItemUtilPasswordProtect.Checked).PadRight(7) + " ***");

		}

		private void menuItemShowHide_Click(object sender, System.EventArgs e)
		{
			this.Visible = !this.Visible;
		}

		private void menuItemTrayExit_Click(object sender, System.EventArgs e)
		{
			ExitApp();
		}

		/// <summary>
		/// Every close request is cancelled and the window hidden; it comes back through the tray
		/// Show/Hide item, and the process ends only through the exit menus.
		/// </summary>
		private void FormMISUI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Created on first use and reused afterwards. Nothing happens while misServer or its
		/// InfoDistributor is null.
		/// </summary>
		private void menuItemUtilRoundRobin_Click(object sender, System.EventArgs e)
		{
			if(misServer!=null && misServer.InfoDistributor!=null)
			{
				if(formRoundRobin == null)
				{
					formRoundRobin = new FormRoundRobin(misServer.InfoDistributor);
				}
				formRoundRobin.Show();
			}
		}

		private void menuItemUtilPasswordProtect_Click(object sender, System.EventArgs e)
		{
            // The prompt names the opposite of the current state; with protection checked it asks
            // "Disable Password Protection ?".
            DialogResult MsgBoxResult = MessageBox.Show(string.Format("{0} Password Protection ?", GetPasswordProtectionStatus(!menuItemUtilPasswordProtect.Checked)), this.Text, MessageBoxButtons.YesNo);

			if (MsgBoxResult == DialogResult.No) return;

			// Disabling needs only the Yes answer; enabling also needs FormPasswordProtection to
			// return OK, otherwise nothing changes.
			if (menuItemUtilPasswordProtect.Checked)
			{
                RENBEMEX.Common.Constants.ConstantsObj.MIS_PASSWORD_PROTECTION = menuItemUtilPasswordProtect.Checked = false;
			}
			else
			{
				FormPasswordProtection frmPasswordProtect = new FormPasswordProtection();
				MsgBoxResult = frmPasswordProtect.ShowDialog();
				if (MsgBoxResult != DialogResult.OK) return;

                RENBEMEX.Common.Constants.ConstantsObj.MIS_PASSWORD_PROTECTION = menuItemUtilPasswordProtect.Checked = true;
			}

			string strFilePath = System.Environment.CurrentDirectory+"\\MISDlls\\Constants.xml";
			// File.Delete does nothing if the file is absent; ConstantsObj.Save then writes
			// Constants.xml again from the in-memory object.
			File.Delete(strFilePath);
            RENBEMEX.Common.Constants.ConstantsObj.Save(strFilePath);
            Notifier.Notify("*** " + menuItemUtilPasswordProtect.Text.Trim(new char[] { '&' }) +
                         " " + GetPasswordProtectionStatus(menuItemUtilPasswordProtect.Checked).PadRight(7) + " ***");

		}

		/// <summary>
		/// Maps true to "Enable" and false to "Disable"; the WFH log prompt reuses it.
		/// </summary>
		private string GetPasswordProtectionStatus(bool Flag)
		{
			if (Flag)
				return "Enable";
			else
				return "Disable";
		}

		/// <summary>
		/// Each click builds and shows a new settings form as an MDI child.
		/// </summary>
		private void mnuItmStepBCastSettings_Click(object sender, System.EventArgs e)
		{

            FormStepBroadcastSettings StepBroadcastSettings = new FormStepBroadcastSettings();

            StepBroadcastSettings.MdiParent = this;
            StepBroadcastSettings.WindowState = FormWindowState.Normal;
                
            StepBroadcastSettings.Show();

		}


		/// <summary>
		/// This handler and the next two keep exactly one response item checked and store 1, 2 or 3
		/// in SEND_RESPONSE_DATA_TCP. The value lives only in memory unless a later Save writes it
		/// out.
		/// </summary>
		private void mnuItmResponseMBOMBP_Click(object sender, System.EventArgs e)
		{
			mnuItmNoResponse.Checked = false;
			mnuItmResponseTouchline.Checked = false;
			mnuItmResponseMBOMBP.Checked = true;

			RENBEMEX.Common.Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 1;
		}

		private void mnuItmResponseTouchline_Click(object sender, System.EventArgs e)
		{
			mnuItmNoResponse.Checked = false;
			mnuItmResponseTouchline.Checked = true;
			mnuItmResponseMBOMBP.Checked = false;

			RENBEMEX.Common.Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 2;
		}

		private void mnuItmNoResponse_Click(object sender, System.EventArgs e)
		{
			mnuItmNoResponse.Checked = true;
			mnuItmResponseTouchline.Checked = false;
			mnuItmResponseMBOMBP.Checked = false;

			RENBEMEX.Common.Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP = 3;
		}

		private void MenuItemEnableLogs_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Unlike the other two log toggles, this one asks for confirmation first. The prompt names
		/// the opposite of the current state, for example "Enable Logging ?" while unchecked.
		/// </summary>
		private void menuItemWFHLog_Click(object sender, System.EventArgs e)
		{
			DialogResult MsgBoxResult = MessageBox.Show(string.Format("{0} Logging ?", GetPasswordProtectionStatus(!menuItemWFHLog.Checked)), this.Text, MessageBoxButtons.YesNo);

			if (MsgBoxResult == DialogResult.No)
				return;

			if (menuItemWFHLog.Checked)
			{
				Constants.ConstantsObj.EnableLogWFH = menuItemWFHLog.Checked = false;
				
			}
			else
			{
				Constants.ConstantsObj.EnableLogWFH = menuItemWFHLog.Checked = true;
			}
		}

		/// <summary>
		/// Flips the check mark and EnableReceivingDetails together, with no confirmation.
		/// </summary>
		private void menuItemMISReceiveLog_Click(object sender, System.EventArgs e)
		{
			
			if (menuItemMISReceiveLog.Checked)
			{
				Constants.ConstantsObj.EnableReceivingDetails = menuItemMISReceiveLog.Checked = false;
				
			}
			else
			{

                Constants.ConstantsObj.EnableReceivingDetails = menuItemMISReceiveLog.Checked = true;
			}
		}

        /// <summary>
        /// The check state starts from Enable_ScripStoreLogs, set in InitializeApp, and each click
        /// flips both together.
        /// </summary>
        private void menuItemScripStoreLog_Click(object sender, System.EventArgs e)
        {

            if (menuItemScripStoreLog.Checked)
            {
                Constants.ConstantsObj.Enable_ScripStoreLogs = menuItemScripStoreLog.Checked = false;

            }
            else
            {
                Constants.ConstantsObj.Enable_ScripStoreLogs = menuItemScripStoreLog.Checked = true;

            }
        }
		#endregion
    }
}
