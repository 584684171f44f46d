/*
 * On startup, looks for another running process started from the same executable file. If one
 * exists, its main window is restored when minimized and brought to the front, and this instance
 * shuts down, so only one copy per executable path stays open. Unhandled exceptions on the UI
 * dispatcher show a stop message with the exception text and also end the application.
 * GetPreviousProcess is public and static, so other code can run the same check.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace 名札クリエーター
{
    public partial class App : Application
    {
        /// <summary>
        /// Win32 ShowWindow command that restores a minimized window to its previous size and
        /// position.
        /// </summary>
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern bool IsIconic(IntPtr hWnd);

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Process prevProcess = GetPreviousProcess();
            if (prevProcess != null)
            {
                IntPtr hWnd = prevProcess.MainWindowHandle;
                // SetForegroundWindow does not un-minimize a window, so a minimized window is
                // restored first.
                if (IsIconic(hWnd))
                {
                    ShowWindowAsync(hWnd, SW_RESTORE);
                }
                SetForegroundWindow(hWnd);
                // Only this new instance exits; the earlier one keeps running with its window in
                // front.
                Shutdown();
            }
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show("回復不可能なエラーが発生しました\n製造元に連絡ください。\n" + e.Exception.Message, "System", MessageBoxButton.OK, MessageBoxImage.Stop);
            // Marking the exception handled stops the default crash dialog, and Shutdown then
            // closes the application.
            e.Handled = true;
            Shutdown();
        }

        public static Process GetPreviousProcess()
        {
            Process curProcess = Process.GetCurrentProcess();
            foreach (Process checkProcess in Process.GetProcessesByName(curProcess.ProcessName))
            {
                // Matching the name is not enough. The module path must also match, ignoring case,
                // so a copy in another folder runs on its own. A process whose module can't be read
                // (another user's) is not this copy and is passed over.
                try
                {
                    if (checkProcess.Id != curProcess.Id &&
                        string.Compare(checkProcess.MainModule.FileName, curProcess.MainModule.FileName, true) == 0)
                    {
                        return checkProcess;
                    }
                }
                catch (System.ComponentModel.Win32Exception) { }
            }
            // Null means no other copy of this executable is running, and startup continues
            // normally.
            return null;
        }
    }
}
