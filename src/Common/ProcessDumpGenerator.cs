/*
 * Produces a dump of this process on demand and reports the outcome as a bool; any exception along
 * the way is published to the log and turned into false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RENBEMEX.Common
{
	/// <summary>
	/// Writes a memory dump of the running process: on Windows through dbghelp's
	/// MiniDumpWriteDump, elsewhere through gdb's gcore on this process id. The folder is made
	/// when missing.
	/// </summary>
	public class ProcessDumpGenerator
	{
		const int MiniDumpWithFullMemory = 2;

		[DllImport("dbghelp.dll", SetLastError = true)]
		static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, Microsoft.Win32.SafeHandles.SafeFileHandle hFile,
			int dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

		public static bool GenerateDumpFile(string fileName)
		{
			try
			{
				bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
				if (!windows)
				{
					// Off Windows the separator is '/', so a path such as dumps\core1 becomes
					// dumps/core1 before the folder is made and gdb is given it.
					fileName = fileName.Replace('\\', '/');
				}
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
				Process current = Process.GetCurrentProcess();
				if (windows)
				{
					using (FileStream stream = File.Create(fileName))
					{
						return MiniDumpWriteDump(current.Handle, current.Id, stream.SafeFileHandle, MiniDumpWithFullMemory, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
					}
				}
				// gdb attaches to this process id and writes the core to the absolute path. The
				// call blocks until gdb exits, and success is then judged only by a non-empty file
				// at that path, since gdb's exit code is not read.
				ProcessStartInfo info = new ProcessStartInfo("gdb", "--batch --nx -p " + current.Id + " -ex \"gcore " + Path.GetFullPath(fileName) + "\"");
				info.UseShellExecute = false;
				using (Process gdb = Process.Start(info))
				{
					gdb.WaitForExit();
				}
				bool written = File.Exists(fileName) && new FileInfo(fileName).Length > 0;
				Notifier.Notify(written ? "Dump file written : " + fileName : "Dump file could not be written : " + fileName);
				return written;
			}
			catch (Exception ex)
			{
				ExceptionMgr.Publish(ex);
				return false;
			}
		}
	}
}
