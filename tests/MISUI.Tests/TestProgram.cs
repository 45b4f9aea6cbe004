using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENBEMEX.Common;
using RENBEMEX.MIS.DeliveryAgent;
using RENBEMEX.MIS.UI;

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// Runs FormMISUI.Main in a process of its own, for the jobs that end the process. Message
	/// boxes are answered and their captions printed; log notes are printed as "LOG ...".
	/// Modes: "run" only starts; "exit-dump" and "exit-cancel" wait for the delivery server and
	/// the helper programs, then answer System > Exit with "Create Dump File" checked, or
	/// Cancel (and then print "STILL RUNNING" and end with code 7).
	/// </summary>
	static class TestProgram
	{
		[STAThread]
		static int Main(string[] args)
		{
			string mode = args.Length > 0 ? args[0] : "run";
			Notifier.Notification += (sender, e) => Console.Write("LOG " + e.Message);
			bool exitAsked = false;
			DateTime cancelled = DateTime.MaxValue;
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (form is FormMessageBox)
					{
						TestSupport.Get<CheckBox>(form, "chkDump").Checked = true;
						if (mode == "exit-cancel")
						{
							TestSupport.Click(form, "Cancel");
							cancelled = DateTime.Now;
						}
						else
						{
							TestSupport.Click(form, "OK");
						}
					}
					else if (TestSupport.IsMessageBox(form))
					{
						Console.WriteLine("MESSAGEBOX " + form.Text);
						form.Close();
					}
					else if (form is FormMISUI && mode != "run" && !exitAsked && TCPDeliveryServer.startMarketToday.WaitOne(0)
						&& System.Diagnostics.Process.GetProcessesByName("MarketToday.UI").Length > 0
						&& System.Diagnostics.Process.GetProcessesByName("ReservedFeedHandler").Length > 0)
					{
						exitAsked = true;
						form.BeginInvoke((Action)(() => TestSupport.Call(form, "menuItemExit_Click", null, EventArgs.Empty)));
					}
				}
				if ((DateTime.Now - cancelled).TotalSeconds > 1)
				{
					Console.WriteLine("STILL RUNNING");
					Environment.Exit(7);
				}
			};
			timer.Start();
			typeof(FormMISUI).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			return 0;
		}
	}
}
