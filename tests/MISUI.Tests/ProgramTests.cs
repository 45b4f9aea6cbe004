/*
 * Tests FormMISUI inside the test process. RunningProgram writes the config to the test folder,
 * shows the main form, pumps messages until the log window shows the version line, and reaches the
 * server, the log text and private handlers through TestSupport reflection. Each test checks one
 * startup path: the title and status bar, the configuration window, the log, password protection
 * saved to Constants.xml, WFH API tags, and the case where a blank TCPIPToNotifyOMS leaves no
 * server.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENBEMEX.Common;
using RENBEMEX.MIS.UI;
using RENBEMEX.ODIN.MISServer.Left;
using Xunit;

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// FormMISUI started in process (SBS mode: the MIS-mode single-instance mutex and the helper
	/// programs are left to TestProgram's own processes).
	/// </summary>
	sealed class RunningProgram : IDisposable
	{
		public readonly FormMISUI Form;
		public readonly AppConfig Config;

		public RunningProgram(AppConfig config)
		{
			Config = config;
			TestSupport.WriteConfig(config);
			Form = new FormMISUI();
			Form.Show();
			// The form shows before start-up has finished, so the constructor waits for the
			// version line before tests read Server or Log.
			TestSupport.Pump(() => Log.Contains("Version"));
		}

		/// <summary>
		/// Reads the form's private misServer field; it stays null when start-up refuses, as in the
		/// TCPIPToNotifyOMS test.
		/// </summary>
		public MISServer Server { get { return TestSupport.Get<MISServer>(Form, "misServer"); } }
		public string Log { get { return TestSupport.Get<TextBox>(TestSupport.Get<FormNotifierLogs>(Form, "formNotifierLogs"), "textBoxLog").Text; } }

		public void Tick()
		{
			TestSupport.Call(Form, "timerStatistic_Tick", null, EventArgs.Empty);
		}

		public void Dispose()
		{
			// The start thread may be null or still running; it is waited out before Stop so the
			// server is not stopped while still being set up.
			System.Threading.Thread starting = TestSupport.Get<System.Threading.Thread>(Form, "startMISThread");
			TestSupport.Pump(() => starting == null || !starting.IsAlive);
			if (Server != null)
			{
				Server.Stop();
			}
			// Notification is a static event; setting its backing field to null drops every
			// handler, the log window's among them, before the form is disposed.
			typeof(Notifier).GetField("Notification", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Form.Hide();
			Form.Dispose();
		}
	}

	public class ProgramTests
	{
		public ProgramTests()
		{
			TestSupport.ResetConstants();
		}

		[Fact]
		public void StartShowsTitleVersionLineAndMode()
		{
			using (RunningProgram program = new RunningProgram(TestSupport.Config(StartUpMode.SBS)))
			{
				Assert.NotNull(program.Server);
				Assert.StartsWith("Market Information Server :", program.Form.Text);
				Assert.Contains("Version 1.0", program.Log);
				// Runs the statistics timer handler once so the status bar panels hold current
				// values: mode SBS, nothing sent and no connections.
				program.Tick();
				StatusBar statusBar = TestSupport.Get<StatusBar>(program.Form, "statusBarMISUI");
				Assert.Equal("Mode : SBS", statusBar.Panels[0].Text);
				Assert.Equal("Sent :0", statusBar.Panels[2].Text);
				Assert.Equal("Connections : 0", statusBar.Panels[3].Text);
			}
		}

		[Fact]
		public void ConfigurationShowsConfigXmlValues()
		{
			AppConfig config = TestSupport.Config(StartUpMode.SBS);
			using (RunningProgram program = new RunningProgram(config))
			{
				TestSupport.Call(program.Form, "menuItemConfiguration_Click", null, EventArgs.Empty);
				FormConfiguration form = TestSupport.Get<FormConfiguration>(program.Form, "formConfiguration");
				Assert.True(form.Visible);
				// The window shows the receiver port and local port written into the config.
				Assert.Equal(config.ReceiverConfig.TCPConfiguration.Port.ToString(), TestSupport.Get<TextBox>(form, "textBoxTCPConfigurationPort").Text);
				Assert.Equal("127.0.0.1", TestSupport.Get<TextBox>(form, "textBoxOMSConfigurationIPAddress").Text);
				Assert.Equal(config.DistributionConfig.TCPLocalPort.ToString(), TestSupport.Get<TextBox>(form, "textBoxLocalPort").Text);
				Assert.Equal("TCPUDP", TestSupport.Get<ComboBox>(form, "comboBoxDistributorMode").Text);
				ListView profiles = TestSupport.Get<ListView>(form, "listViewUDPProfile");
				Assert.Equal("Local", profiles.Items[0].Text);
				Assert.Equal(2, TestSupport.Get<ImageList>(form, "imageListTree").Images.Count);
			}
		}

		[Fact]
		public void LogWindowShowsNotes()
		{
			using (RunningProgram program = new RunningProgram(TestSupport.Config(StartUpMode.SBS)))
			{
				TestSupport.Call(program.Form, "menuItemLog_Click", null, EventArgs.Empty);
				// Each note is added to the log text followed by a new line.
				Notifier.Notify("note from a test");
				Assert.Contains("note from a test" + Environment.NewLine, program.Log);
			}
		}

		[Fact]
		public void PasswordProtectionRefusesDifferentEntriesAndSavesTheHash()
		{
			string constantsFile = Path.Combine(TestSupport.Folder, "MISDlls", "Constants.xml");
			using (RunningProgram program = new RunningProgram(TestSupport.Config(StartUpMode.SBS)))
			{
				// The handlers are registered before the menu click, because the confirmation box
				// and the password dialog are modal. The dialog stays open with its message while
				// the two entries differ, and closes once they match.
				TestSupport.OnForm(TestSupport.IsMessageBox, box => TestSupport.Click(box, "Yes"));
				TestSupport.OnForm(f => f is FormPasswordProtection, dialog =>
				{
					TestSupport.Get<TextBox>(dialog, "textBoxPassword").Text = "secret";
					TestSupport.Get<TextBox>(dialog, "textBoxConfirm").Text = "other";
					TestSupport.Click(dialog, "OK");
					Assert.True(dialog.Visible);
					Assert.Equal("The two entries differ.", TestSupport.Get<Label>(dialog, "labelMessage").Text);
					TestSupport.Get<TextBox>(dialog, "textBoxConfirm").Text = "secret";
					TestSupport.Click(dialog, "OK");
				});
				TestSupport.Call(program.Form, "menuItemUtilPasswordProtect_Click", null, EventArgs.Empty);

				Assert.True(Constants.ConstantsObj.MIS_PASSWORD_PROTECTION);
				Assert.True(Constants.ConstantsObj.IsPasswordValid("secret"));
				// Constants.xml holds the flag and the hash but never the password text itself.
				string saved = File.ReadAllText(constantsFile);
				Assert.Contains("<MIS_PASSWORD_PROTECTION>true</MIS_PASSWORD_PROTECTION>", saved);
				Assert.Contains(Constants.ConstantsObj.MIS_PASSWORD_HASH, saved);
				Assert.DoesNotContain("secret", saved);

				TestSupport.OnForm(TestSupport.IsMessageBox, box => TestSupport.Click(box, "Yes"));
				// A second confirmed click turns protection off and saves false.
				TestSupport.Call(program.Form, "menuItemUtilPasswordProtect_Click", null, EventArgs.Empty);
				Assert.Contains("<MIS_PASSWORD_PROTECTION>false</MIS_PASSWORD_PROTECTION>", File.ReadAllText(constantsFile));
			}
		}

		[Fact]
		public void WFHApiModeHandsTheFirstTagLineToTheTagStore()
		{
			Constants.ConstantsObj.Enable_WFH_SBS_API = true;
			// The tag file has two lines, and only the first reaches WFHAPITagStorage.APITags.
			File.WriteAllLines(Path.Combine(TestSupport.Folder, "MISDlls", "WFHAPITags.DAT"), new[] { "TAG1|TAG2", "ignored" });
			try
			{
				using (RunningProgram program = new RunningProgram(TestSupport.Config(StartUpMode.WFH)))
				{
					Assert.Equal("TAG1|TAG2", WFHAPITagStorage.APITags);
					Assert.Contains("WFH API", program.Form.Text);
				}
			}
			finally
			{
				// Deleted in finally so a failed assertion cannot leave the file for other tests.
				File.Delete(Path.Combine(TestSupport.Folder, "MISDlls", "WFHAPITags.DAT"));
			}
		}

		[Fact]
		public void WithoutTCPIPToNotifyOMSNoServerStarts()
		{
			AppConfig config = TestSupport.Config(StartUpMode.SBS);
			// A single space counts as no value: the log asks for TCPIPToNotifyOMS and misServer
			// stays null.
			config.DistributionConfig.TCPIPToNotifyOMS = " ";
			using (RunningProgram program = new RunningProgram(config))
			{
				Assert.True(TestSupport.Pump(() => program.Log.Contains("Pls specify TCPIPToNotifyOMS")));
				Assert.Null(program.Server);
			}
		}
	}
}
