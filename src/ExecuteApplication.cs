/*
 * Launches two helper executables as minimized processes, each with its own working directory
 * under the current directory. It also checks for, looks up and kills running processes by name.
 * Each launcher reuses one static Process object, so every call overwrites its StartInfo and the
 * object stays attached to the process started last. Failures are caught and reported as false, or
 * ignored.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace RENBEMEX.MIS.UI
{
    public class ExecuteApplication
    {
        /// <summary>
        /// Shared by every ExecuteApp call; it holds the process started most recently.
        /// </summary>
        private static Process MarketToday = new Process();
        private static Process IPCMemApp = new Process();

        public static bool bAppExeExists(string sAppExeName)
        {
            if (File.Exists(sAppExeName))
            {
                return true;
            }
            return false;
        }

        public static bool ExecuteApp(string sAppExeName)
        {
            try
            {
                MarketToday.StartInfo.FileName = sAppExeName;
                // Built from the current directory at call time, so changing
                // Environment.CurrentDirectory moves it; from C:\App it gives
                // C:\App\MISDlls\MarketToday.
                MarketToday.StartInfo.WorkingDirectory = Environment.CurrentDirectory + @"\MISDlls\MarketToday";
                MarketToday.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                MarketToday.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool ExecuteIPCApp(string sAppExeName)
        {
            try
            {
                IPCMemApp.StartInfo.FileName = sAppExeName;
                IPCMemApp.StartInfo.WorkingDirectory = Environment.CurrentDirectory + @"\MISDlls\ReservedFeedHandler";
                IPCMemApp.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                IPCMemApp.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void KillOtherApp(string sProcessName)
        {
            try
            {
                // Any exception, including one thrown by a single Kill, ends the loop, so
                // processes after that one are left running.
                Process[] arrProcess = Process.GetProcessesByName(sProcessName);
                foreach (Process appProcess in arrProcess)
                {
                    appProcess.Kill();
                }
            }
            catch (Exception)
            {

            }
        }

        public static bool IsAppRunning(string sProcessName)
        {
            try
            {
                Process[] arrProcess = Process.GetProcessesByName(sProcessName);
                foreach (Process appProcess in arrProcess)
                {
                    // Returns on the first process whose name equals the argument exactly.
                    if (appProcess.ProcessName == sProcessName)
                        return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
