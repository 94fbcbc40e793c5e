// STAND-IN: the quote CSV server (download.finance.yahoo.com), the live stream server
// (streamerapi.finance.yahoo.com) and the vendor's update check (www.vendor.example), which
// can't be reached on this machine. One TCP server on 127.0.0.1 tells the three apart by path
// and computes each answer from the request, the data file quotes.txt beside it and the clock.
// Every request line is written to standard output, which the start script keeps as its log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GALTAVO.Stubs {
	public class StubServer {
		private class Quote {
			public string Symbol;
			public string Name;
			public string Exchange;
			public double[] Values;
			public double Last;
			public double Low;
			public double High;
		}

		// Positions of the numbers in a quotes.txt line, after symbol, name and exchange.
		private const int PREVIOUS = 0, OPEN = 1, LOW52 = 2, HIGH52 = 3, AVG50 = 4, AVG200 = 5, TARGET = 6, SHARES = 7, VOLUME = 8, AVGVOLUME = 9, EPS = 10, EPSCY = 11, EPSNY = 12, EPSNQ = 13, DIVIDEND = 14, BOOK = 15, SALES = 16, PEG = 17, SHORT = 18;

		private Dictionary<string, Quote> _Quotes;
		private string _Version;
		private TcpListener _Listener;
		private Random _Random;
		private int _TickMilliseconds;
		private bool _Running;

		public StubServer(string sDataFile, string sVersion, int iPort) {
			_Quotes = new Dictionary<string, Quote>();
			_Version = sVersion;
			_Listener = new TcpListener(IPAddress.Loopback, iPort);
			_Random = new Random();
			_TickMilliseconds = 2000;

			foreach (string sLine in File.ReadAllLines(sDataFile)) {
				if (sLine.Trim().Equals("") || sLine.StartsWith("#")) { continue; }

				string[] sFields = sLine.Split('|');
				Quote oQuote = new Quote { Symbol = sFields[0], Name = sFields[1], Exchange = sFields[2], Values = new double[sFields.Length - 3] };

				for (int iIndex = 3; iIndex < sFields.Length; iIndex++) { oQuote.Values[iIndex - 3] = double.Parse(sFields[iIndex], CultureInfo.InvariantCulture); }

				// Unlike the real quote services, prices start from the open price in quotes.txt
				// and change only by the stream's random steps, so derived CSV fields such as j5,
				// k5 or r6 follow those steps, not the market.
				oQuote.Last = oQuote.Values[OPEN];
				oQuote.Low = Math.Min(oQuote.Values[OPEN], oQuote.Values[PREVIOUS]);
				oQuote.High = Math.Max(oQuote.Values[OPEN], oQuote.Values[PREVIOUS]);
				_Quotes[oQuote.Symbol] = oQuote;
			}
		}

		public int Port { get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; } }

		public void Start() {
			_Running = true;
			_Listener.Start();

			Thread oAccept = new Thread(() => {
				while (_Running) {
					try {
						TcpClient oClient = _Listener.AcceptTcpClient();
						new Thread(() => Serve(oClient)) { IsBackground = true }.Start();
					}
					catch { }
				}
			});
			oAccept.IsBackground = true;
			oAccept.Start();
		}

		public void Stop() {
			_Running = false;
			_Listener.Stop();
		}

		/// <summary>Arguments: the version that Current_Version/ answers, then optionally the port (80) and the data file.</summary>
		public static void Main(string[] sArguments) {
			string sDataFile = (sArguments.Length > 2 ? sArguments[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quotes.txt"));
			StubServer oServer = new StubServer(sDataFile, sArguments.Length > 0 ? sArguments[0] : "1.0.0.0", sArguments.Length > 1 ? int.Parse(sArguments[1]) : 80);

			oServer.Start();
			Log("listening on 127.0.0.1:" + oServer.Port + ", Current_Version " + oServer._Version);
			Thread.Sleep(Timeout.Infinite);
		}


		////////////////////////////////////////
		// Requests
		////////////////////////////////////////

		private void Serve(TcpClient oClient) {
			using (oClient) {
				try {
					NetworkStream oStream = oClient.GetStream();
					StreamReader oReader = new StreamReader(oStream, Encoding.ASCII);
					string sRequest = oReader.ReadLine() ?? "";

					while (!string.IsNullOrEmpty(oReader.ReadLine())) { }

					Log(sRequest);

					string[] sParts = sRequest.Split(' ');
					string sTarget = (sParts.Length > 1 ? sParts[1] : "/");
					int iQuery = sTarget.IndexOf('?');
					string sPath = (iQuery < 0 ? sTarget : sTarget.Substring(0, iQuery));
					Dictionary<string, string> oQuery = ParseQuery(iQuery < 0 ? "" : sTarget.Substring(iQuery + 1));

					if (sPath.Equals("/d/quotes.csv")) {
						Reply(oStream, "200 OK", GetCsv(Get(oQuery, "s").Split('+', ' '), Regex.Matches(Get(oQuery, "f"), "[a-z][0-9]?")));
					}
					else if (sPath.Equals("/streamer/1.0")) {
						Stream(oStream, oQuery);
					}
					else if (Regex.IsMatch(sPath, "^/Products/[^/]+/Current_Version/?$")) {
						Reply(oStream, "200 OK", _Version);
					}
					else {
						Reply(oStream, "404 Not Found", "Not Found");
					}
				}
				catch (IOException) { }
				catch (ObjectDisposedException) { }
			}
		}

		private static Dictionary<string, string> ParseQuery(string sQuery) {
			Dictionary<string, string> oQuery = new Dictionary<string, string>();

			foreach (string sPair in sQuery.Split('&')) {
				int iEquals = sPair.IndexOf('=');
				if (iEquals > 0) { oQuery[sPair.Substring(0, iEquals)] = Uri.UnescapeDataString(sPair.Substring(iEquals + 1)); }
			}

			return oQuery;
		}

		private static string Get(Dictionary<string, string> oQuery, string sKey) { return (oQuery.ContainsKey(sKey) ? oQuery[sKey] : ""); }

		private static void Reply(Stream oStream, string sStatus, string sBody) {
			byte[] oBody = Encoding.ASCII.GetBytes(sBody);
			byte[] oHeader = Encoding.ASCII.GetBytes("HTTP/1.0 " + sStatus + "\r\nContent-Type: text/plain\r\nContent-Length: " + oBody.Length + "\r\nConnection: close\r\n\r\n");

			oStream.Write(oHeader, 0, oHeader.Length);
			oStream.Write(oBody, 0, oBody.Length);
		}

		private static void Log(string sLine) {
			Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", CultureInfo.InvariantCulture) + sLine);
		}


		////////////////////////////////////////
		// Quote CSV
		////////////////////////////////////////

		/// <summary>One line per symbol, one field per tag in the tags' order: text quoted, numbers plain.</summary>
		private string GetCsv(string[] sSymbols, MatchCollection oTags) {
			StringBuilder oCsv = new StringBuilder();

			lock (_Quotes) {
				foreach (string sSymbol in sSymbols) {
					if (sSymbol.Equals("")) { continue; }

					Quote oQuote;
					_Quotes.TryGetValue(sSymbol.ToUpperInvariant(), out oQuote);
					List<string> oFields = new List<string>();

					foreach (Match oTag in oTags) { oFields.Add(GetField(oQuote, sSymbol, oTag.Value)); }

					oCsv.Append(string.Join(",", oFields.ToArray())).Append("\n");
				}
			}

			return oCsv.ToString();
		}

		private static string GetField(Quote oQuote, string sSymbol, string sTag) {
			if (sTag.Equals("s")) { return Quoted(sSymbol.ToUpperInvariant()); }
			// The error tag is "N/A" for a known symbol; the caller tells an unknown one by its text.
			if (sTag.Equals("e1")) { return Quoted(oQuote == null ? "No such ticker symbol." : "N/A"); }
			if (oQuote == null) { return "N/A"; }

			double[] fValue = oQuote.Values;
			double fLast = oQuote.Last;

			switch (sTag) {
				case "n": return Quoted(oQuote.Name);
				case "x": return Quoted(oQuote.Exchange);
				case "p": return Plain(fValue[PREVIOUS]);
				case "o": return Plain(fValue[OPEN]);
				case "j": return Plain(fValue[LOW52]);
				case "j5": return Signed(fLast - fValue[LOW52], "");
				case "j6": return Percent(fLast, fValue[LOW52]);
				case "k": return Plain(fValue[HIGH52]);
				case "k4": return Signed(fLast - fValue[HIGH52], "");
				case "k5": return Percent(fLast, fValue[HIGH52]);
				case "m3": return Plain(fValue[AVG50]);
				case "m7": return Signed(fLast - fValue[AVG50], "");
				case "m8": return Percent(fLast, fValue[AVG50]);
				case "m4": return Plain(fValue[AVG200]);
				case "m5": return Signed(fLast - fValue[AVG200], "");
				case "m6": return Percent(fLast, fValue[AVG200]);
				case "t8": return Plain(fValue[TARGET]);
				case "j1": return Plain(Math.Round(fLast * fValue[SHARES] / 1000000000, 2)) + "B";
				case "v": return Plain(fValue[VOLUME]);
				case "a2": return Plain(fValue[AVGVOLUME]);
				case "e": return Plain(fValue[EPS]);
				case "e7": return Plain(fValue[EPSCY]);
				case "e8": return Plain(fValue[EPSNY]);
				case "e9": return Plain(fValue[EPSNQ]);
				case "r6": return Ratio(fLast, fValue[EPSCY]);
				case "r7": return Ratio(fLast, fValue[EPSNY]);
				case "d": return Plain(fValue[DIVIDEND]);
				case "y": return Ratio(fValue[DIVIDEND] * 100, fLast);
				case "b4": return Plain(fValue[BOOK]);
				case "p5": return Ratio(fLast, fValue[SALES]);
				case "p6": return Ratio(fLast, fValue[BOOK]);
				case "r": return Ratio(fLast, fValue[EPS]);
				case "r5": return Plain(fValue[PEG]);
				case "s7": return Plain(fValue[SHORT]);
				default: return "N/A";
			}
		}

		private static string Quoted(string sText) { return "\"" + sText + "\""; }
		private static string Plain(double fValue) { return Math.Round(fValue, 2).ToString("0.##", CultureInfo.InvariantCulture); }
		private static string Signed(double fValue, string sSuffix) { return (fValue >= 0 ? "+" : "") + Math.Round(fValue, 2).ToString("0.00", CultureInfo.InvariantCulture) + sSuffix; }
		private static string Percent(double fValue, double fBase) { return (fBase == 0 ? "N/A" : Signed((fValue - fBase) / fBase * 100, "%")); }
		private static string Ratio(double fValue, double fBase) { return (fBase == 0 ? "N/A" : Plain(fValue / fBase)); }


		////////////////////////////////////////
		// Live stream
		////////////////////////////////////////

		/// <summary>
		/// Sends the header, then every tick one chunk per index of "o=" (keys of "j=") and per known
		/// symbol of "s=" (keys of "k="), until the client goes or the server stops.
		/// </summary>
		private void Stream(Stream oStream, Dictionary<string, string> oQuery) {
			byte[] oHeader = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\n\r\n");
			List<string> oIndexes = new List<string>(Get(oQuery, "o").Split(','));
			string[] sIndexKeys = Get(oQuery, "j").Split(',');
			string[] sSymbolKeys = Get(oQuery, "k").Split(',');

			oStream.Write(oHeader, 0, oHeader.Length);
			oStream.Flush();

			while (_Running) {
				Thread.Sleep(_TickMilliseconds);

				StringBuilder oChunks = new StringBuilder();

				lock (_Quotes) {
					foreach (string sSymbol in oIndexes) { oChunks.Append(GetChunk(sSymbol, sIndexKeys)); }
					foreach (string sSymbol in Get(oQuery, "s").Split(',')) {
						if (!oIndexes.Contains(sSymbol)) { oChunks.Append(GetChunk(sSymbol, sSymbolKeys)); }
					}
				}

				byte[] oData = Encoding.ASCII.GetBytes(oChunks.ToString());
				oStream.Write(oData, 0, oData.Length);
				oStream.Flush();
			}
		}

		private string GetChunk(string sSymbol, string[] sKeys) {
			Quote oQuote;
			if (!_Quotes.TryGetValue(sSymbol, out oQuote)) { return ""; }

			// A small random step of at most 0.1 % from the last price.
			oQuote.Last = Math.Round(oQuote.Last * (1 + (_Random.NextDouble() - 0.5) / 500), 2);
			oQuote.Low = Math.Min(oQuote.Low, oQuote.Last);
			oQuote.High = Math.Max(oQuote.High, oQuote.Last);

			double fChange = oQuote.Last - oQuote.Values[PREVIOUS];
			string sPercent = Percent(oQuote.Last, oQuote.Values[PREVIOUS]).TrimEnd('%');
			List<string> oPairs = new List<string>();

			foreach (string sKey in sKeys) {
				string sValue = null;

				switch (sKey) {
					case "l10": case "l90": case "l91": sValue = Plain(oQuote.Last); break;
					case "c10": case "c60": sValue = Signed(fChange, ""); break;
					case "p20": case "p40": sValue = sPercent; break;
					case "z08": case "z09": sValue = "0.00"; break;
					case "b20": sValue = Plain(oQuote.Last + 0.01); break;
					case "b30": sValue = Plain(oQuote.Last - 0.01); break;
					case "o40": case "o50": sValue = (_Random.Next(1, 10) * 100).ToString(CultureInfo.InvariantCulture); break;
					case "g00": sValue = Plain(oQuote.Low); break;
					case "h00": sValue = Plain(oQuote.High); break;
				}

				if (sValue != null) { oPairs.Add(sKey + ":\"" + sValue + "\""); }
			}

			return "<script>try{parent.yfs_u1f({\"" + sSymbol + "\":{" + string.Join(",", oPairs.ToArray()) + "}});}catch(e){}</script>";
		}
	}
}
