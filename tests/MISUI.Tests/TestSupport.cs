using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using RENBEMEX.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// A working folder holding a copy of MISDlls (the program reads MISDlls\Config.xml and
	/// MISDlls\Constants.xml from its current directory), fresh loopback ports, and reflection
	/// and message-pump helpers for driving the forms.
	/// </summary>
	static class TestSupport
	{
		static string s_Folder;
		// Below the kernel's ephemeral range, so that no client socket holds a test port.
		static int s_Port = 20000 + new Random().Next(0, 1000) * 10;

		public static string Folder
		{
			get
			{
				if (s_Folder == null)
				{
					s_Folder = Path.Combine(Path.GetTempPath(), "misui-tests-" + Process.GetCurrentProcess().Id);
					CopyProgramFolder(s_Folder);
				}
				return s_Folder;
			}
		}

		/// <summary>
		/// Copies MISDlls of the build output into folder.
		/// </summary>
		public static void CopyProgramFolder(string folder)
		{
			string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MISDlls");
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(folder, "MISDlls", file.Substring(source.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
				if (file.EndsWith(".exe"))
				{
					Process.Start("chmod", "+x \"" + target + "\"").WaitForExit();
				}
			}
		}

		public static int NextPort()
		{
			return Interlocked.Increment(ref s_Port);
		}

		/// <summary>
		/// The shipped Config.xml with fresh ports, in the given mode.
		/// </summary>
		public static AppConfig Config(StartUpMode mode = StartUpMode.MIS)
		{
			Environment.CurrentDirectory = Folder;
			AppConfig config = new AppConfig();
			config.ReadXML(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MISDlls", "Config.xml"));
			config.Mode = mode;
			config.ReceiverConfig.TCPConfiguration.Port = NextPort();
			config.DistributionConfig.TCPLocalPort = NextPort();
			((UDPConnectionProfile)config.DistributionConfig.UDPConnectionProfileList[0]).RemotePort = NextPort();
			return config;
		}

		public static void WriteConfig(AppConfig config, string folder = null)
		{
			using (FileStream stream = File.Create(Path.Combine(folder ?? Folder, "MISDlls", "Config.xml")))
			{
				new XmlSerializer(typeof(AppConfig)).Serialize(stream, config);
			}
		}

		/// <summary>
		/// Sets the shared Constants back to the shipped values.
		/// </summary>
		public static Constants ResetConstants()
		{
			Environment.CurrentDirectory = Folder;
			Constants shipped = ReadConstants(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MISDlls", "Constants.xml"));
			Constants constants = Constants.ConstantsObj;
			foreach (FieldInfo field in typeof(Constants).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				field.SetValue(constants, field.GetValue(shipped));
			}
			return constants;
		}

		public static Constants ReadConstants(string file)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				return (Constants)new XmlSerializer(typeof(Constants)).Deserialize(stream);
			}
		}

		public static T Get<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
		}

		/// <summary>
		/// Pumps window messages until the condition holds or the time is up.
		/// </summary>
		public static bool Pump(Func<bool> condition, int milliseconds = 5000)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > milliseconds)
				{
					return false;
				}
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}

		/// <summary>
		/// Runs act on the first open form that matches, from a timer of this thread, so it also
		/// reaches modal dialogs.
		/// </summary>
		public static void OnForm(Func<Form, bool> match, Action<Form> act)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (form != null)
				{
					timer.Stop();
					act(form);
				}
			};
			timer.Start();
		}

		public static bool IsMessageBox(Form form)
		{
			return form.GetType().Name.Contains("MessageBox") && form.GetType().Namespace == "System.Windows.Forms";
		}

		public static void Click(Form form, string buttonText)
		{
			Button button = AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText);
			button.PerformClick();
		}

		public static Control[] AllControls(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c))).ToArray();
		}
	}
}
