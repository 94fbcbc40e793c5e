using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;


///////////////////////////////////////////////////////////////////////////////////
//
//	WINAPPS CORE
//
///////////////////////////////////////////////////////////////////////////////////

namespace GALTAVO.Framework.WinApps {
	///////////////////////////////////////////////////////////////////////////////////
	// 
	//	WinApp
	// 
	///////////////////////////////////////////////////////////////////////////////////

	public abstract class WinApp : Form {
		protected IContainer _Container;
		protected Assembly _Assembly;
		protected AssemblyInfo _AssemblyInfo;
		protected HelpMenu _HelpMenu;
		protected HelpMenu.UpdateMenuItemCallbackMethod _MenuItemCallback;

		
		/// <summary>
		/// Base form for the apps. It creates the shared component container and help menu, and
		/// routes update-check menu state to SetCheckForUpdatesMenuItemState.
		/// </summary>
		protected WinApp(Assembly oAssembly, AssemblyInfo oAssemblyInfo) {
			_Assembly = oAssembly;
			_AssemblyInfo = oAssemblyInfo;

			_Container = new Container();
			_HelpMenu = new HelpMenu(this, _AssemblyInfo);
			_MenuItemCallback = SetCheckForUpdatesMenuItemState;
		}


		////////////////////////////////////////
		// Public Methods
		////////////////////////////////////////

		protected sealed override void Dispose(bool bDisposing) {
			// PreDispose runs before the container is disposed, so subclasses can still use their
			// components there, and only once: a form closed by its close box calls Exit, and
			// WinForms then disposes the closed form again.
			if (bDisposing && !IsDisposed) {
				PreDispose();
				if (_Container != null) { _Container.Dispose(); }
			}

			base.Dispose(bDisposing);
		}

		protected void Exit() {
			Dispose(true);

			// If WinForms refuses to quit, for example because it is hosted, the process is killed
			// so that it always ends.
			if (Application.AllowQuit) { Application.Exit(); }
			else { Process.GetCurrentProcess().Kill(); }
		}


		////////////////////////////////////////
		// Virtual Methods
		////////////////////////////////////////

		protected virtual void SetCheckForUpdatesMenuItemState(bool bEnabled) { }
		protected virtual void PreDispose() { }
	}
}
