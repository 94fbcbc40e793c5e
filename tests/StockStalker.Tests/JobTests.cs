/*
 * Drives the Stock Stalker main form through each user job with Harness. Each test saves chosen
 * settings, starts the program against the shared StubServer, and then acts by calling private
 * handlers, menu items and grid events through reflection. It then checks fields, grid cells, the
 * saved settings, the registry Run key or the browser log. Tests that exit and Launch again check
 * that a fresh start reads back what the exit saved. Every test stops its form in a finally block,
 * so a failed assert does not leave a window or stream thread alive for the next test, which runs
 * afterwards because parallel runs are disabled.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GALTAVO.WinApps.StockStalker;
using Xunit;
using static GALTAVO.Tests.Harness;

namespace GALTAVO.Tests {
	/// <summary>One test for each job of the program, run as a user runs it.</summary>
	public class JobTests {
		/// <summary>
		/// The item is read from the form's private field. PerformClick raises its Click event as a
		/// user's click would.
		/// </summary>
		private static ToolStripMenuItem Item(_Application oApp, string sField) { return Get<ToolStripMenuItem>(oApp, sField); }

		private static void Click(_Application oApp, string sField) { Item(oApp, sField).PerformClick(); }

		[Fact]
		public void Start() {
			_Application oApp = Harness.Start();
			try {
				Assert.Equal(5, Get<MenuStrip>(oApp, "_MainMenu").Items.Count);
				Assert.True(Get<NotifyIcon>(oApp, "_TrayIcon").Visible);
				Assert.Equal("Symbol", Grid(oApp).Columns["s"].HeaderText);
				// The stream's first chunks fill the index bar and the last update time.
				Assert.True(PumpUntil(() => Get<Label>(oApp, "_DowAverage").Text != "" && Get<Label>(oApp, "_UpdateTime").Text != ""));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void AddSymbol() {
			_Application oApp = Harness.Start();
			try {
				// Harness.AddSymbol returns the text of the message box that opened, so null means
				// the lookup accepted "ibm" and no box appeared.
				Assert.Null(Harness.AddSymbol(oApp, "ibm"));
				// Pressed twice before the lookup answers, the symbol is looked up and added once.
				Get<TextBox>(oApp, "_AddSymbolBox").Text = "MSFT";
				Press(oApp, "_OnLookup");
				// This second press comes while the first lookup may still be running; the row
				// count of 2 below shows MSFT was added only once.
				Assert.Null(Harness.AddSymbol(oApp, "MSFT"));
				Assert.True(PumpUntil(() => Grid(oApp).Rows.Count == 2));
				// The stub gives "No such ticker symbol." in the e1 field for ZZZZ, and the
				// program answers with this box.
				Assert.Equal("The inputted stock symbol is not valid.", Harness.AddSymbol(oApp, "ZZZZ"));
				Assert.Null(Harness.AddSymbol(oApp, ""));
				// A symbol already in the list opens no box and adds no row, as the unchanged
				// count of 2 shows.
				Assert.Null(Harness.AddSymbol(oApp, "IBM"));
				Assert.Equal(2, Grid(oApp).Rows.Count);
				// Symbols are kept in the order they were added.
				Assert.Equal(new[] { "IBM", "MSFT" }, Get<StringCollection>(oApp, "_Symbols").Cast<string>());
				Assert.Equal("IBM", Get<string>(oApp, "_SelectedSymbol"));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void QuoteData() {
			// Saved lists are comma separated, and BRK-B tests a symbol with a hyphen.
			_Application oApp = Harness.Start("Symbols=IBM,BRK-B");
			try {
				// The stub quotes the name field, and this name holds a comma. A full match shows
				// the CSV reader keeps a quoted comma inside one field.
				Assert.True(PumpUntil(() => Cell(oApp, "BRK-B", "n") == "Berkshire Hathaway Inc., Class B"));
				Assert.Equal("International Business Machines", Cell(oApp, "IBM", "n"));
				Assert.Equal("NYSE", Cell(oApp, "IBM", "x"));
				// The stub's Plain format "0.##" drops trailing zeros, so these expectations are
				// the IBM values in quotes.txt as sent.
				Assert.Equal("128.4", Cell(oApp, "IBM", "p"));
				Assert.Equal("115.55", Cell(oApp, "IBM", "j"));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void LiveStream() {
			_Application oApp = Harness.Start("Symbols=IBM,MSFT");
			try {
				// Trimming '0' and '.' turns "", "0" and "0.00" into "", so this waits for a real
				// last price on both rows and for the Nasdaq label.
				Assert.True(PumpUntil(() => Cell(oApp, "MSFT", "l90").Trim('0', '.') != "" && Cell(oApp, "IBM", "l90").Trim('0', '.') != "" && Get<Label>(oApp, "_NasdaqAverage").Text != ""));
				string sFirst = Cell(oApp, "IBM", "l90") + Get<Label>(oApp, "_DowAverage").Text;
				// A step is rounded to cents and can leave one price unchanged, so the IBM price
				// and the Dow text are joined. The test then waits up to 30 s, about fifteen
				// 2-second ticks, for either one to move.
				Assert.True(PumpUntil(() => Cell(oApp, "IBM", "l90") + Get<Label>(oApp, "_DowAverage").Text != sFirst, 30));
				// A failed connect is retried on a new thread, so the failing one returns.
				Set(oApp, "_RetryDelay", 1);
				// The connect must fail, so the URL points at a loopback port the stub does not
				// serve, with a 1 s retry delay.
				Set(oApp, "_RealTimeUrl", "http://127.0.0.1:1");
				Thread oRetry = new Thread(() => Call(oApp, "_RetrySocketConnection", Get(oApp, "_Connector")));
				oRetry.Start();
				// The call must return within 3 s. The URL and delay are restored before the
				// assert so that the form's later retries reach the stub again.
				bool bReturned = oRetry.Join(3000);
				Set(oApp, "_RealTimeUrl", Url(Stub));
				Set(oApp, "_RetryDelay", 5);
				Assert.True(bReturned);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SetTarget() {
			_Application oApp = Harness.Start("Symbols=IBM");
			try {
				TextBox oBox = Get<TextBox>(oApp, "_TargetPriceBox");
				string sHandler = "_OnSetTarget";
				oBox.Text = "125";
				// The price is stored for the selected symbol, which is IBM, the only row.
				Press(oApp, sHandler);
				Assert.Equal(125, Get<Dictionary<string, double>>(oApp, "_Targets")["IBM"]);
				oBox.Text = "abc";
				// Text that is not a number opens a box, and the target keeps its earlier value of
				// 125.
				Assert.StartsWith("Target price must be blank or a valid price between 0 and 1,000.", Answer(() => Press(oApp, sHandler)));
				oBox.Text = "0";
				// "0" is accepted and stored as 0.
				Press(oApp, sHandler);
				Assert.Equal(0, Get<Dictionary<string, double>>(oApp, "_Targets")["IBM"]);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SetPurchase() {
			_Application oApp = Harness.Start("Symbols=IBM");
			try {
				TextBox oShares = Get<TextBox>(oApp, "_SharesBox");
				TextBox oPrice = Get<TextBox>(oApp, "_PurchaseBox");
				string sHandler = "_OnSetPurchase";
				oShares.Text = "10";
				oPrice.Text = "120.50";
				// Both values are stored per symbol, the share count as int and the price as
				// double.
				Press(oApp, sHandler);
				Assert.Equal(10, Get<Dictionary<string, int>>(oApp, "_Shares")["IBM"]);
				Assert.Equal(120.5, Get<Dictionary<string, double>>(oApp, "_Purchases")["IBM"]);
				oShares.Text = "1000";
				oPrice.Text = "1000";
				// Both 1000 values are rejected with this text, two spaces included.
				Assert.StartsWith("Purchase price  must be a valid integer between 0 and 1,000.", Answer(() => Press(oApp, sHandler)));
				oShares.Text = "";
				oPrice.Text = "99";
				// With the share box blank, the purchase stored is 0 even though 99 was typed.
				Press(oApp, sHandler);
				Assert.Equal(0, Get<Dictionary<string, double>>(oApp, "_Purchases")["IBM"]);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void RemoveRows() {
			_Application oApp = Harness.Start("Symbols=IBM,MSFT,AAPL");
			try {
				Assert.True(PumpUntil(() => Grid(oApp).Rows.Count == 3));
				// Remove takes away one row and its symbol from _Symbols.
				Click(oApp, "_RemoveEditMenuItem");
				Assert.True(PumpUntil(() => Grid(oApp).Rows.Count == 2));
				Assert.Equal(2, Get<StringCollection>(oApp, "_Symbols").Count);
				// The corner popup's second item is chosen by its position. Here it empties the
				// grid.
				Get<ContextMenuStrip>(oApp, "_CornerPopup").Items[1].PerformClick();
				Assert.True(PumpUntil(() => Grid(oApp).Rows.Count == 0));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void CopyRows() {
			_Application oApp = Harness.Start("Symbols=IBM,MSFT");
			try {
				// The test waits until MSFT's name has come, so copied rows hold quote data.
				Assert.True(PumpUntil(() => Cell(oApp, "MSFT", "n") != ""));
				Click(oApp, "_CopyEditMenuItem");
				string sRow = Clipboard.GetText();
				// The copied text has a tab-separated header line. The header has no Shares
				// column.
				Assert.Contains("Symbol\tCompany", sRow);
				Assert.DoesNotContain("\tShares\t", sRow);
				// Exactly one of the two symbols is in the text, so Copy takes only the current
				// row.
				Assert.Single(new[] { "IBM", "MSFT" }, s => sRow.Contains("\t" + s + "\t"));
				// Copy All puts every row on the clipboard.
				Click(oApp, "_CopyAllEditMenuItem");
				Assert.Contains("\tIBM\tInternational Business Machines", Clipboard.GetText());
				Assert.Contains("\tMSFT\tMicrosoft Corporation", Clipboard.GetText());
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void ShowColumns() {
			_Application oApp = Harness.Start();
			try {
				DataGridViewColumn oExchange = Grid(oApp).Columns["x"];
				int iIndex = oExchange.Index;
				bool bVisible = oExchange.Visible;
				ToolStripMenuItem oColumns = Item(oApp, "_ColumnsMenuItem");
				// The Columns menu's items follow grid column order, so the column's index picks
				// its item; one click flips its visibility.
				oColumns.DropDown.Items[iIndex].PerformClick();
				Assert.NotEqual(bVisible, oExchange.Visible);
				// A right click on a column header opens its popup.
				DataGridView oGrid = Grid(oApp);
				// Index -1 is the header row. The point 5 px inside the Company header is passed
				// to OnMouseUp as a right click.
				System.Drawing.Rectangle oHeader = oGrid.GetCellDisplayRectangle(oGrid.Columns["n"].Index, -1, false);
				Call(oGrid, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, oHeader.X + 5, oHeader.Y + 5, 0));
				ContextMenuStrip oPopup = Get<ContextMenuStrip>(oApp, "_ColumnPopup");
				Assert.True(oPopup.Visible);
				// The popup's item at the same index goes through _OnColumn and flips the column
				// back.
				Call(oApp, "_OnColumn", oPopup, new ToolStripItemClickedEventArgs(oPopup.Items[iIndex]));
				Assert.Equal(bVisible, oExchange.Visible);
				// The Symbol column can't be hidden.
				oColumns.DropDown.Items[0].PerformClick();
				Assert.True(Grid(oApp).Columns["s"].Visible);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SortColumn() {
			_Application oApp = Harness.Start("Symbols=IBM,MSFT,AAPL");
			try {
				Assert.True(PumpUntil(() => Cell(oApp, "AAPL", "n") != ""));
				DataGridView oGrid = Grid(oApp);
				int iColumn = oGrid.Columns["n"].Index;
				MouseEventArgs oLeft = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
				// The first header click sorts by company name ascending, and the second reverses
				// it. The expected order is therefore descending by name.
				Call(oGrid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(iColumn, -1, 0, 0, oLeft));
				Call(oGrid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(iColumn, -1, 0, 0, oLeft));
				Assert.Equal(new[] { "MSFT", "IBM", "AAPL" }, oGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["s"].Value));
				// Exit saves the sort column and its direction ("0" meaning descending), and
				// Launch reads them back.
				Click(oApp, "_FileExitMenuItem");
				Assert.Equal("n", Settings["SortColumn"]);
				Assert.Equal("0", Settings["SortAscending"]);
				_Application oNext = Launch();
				Assert.Equal("MSFT", Grid(oNext).Rows[0].Cells["s"].Value);
				Stop(oNext);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SelectRows() {
			// The lists line up with Symbols by position. IBM gets target 125, 10 shares and
			// purchase 120.5, while MSFT gets 0 for each.
			_Application oApp = Harness.Start("Symbols=IBM,MSFT", "Targets=125,0", "Shares=10,0", "Purchases=120.5,0");
			try {
				Assert.True(PumpUntil(() => Cell(oApp, "MSFT", "n") != "" && Cell(oApp, "IBM", "n") != ""));
				DataGridView oGrid = Grid(oApp);
				// Each key goes straight to _OnRowChange, with a paint first so the grid's current
				// row has followed the last change.
				Paint(oApp);
				Call(oApp, "_OnRowChange", oGrid, new KeyEventArgs(Keys.Up));
				Assert.Equal("MSFT", Get<string>(oApp, "_SelectedSymbol"));
				Paint(oApp);
				Call(oApp, "_OnRowChange", oGrid, new KeyEventArgs(Keys.Down));
				Assert.Equal("IBM", Get<string>(oApp, "_SelectedSymbol"));
				Paint(oApp);
				// The label shows the name, two spaces and the symbol in brackets. Prices show two
				// decimals and shares show a whole number.
				Assert.Equal("International Business Machines  (IBM)", Get<Label>(oApp, "_InfoLabel").Text);
				Assert.Equal("125.00", Get<TextBox>(oApp, "_TargetPriceBox").Text);
				Assert.Equal("10", Get<TextBox>(oApp, "_SharesBox").Text);
				Assert.Equal("120.50", Get<TextBox>(oApp, "_PurchaseBox").Text);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void OpenQuoteSite() {
			_Application oApp = Harness.Start("Symbols=MSFT");
			try {
				Assert.True(PumpUntil(() => Grid(oApp).CurrentRow != null));
				// The log is deleted so it holds only this click's URL. Harness pointed BROWSER at
				// stubs/browser, which writes to this log.
				File.Delete(BrowserLog);
				// The item is found by its text, and it opens the quote page for the current row's
				// symbol.
				Get<ContextMenuStrip>(oApp, "_PopupMenu").Items.Cast<ToolStripItem>().First(i => i.Text == "Yahoo Finance").PerformClick();
				Assert.Contains("http://finance.yahoo.com/q?s=MSFT", ReadBrowserLog("MSFT"));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SettingsMenu() {
			_Application oApp = Harness.Start("RunAtLogon=0", "AlwaysOnTop=1");
			try {
				// Each click flips its setting: run at logon goes from off to on, and always on
				// top goes from on to off with TopMost.
				Click(oApp, "_SettingsRunMenuItem");
				Click(oApp, "_SettingsTopMenuItem");
				Assert.True(Item(oApp, "_SettingsRunMenuItem").Checked);
				Assert.False(Item(oApp, "_SettingsTopMenuItem").Checked);
				Assert.False(oApp.TopMost);
				// Exit writes the "Stock Stalker" value under the Run key, which Harness made sure
				// exists.
				Click(oApp, "_FileExitMenuItem");
				using (Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run")) {
					Assert.NotNull(oKey.GetValue("Stock Stalker"));
				}
				_Application oNext = Launch();
				// This start reads run at logon as on, so a click turns it off, and exit deletes
				// the value.
				Click(oNext, "_SettingsRunMenuItem");
				Click(oNext, "_FileExitMenuItem");
				using (Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run")) {
					Assert.Null(oKey.GetValue("Stock Stalker"));
				}
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void Persistence() {
			// A decimal comma in the user's culture must not split the saved lists.
			CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			_Application oApp = Harness.Start("Symbols=IBM,MSFT");
			try {
				Assert.True(PumpUntil(() => Grid(oApp).Rows.Count == 2));
				// In de-DE, "12,5" is read as 12.5.
				Get<TextBox>(oApp, "_TargetPriceBox").Text = "12,5";
				Press(oApp, "_OnSetTarget");
				Grid(oApp).Columns["x"].Visible = false;
				Click(oApp, "_FileExitMenuItem");
				// Symbols come back as "IBM,MSFT", and the next start reads targets 12.5 and 0.
				// This shows the decimal comma has not split the saved lists.
				Assert.Equal("IBM,MSFT", Settings["Symbols"]);
				_Application oNext = Launch();
				Assert.Equal(12.5, Get<Dictionary<string, double>>(oNext, "_Targets")["IBM"]);
				Assert.Equal(0, Get<Dictionary<string, double>>(oNext, "_Targets")["MSFT"]);
				// The hidden exchange column is restored from the saved layout.
				Assert.False(Grid(oNext).Columns["x"].Visible);
				Stop(oNext);
			}
			finally { Stop(oApp); Thread.CurrentThread.CurrentCulture = oCulture; }
		}

		[Fact]
		public void HelpMenu() {
			_Application oApp = Harness.Start();
			try {
				File.Delete(BrowserLog);
				Click(oApp, "_HelpHomepageMenuItem");
				Click(oApp, "_HelpSupportMenuItem");
				// Support opens the Help/ page under the product URL.
				Assert.Contains(Url(Stub) + "/Products/Stock_Stalker/Help/", ReadBrowserLog("Help/"));
				// Each log line ends in "\n", so this matches only the homepage line and not the
				// Help/ one.
				Assert.Contains(Url(Stub) + "/Products/Stock_Stalker/\n", ReadBrowserLog("Stock_Stalker/\n"));
				// The About box shows the title, version and company from AssemblyInfo.
				string sAbout = Answer(() => Click(oApp, "_HelpAboutMenuItem"));
				Assert.Contains("Stock Stalker", sAbout);
				Assert.Contains("1.0.0.0", sAbout);
				Assert.Contains("GALTAVO", sAbout);
				Assert.Equal("There are no updates currently available.", Answer(() => { Click(oApp, "_HelpUpdatesMenuItem"); PumpUntil(() => Answered, 10); }));
				GALTAVO.Stubs.StubServer oNewer = StartStub("2.0.0.0");
				PointAt(oApp, oNewer);
				File.Delete(BrowserLog);
				// Yes is the answer to the offer, and the form then opens the new server's product
				// page.
				string sOffer = Answer(() => { Click(oApp, "_HelpUpdatesMenuItem"); PumpUntil(() => Answered, 10); }, DialogResult.Yes);
				Assert.Contains("2.0.0.0", sOffer);
				Assert.Contains(Url(oNewer) + "/Products/Stock_Stalker/", ReadBrowserLog(Url(oNewer)));
				oNewer.Stop();
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void TrayIcon() {
			_Application oApp = Harness.Start("MinimizeToTray=1", "WindowLocation=100,100");
			try {
				// With MinimizeToTray on, the form starts hidden in the tray.
				Assert.False(oApp.Visible);
				MouseEventArgs oLeft = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
				// _OnShow is the tray icon's click handler. A left click shows the window.
				Call(oApp, "_OnShow", null, oLeft);
				Assert.True(oApp.Visible);
				// The first show puts the window at its saved position.
				Assert.Equal(new System.Drawing.Point(100, 100), oApp.Location);
				// Minimized as by the frame's button (the window manager's part), it goes to the tray,
				// and the next click shows it again.
				oApp.WindowState = FormWindowState.Minimized;
				Assert.True(PumpUntil(() => !oApp.Visible, 5));
				Call(oApp, "_OnShow", null, oLeft);
				Assert.True(oApp.Visible);
				// A click while the window is shown hides it again, so each click flips
				// visibility.
				Call(oApp, "_OnShow", null, oLeft);
				Assert.False(oApp.Visible);
				// The tray popup's first item is Exit.
				Assert.Equal("Exit Stock Stalker", Get<ContextMenuStrip>(oApp, "_TrayPopup").Items[0].Text);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void Exit() {
			_Application oApp = Harness.Start("Symbols=IBM");
			try {
				Assert.True(PumpUntil(() => Get<Label>(oApp, "_DowAverage").Text != ""));
				// Exit from the tray disposes the form and saves the symbols and this version.
				Get<ContextMenuStrip>(oApp, "_TrayPopup").Items[0].PerformClick();
				Assert.True(oApp.IsDisposed);
				Assert.Equal("IBM", Settings["Symbols"]);
				Assert.Equal("1.0.0.0", Settings["Version"]);
				// The close box closes the form, which WinForms disposes once more after Exit; the
				// layout saved by Exit must stay.
				_Application oNext = Launch();
				Grid(oNext).Columns["x"].Visible = false;
				// _GetColumnSetting gives the layout string for the current columns, which the
				// check after Close compares with the saved Columns value.
				string sColumns = (string)Call(oNext, "_GetColumnSetting");
				oNext.Close();
				Assert.True(oNext.IsDisposed);
				Assert.Equal(sColumns, Settings["Columns"]);
			}
			finally { Stop(oApp); }
		}
	}
}
