/*
 * Runs the test executable as a child mono process, in a fresh temp folder holding a copy of the
 * program, for jobs that end the process: an exit with a dump, a cancelled exit and a WFH API
 * start without its tag file. WriteSettings writes the config and edits Constants.xml there before
 * each run. Run gathers both output streams, gives the child 90 s, runs the after-exit check, then
 * kills the helper processes by name. KillHelpers also runs at the start of tests and in Dispose,
 * so helpers left from one test are not counted by the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RENBEMEX.Common;
using Xunit;

namespace RENBEMEX.MIS.Tests
{
	/// <summary>
	/// The jobs that end the process, run through TestProgram in a folder of their own.
	/// </summary>
	public class ProcessTests : IDisposable
	{
		/// <summary>
		/// One GUID-named folder per instance; xUnit makes an instance for each test, so runs share
		/// no files.
		/// </summary>
		readonly string m_Folder = Path.Combine(Path.GetTempPath(), "misui-process-" + Guid.NewGuid().ToString("N"));

		public ProcessTests()
		{
			TestSupport.CopyProgramFolder(m_Folder);
		}

		public void Dispose()
		{
			KillHelpers();
		}

		/// <summary>
		/// Kills every process on the machine with either helper name, not only the ones a test
		/// started.
		/// </summary>
		static void KillHelpers()
		{
			foreach (Process process in Process.GetProcessesByName("MarketToday.UI").Concat(Process.GetProcessesByName("ReservedFeedHandler")))
			{
				process.Kill();
				process.WaitForExit();
			}
		}

		Constants WriteSettings(StartUpMode mode, Action<Constants> change)
		{
			TestSupport.WriteConfig(TestSupport.Config(mode), m_Folder);
			string file = Path.Combine(m_Folder, "MISDlls", "Constants.xml");
			Constants constants = TestSupport.ReadConstants(file);
			change(constants);
			constants.Save(file);
			return constants;
		}

		/// <summary>
		/// afterExit runs once the program has ended, before helpers left running are killed
		/// (they hold its output open).
		/// </summary>
		int Run(string mode, out string output, Action afterExit = null)
		{
			// MONO_IOMAP=all makes mono resolve file paths without regard to case or path
			// separator.
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MISUI.Tests.exe") + "\" " + mode);
			info.WorkingDirectory = m_Folder;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process process = Process.Start(info))
			{
				// Both streams are read asynchronously before waiting, so neither pipe fills up
				// and stalls the child.
				var stdout = process.StandardOutput.ReadToEndAsync();
				var stderr = process.StandardError.ReadToEndAsync();
				if (!process.WaitForExit(90000))
				{
					process.Kill();
				}
				if (afterExit != null)
				{
					afterExit();
				}
				// Helpers hold the redirected output open, so they are killed before the read
				// tasks' Result is taken; otherwise those reads would not finish.
				KillHelpers();
				output = stdout.Result + stderr.Result;
				return process.ExitCode;
			}
		}

		[Fact]
		public void ExitWithDumpWritesADumpAndEndsProgramAndHelpers()
		{
			KillHelpers();
			WriteSettings(StartUpMode.MIS, c => c.Enable_IPC_Channel = true);
			string output;
			// exit-dump must end with code 0 and leave no helper running. MISLogs must hold one
			// non-empty .dmp, and each helper's start line must appear once.
			Assert.Equal(0, Run("exit-dump", out output, () =>
			{
				Assert.Empty(Process.GetProcessesByName("MarketToday.UI"));
				Assert.Empty(Process.GetProcessesByName("ReservedFeedHandler"));
			}));

			string[] dumps = Directory.GetFiles(Path.Combine(m_Folder, "MISLogs"), "*.dmp");
			Assert.Single(dumps);
			Assert.True(new FileInfo(dumps[0]).Length > 0);
			Assert.Single(Regex.Matches(output, "Market Today exe Started Successfuly").Cast<Match>());
			Assert.Single(Regex.Matches(output, "ReservedFeedHandler.exe Started Successfuly").Cast<Match>());
		}

		[Fact]
		public void CancelledExitKeepsRunningAndRunningHelpersAreNotStartedAgain()
		{
			KillHelpers();
			WriteSettings(StartUpMode.MIS, c => c.Enable_IPC_Channel = true);
			// Both helpers are running before the program starts, so the program must not start
			// them again; the output has no start line.
			Process.Start(Path.Combine(m_Folder, "MISDlls", "MarketToday", "MarketToday.UI.exe"));
			Process.Start(Path.Combine(m_Folder, "MISDlls", "ReservedFeedHandler", "ReservedFeedHandler.exe"));
			string output;
			// exit-cancel ends with code 7 while both helpers keep running, and no MISLogs folder
			// is made because no dump is written.
			Assert.Equal(7, Run("exit-cancel", out output, () =>
			{
				Assert.Single(Process.GetProcessesByName("MarketToday.UI"));
				Assert.Single(Process.GetProcessesByName("ReservedFeedHandler"));
			}));

			Assert.Contains("STILL RUNNING", output);
			Assert.False(Directory.Exists(Path.Combine(m_Folder, "MISLogs")));
			Assert.Contains("Listening for subscribers", output);
			Assert.DoesNotContain("Started Successfuly", output);
		}

		[Fact]
		public void WFHApiWithoutTagFileSaysSoAndEndsWithCode100()
		{
			WriteSettings(StartUpMode.WFH, c => c.Enable_WFH_SBS_API = true);
			string output;
			// With the WFH API on but no tag file, the run ends with code 100 after logging the
			// missing tag file and showing the WFH API message box.
			Assert.Equal(100, Run("run", out output));

			Assert.Contains("LOG", output);
			Assert.Contains("Required Tag File Does Not Exist!!!!", output);
			Assert.Contains("MESSAGEBOX WFH API", output);
		}
	}
}
