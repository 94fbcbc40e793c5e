/*
 * Handles a form's Help menu actions: opening product and help pages under a product URL built
 * from the assembly's product name, showing an About box, and checking for a newer version. An
 * update check runs GetAvailableVersion on a background thread through delegate BeginInvoke.
 * CheckForUpdateCallback collects the result, and CheckForUpdateHandler then calls itself again on
 * the owner form's thread to compare versions and show messages. SetUpdateMenuItemState marks the
 * start and end of a check: it disables the caller's menu item and sets _UpdateCheckIsRunning,
 * then reverses both when the handler finishes.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Windows.Forms;


///////////////////////////////////////////////////////////////////////////////////
//
//	WINAPPS CORE
//
///////////////////////////////////////////////////////////////////////////////////

namespace GALTAVO.Framework.WinApps {

	///////////////////////////////////////////////////////////////////////////////////
	// 
	//	HelpMenu
	// 
	///////////////////////////////////////////////////////////////////////////////////

	public class HelpMenu {
		// Private Delegates
		private delegate void RecallDelegate(string sAvailableVersion);
		/// <summary>
		/// Matches GetAvailableVersion, so it can be started with BeginInvoke and its string result
		/// read back with EndInvoke.
		/// </summary>
		private delegate string UpdateDelegate();

		// Private Properties
		private RecallDelegate UpdateHandlerRecall;

		/// <summary>
		/// Created once in the constructor and reused for every check; the check delegate also
		/// travels as the async state, so the callback can end the call on it.
		/// </summary>
		private UpdateDelegate UpdateAsyncCheck;
		private AsyncCallback UpdateAsyncCallback;
		/// <summary>
		/// The menu-item setter passed to the latest CheckForUpdate; it is always run on the owner
		/// form's thread.
		/// </summary>
		private UpdateMenuItemCallbackMethod _UpdateMenuItemCallbackMethod;

		private Control _OwnerForm;
		private AssemblyInfo _AssemblyInfo;
		private int _RequestTimeout;
		private string _ProductUrl;
		private bool _UpdateSuppressMessage;
		/// <summary>
		/// True from the start of a check until its handler enables the menu item again; while
		/// true, user-started checks are dropped.
		/// </summary>
		private bool _UpdateCheckIsRunning;



		////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////

		// Constructors
		public HelpMenu(Control oOwnerForm, AssemblyInfo oAssemblyInfo) : this(oOwnerForm, oAssemblyInfo, 5) { }

		public HelpMenu(Control oOwnerForm, AssemblyInfo oAssemblyInfo, int iWebRequestTimeoutInSeconds) {
			_OwnerForm = oOwnerForm;
			_AssemblyInfo = oAssemblyInfo;
			_RequestTimeout = iWebRequestTimeoutInSeconds;

			// NOTE: The company's website name has been hardcoded on purpose. Do not change this (unless the website name changes).
			_ProductUrl = "http://www.vendor.example/Products/" + _AssemblyInfo.ProductName.Replace(" ", "_") + "/";

			_UpdateCheckIsRunning = false;

			// Set up update delegates and callback
			UpdateAsyncCheck = GetAvailableVersion;
			UpdateHandlerRecall = CheckForUpdateHandler;
			UpdateAsyncCallback = CheckForUpdateCallback;
		}

		// Properties
		public bool UpdateCheckIsRunning { get { return _UpdateCheckIsRunning; } }

		// Methods
		public void CheckForUpdate(UpdateMenuItemCallbackMethod oCallbackMethod, bool bInitialCheck) {
			// An initial check runs even while another is marked running and never shows the "no
			// updates" message.
			if (!bInitialCheck)
			{
				if (_UpdateCheckIsRunning) { return; }
			}

			_UpdateSuppressMessage = bInitialCheck;
			_UpdateMenuItemCallbackMethod = oCallbackMethod;

			SetUpdateMenuItemState(false);
			// Returns at once; the result arrives later through CheckForUpdateCallback on a pool
			// thread.
			UpdateAsyncCheck.BeginInvoke(UpdateAsyncCallback, UpdateAsyncCheck);
		}

		public void LaunchHelpPage() { LaunchUrl(_ProductUrl + "Help/"); }
		public void LaunchProductPage() { LaunchUrl(_ProductUrl); }

		/// <summary>
		/// Opens the URL in the user's browser. Mono 6.8 on Linux can't shell-execute a URL
		/// (Process.Start throws Win32Exception), so there it is handed to xdg-open.
		/// </summary>
		public static void LaunchUrl(string sUrl) {
			if (Environment.OSVersion.Platform.Equals(PlatformID.Unix)) { Process.Start("xdg-open", sUrl); }
			else { Process.Start(sUrl); }
		}

		public void DisplayAbout() {
			string sTitle = "About " + _AssemblyInfo.ProductName;
			
			StringBuilder oMessage = new StringBuilder();
			oMessage.AppendLine(_AssemblyInfo.ProductName);

			if (_AssemblyInfo.HasVersion) { oMessage.AppendLine(_AssemblyInfo.VersionStringFull); }

			oMessage.Append("\n");
			oMessage.AppendLine(_AssemblyInfo.CopyrightStringLong);
			oMessage.AppendLine(_AssemblyInfo.CompanyName);
			oMessage.Append("All Rights Reserved.");

			MessageBox.Show(_OwnerForm, oMessage.ToString(), sTitle, MessageBoxButtons.OK, MessageBoxIcon.None);
		}


		////////////////////////////////////////
		// Private Methods
		////////////////////////////////////////

		// Asynchronous Stuff
		private void CheckForUpdateCallback(IAsyncResult oResult) {
			// EndInvoke yields the trimmed response text, or "" when the request failed.
			string sAvailableVersion = ((UpdateDelegate)oResult.AsyncState).EndInvoke(oResult);
			CheckForUpdateHandler(sAvailableVersion);
		}

		private void CheckForUpdateHandler(string sAvailableVersion) {
			// Off the UI thread the handler calls itself again through the owner form. An
			// exception from Invoke, such as when the form is already gone, is swallowed and the
			// check ends silently.
			if (_OwnerForm.InvokeRequired) {
				try { _OwnerForm.Invoke(UpdateHandlerRecall, new object[] { sAvailableVersion }); }
				catch { }

				return;
			}

			Version oAvailableVersion = new Version(sAvailableVersion);

			if (sAvailableVersion.Equals("") || _AssemblyInfo.VersionNumber >= oAvailableVersion) {
				string sTitle = _AssemblyInfo.ProductName;

				if (!_UpdateSuppressMessage) {
					MessageBox.Show(_OwnerForm, "There are no updates currently available.", sTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				SetUpdateMenuItemState(true);
			}
			else {
				StringBuilder oMessage = new StringBuilder();
				oMessage.AppendLine("An update for " + _AssemblyInfo.ProductName + " is available.\n");
				oMessage.AppendLine("Current Version:\t" + _AssemblyInfo.VersionString);
				oMessage.AppendLine("Available Version:\t" + sAvailableVersion + "\n");
				oMessage.AppendLine("Would you like to download it now?");

				string sTitle = _AssemblyInfo.ProductName;

				DialogResult oDlgResult = MessageBox.Show(_OwnerForm, oMessage.ToString(), sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
				// Yes opens the product page.
				if (oDlgResult.Equals(DialogResult.Yes)) { LaunchUrl(_ProductUrl); }

				SetUpdateMenuItemState(true);
			}
		}

		private void SetUpdateMenuItemState(bool bEnabled) {
			// Called with false before a check and true after it, so the running flag is always
			// the opposite of the menu item's enabled state.
			_UpdateCheckIsRunning = !bEnabled;
			// Invoke runs the callback on the owner form's thread and waits for it to return.
			_OwnerForm.Invoke(_UpdateMenuItemCallbackMethod, new object[] { bEnabled });
		}

		// Web Stuff
		private string GetAvailableVersion() {
			string sRequestUrl = _ProductUrl + "Current_Version/";
			string sResponse = GetResponse(sRequestUrl, _RequestTimeout).Trim();

			return sResponse;
		}

		private string GetResponse(string sUrl, int iTimeout) {
			WebResponse oResponse = null;

			try {
				Uri oRequestUrl = new Uri(sUrl);
				WebRequest oRequest = WebRequest.Create(oRequestUrl);
				// Timeout is in milliseconds: the default 5 seconds becomes 5000.
				oRequest.Timeout = iTimeout * 1000;
				
				oResponse = oRequest.GetResponse();

				System.IO.StreamReader oStreamReader = new System.IO.StreamReader(oResponse.GetResponseStream());
				string sResponse = oStreamReader.ReadToEnd().Trim();

				oStreamReader.Close();

				return sResponse;
			}
			catch {
				// Any failure, such as a bad URL, a timeout or an HTTP error, yields "", which the
				// handler reports as no update available.
				return "";
			}
			finally {
				// Closing the response also closes its stream, when the read fails as well.
				if (oResponse != null) { oResponse.Close(); }
			}
		}

		public delegate void UpdateMenuItemCallbackMethod(bool bEnable);
	}

}
