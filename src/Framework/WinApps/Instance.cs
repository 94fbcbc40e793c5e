/*
 * Static process helpers. IsRunning warns the user and returns true when another process has this
 * process's name. FlushMemory forces a garbage collection and, on Windows NT, trims the working
 * set.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;


///////////////////////////////////////////////////////////////////////////////////
//
//	WINAPPS CORE
//
///////////////////////////////////////////////////////////////////////////////////

namespace GALTAVO.Framework.WinApps {

	///////////////////////////////////////////////////////////////////////////////////
	// 
	//	Instance
	// 
	///////////////////////////////////////////////////////////////////////////////////

	public class Instance {
		[DllImport("kernel32.dll")]
		private static extern int SetProcessWorkingSetSize(IntPtr pProcess, IntPtr iMinSize, IntPtr iMaxSize);


		////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////

		public static bool IsRunning(AssemblyInfo oAssemblyInfo) {
			try {
				// The count includes this process, so more than one means another copy is running;
				// a failure counts as not running.
				if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1) {
					MessageBox.Show(string.Concat("An instance of ", oAssemblyInfo.ProductName, " is already running."), oAssemblyInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					
					return true;
				}
			}
			catch { }

			return false;
		}

		public static void FlushMemory() {
			try {
				GC.Collect();
				GC.WaitForPendingFinalizers();

				// Passing -1 for both sizes tells Windows to drop as many pages as it can from the
				// working set.
				if (Environment.OSVersion.Platform.Equals(PlatformID.Win32NT)) { SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1)); }
			}
			catch { }
		}
	}
}
