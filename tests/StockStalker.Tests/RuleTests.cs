/*
 * Tests start the Stock Stalker application with given settings and drive it through Harness
 * helpers that take private member names as strings. They then assert on grid cells, labels and
 * dictionaries. The later tests check the version and assembly-info types directly. Most tests
 * stop the application in a finally block, so a failed assertion still shuts it down.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Label = System.Windows.Forms.Label;
using System.Windows.Forms;
using GALTAVO.Framework.WinApps;
using GALTAVO.WinApps.StockStalker;
using Xunit;
using static GALTAVO.Tests.Harness;
using Version = GALTAVO.Framework.WinApps.Version;

namespace GALTAVO.Tests {
	/// <summary>The rules the jobs rest on.</summary>
	public class RuleTests {
		[Fact]
		public void QuoteRowsJoinQuotedCommasAndBlankNotAvailable() {
			_Application oApp = Harness.Start("Symbols=BRK-B");
			try {
				// Waits until the BRK-B name cell is non-empty before a hand-built row is parsed,
				// so the row for that symbol already exists.
				Assert.True(PumpUntil(() => Cell(oApp, "BRK-B", "n") != ""));
				List<string> oMap = Get<List<string>>(oApp, "_ValueMap");
				string[] oFields = new string[oMap.Count];
				// Every field starts as "N/A", so the test can check that an N/A field, such as o,
				// reads back as "0".
				for (int i = 0; i < oFields.Length; i++) { oFields[i] = "N/A"; }
				oFields[oMap.IndexOf("s")] = "\"BRK-B\"";
				// The quoted name holds commas. A plain split on commas would shift every later
				// field, so checking both n and p shows the quoted field stays whole.
				oFields[oMap.IndexOf("n")] = "\"Berkshire Hathaway, Renamed, Class B\"";
				oFields[oMap.IndexOf("p")] = "321.50";
				Call(oApp, "_ParseQuoteData", new object[] { new[] { string.Join(",", oFields) } });
				Assert.Equal("Berkshire Hathaway, Renamed, Class B", Cell(oApp, "BRK-B", "n"));
				Assert.Equal("321.5", Cell(oApp, "BRK-B", "p"));
				Assert.Equal("0", Cell(oApp, "BRK-B", "o"));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void StreamChunksFillIndexesAndSkipUnlistedSymbols() {
			_Application oApp = Harness.Start("Symbols=IBM,MSFT");
			try {
				Assert.True(PumpUntil(() => Cell(oApp, "MSFT", "n") != ""));
				// Three chunks: ^DJI updates the Dow labels, GONE is not in Symbols and must be
				// skipped, and MSFT fills its l90 cell.
				Call(oApp, "_GetRealTimeHandler",
					"<script>try{parent.yfs_u1f({\"^DJI\":{l10:\"34000.50\",c10:\"-12.25\",p20:\"-0.04\"}});}catch(e){}</script>" +
					"<script>try{parent.yfs_u1f({\"GONE\":{l90:\"1.00\"}});}catch(e){}</script>" +
					"<script>try{parent.yfs_u1f({\"MSFT\":{l90:\"301.25\"}});}catch(e){}</script>");
				// "34000.50" arrives bare and must be shown with a thousands separator and two
				// decimals.
				Assert.Equal("34,000.50", Get<Label>(oApp, "_DowAverage").Text);
				Assert.Equal("-12.25", Get<Label>(oApp, "_DowChange").Text);
				Assert.Equal("301.25", Cell(oApp, "MSFT", "l90"));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void TargetAndPurchaseLimits() {
			_Application oApp = Harness.Start("Symbols=IBM");
			try {
				TextBox oTarget = Get<TextBox>(oApp, "_TargetPriceBox");
				oTarget.Text = "999.99";
				// A missing answer means the value was accepted. So 999.99 passes and 1000 is
				// rejected, which leaves the stored target at 999.99.
				Assert.Null(Answer(() => Press(oApp, "_OnSetTarget")));
				oTarget.Text = "1000";
				Assert.NotNull(Answer(() => Press(oApp, "_OnSetTarget")));
				Assert.Equal(999.99, Get<Dictionary<string, double>>(oApp, "_Targets")["IBM"]);
				Get<TextBox>(oApp, "_SharesBox").Text = "1000000";
				Get<TextBox>(oApp, "_PurchaseBox").Text = "-1";
				// Both bad inputs are reported in one message, shares first and separated by a
				// blank line.
				string sBoth = Answer(() => Press(oApp, "_OnSetPurchase"));
				Assert.StartsWith("Number of shares must be a valid integer between 0 and 1,000,000.\n\nPurchase price ", sBoth);
				Get<TextBox>(oApp, "_SharesBox").Text = "999999";
				Get<TextBox>(oApp, "_PurchaseBox").Text = "12.345";
				Assert.Null(Answer(() => Press(oApp, "_OnSetPurchase")));
				Assert.Equal(999999, Get<Dictionary<string, int>>(oApp, "_Shares")["IBM"]);
				// 999999 shares pass the limit, and a purchase of 12.345 is stored as 12.34.
				Assert.Equal(12.34, Get<Dictionary<string, double>>(oApp, "_Purchases")["IBM"]);
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void SavedColumnLayoutIsUsedOnlyWhenItFits() {
			_Application oApp = Harness.Start();
			int iCount = Grid(oApp).Columns.Count;
			Stop(oApp);
			string[] oPairs = new string[iCount];
			// One "1,i" pair for each grid column counted in the default run.
			for (int i = 0; i < iCount; i++) { oPairs[i] = "1," + i; }
			oApp = Harness.Start("Columns=" + string.Join("|", oPairs));
			Assert.True(Grid(oApp).Columns[iCount - 1].Visible);
			Stop(oApp);
			// With one pair too few, the layout is not used and the last column stays hidden.
			oApp = Harness.Start("Columns=" + string.Join("|", oPairs, 1, iCount - 1));
			Assert.False(Grid(oApp).Columns[iCount - 1].Visible);
			Stop(oApp);
			// A non-numeric entry also makes the layout unusable.
			oPairs[iCount - 1] = "1,x";
			oApp = Harness.Start("Columns=" + string.Join("|", oPairs));
			Assert.False(Grid(oApp).Columns[iCount - 1].Visible);
			Stop(oApp);
		}

		[Fact]
		public void SettingReaders() {
			_Application oApp = Harness.Start();
			try {
				// The decimal reader drops a leading + and commas and scales M, B and T suffixes.
				// An empty string gives 0, and 12.3M is compared to three places because the
				// product is inexact.
				Assert.Equal(1234.5, Call(oApp, "_GetDecimal", "+1,234.50"));
				Assert.Equal(12300000.0, (double)Call(oApp, "_GetDecimal", "12.3M"), 3);
				Assert.Equal(1500000000.0, Call(oApp, "_GetDecimal", "1.5B"));
				Assert.Equal(2000000000000.0, Call(oApp, "_GetDecimal", "2T"));
				Assert.Equal(0.0, Call(oApp, "_GetDecimal", ""));
				// The default is the last argument: "1" and "0" override it, and "yes" with a
				// default of true gives true.
				Assert.Equal(true, Call(oApp, "_GetBoolean", "1", false));
				Assert.Equal(false, Call(oApp, "_GetBoolean", "0", true));
				Assert.Equal(true, Call(oApp, "_GetBoolean", "yes", true));
				// The parsed array replaces the default only when it has the default's length and
				// every item parses.
				Assert.Equal(new[] { 3, 4 }, Call(oApp, "_GetIntegerArray", "3,4", new[] { 1, 2 }));
				Assert.Equal(new[] { 1, 2 }, Call(oApp, "_GetIntegerArray", "3,4,5", new[] { 1, 2 }));
				Assert.Equal(new[] { 1, 2 }, Call(oApp, "_GetIntegerArray", "3,x", new[] { 1, 2 }));
			}
			finally { Stop(oApp); }
		}

		[Fact]
		public void VersionComparison() {
			// Parts compare numerically, so 10 beats 9, and a higher leading part wins however the
			// rest compare.
			Assert.True(new Version("1.2.10.0") > new Version("1.2.9.9"));
			Assert.True(new Version("2.0") > new Version("1.9.9.9"));
			// A fifth part is ignored for equality and for the hash.
			Assert.True(new Version("1.2.3.4.5") == new Version("1.2.3.4"));
			Assert.Equal(new Version("1.2.3.4.5").GetHashCode(), new Version("1.2.3.4").GetHashCode());
			Assert.True(new Version("1.0.0.0").Equals((object)new Version("1.0.0.0")));
		}

		[Fact]
		public void AssemblyInfoIsRead() {
			AssemblyInfo oInfo = new AssemblyInfo(typeof(_Application).Assembly);
			Assert.Equal("Stock Stalker", oInfo.ProductName);
			Assert.Equal("2026", oInfo.CopyrightYear);
			Assert.Equal("GALTAVO", oInfo.CompanyName);
			// An assembly without a file version has no version to show.
			AssemblyBuilder oBuilder = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("NoVersion"), AssemblyBuilderAccess.Run);
			foreach (Type oType in new[] { typeof(AssemblyTitleAttribute), typeof(AssemblyCompanyAttribute), typeof(AssemblyCopyrightAttribute) }) {
				// Each attribute is built through its one-string constructor with "X", so the
				// assembly has no file version.
				oBuilder.SetCustomAttribute(new CustomAttributeBuilder(oType.GetConstructor(new[] { typeof(string) }), new object[] { "X" }));
			}
			oInfo = new AssemblyInfo(oBuilder);
			Assert.False(oInfo.HasVersion);
			Assert.Equal("", oInfo.VersionStringFull);
		}
	}
}
