using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GALTAVO.Framework.WinApps;
using GALTAVO.Stubs;
using GALTAVO.WinApps.StockStalker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALTAVO.Tests {
	/// <summary>
	/// Starts the program as Main does, against the stub server on a free loopback port, and
	/// reaches its private parts by reflection.
	/// </summary>
	internal static class Harness {
		internal static readonly StubServer Stub;
		internal static readonly string BrowserLog = Path.Combine(Path.GetTempPath(), "stockstalker-test-browser.log");
		// The test assembly runs from a shadow copy; its data lies beside the built original.
		private static readonly string _Here = Path.GetDirectoryName(new Uri(typeof(Harness).Assembly.CodeBase).LocalPath);

		static Harness() {
			Stub = StartStub("1.0.0.0");
			Environment.SetEnvironmentVariable("BROWSER", Path.GetFullPath(Path.Combine(_Here, "../../../../../stubs/browser")));
			Environment.SetEnvironmentVariable("STOCKSTALKER_BROWSER_LOG", BrowserLog);
			// The host stand-in's part: the Run key exists, as it does on Windows.
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Close();
		}

		internal static StubServer StartStub(string sVersion) {
			StubServer oStub = new StubServer(Path.Combine(_Here, "quotes.txt"), sVersion, 0);
			oStub.Start();
			return oStub;
		}

		internal static string Url(StubServer oStub) { return "http://127.0.0.1:" + oStub.Port; }

		internal static ApplicationSettingsBase Settings {
			get { return (ApplicationSettingsBase)typeof(_Application).Assembly.GetType("GALTAVO.Applications.Desktop.StockStalker.Properties.Settings").GetProperty("Default").GetValue(null); }
		}

		/// <summary>Resets the saved settings to the given "name=value" pairs, then starts the program.</summary>
		internal static _Application Start(params string[] oSettings) {
			// Mono's Reset reloads the saved values, so the defaults are set one by one.
			foreach (SettingsProperty oProperty in Settings.Properties) { Settings[oProperty.Name] = oProperty.DefaultValue; }
			Settings["CheckForUpdates"] = "0";
			Settings["RunAtLogon"] = "0";
			foreach (string sPair in oSettings) { Settings[sPair.Split('=')[0]] = sPair.Substring(sPair.IndexOf('=') + 1); }
			// Saved as by a run of this version, so that the start does not upgrade them away.
			Settings["Version"] = "1.0.0.0";
			Settings.Save();
			return Launch();
		}

		/// <summary>Starts the program with the settings as they are saved.</summary>
		internal static _Application Launch() {
			Assembly oAssembly = typeof(_Application).Assembly;
			ConstructorInfo oConstructor = typeof(_Application).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)[0];
			_Application oApp = (_Application)oConstructor.Invoke(new object[] { oAssembly, new AssemblyInfo(oAssembly) });
			PointAt(oApp, Stub);
			Call(oApp, "_Start");
			return oApp;
		}

		internal static void PointAt(_Application oApp, StubServer oStub) {
			Set(oApp, "_QuoteUrl", Url(oStub) + "/d/quotes.csv?s=");
			Set(oApp, "_RealTimeUrl", Url(oStub));
			Set(Get(oApp, "_HelpMenu"), "_ProductUrl", Url(oStub) + "/Products/Stock_Stalker/");
		}

		internal static void Stop(_Application oApp) {
			oApp.Dispose();
			Application.DoEvents();
		}

		internal static object Get(object oTarget, string sName) { return Field(oTarget, sName).GetValue(oTarget); }
		internal static void Set(object oTarget, string sName, object oValue) { Field(oTarget, sName).SetValue(oTarget, oValue); }

		internal static T Get<T>(object oTarget, string sName) { return (T)Get(oTarget, sName); }

		private static FieldInfo Field(object oTarget, string sName) {
			for (Type oType = oTarget.GetType(); oType != null; oType = oType.BaseType) {
				FieldInfo oField = oType.GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (oField != null) { return oField; }
			}
			throw new MissingFieldException(sName);
		}

		internal static object Call(object oTarget, string sName, params object[] oArguments) {
			for (Type oType = oTarget.GetType(); oType != null; oType = oType.BaseType) {
				MethodInfo oMethod = oType.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FirstOrDefault(m => m.Name == sName && m.GetParameters().Length == oArguments.Length);
				if (oMethod != null) {
					try { return oMethod.Invoke(oTarget, oArguments); }
					catch (TargetInvocationException e) { throw e.InnerException; }
				}
			}
			throw new MissingMethodException(sName);
		}

		/// <summary>Pumps the message loop until the condition holds or the time is up.</summary>
		internal static bool PumpUntil(Func<bool> oCondition, int iSeconds = 20) {
			DateTime oEnd = DateTime.Now.AddSeconds(iSeconds);
			while (DateTime.Now < oEnd) {
				Application.DoEvents();
				if (oCondition()) { return true; }
				Thread.Sleep(20);
			}
			return oCondition();
		}

		/// <summary>
		/// Runs the action, answers the message box it opens (an open form under Mono) and returns
		/// the box's text, or null when none opened.
		/// </summary>
		internal static string Answer(Action oAction, DialogResult eAnswer = DialogResult.OK) {
			string sText = null;
			Answered = false;
			System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 100 };
			oTimer.Tick += (s, e) => {
				Form oBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (oBox == null) { return; }
				oTimer.Stop();
				sText = (string)Get(oBox, "msgbox_text");
				oBox.DialogResult = eAnswer;
				Answered = true;
			};
			oTimer.Start();
			oAction();
			PumpUntil(() => sText != null, 3);
			oTimer.Dispose();
			return sText;
		}

		internal static bool Answered;

		/// <summary>Types a symbol into the add box, presses "Add Symbol" and waits for the lookup.</summary>
		internal static string AddSymbol(_Application oApp, string sSymbol) {
			Get<TextBox>(oApp, "_AddSymbolBox").Text = sSymbol;
			return Answer(() => {
				Press(oApp, "_OnLookup");
				PumpUntil(() => Answered || Get<System.Collections.Specialized.StringCollection>(oApp, "_Symbols").Contains(sSymbol.ToUpper()), 10);
			});
		}

		/// <summary>
		/// Runs a button's click handler, as its click does. The tests keep the window in the tray,
		/// where a button can't be pressed.
		/// </summary>
		internal static void Press(_Application oApp, string sHandler) { Call(oApp, sHandler, null, EventArgs.Empty); }

		/// <summary>Paints the grid once, as a shown window does; the grid follows the selection there.</summary>
		internal static void Paint(_Application oApp) {
			DataGridView oGrid = Grid(oApp);
			using (System.Drawing.Bitmap oBitmap = new System.Drawing.Bitmap(oGrid.Width, oGrid.Height))
			using (System.Drawing.Graphics oGraphics = System.Drawing.Graphics.FromImage(oBitmap)) {
				Call(oGrid, "OnPaint", new PaintEventArgs(oGraphics, oGrid.ClientRectangle));
			}
		}

		internal static DataGridView Grid(_Application oApp) { return Get<DataGridView>(oApp, "_Grid"); }

		internal static string Cell(_Application oApp, string sSymbol, string sColumn) {
			DataGridViewRow oRow = Grid(oApp).Rows.Cast<DataGridViewRow>().FirstOrDefault(r => sSymbol.Equals(r.Cells["s"].Value));
			return oRow == null ? "" : Convert.ToString(oRow.Cells[sColumn].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static string ReadBrowserLog(string sExpected) {
			PumpUntil(() => File.Exists(BrowserLog) && File.ReadAllText(BrowserLog).Contains(sExpected), 10);
			return File.Exists(BrowserLog) ? File.ReadAllText(BrowserLog) : "";
		}
	}
}
