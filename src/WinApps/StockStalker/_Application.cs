/*
 * A Windows Forms stock ticker that keeps a grid of tracked symbols filled from two network
 * sources: a long-lived TCP stream read on background threads, and a comma-separated quote
 * download fetched every few minutes through a thread-pool delegate. Both paths end in handlers
 * that marshal to the UI thread with Invoke. Those handlers parse the text into the DataTable
 * _Info that the grid is bound to, and recompute the target and gain columns from the per-symbol
 * _Targets, _Purchases and _Shares caches. The symbol list _Symbols is shared with those threads
 * and is locked wherever it is changed or read to build a request. The constructor must run
 * control building, field setup, defaults with saved settings, column creation and settings
 * application in that order. _Start then opens the stream and runs the first fetch, and PreDispose
 * saves settings and stops the timers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Text;
using System.Timers;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Forms;
using GALTAVO.Framework.WinApps;
using GALTAVO.Applications.Desktop.StockStalker.Properties;

// Application Class :
namespace GALTAVO.WinApps.StockStalker
{
	/// <summary>
	/// The main window and application object in one class: it owns the controls, the network
	/// polling and the settings persistence, and Main creates exactly one of it.
	/// </summary>
	public class _Application : WinApp
	{
		// Private Class Delegates :
		private delegate void BooleanDelegate(bool bBoolean);
		/// <summary>
		/// These delegate types give Invoke and BeginInvoke a typed target. VoidDelegate,
		/// StringDelegate and StringArrayHandler re-enter handlers on the UI thread. QuoteDelegate
		/// and LookupDelegate run the blocking HTTP calls on the thread pool and hand their result
		/// back through EndInvoke.
		/// </summary>
		private delegate void VoidDelegate();
		private delegate string[] QuoteDelegate();
		private delegate string LookupDelegate(string sSymbol);
		private delegate void StringArrayHandler(string[] oRows);
		private delegate void StringDelegate(string sString);

		// Private Fields :
		internal Color _RowRed;
		/// <summary>
		/// _RowRed and _RowGreen color the index change labels in _PopulateIndexes. All four colors
		/// are set once in _Initialize and are internal, so other classes in the assembly can read
		/// them.
		/// </summary>
		internal Color _AltRed;
		internal Color _RowGreen;
		internal Color _AltGreen;
		/// <summary>
		/// Holds one entry per market index symbol, created empty in _Initialize and overwritten
		/// field by field as the stream delivers index values. _PopulateIndexes reads the three
		/// fixed keys directly, so all three must exist.
		/// </summary>
		private Dictionary<string, _Index> _Indexes;
		/// <summary>
		/// _Targets, _Purchases and _Shares are keyed by symbol and must hold an entry for every
		/// symbol in _Symbols. _LoadSettings and _LookupSymbolHandler add to all of them together,
		/// and _RemoveRow removes from all of them, because _UpdateExternalValues and _SetInfo
		/// index them without checking. A zero value means the item is not set.
		/// </summary>
		internal Dictionary<string, double> _Targets;
		internal Dictionary<string, double> _Purchases;
		internal Dictionary<string, int> _Shares;
		/// <summary>
		/// The table the grid shows through _Binder. Its column "s" is the primary key, so
		/// Rows.Find by symbol works in _RemoveRow, _FindRow and the purchase and target setters.
		/// </summary>
		internal DataTable _Info;
		internal BindingSource _Binder;
		/// <summary>
		/// Lists the quote-download column keys in the order they were appended to
		/// _QuoteColumnQuery, so _UpdateQuoteRow can name the i-th CSV field by its position alone.
		/// </summary>
		private List<string> _ValueMap;
		/// <summary>
		/// The stream column keys joined by commas; _QuoteColumnQuery below holds the quote keys
		/// joined with no separator. _AddColumn builds both as columns are defined.
		/// </summary>
		private StringBuilder _RealTimeColumnQuery;
		private StringBuilder _QuoteColumnQuery;
		private StringCollection _IndexSymbols;
		private StringCollection _Symbols;
		/// <summary>
		/// Both timers are System.Timers.Timer, so Elapsed runs on a thread-pool thread and each
		/// handler has to marshal to the UI thread before it touches controls.
		/// </summary>
		private System.Timers.Timer _RealTimePoller;
		private System.Timers.Timer _QuotePoller;
		private ContextMenuStrip _PopupMenu;
		private ContextMenuStrip _ColumnPopup;
		private ContextMenuStrip _CornerPopup;
		private ContextMenuStrip _TrayPopup;
		/// <summary>
		/// The current stream connection. Any other connector whose SocketId no longer matches this
		/// one is treated as stale by _IsBadConnector, which is how an older receive chain ends
		/// after a reconnect.
		/// </summary>
		private _Socket _Connector;
		/// <summary>
		/// Gathers stream chunks between dumps to the grid. _LastUpdate is the time of the last
		/// dump, and it starts one minute in the past.
		/// </summary>
		private StringBuilder _Storage;
		private DateTime _LastUpdate;
		internal bool _FirstPaint;
		internal int _SelectedRow;
		internal string _SelectedSymbol;
		internal string _LastSymbol;
		/// <summary>
		/// A single receive buffer of _BufferSize bytes is shared by every connection. Each chunk
		/// is decoded from it in _ReceivedSocketData before the next BeginReceive is issued.
		/// </summary>
		private byte[] _SocketBuffer;
		/// <summary>
		/// The intervals and timeouts below are in seconds and are multiplied by 1000 wherever a
		/// millisecond value is needed. The buffer sizes count bytes, and the dump size counts
		/// stored characters.
		/// </summary>
		private int _DumpBufferSize;
		private int _DumpInterval;
		private int _BufferSize;
		private string _RealTimeUrl;
		private string _QuoteUrl;
		private int _QuoteTimeout;
		private int _LookupTimeout;
		private int _RetryDelay;
		private int _ConnectTimeout;
		private int _ReceiveTimeout;
		private int _QuoteInterval;
		private int _RealTimeInterval;
		/// <summary>
		/// False while a quote fetch is in flight and until the first fetch has finished.
		/// _GetQuoteData and _LookupSymbol both refuse to start while it is false, so it doubles as
		/// the busy flag.
		/// </summary>
		private bool _QuotePollerEnabled;
		/// <summary>
		/// Blocks a second symbol lookup while one is still running on the thread pool;
		/// _LookupSymbolHandler clears it.
		/// </summary>
		private bool _LookingUp;
		private bool _IsMaximized;
		private bool _OneInstanceOnly;
		private bool _AlwaysOnTop;
		private bool _MinimizeToTray;
		private bool _RunAtLogon;
		private bool _CheckForUpdates;
		/// <summary>
		/// Carries the saved sort between _LoadSettings and _SortGrid. _DefaultSortColumn and
		/// _DefaultSortAscending are the fallback when the saved column is missing or hidden.
		/// </summary>
		private string _SortColumn;
		private bool _SortAscending;
		/// <summary>
		/// The saved window position (x,y) and normal size (width,height) as two-element arrays.
		/// They are updated by the move and resize handlers and persisted as "a,b" strings.
		/// </summary>
		private int[] _WindowLocation;
		private int[] _WindowSize;
		private string _DefaultSortColumn;
		private bool _DefaultSortAscending;
		/// <summary>
		/// The *Recall fields hold the handlers as delegates so each can re-invoke itself on the UI
		/// thread. The *Async and *Callback fields are created once, so the same delegate object is
		/// both begun and ended.
		/// </summary>
		private VoidDelegate _RealTimeReQueryRecall;
		private VoidDelegate _GetQuoteDataRecall;
		private StringArrayHandler _GetQuoteHandlerRecall;
		private StringDelegate _GetRealTimeHandlerRecall;
		private StringDelegate _LookupSymbolHandlerRecall;
		private QuoteDelegate _QuoteAsync;
		private LookupDelegate _LookupAsync;
		private AsyncCallback _QuoteCallback;
		private AsyncCallback _LookupCallback;

		// Private Form Fields :
		private NotifyIcon _TrayIcon;
		private _DataGridView _Grid;
		private _TextBox _AddSymbolBox;
		private _TextBox _TargetPriceBox;
		private _TextBox _SharesBox;
		private _TextBox _PurchaseBox;
		private Button _AddSymbolButton;
		private Button _TargetButton;
		private Button _GainButton;
		private Label _DowPercent;
		private Label _DowChange;
		private Label _DowAverage;
		private Label _DowTitle;
		private Label _SpPercent;
		private Label _SpChange;
		private Label _SpAverage;
		private Label _SpTitle;
		private Label _NasdaqPercent;
		private Label _NasdaqChange;
		private Label _NasdaqAverage;
		private Label _NasdaqTitle;
		private Label _Divider1;
		private Label _Divider2;
		private Label _UpdateTime;
		private Label _UpdateTitle;
		private Label _InfoLabel;
		private Label _GainLabel;
		private MenuStrip _MainMenu;
		private Panel _TargetPanel;
		private Panel _GainPanel;
		private SplitContainer _MenuSplitContainer;
		private SplitContainer _SplitContainer;
		private SplitContainer _TopSplitContainer;
		private SplitContainer _TargetSplitContainer;
		private SplitContainer _GainSplitContainer;
		private SplitContainer _InfoSpltContainer;
		private ToolStripMenuItem _FileMenuItem;
		private ToolStripMenuItem _EditMenuItem;
		private ToolStripMenuItem _ColumnsMenuItem;
		private ToolStripMenuItem _SettingsMenuItem;
		private ToolStripMenuItem _HelpMenuItem;
		private ToolStripMenuItem _SettingsTopMenuItem;
		private ToolStripMenuItem _SettingsTrayMenuItem;
		private ToolStripMenuItem _SettingsInstanceMenuItem;
		private ToolStripMenuItem _HelpHomepageMenuItem;
		private ToolStripMenuItem _HelpSupportMenuItem;
		private ToolStripMenuItem _HelpUpdatesMenuItem;
		private ToolStripMenuItem _HelpAboutMenuItem;
		private ToolStripMenuItem _SettingsRunMenuItem;
		private ToolStripMenuItem _FileExitMenuItem;
		private ToolStripMenuItem _RemoveEditMenuItem;
		private ToolStripMenuItem _CopyEditMenuItem;
		private ToolStripMenuItem _CopyAllEditMenuItem;
		private ToolStripMenuItem _RemoveAllEditMenuItem;
		private ToolStripMenuItem _SettingsUpdateMenuItem;
		private ToolStripSeparator _Separator_0;
		private ToolStripSeparator _Separator_1;
		private ToolStripSeparator _Separator_2;
		private ToolStripSeparator _Separator_3;

		// Application Private Socket Methods :
		private bool _IsBadConnector( _Socket oConnector )
		{
			// A connector is unusable when it is null, is flagged Dispose or Disposed, has no
			// current id, is no longer the one in _Connector (the ids differ), or its socket is
			// missing, not connected or not bound. The receive and retry logic treat all these
			// cases alike.
			return oConnector == null || oConnector.Dispose || oConnector.Disposed || oConnector.CurrentSocketId == -1 || oConnector.CurrentSocketId != _Connector.SocketId || oConnector.Socket == null || ! oConnector.Socket.Connected || ! oConnector.Socket.IsBound;
		}
		/// <summary>
		/// Used when a connect attempt or a live stream fails. The connector passed in is closed
		/// before the wait, so its socket is not held open during the delay.
		/// </summary>
		private void _RetrySocketConnection( _Socket oConnector )
		{
			oConnector.Close();
			// Blocks the thread it runs on for the retry delay in seconds, so five seconds with
			// _RetryDelay at 5. It reaches here from the background connect thread or the receive
			// path. The connect runs again on a new thread, so this one unwinds rather than
			// recursing at each failed retry.
			Thread.Sleep( _RetryDelay * 1000 );
			_GetSocket();
		}
		/// <summary>
		/// Forces a reconnect at once, without the retry delay. It is used after symbols are added
		/// or removed, because the stream request names every tracked symbol and only a new
		/// connection changes that list; the real-time timer also uses it. _GetSocketConnection
		/// leaves alone a connector that still passes _IsBadConnector, and the close here comes
		/// before the new thread starts.
		/// </summary>
		private void _RetrySocket()
		{
			_Connector.Close();
			_GetSocket();
		}
		private void _GetSocket()
		{
			// Connecting, sending the request and the first receive all block, so they run on a
			// background thread, which does not keep the process alive at exit.
			Thread _Get = new Thread( _GetSocketConnection );
			_Get.IsBackground = true;
			_Get.Start();
		}
		/// <summary>
		/// Opens a new stream connection and sends the subscription request. It resolves the host
		/// of _RealTimeUrl, binds to any local port, starts an asynchronous connect and waits up to
		/// _ConnectTimeout seconds for it. On a timeout or a failed send it goes to
		/// _RetrySocketConnection. On success it makes the new connector current and begins the
		/// receive chain on this same thread.
		/// </summary>
		private void _GetSocketConnection()
		{
			// A healthy current connector is kept as it is, so overlapping calls do not open a
			// second stream.
			if( ! _IsBadConnector( _Connector ) )
			{
				return;
			}

			// A placeholder, so the checks after the try block have an object even if an exception
			// is thrown before the real socket is wrapped.
			_Socket _NewSocket = new _Socket( null );

			try
			{
				Uri _Uri = new Uri( _RealTimeUrl );
				// Only the first address the host resolves to is tried, at the port given in
				// _RealTimeUrl.
				IPEndPoint _EndPoint = new IPEndPoint( Dns.GetHostEntry( _Uri.Host ).AddressList[0], _Uri.Port );
				IPEndPoint _LocalPoint = new IPEndPoint( IPAddress.Any, 0 );
				Socket _TcpSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				// The socket's receive buffer is sized like the application's own 64 KB buffer.
				_TcpSocket.ReceiveBufferSize = _BufferSize;
				// Linger is turned off with a zero timeout, so Close does not wait for unsent
				// data.
				_TcpSocket.LingerState = new LingerOption( false, 0 );
				_TcpSocket.Bind( _LocalPoint );
				_NewSocket = new _Socket( _TcpSocket );
				// _ObtainedSocketConnection runs when the connect completes. The wait below only
				// limits how long this thread waits for that completion.
				IAsyncResult _Result = _NewSocket.Socket.BeginConnect( _EndPoint, _ObtainedSocketConnection, _NewSocket );
				if( ! _Result.AsyncWaitHandle.WaitOne( _ConnectTimeout * 1000, false ) )
				{
					// A connect that has not finished within _ConnectTimeout seconds is marked for
					// disposal and given id -1, which the check below sends to the retry path.
					_NewSocket.Dispose = true;
					_NewSocket.SocketId = -1;
				}
			}
			catch
			{
			}

			//-----------------------------------------------------------------------------

			if( _NewSocket.SocketId == -1 )
			{
				_RetrySocketConnection( _NewSocket );
				return;
			}

			//-----------------------------------------------------------------------------

			WebHeaderCollection _HeaderCollection = new WebHeaderCollection();
			// WebHeaderCollection.ToString writes each header as a CRLF-terminated line and ends
			// with a blank line, which closes the request text built below.
			_HeaderCollection[ "Host" ] = "streamerapi.finance.yahoo.com";
			_HeaderCollection[ "Connection" ] = "Keep-Alive";

			//-----------------------------------------------------------------------------

			string _Path = "/streamer/1.0?callback=parent.yfs_u1f&mktmcb=parent.yfs_mktmcb&gencallback=parent.yfs_gencb&r=0";
			string _Symbols = _GetSymbolQuery( "," );
			// The stream symbol list always starts with the first index symbol, and a comma
			// follows only when tracked symbols exist. Example: with XYZ and ABC tracked the list
			// is "s=^DJI,XYZ,ABC"; with none tracked it is "s=^DJI".
			string _DowIndex = "^DJI" + ( _Symbols.Equals( "" ) ? "" : "," );
			string _Query = "&o=^DJI,^IXIC,^GSPC&j=c10,l10,p20&s=" + _DowIndex + _Symbols;
			// k= carries the stream column keys in the order _AddColumn appended them.
			string _Columns = "&k=" + _RealTimeColumnQuery.ToString();
			// The request line and header block are sent once. The reply is never parsed as HTTP;
			// _ReceivedSocketData scans it chunk by chunk.
			string _Request = "GET " + _Path + _Query + _Columns + " HTTP/1.0\r\n" + _HeaderCollection;

			//-----------------------------------------------------------------------------

			try
			{
				// The request is sent synchronously as ASCII bytes. A failed send closes this
				// connector and retries after the delay.
				_NewSocket.Socket.Send( Encoding.ASCII.GetBytes( _Request ) );
			}
			catch
			{
				_RetrySocketConnection( _NewSocket );
				return;
			}

			//-----------------------------------------------------------------------------

			_Connector = _NewSocket;

			//-----------------------------------------------------------------------------

			_ListenForSocketData( _NewSocket );
		}
		/// <summary>
		/// The connect completion callback, run on a thread-pool thread. It takes the connector
		/// from AsyncState and, only when that connector passes _IsBadConnector, makes it current
		/// and calls EndConnect.
		/// </summary>
		private void _ObtainedSocketConnection( IAsyncResult oResult )
		{
			_Socket _NewSocket = ( _Socket ) oResult.AsyncState;

			if( _IsBadConnector( _NewSocket ) )
			{
				return;
			}

			_Connector = _NewSocket;

			_NewSocket.Socket.EndConnect( oResult );
		}
		/// <summary>
		/// Starts one asynchronous receive on a usable connector and waits up to _ReceiveTimeout
		/// seconds (60) for data. When data comes, _ReceivedSocketData handles it and calls back
		/// here, so the chain moves on one chunk at a time while this call returns. When no data
		/// comes in time, or the connector is already unusable, the connector is retried if it is
		/// still current and not disposed; otherwise it is simply closed.
		/// </summary>
		private void _ListenForSocketData( _Socket oConnector )
		{
			if( ! _IsBadConnector( oConnector ) )
			{
				try
				{
					IAsyncResult _Result = oConnector.Socket.BeginReceive( _SocketBuffer, 0, _BufferSize, SocketFlags.None, _ReceivedSocketData, oConnector );
					if( _Result.AsyncWaitHandle.WaitOne( _ReceiveTimeout * 1000, false ) )
					{
						return;
					}
					// Sixty seconds without a chunk marks the connector for disposal. If it is
					// still the current connector, the code below then retries it.
					oConnector.Dispose = true;
				}
				catch
				{
				}
			}

			//-----------------------------------------------------------------------------

			if( oConnector.SocketId == _Connector.SocketId && ! oConnector.Disposed )
			{
				// Only the current connector is retried. A stale one from an earlier connection
				// just closes, so one reconnect never starts two retry loops.
				_RetrySocketConnection( oConnector );
			}
			else
			{
				oConnector.Close();
			}
		}
		/// <summary>
		/// The receive callback. It stops when the connector was flagged Dispose, and it hands an
		/// unusable connector back to _ListenForSocketData so the retry-or-close decision is made
		/// in one place. A zero-byte read means the server ended the stream: the connector is
		/// flagged, and the closing call to _ListenForSocketData then treats it as unusable and
		/// retries it if it is current.
		/// </summary>
		private void _ReceivedSocketData( IAsyncResult oResult )
		{
			_Socket _NewSocket = ( _Socket ) oResult.AsyncState;

			if( _NewSocket.Dispose )
			{
				return;
			}

			if( _IsBadConnector( _NewSocket ) )
			{
				_ListenForSocketData( _NewSocket );
				return;
			}

			//-----------------------------------------------------------------------------

			try
			{
				int _Count = _NewSocket.Socket.EndReceive( oResult );
				if( _Count == 0 )
				{
					_NewSocket.Dispose = true;
				}
				else
				{
					string _Reponse = Encoding.ASCII.GetString( _SocketBuffer, 0, _Count );
					// Only chunks that begin with one of the two script prefixes are used. HTTP
					// headers, and any chunk that starts partway through a message, are dropped.
					bool _IsReal = _Reponse.StartsWith( "<script>try{parent.yfs_u1f" );
					bool _IsQuote = _Reponse.StartsWith( "<script>try{parent.yfs_mktmcb" );
					if( _IsReal || _IsQuote )
					{
						DateTime _Time = DateTime.Now;
						// Ticks are 100 ns, so dividing by 10,000,000 gives seconds. Example:
						// 35,000,000 ticks since the last dump is 3.5 seconds, which is over the
						// 3-second _DumpInterval.
						double _Delay = ( _Time.Ticks - _LastUpdate.Ticks ) / 10000000.0;
						if( _IsReal )
						{
							// Only u1f messages are stored. A mktmcb message is not parsed itself;
							// it only forces out what has been stored so far.
							_Storage.Append( _Reponse );
						}
						// The stored text is parsed and shown when a mktmcb message arrives, when
						// more than _DumpInterval seconds have passed since the last dump, or when
						// more than _DumpBufferSize (4096) characters are stored. Otherwise chunks
						// keep accumulating, so the grid is not redrawn for every small update.
						if( _IsQuote || _Delay > _DumpInterval || _Storage.Length > _DumpBufferSize )
						{
							_LastUpdate = _Time;
							// This reaches the UI thread through Invoke, which is synchronous. The
							// receive thread therefore waits for the grid update before it clears
							// the store and listens again.
							_GetRealTimeHandler( _Storage.ToString() );
							_Storage.Length = 0;
						}
					}
				}
			}
			catch
			{
			}

			//-----------------------------------------------------------------------------

			_ListenForSocketData( _NewSocket );
		}

		// Application Private Methods :
		private void _Initialize()
		{
			// Sets runtime constants, creates the caches, timers and popup menus, and binds the
			// grid to _Info. It uses controls built by _InitializeForm, such as _ColumnsMenuItem,
			// _TrayIcon and _Grid, so it must run after that method.
			_FirstPaint = true;
			_LastSymbol = "";
			_SelectedSymbol = "";
			_SelectedRow = 0;
			_QuotePollerEnabled = false;
			_LookingUp = false;
			// The receive buffer is 65,536 bytes. Stored stream text is shown once it passes 4,096
			// characters or is older than 3 seconds.
			_BufferSize = 1024 * 64;
			_DumpBufferSize = 1024 * 4;
			_DumpInterval = 3;
			_RealTimeUrl = "http://streamerapi.finance.yahoo.com";
			_QuoteUrl = "http://download.finance.yahoo.com/d/quotes.csv?s=";
			_QuoteTimeout = 10;
			_LookupTimeout = 3;
			_RetryDelay = 5;
			_ConnectTimeout = 5;
			_ReceiveTimeout = 60;
			// Both timers fire every 300 seconds, or five minutes. One fetches the quote download;
			// the other forces the stream to reconnect.
			_QuoteInterval = 300;
			_RealTimeInterval = 300;
			_SocketBuffer = new byte[ _BufferSize ];
			// Starting one minute back puts the first stream chunk past _DumpInterval, so it is
			// shown without waiting.
			_LastUpdate = DateTime.Now.AddMinutes( -1 );
			_Storage = new StringBuilder();
			_Connector = new _Socket( null );
			_ValueMap = new List<string>();
			_Symbols = new StringCollection();
			_IndexSymbols = new StringCollection();
			_Indexes = new Dictionary<string, _Index>();
			_Targets = new Dictionary<string, double>();
			_Purchases = new Dictionary<string, double>();
			_Shares = new Dictionary<string, int>();
			// Each method group is converted to a delegate once and kept in a field, so Invoke and
			// BeginInvoke reuse the same delegate objects.
			_GetQuoteDataRecall = _GetQuoteData;
			_RealTimeReQueryRecall = _RealTimeReQuery;
			_GetQuoteHandlerRecall = _GetQuoteHandler;
			_GetRealTimeHandlerRecall = _GetRealTimeHandler;
			_LookupSymbolHandlerRecall = _LookupSymbolHandler;
			_QuoteAsync = _RetrieveQuoteData;
			_LookupAsync = _ValidateSymbol;
			_QuoteCallback = _GetQuoteCallback;
			_LookupCallback = _LookupSymbolCallback;
			_QuotePoller = new System.Timers.Timer();
			// Both timers start disabled. _Start turns on the real-time timer, and the first
			// finished quote fetch turns on the quote timer through _QuotePollerEnable.
			_QuotePoller.Enabled = false;
			_QuotePoller.Interval = _QuoteInterval * 1000;
			_QuotePoller.Elapsed += _QuotePollerEventHandler;
			_RealTimePoller = new System.Timers.Timer();
			_RealTimePoller.Enabled = false;
			_RealTimePoller.Interval = _RealTimeInterval * 1000;
			_RealTimePoller.Elapsed += _RealTimePollerEventHandler;

			//-----------------------------------------------------------------------------

			_PopupMenu = new ContextMenuStrip();
			_PopupMenu.Font = Font;
			_PopupMenu.ShowCheckMargin = false;
			_PopupMenu.ShowImageMargin = false;
			_PopupMenu.Items.Add( "Copy", null, _OnCopyRow );
			_PopupMenu.Items.Add( "Remove", null, _OnRemove );
			_PopupMenu.Items.Add( "-", null, null );
			// The fourth argument of this ToolStripMenuItem constructor is the item's Name. Here
			// it holds the site's quote address prefix, which _OnQuote passes to _LaunchQuote so
			// the symbol can be appended.
			_PopupMenu.Items.Add( new ToolStripMenuItem( "Google Finance", null, _OnQuote, "http://finance.google.com/finance?q=" ) );
			_PopupMenu.Items.Add( new ToolStripMenuItem( "MSN Money", null, _OnQuote, "http://moneycentral.msn.com/detail/stock_quote?Symbol=" ) );
			_PopupMenu.Items.Add( new ToolStripMenuItem( "Yahoo Finance", null, _OnQuote, "http://finance.yahoo.com/q?s=" ) );

			//-----------------------------------------------------------------------------

			_ColumnPopup = new ContextMenuStrip();
			_ColumnPopup.Font = Font;
			// The column popup stays empty until _SetColumnsMenu fills it after the columns exist.
			// Each item's index then equals its grid column's index.
			_ColumnPopup.ItemClicked += _OnColumn;
			// This Closing handler keeps the menu open after an item click, so several columns or
			// settings can be toggled in one visit.
			_ColumnPopup.Closing += _OnDropDownClosing;

			//-----------------------------------------------------------------------------

			_CornerPopup = new ContextMenuStrip();
			_CornerPopup.Font = Font;
			_CornerPopup.ShowCheckMargin = false;
			_CornerPopup.ShowImageMargin = false;
			_CornerPopup.Items.Add( "Copy All", null, _OnCopyAll );
			_CornerPopup.Items.Add( "Remove All", null, _OnRemoveAll );

			//-----------------------------------------------------------------------------

			_TrayPopup = new ContextMenuStrip();
			// The tray menu has a single Exit item. A left click on the icon itself is handled
			// separately by _OnShow.
			_TrayPopup.Items.Add( string.Concat( "Exit ", _AssemblyInfo.ProductName ), null, _OnExit );

			//-----------------------------------------------------------------------------

			_ColumnsMenuItem.DropDown.Closing += _OnDropDownClosing;
			_SettingsMenuItem.DropDown.Closing += _OnDropDownClosing;
			_TrayIcon.ContextMenuStrip = _TrayPopup;

			//-----------------------------------------------------------------------------

			_Container.Add( _TrayPopup );
			_Container.Add( _CornerPopup );
			_Container.Add( _ColumnPopup );
			_Container.Add( _PopupMenu );
			_Container.Add( _QuotePoller );
			_Container.Add( _RealTimePoller );

			//-----------------------------------------------------------------------------

			_IndexSymbols.AddRange( new string[] { "^DJI", "^IXIC", "^GSPC" } );
			foreach( string _Symbol in _IndexSymbols )
			{
				// Each index starts with empty strings, so its labels stay blank until the first
				// stream data arrives.
				_Indexes[ _Symbol ] = new _Index( "", "", "" );
			}

			//-----------------------------------------------------------------------------

			_RowRed = Color.FromArgb( 255, 64, 64 );
			_AltRed = Color.FromArgb( 255, 128, 128 );
			_RowGreen = Color.FromArgb( 64, 255, 64 );
			_AltGreen = Color.FromArgb( 128, 255, 128 );

			//-----------------------------------------------------------------------------

			_RealTimeColumnQuery = new StringBuilder();
			_QuoteColumnQuery = new StringBuilder();
			// The table starts with no columns. _SetColumns adds them after the grid is bound,
			// which is why _AddColumn may have to create a grid column itself.
			_Info = new DataTable();
			_Binder = new BindingSource( _Container );
			_Binder.DataSource = _Info;
			_Grid.DataSource = _Binder;
			_Grid.Initialize( this );
		}
		/// <summary>
		/// Called from Main only after the single-instance check passes. It applies the saved sort,
		/// starts the stream on a background thread, and fetches quotes once synchronously on the
		/// UI thread, waiting up to _QuoteTimeout seconds. That first _GetQuoteHandler call also
		/// sets _QuotePollerEnabled, which symbol lookups need. It then shows either the form or
		/// only the tray icon and starts the real-time timer.
		/// </summary>
		private void _Start()
		{
			_SortGrid();
			_GetSocket();
			// This blocks until the download returns or fails. Even a failure re-enables the quote
			// timer through _GetQuoteHandler.
			_GetQuoteHandler( _RetrieveQuoteData() );
			_SetTrayIcon( _MinimizeToTray );
			// With minimize-to-tray on, the application starts hidden, with only the tray icon
			// showing.
			_SetVisible( ! _MinimizeToTray );
			_AddSymbolBox.Empty();
			_Grid.Select();
			_RealTimePollerEnable( true );
			if( _CheckForUpdates )
			{
				_HelpMenu.CheckForUpdate( _MenuItemCallback, true );
			}
		}

		// Application Event Methods :
		internal void _OnRowClick( Object oSource, DataGridViewCellMouseEventArgs oArguments )
		{
			// A negative column index means the row header, and a negative row index means the
			// column header row; both negative is the top-left corner cell. Example: a click at
			// (-1, -1) with rows present opens the Copy All / Remove All popup, while a click on a
			// column header (row -1, column 3) does nothing here.
			bool _IsHeading = oArguments.ColumnIndex < 0;
			bool _IsCorner = oArguments.RowIndex < 0;

			if( _IsCorner )
			{
				if( _IsHeading && _Grid.Rows.Count > 0 )
				{
					_CornerPopup.Show( _Grid, oArguments.Location );
				}
				return;
			}

			// A click on any cell or row header of a data row selects that row by its index and
			// refreshes the selected symbol.
			_SelectedRow = oArguments.RowIndex;

			_SelectRow();
		}
		/// <summary>
		/// Every grid column header, including those that _AddColumn creates later, gets the column
		/// visibility popup.
		/// </summary>
		private void _OnColumnAdded( Object oSource, DataGridViewColumnEventArgs oArguments )
		{
			oArguments.Column.HeaderCell.ContextMenuStrip = _ColumnPopup;
		}
		/// <summary>
		/// Menus and panels are refreshed only when a row is added or deleted; value changes, which
		/// are frequent during stream updates, do not trigger it.
		/// </summary>
		private void _OnBind( Object oSource, DataGridViewBindingCompleteEventArgs oArguments )
		{
			bool _IsAdded = oArguments.ListChangedType.Equals( ListChangedType.ItemAdded );
			bool _IsRemoved = oArguments.ListChangedType.Equals( ListChangedType.ItemDeleted );
			if( _IsRemoved || _IsAdded )
			{
				_UpdateDisplay();
			}
		}
		/// <summary>
		/// Gives each new row, and its header cell, the Copy / Remove / quote-site popup.
		/// </summary>
		private void _OnRowAdded( Object oSource, DataGridViewRowsAddedEventArgs oArguments )
		{
			_Grid.Rows[oArguments.RowIndex].ContextMenuStrip = _PopupMenu;
			_Grid.Rows[oArguments.RowIndex].HeaderCell.ContextMenuStrip = _PopupMenu;
		}
		/// <summary>
		/// Up and Down move the selection with wrap-around. The key is marked handled, so the grid
		/// does not also move its own current row. All other keys fall through untouched.
		/// </summary>
		private void _OnRowChange( Object oSource, KeyEventArgs oArguments )
		{
			bool _IsUp = oArguments.KeyCode.Equals( Keys.Up );
			bool _IsDown = oArguments.KeyCode.Equals( Keys.Down );
			int _RowCount = _Grid.Rows.Count - 1;

			if( !_IsUp && !_IsDown )
			{
				return;
			}

			// Counting starts from the grid's current row, not from _SelectedRow, so a selection
			// made with the mouse is taken into account.
			_SelectedRow = _Grid.CurrentRow.Index;
			_SelectedRow -= _IsUp ? 1 : 0;
			_SelectedRow += _IsDown ? 1 : 0;
			// Wrap-around with three rows (_RowCount 2): Down on row 2 gives 3, which wraps to 0;
			// Up on row 0 gives -1, which wraps to 2.
			_SelectedRow = _SelectedRow > _RowCount ? 0 : _SelectedRow;
			_SelectedRow = _SelectedRow < 0 ? _RowCount : _SelectedRow;

			oArguments.Handled = true;
			_SelectRow();
		}
		private void _OnCopyRow( Object oSource, EventArgs oArguments )
		{
			if( _Grid.Rows.Count == 0 )
			{
				return;
			}

			// ClipboardCopyMode always includes header text, so the copy is the selected row
			// together with its column titles.
			Clipboard.SetDataObject( _Grid.GetClipboardContent() );
		}
		private void _OnCopyAll( Object oSource, EventArgs oArguments )
		{
			if( _Grid.Rows.Count == 0 )
			{
				return;
			}

			// SetPaint(false) here is paired with the SetPaint(true) that _SelectRow ends with.
			// MultiSelect is enabled only for the copy and is reset before that call.
			_Grid.SetPaint( false );
			_Grid.MultiSelect = true;
			_Grid.SelectAll();
			Clipboard.SetDataObject( _Grid.GetClipboardContent() );
			_Grid.MultiSelect = false;
			_SelectRow();
		}
		/// <summary>
		/// Removes rows one at a time through _RemoveRow, which takes the current row each time, so
		/// every cache entry goes with its row. The stream reconnects once at the end rather than
		/// once per row.
		/// </summary>
		private void _OnRemoveAll( Object oSource, EventArgs oArguments )
		{
			_Grid.SetPaint( false );
			while( _Grid.Rows.Count > 0 )
			{
				_RemoveRow( false );
			}
			_Grid.SetPaint( true );
			_RetrySocket();
		}

		// Application Private Methods :
		private void _SortGrid()
		{
			//-----------------------------------------------------------------------------
			// Sort based on default settings :

			if( ! _Grid.Columns.Contains( _SortColumn ) || ! _Grid.Columns[_SortColumn].Visible )
			{
				// The saved sort column is replaced by the default ("s", ascending) when it no
				// longer exists or is hidden.
				_SortColumn = _DefaultSortColumn;
				_SortAscending = _DefaultSortAscending;
			}
			// The sort is applied to the grid column of that name, in the saved direction.
			_Grid.Sort( _Grid.Columns[_SortColumn], _SortAscending ? ListSortDirection.Ascending : ListSortDirection.Descending );
		}
		/// <summary>
		/// Deletes the current row and every cache entry for its symbol, then moves the selection
		/// up one row. Example: removing row 3 selects row 2; removing row 0 keeps index 0, which
		/// now holds the next row. With bResetSocket it also reselects and reconnects, so the
		/// stream request stops naming the symbol. _OnRemoveAll passes false and reconnects once
		/// itself.
		/// </summary>
		private void _RemoveRow( bool bResetSocket )
		{
			//-----------------------------------------------------------------------------
			// Make sure we have grid rows to remove :

			if( _Grid.Rows.Count == 0 )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// Get the currently selected stock symbol data :

			int _Row = _Grid.CurrentRow.Index;
			// The symbol is read before the deletion, because it is the key for the table and for
			// all the caches.
			string _Symbol = _Grid.Rows[_Row].Cells["s"].Value.ToString();

			//-----------------------------------------------------------------------------
			// Remove from eveerywhere we cached the data :

			_Info.Rows.Find( _Symbol ).Delete();
			// Locked, because the connect thread and the quote fetch build their symbol lists from
			// _Symbols on other threads.
			lock( _Symbols )
			{
				_Symbols.Remove( _Symbol );
			}
			_Targets.Remove( _Symbol );
			_Purchases.Remove( _Symbol );
			_Shares.Remove( _Symbol );

			//-----------------------------------------------------------------------------
			// We have to move the selected row up because the row we were on was just
			// removed :

			_SelectedRow = _Row == 0 ? 0 : _Row - 1;
			if( bResetSocket )
			{
				_SelectRow();
				_RetrySocket();
			}
		}
		/// <summary>
		/// Clamps _SelectedRow to the grid, so an index past the end falls back to row 0. It
		/// records that row's symbol, or "" when there are no rows, and turns grid painting back
		/// on.
		/// </summary>
		private void _SelectRow()
		{
			_SelectedRow = _SelectedRow < _Grid.Rows.Count ? _SelectedRow : 0;
			_SelectedSymbol = _Grid.Rows.Count == 0 ? "" : _Grid.Rows[_SelectedRow].Cells["s"].Value.ToString();
			_Grid.SetPaint( true );
		}
		/// <summary>
		/// Loads the selected symbol's name, target and purchase data into the side panels; it is
		/// called after each quote fetch. It skips a row whose company name is still empty, because
		/// its quote data has not arrived, and a symbol already shown (_LastSymbol), so the boxes
		/// are not rewritten on every update. It also acts only when the grid's current row holds
		/// the selected symbol.
		/// </summary>
		internal void _SetInfo()
		{
			//-----------------------------------------------------------------------------
			// Make sure we have data :

			if( _Grid.Rows.Count == 0 )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// Get the current row's symbol and name :

			string _Symbol = _Grid.CurrentRow.Cells["s"].Value.ToString();
			string _Name = _Grid.CurrentRow.Cells["n"].Value.ToString();

			//-----------------------------------------------------------------------------
			// The row must have data and we can't double paint the row :

			if( _GetNullAsEmpty( _Name ).Equals( "" ) || _SelectedSymbol.Equals( _LastSymbol ) || ! _SelectedSymbol.Equals( _Symbol ) )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// Keep note of the lktest row we painted :

			_LastSymbol = _SelectedSymbol;

			//-----------------------------------------------------------------------------
			// Gget outr select stock target and puratchase values :

			double _Target = _Targets[_SelectedSymbol];
			double _Purchase = _Purchases[_SelectedSymbol];
			int _ShareCount = _Shares[_SelectedSymbol];

			//-----------------------------------------------------------------------------
			// If we have the presistant data we need to load them into the UI :

			string _TargetPrice = _Target == 0 ? "" : _Target.ToString( "f2", CultureInfo.CurrentCulture );
			string _PurchasePrice = _Purchase == 0 ? "" : _Purchase.ToString( "f2", CultureInfo.CurrentCulture );
			string _TotalShares = _ShareCount == 0 ? "" : _ShareCount.ToString( "f0", CultureInfo.CurrentCulture );

			//-----------------------------------------------------------------------------
			// Build the label from the company name and symbol :

			string _Label = string.Concat( _Name, "  (", _SelectedSymbol, ")" );

			//-----------------------------------------------------------------------------
			// Set the TEXT values into the UI :

			if( ! _TargetPriceBox.Focused )
			{
				// A box that has focus keeps its text, so a value being typed is not overwritten.
				// Shares and purchase price are written only together, and only when neither box
				// has focus.
				_TargetPriceBox.SetText( _TargetPrice );
			}
			if( ! _SharesBox.Focused && ! _PurchaseBox.Focused )
			{
				_SharesBox.SetText( _TotalShares );
				_PurchaseBox.SetText( _PurchasePrice );
			}
			_InfoLabel.Text = _Label;
			_GainLabel.Text = _Label;
		}
		/// <summary>
		/// Column visibility is kept in three places that share one index: the Columns menu item,
		/// the header popup item and the grid column. This works because _SetColumnsMenu adds one
		/// item per grid column in column order.
		/// </summary>
		private void _SetColumnVisible( int iIndex, bool bVisible )
		{
			( ( ToolStripMenuItem ) _ColumnsMenuItem.DropDownItems[iIndex] ).Checked = bVisible;
			( ( ToolStripMenuItem ) _ColumnPopup.Items[iIndex] ).Checked = bVisible;
			_Grid.Columns[iIndex].Visible = bVisible;
		}
		/// <summary>
		/// Adds one column to _Info, configures its grid column, and registers its key with the
		/// query builders by iType. Type 0 adds the key to both queries, 1 to the stream query
		/// only, and 2 to the quote download only (and to _ValueMap). Any other value, such as -1,
		/// adds it to neither; those columns are computed locally by _UpdateExternalValues. The
		/// order of calls fixes the quote field order, the stream key order and the grid column
		/// indexes.
		/// </summary>
		private void _AddColumn( string sKey, int iType, string sDisplayName, DataGridViewContentAlignment oAlign, Type oDataType, string sFormat, bool bShowDelta, bool bVisible )
		{
			//-----------------------------------------------------------------------------
			// If we are a real time or a quote query enter this data into the map and
			// build the query query :

			if( iType == 0 || iType == 2 )
			{
				// _ValueMap and _QuoteColumnQuery grow together, so _ValueMap[i] names the i-th
				// field of each quote line.
				_ValueMap.Add( sKey );
				_QuoteColumnQuery.Append( sKey );
			}

			//-----------------------------------------------------------------------------
			// If we are a real time or a real time query bilt that query :

			if( iType == 0 || iType == 1 )
			{
				// Stream keys are separated by commas: after "l90" and "c60" are added, the text
				// is "l90,c60".
				if( _RealTimeColumnQuery.Length > 0 )
				{
					_RealTimeColumnQuery.Append( "," );
				}
				_RealTimeColumnQuery.Append( sKey );
			}

			//-----------------------------------------------------------------------------
			// prepare formatting values for double data types :

			string _Value = "";
			string _Format = sFormat;
			DataColumn _Column = new DataColumn( sKey, oDataType );
			// Double columns default to 0, so a row created before any data arrives holds numbers
			// rather than DBNull, and the cast of "l90" in _UpdateExternalValues succeeds.
			if( oDataType.Equals( typeof( double ) ) )
			{
				_Column.DefaultValue = 0;
				_Value = "#,##0";
				// The grid format is built from sFormat. A leading "0" means no decimals, a
				// trailing "%" adds a literal percent sign, and bShowDelta adds a plus sign for
				// positive values. Example: "2%" with bShowDelta gives
				// "+#,##0.00'%';-#,##0.00'%';#,##0.00'%'", so 1.5 shows as "+1.50%"; "0" without
				// delta gives "#,##0". Non-double columns use sFormat unchanged.
				_Value += sFormat.StartsWith( "0" ) ? "" : ".00";
				_Value += sFormat.EndsWith( "%" ) ? "'%'" : "";
				_Format = bShowDelta ? string.Concat( "+", _Value, ";-", _Value, ";", _Value ) : _Value;
			}

			//-----------------------------------------------------------------------------
			// Add the data table column :

			_Info.Columns.Add( _Column );

			//-----------------------------------------------------------------------------
			// Apply formatting values to the grid column :

			// Mono's DataGridView makes no column for a DataColumn added after binding, so the
			// bound column is made here when the grid has none.
			DataGridViewColumn gColumn = _Grid.Columns[ sKey ] ?? _Grid.Columns[ _Grid.Columns.Add( new DataGridViewTextBoxColumn { Name = sKey, DataPropertyName = sKey } ) ];
			gColumn.HeaderText = sDisplayName;
			gColumn.Visible = bVisible;
			// The Tag stores bShowDelta on the grid column itself, next to the cell format.
			gColumn.Tag = bShowDelta;
			gColumn.ValueType = oDataType;
			gColumn.DefaultCellStyle.Format = _Format;
			gColumn.DefaultCellStyle.Alignment = oAlign;
			gColumn.HeaderCell.Style.Alignment = oAlign;

			//-----------------------------------------------------------------------------
			// Set primary key for select in info column :

			if( sKey.Equals( "s" ) )
			{
				// The "s" column becomes the primary key, which Rows.Find needs. It is also
				// frozen, so it stays in view when the grid scrolls sideways.
				_Info.PrimaryKey = new DataColumn[] { _Info.Columns["s"] };
				gColumn.Frozen = true;
			}
		}
		/// <summary>
		/// Defines every column once. The call order becomes the grid column index, the Columns
		/// menu order and the layout of the saved column setting. Adding or removing an entry
		/// changes the column count, and _SetColumnSettings then discards any saved layout whose
		/// count differs. Entries of type 2 set the quote fields, in the order they are requested.
		/// </summary>
		private void _SetColumns()
		{
			// "s" stays first: _OnColumn refuses to toggle index 0, and _SetColumnSettings always
			// puts the first column at display index 0, which matches its frozen state.
			_AddColumn( "s",   2, "Symbol",                   DataGridViewContentAlignment.MiddleLeft,  typeof( string ), "",  false, true  );
			_AddColumn( "n",   2, "Company",                  DataGridViewContentAlignment.MiddleLeft,  typeof( string ), "",  false, true  );
			_AddColumn( "x",   2, "Exchange",                 DataGridViewContentAlignment.MiddleLeft,  typeof( string ), "",  false, false );
			_AddColumn( "l90", 1, "Last Trade",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "c60", 1, "Change",                   DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  true );
			_AddColumn( "p40", 1, "% Change",                 DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  true );
			_AddColumn( "b20", 1, "Ask",                      DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "o40", 1, "Ask Size",                 DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "b30", 1, "Bid",                      DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "o50", 1, "Bid Size",                 DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "l91", 1, "Off-Hours Last Trade",     DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "z08", 1, "Off-Hours Change",         DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  false );
			_AddColumn( "z09", 1, "Off-Hours % Change",       DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  false );
			// The GN, GC, TN and TC columns (type -1) are requested from neither server.
			// _UpdateExternalValues fills them from the target, purchase and share caches.
			_AddColumn( "GN1", -1, "Shares",                   DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "GN2", -1, "Purchase",                 DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "GC3", -1, "Gain",                     DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  true );
			_AddColumn( "TN1", -1, "Target",                   DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "TC2", -1, "Target +/-",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  true );
			_AddColumn( "p",   2, "Previous Close",           DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "o",   2, "Open",                     DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "g00", 1, "Day's Low",                DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "h00", 1, "Day's High",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "j",   2, "52-Week Low",              DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "j5",  2, "52-Week Low +/-",          DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  false );
			_AddColumn( "j6",  2, "52-Week Low % +/-",        DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  true );
			_AddColumn( "k",   2, "52-Week High",             DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "k4",  2, "52-Week High +/-",         DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  false );
			_AddColumn( "k5",  2, "52-Week High % +/-",       DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  true );
			_AddColumn( "m3",  2, "50-Day Avg",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "m7",  2, "50-Day Avg +/-",           DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  true );
			_AddColumn( "m8",  2, "50-Day Avg % +/-",         DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  false );
			_AddColumn( "m4",  2, "200-Day Avg",              DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, true );
			_AddColumn( "m5",  2, "200-Day Avg +/-",          DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", true,  true );
			_AddColumn( "m6",  2, "200-Day Avg % +/-",        DataGridViewContentAlignment.MiddleRight, typeof( double ), "2%", true,  false );
			_AddColumn( "t8",  2, "1-Year Target",            DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "j1",  2, "Market Cap",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "v",   2, "Volume",                   DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "a2",  2, "Avg Daily Volume",         DataGridViewContentAlignment.MiddleRight, typeof( double ), "0", false, false );
			_AddColumn( "e",   2, "Earnings Per Share",       DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "e7",  2, "EPS Est Current Year",     DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "e8",  2, "EPS Est Next Year",        DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "e9",  2, "EPS Est Next Qtr",         DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "r6",  2, "Price/EPS Est Current Year", DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "r7",  2, "Price/EPS Est Next Year",    DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "d",   2, "Divident Per Share",       DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "y",   2, "Dividend Yield",           DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "b4",  2, "Book Value",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "p5",  2, "Price/Sales",              DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "p6",  2, "Price/Book",               DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "r",   2, "P&E Ratio",                DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "r5",  2, "PEG Ratio",                DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
			_AddColumn( "s7",  2, "Short Ratio",              DataGridViewContentAlignment.MiddleRight, typeof( double ), "2", false, false );
		}
		/// <summary>
		/// Entry point for stream text coming from the receive thread. Off the UI thread it
		/// re-enters itself through Invoke and swallows any failure, such as the form already being
		/// gone. On the UI thread it parses the text, refreshes the three index label groups and
		/// stamps the update time, with grid painting paused in between.
		/// </summary>
		private void _GetRealTimeHandler( string sResponse )
		{
			//-----------------------------------------------------------------------------
			// If we are dispatched back on another thread, post this event back to the
			// caller :

			if( InvokeRequired )
			{
				try
				{
					// Invoke blocks the calling thread until the UI thread has finished the
					// update.
					Invoke( _GetRealTimeHandlerRecall, sResponse );
				}
				catch
				{
				}
				return;
			}

			//-----------------------------------------------------------------------------
			// Pause updates, plase new data into the table, and resume updates :

			_Grid.SetPaint( false );
			_ParseRealTimeData( sResponse );
			_PopulateIndexes();
			_SetLastUpdate();
			_Grid.SetPaint( true );
		}
		/// <summary>
		/// Parses stored stream text, which may hold many script messages back to back. It splits
		/// on the message prefix, strips the closing tag, and takes the text before the '":{'
		/// marker as the symbol and the rest as comma-separated "key":"value" pairs. Example: the
		/// piece XYZ":{"l90":"12.50","c60":"+0.25"}});}catch(e){}&lt;/script&gt; gives symbol XYZ
		/// with l90 = 12.50 and c60 = +0.25. Index symbols update _Indexes, tracked symbols update
		/// their grid row, and untracked symbols are skipped.
		/// </summary>
		private void _ParseRealTimeData( string sResponse )
		{
			//-----------------------------------------------------------------------------
			// Declare our data control variable and set the data split character pairs :

			DataRow oRow = null;
			char[] oColon = new char[] { ':' };
			char[] oComma = new char[] { ',' };

			//-----------------------------------------------------------------------------
			// We are trying to split the output by rows, the row characters are :

			string[] oSplitters = new string[] { "<script>try{parent.yfs_u1f({\"" };
			string[] oLines = sResponse.Split( oSplitters, StringSplitOptions.RemoveEmptyEntries );

			//-----------------------------------------------------------------------------
			// Go through each of the strings/rows we split out :

			foreach( string sLine in oLines )
			{
				//-----------------------------------------------------------------------------
				// We get an ending tag we should remove from each split :

				string _EndTag = "}});}catch(e){}</script>";
				string _TagRemoved = sLine.Replace( _EndTag, "" );

				//-----------------------------------------------------------------------------
				// Now we need to find the new beginning tag :

				string _BeginTag = "\":{";
				int iColon = _TagRemoved.IndexOf( _BeginTag );
				if( iColon >= 0 )
				{
					//-----------------------------------------------------------------------------
					// If we have a beginning tag we located, we can split out the symbol and the
					// columns that remain :

					string sSymbol = _TagRemoved.Substring( 0, iColon );
					_TagRemoved = _TagRemoved.Substring( iColon + _BeginTag.Length );
					// A piece is used only when it splits into exactly two parts on ':', so a
					// value that itself holds a colon is skipped.
					string[] oSplitValues = _TagRemoved.Split( oComma );

					//-----------------------------------------------------------------------------
					// Figure out if we are an index column :

					bool _IsIndex = _IndexSymbols.Contains( sSymbol );

					//-----------------------------------------------------------------------------
					// If we are not an index, find the symbol row :

					if( ! _IsIndex )
					{
						// A symbol no longer in _Symbols, for example one removed while its text
						// sat in storage, is ignored rather than recreated by _FindRow.
						if( ! _Symbols.Contains( sSymbol ) )
						{
							continue;
						}

						oRow = _FindRow( sSymbol );
					}

					//-----------------------------------------------------------------------------
					// Now go through all the columns :

					foreach( string sValue in oSplitValues )
					{
						string[] oSplit = sValue.Split( oColon );
						if( oSplit.Length == 2 )
						{
							string sKey = oSplit[0].Replace( "\"", "" );
							string sData = oSplit[1].Replace( "\"", "" );
							if( _IsIndex )
							{
								// The index entry is read, changed and stored back under its key
								// for each recognised pair. l10, c10 and p20 fill Average, Change
								// and Percent, and the last two get a sign. Example: p20 of "0.42"
								// becomes "+0.42%", and "-0.42" becomes "-0.42%".
								_Index _Data = _Indexes[ sSymbol ];
								if( sKey.Equals( "l10" ) )
								{
									_Data.Average = _GetFormattedNumber( _GetDecimal( sData ), false, "N2", "", "" );
								}
								else if( sKey.Equals( "c10" ) )
								{
									_Data.Change = _GetFormattedNumber( _GetDecimal( sData ), true, "N2", "", "" );
								}
								else if( sKey.Equals( "p20" ) )
								{
									_Data.Percent = _GetFormattedNumber( _GetDecimal( sData ), true, "N2", "", "%" );
								}
								_Indexes[ sSymbol ] = _Data;
							}
							else
							{
								_UpdateCellValues( oRow, sKey, sData );
							}
						}
					}

					//-----------------------------------------------------------------------------
					// For each of the rows we pulled down we need to update the target and loss
					// columns :

					if( ! _IsIndex )
					{
						// The target and gain columns are recomputed from the new last trade each
						// time a tracked symbol is updated.
						_UpdateExternalValues( oRow, sSymbol );
					}
				}
			}
		}
		/// <summary>
		/// Starts one quote download unless one is already running. _QuotePollerEnabled is cleared
		/// here before the work is queued and set again by _GetQuoteHandler once the result, or a
		/// failure, has been handled. Timer ticks and lookups that arrive in between therefore
		/// return at the first check. The download itself runs on a thread-pool thread through
		/// BeginInvoke on _QuoteAsync.
		/// </summary>
		private void _GetQuoteData()
		{
			//-----------------------------------------------------------------------------
			// Shut off processing if we are stopping :

			if( ! _QuotePollerEnabled )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// If we are dispatched back on another thread, post this event back to the
			// caller :

			if( InvokeRequired )
			{
				try
				{
					// This Invoke returns once the UI thread has queued the download, so the timer
					// thread does not wait for the download itself.
					Invoke( _GetQuoteDataRecall );
				}
				catch
				{
				}
				return;
			}

			//-----------------------------------------------------------------------------
			// Bump the timer and call the URL form asynchronous thread :

			_QuotePollerEnable( false );
			// Passing the delegate as the state object lets _GetQuoteCallback call EndInvoke on
			// that same delegate.
			_QuoteAsync.BeginInvoke( _QuoteCallback, _QuoteAsync );
		}
		/// <summary>
		/// Runs on the thread-pool thread when the download ends. EndInvoke returns the rows from
		/// _RetrieveQuoteData, and _GetQuoteHandler then marshals them to the UI thread.
		/// </summary>
		private void _GetQuoteCallback( IAsyncResult oResult )
		{
			_GetQuoteHandler( ( ( QuoteDelegate ) oResult.AsyncState ).EndInvoke( oResult ) );
		}
		/// <summary>
		/// Applies a quote result on the UI thread. Null rows mean the download failed: the grid is
		/// left as it was, but the timer is still re-enabled, so the next tick tries again.
		/// </summary>
		private void _GetQuoteHandler( string[] oRows )
		{
			//-----------------------------------------------------------------------------
			// If we are dispatched back on another thread, post this event back to the
			// caller :

			if( InvokeRequired )
			{
				try
				{
					// The rows are wrapped in an object array because a string[] passed on its own
					// would be taken as the params array itself and spread into separate
					// arguments.
					Invoke( _GetQuoteHandlerRecall, new object[] { oRows } );
				}
				catch
				{
				}
				return;
			}

			//-----------------------------------------------------------------------------
			// Pause updates, plase new data into the table, and resume updates :

			if( oRows != null )
			{
				_Grid.SetPaint( false );
				_ParseQuoteData( oRows );
				_SetInfo();
				_Grid.SetPaint( true );
			}
			_QuotePollerEnable( true );

			//-----------------------------------------------------------------------------
			// Attempt to release what memory we can :

			Instance.FlushMemory();
		}
		/// <summary>
		/// Each line holds one symbol's fields in _ValueMap order. Splitting on commas breaks
		/// quoted text that contains commas, so a piece that starts with a quote but does not end
		/// with one is glued to the next. Example: "XYZ","Alpha, Beta",12.5 splits into "XYZ",
		/// "Alpha, " Beta" and 12.5, and the second and third pieces rejoin as "Alpha, Beta". The
		/// loop stops before the last piece, so the final field is never extended.
		/// </summary>
		private void _ParseQuoteData( string[] oRows )
		{
			foreach( string sRow in oRows )
			{
				//-----------------------------------------------------------------------------
				// We need to split the the columns in each line of data that have free text
				// commas, so we can glue the right pieces together :

				string[] oSplit = sRow.Split( ',' );

				//-----------------------------------------------------------------------------
				// Read the comma delimited files into a new array, we need the ability to
				// remove elements as we split the file :

				List<string> oWords = new List<string>();
				oWords.AddRange( oSplit );
				for( int i = 0; i < oWords.Count - 1; i ++)
				{
					string sValue = oWords[ i ];
					if( sValue.StartsWith( "\"" ) && !sValue.EndsWith( "\"" ) )
					{
						oWords[ i ] += "," + oWords[ i + 1 ];
						oWords.RemoveAt( i + 1 );
						// The joined piece is checked again, as the field may hold more commas.
						i --;
					}
				}

				//-----------------------------------------------------------------------------
				// Now its time to process the row of data we split up :

				_UpdateQuoteRow( oWords );
			}
		}
		/// <summary>
		/// Pairs field i with key _ValueMap[i], strips quotes, and turns "N/A" into an empty
		/// string, which _GetDecimal later reads as 0. A line whose "s" field is not tracked is
		/// ignored; this includes the empty line that a failed or trailing download produces.
		/// StringDictionary stores its keys in lower case, which fits because every quote key is
		/// lower case.
		/// </summary>
		private void _UpdateQuoteRow( List<string> oWords )
		{
			StringDictionary oCache = new StringDictionary();
			for( int i = 0; i < oWords.Count; i ++ )
			{
				string sValue = oWords[i];
				sValue = sValue.Replace( "\"", "" );
				sValue = sValue.Equals( "N/A" ) ? "" : sValue;
				oCache.Add( _ValueMap[i], sValue );
			}

			string sSymbol = oCache[ "s" ];

			//-----------------------------------------------------------------------------
			// If the we are tracking this symbol :

			if( ! _Symbols.Contains( sSymbol ) )
			{
				return;
			}

			// _FindRow adds a row when the symbol has none yet, so a newly added symbol shows up
			// when its first data arrives.
			DataRow oRow = _FindRow( sSymbol );
			foreach( string sKey in oCache.Keys )
			{
				_UpdateCellValues( oRow, sKey, oCache[ sKey ] );
			}
		}
		/// <summary>
		/// Looks up the row by primary key. When none exists, it adds a new row holding only the
		/// symbol, and every other column takes its default, 0 for numbers.
		/// </summary>
		private DataRow _FindRow( string sSymbol )
		{
			DataRow _Row = _Info.Rows.Find( sSymbol );

			//-----------------------------------------------------------------------------
			// If there is no data for the index symbol, create the row and populate it
			// with the indes symbol :

			if( _Row == null )
			{
				_Row = _Info.NewRow();
				_Row[ "s" ] = sSymbol;
				_Info.Rows.Add( _Row );
			}
			return _Row;
		}
		/// <summary>
		/// Writes one value converted by the column's type: doubles go through _GetDecimal,
		/// DateTime columns through _GetDateTime, and anything else is stored as the raw string.
		/// Keys the table does not have, such as stream fields outside the column list, are
		/// ignored.
		/// </summary>
		private void _UpdateCellValues( DataRow oRow, string sKey, string sValue )
		{
			//-----------------------------------------------------------------------------
			// Address the ability to accept block update values, figure out the system
			// format the data, and enter it into the table :

			if( ! _Info.Columns.Contains( sKey ) )
			{
				return;
			}

			Type oType = oRow.Table.Columns[sKey].DataType;
			if( oType.Equals( typeof( double ) ) )
			{
				oRow[ sKey ] = _GetDecimal( sValue );
			}
			else if( oType.Equals( typeof( DateTime ) ) )
			{
				oRow[ sKey ] = _GetDateTime( sValue );
			}
			else
			{
				oRow[ sKey ] = sValue;
			}
		}
		/// <summary>
		/// Fills the locally computed columns from the cached target, purchase price and share
		/// count, and the row's "Last Trade" value rounded to two places. Example: a last trade of
		/// 25.50, target 30, purchase 20 and 100 shares give Target +/- = -4.50 and Gain = (25.50 -
		/// 20) x 100 = 550. A zero target or a zero share count makes that result 0. The symbol
		/// must be present in all three caches.
		/// </summary>
		private void _UpdateExternalValues( DataRow oRow, string sSymbol )
		{
			//-----------------------------------------------------------------------------
			// Get the last trade cell value :

			double _Last = Math.Round( ( double ) oRow[ "l90" ], 2 );

			//-----------------------------------------------------------------------------
			// Now get all the static cached data for the targets :

			double _Target = _Targets[ sSymbol ];
			double _Purchase = _Purchases[ sSymbol ];
			double _ShareCount = _Shares[ sSymbol ];

			//-----------------------------------------------------------------------------
			// Figure out if we ihave any static data :

			bool _NoTarget = _Target == 0;
			bool _NoShares = _ShareCount == 0;

			//-----------------------------------------------------------------------------
			// Calculate the local live data, target travel and portfolio gain :

			double _TargetTravel = _NoTarget ? 0 : ( _Last - _Target );
			double _GainFromPortfolio = _NoShares ? 0 : ( ( _Last - _Purchase ) * _ShareCount );

			//-----------------------------------------------------------------------------
			// Update the row data :

			oRow[ "TN1" ] = _Target;
			oRow[ "TC2" ] = _TargetTravel;
			oRow[ "GN1" ] = _ShareCount;
			oRow[ "GN2" ] = _Purchase;
			oRow[ "GC3" ] = _GainFromPortfolio;
		}
		/// <summary>
		/// Runs after rows are added or removed. With no rows it clears the selected symbol and
		/// disables the Edit menu; the target and gain panels are visible only while at least one
		/// row exists.
		/// </summary>
		private void _UpdateDisplay()
		{
			//-----------------------------------------------------------------------------
			// If we do not have any rows, reset the selected symbol so when we populate
			// we will hilight properly :

			bool _HasData = _Grid.Rows.Count > 0;
			if( ! _HasData )
			{
				_SelectedSymbol = "";
			}

			//-----------------------------------------------------------------------------
			// Update the menu states :

			_EditMenuItem.Enabled = _HasData;

			//-----------------------------------------------------------------------------
			// And turn off/on the panels :

			_TargetPanel.Visible = _HasData;
			_GainPanel.Visible = _HasData;
		}
		/// <summary>
		/// Copies the three cached index entries into their labels. The change and percent labels
		/// turn red when GetDelta is negative and green when it is positive; otherwise they take
		/// the average label's color.
		/// </summary>
		private void _PopulateIndexes()
		{
			//-----------------------------------------------------------------------------
			// Get DOW information for UI :

			_Index _Data = _Indexes[ "^DJI" ];
			Color _Row = _DowAverage.ForeColor;
			_Row = _Data.GetDelta() < 0 ? _RowRed : _Row;
			_Row = _Data.GetDelta() > 0 ? _RowGreen : _Row;
			_DowAverage.Text = _Data.Average;
			_DowChange.Text = _Data.Change;
			_DowChange.ForeColor = _Row;
			_DowPercent.Text = _Data.Percent;
			_DowPercent.ForeColor = _Row;

			//-----------------------------------------------------------------------------
			// Get Nasdsaq information for UI :

			_Data = _Indexes[ "^IXIC" ];
			_Row = _NasdaqAverage.ForeColor;
			_Row = _Data.GetDelta() < 0 ? _RowRed : _Row;
			_Row = _Data.GetDelta() > 0 ? _RowGreen : _Row;
			_NasdaqAverage.Text = _Data.Average;
			_NasdaqChange.Text = _Data.Change;
			_NasdaqChange.ForeColor = _Row;
			_NasdaqPercent.Text = _Data.Percent;
			_NasdaqPercent.ForeColor = _Row;

			//-----------------------------------------------------------------------------
			// Get S&P information for UI :

			_Data = _Indexes[ "^GSPC" ];
			_Row = _SpAverage.ForeColor;
			_Row = _Data.GetDelta() < 0 ? _RowRed : _Row;
			_Row = _Data.GetDelta() > 0 ? _RowGreen : _Row;
			_SpAverage.Text = _Data.Average;
			_SpChange.Text = _Data.Change;
			_SpChange.ForeColor = _Row;
			_SpPercent.Text = _Data.Percent;
			_SpPercent.ForeColor = _Row;
		}
		/// <summary>
		/// Only a left click on the tray icon toggles the window; the tray menu handles the other
		/// button.
		/// </summary>
		private void _OnShow( Object oSource, MouseEventArgs oArguments )
		{
			if( ! oArguments.Button.Equals( MouseButtons.Left ) )
			{
				return;
			}
			_SetVisible( ! Visible );
		}
		/// <summary>
		/// The position is recorded only when the form is not minimized, so a minimized form's
		/// location is never kept as the place to restore to.
		/// </summary>
		private void _OnMove( object sender, EventArgs e )
		{
			if( WindowState.Equals( FormWindowState.Minimized ) )
			{
				return;
			}

			_WindowLocation = new int[] { Location.X, Location.Y };
		}
		/// <summary>
		/// Minimizing hides the form when tray mode is on. Otherwise the size is recorded only in
		/// the Normal state, so a maximized size never replaces the restore size, and the maximized
		/// flag follows the window state.
		/// </summary>
		private void _OnResize( Object oSource, EventArgs oArguments )
		{
			if( WindowState.Equals( FormWindowState.Minimized ) )
			{
				if( _MinimizeToTray )
				{
					_SetVisible( false );
				}
				return;
			}

			if( WindowState.Equals( FormWindowState.Normal ) )
			{
				_WindowSize = new int[] { Size.Width, Size.Height };
			}

			_IsMaximized = WindowState.Equals( FormWindowState.Maximized );
		}
		private void _OnExit( Object oSource, EventArgs oArguments )
		{
			Exit();
		}
		private void _OnClosed( Object oSource, FormClosedEventArgs oArguments )
		{
			Exit();
		}
		private void _OnRemove( Object oSource, EventArgs oArguments )
		{
			_RemoveRow( true );
		}
		/// <summary>
		/// The clicked item's Name holds the site prefix that was set in _Initialize.
		/// </summary>
		private void _OnQuote( Object oSource, EventArgs oArguments )
		{
			_LaunchQuote( ( ( ToolStripMenuItem ) oSource ).Name );
		}
		/// <summary>
		/// Handles clicks from both the header popup (a ContextMenuStrip) and the Columns menu (a
		/// drop-down item). It finds the clicked item's index in whichever one sent the click and
		/// toggles that column. Index 0, the symbol column, is never toggled.
		/// </summary>
		private void _OnColumn( Object oSource, ToolStripItemClickedEventArgs oArguments )
		{
			ToolStripMenuItem _Item = ( ToolStripMenuItem ) oArguments.ClickedItem;
			bool _IsPop = oSource.GetType().Equals( typeof( ContextMenuStrip ) );
			int _Index = _IsPop ? ( ( ContextMenuStrip ) oSource ).Items.IndexOf( _Item ) : ( ( ToolStripDropDownItem ) oSource ).DropDownItems.IndexOf( _Item );
			bool _State = ! _Item.Checked;

			if( _Index == 0 )
			{
				return;
			}

			_SetColumnVisible( _Index, _State );
		}
		/// <summary>
		/// Cancelling the close on ItemClicked keeps the column and settings menus open, so several
		/// items can be toggled before the menu closes.
		/// </summary>
		private void _OnDropDownClosing( Object oSource, ToolStripDropDownClosingEventArgs oArguments )
		{
			if( oArguments.CloseReason.Equals( ToolStripDropDownCloseReason.ItemClicked ) )
			{
				oArguments.Cancel = true;
			}

			// Mono closes the dropdown after an item click all the same, where .NET keeps it open,
			// so under Mono it is opened again once it has closed.
			if( oArguments.Cancel && _DataGridView._IsMono )
			{
				ToolStripDropDown _DropDown = ( ToolStripDropDown ) oSource;
				ToolStripDropDownItem _Owner = _DropDown.OwnerItem as ToolStripDropDownItem;
				Point _Location = _DropDown.Location;
				// BeginInvoke defers the reopening until the current close has finished. The menu
				// reopens from its owner item when it has one, and at its last location otherwise.
				BeginInvoke( ( MethodInvoker ) delegate { if( _Owner != null ) { _Owner.ShowDropDown(); } else { _DropDown.Show( _Location ); } } );
			}
		}
		/// <summary>
		/// This and the other settings toggles change a flag and its check mark. The flags are
		/// written to the settings store only in _SaveSettings.
		/// </summary>
		private void _OnOneInstance( Object oSource, EventArgs oArguments )
		{
			_OneInstanceOnly = ! _OneInstanceOnly;
			( ( ToolStripMenuItem ) oSource ).Checked = _OneInstanceOnly;
		}
		private void _OnAlwaysOnTop( Object oSource, EventArgs oArguments )
		{
			_AlwaysOnTop = ! _AlwaysOnTop;
			// TopMost takes effect at once, without waiting for a save.
			TopMost = _AlwaysOnTop;

			( ( ToolStripMenuItem ) oSource ).Checked = _AlwaysOnTop;
		}
		private void _OnMinimizeToTray( Object oSource, EventArgs oArguments )
		{
			_MinimizeToTray = ! _MinimizeToTray;
			// The tray icon appears or disappears at once to match the new setting.
			_SetTrayIcon( _MinimizeToTray );

			( ( ToolStripMenuItem ) oSource ).Checked = _MinimizeToTray;
		}
		private void _OnAutoUpdate( Object oSource, EventArgs oArguments )
		{
			_CheckForUpdates = ! _CheckForUpdates;

			( ( ToolStripMenuItem ) oSource ).Checked = _CheckForUpdates;
		}
		/// <summary>
		/// The registry entry for logon start is written only when settings are saved, through
		/// _SetAutoRunRegistry.
		/// </summary>
		private void _OnRunAtLogon( Object oSource, EventArgs oArguments )
		{
			_RunAtLogon = ! _RunAtLogon;

			( ( ToolStripMenuItem ) oSource ).Checked = _RunAtLogon;
		}
		private void _OnLookup( Object oSource, EventArgs oArguments )
		{
			_LookupSymbol();
		}
		private void _OnSetTarget( Object oSource, EventArgs oArguments )
		{
			_SetTargetPrice();
		}
		private void _OnSetPurchase( Object oSource, EventArgs oArguments )
		{
			_SetPurchaseData();
		}
		/// <summary>
		/// Enter in any of the four boxes is consumed, and SuppressKeyPress keeps the box from
		/// receiving the character. It then runs that box's action: lookup for the symbol box, the
		/// target setter for the target box, and the purchase setter for the shares or price box.
		/// </summary>
		private void _OnKeyDown( Object oSource, KeyEventArgs oArguments )
		{
			if( oArguments.KeyCode.Equals( Keys.Return ) || oArguments.KeyCode.Equals( Keys.Return ) )
			{
				oArguments.Handled = true;
				oArguments.SuppressKeyPress = true;
				_TextBox oBox = ( _TextBox ) oSource;
				if( oBox.Equals( _AddSymbolBox ) )
				{
					_LookupSymbol();
				}
				else if( oBox.Equals( _TargetPriceBox ) )
				{
					_SetTargetPrice();
				}
				else
				{
					_SetPurchaseData();
				}
			}
		}
		private void _OnHomepage( Object oSource, EventArgs oArguments )
		{
			_HelpMenu.LaunchProductPage();
		}
		private void _OnOnlineSupport( Object oSource, EventArgs oArguments )
		{
			_HelpMenu.LaunchHelpPage();
		}
		private void _OnCheckUpdates( Object oSource, EventArgs oArguments )
		{
			_HelpMenu.CheckForUpdate( _MenuItemCallback, false );
		}
		private void _OnAboutStalker( Object oSource, EventArgs oArguments )
		{
			_HelpMenu.DisplayAbout();
		}
		/// <summary>
		/// An override through which the base class enables or disables the Check For Updates menu
		/// item.
		/// </summary>
		protected override void SetCheckForUpdatesMenuItemState( bool bEnabled )
		{
			_HelpUpdatesMenuItem.Enabled = bEnabled;
		}

		// Application Initialization, Setup And Persistance Methods :
		private void _InitializeForm()
		{
			//-----------------------------------------------------------------------------
			// Build the system tray icon :

			_TrayIcon = new NotifyIcon( _Container );

			//-----------------------------------------------------------------------------
			// Initialize the stock symbol data grid :

			_Grid = new _DataGridView();

			//-----------------------------------------------------------------------------
			// Initialize the add symbol and target symbol box :

			_AddSymbolBox = new _TextBox();
			_TargetPriceBox = new _TextBox();
			_PurchaseBox = new _TextBox();
			_SharesBox = new _TextBox();

			//-----------------------------------------------------------------------------
			// Setup the top information stock index data labels :

			_Divider2 = new Label();
			_Divider1 = new Label();
			_SpPercent = new Label();
			_SpChange = new Label();
			_SpAverage = new Label();
			_SpTitle = new Label();
			_NasdaqPercent = new Label();
			_NasdaqChange = new Label();
			_NasdaqAverage = new Label();
			_NasdaqTitle = new Label();
			_DowPercent = new Label();
			_DowChange = new Label();
			_DowAverage = new Label();
			_DowTitle = new Label();
			_UpdateTime = new Label();
			_UpdateTitle = new Label();
			_InfoLabel = new Label();
			_GainLabel = new Label();
			_GainLabel = new Label();

			//-----------------------------------------------------------------------------
			// Setup the update and set buttons for the symbol and event targets :

			_AddSymbolButton = new Button();
			_TargetButton = new Button();
			_GainButton = new Button();

			//-----------------------------------------------------------------------------
			// Setup the top level menu :

			_MainMenu = new MenuStrip();

			//-----------------------------------------------------------------------------
			// Setup the split container :

			_TargetSplitContainer = new SplitContainer();
			_GainSplitContainer = new SplitContainer();
			_MenuSplitContainer = new SplitContainer();
			_SplitContainer = new SplitContainer();
			_TopSplitContainer = new SplitContainer();
			_InfoSpltContainer = new SplitContainer();
			_TargetPanel = new Panel(); 
			_GainPanel = new Panel(); 

			//-----------------------------------------------------------------------------
			// Setup the file menu :

			_FileMenuItem = new ToolStripMenuItem();
			_FileExitMenuItem = new ToolStripMenuItem();

			//-----------------------------------------------------------------------------
			// Setup the edit menu :

			_EditMenuItem = new ToolStripMenuItem();
			_CopyEditMenuItem = new ToolStripMenuItem();
			_RemoveEditMenuItem = new ToolStripMenuItem();
			_CopyAllEditMenuItem = new ToolStripMenuItem();
			_RemoveAllEditMenuItem = new ToolStripMenuItem();

			//-----------------------------------------------------------------------------
			// Setup the columns menu :

			_ColumnsMenuItem = new ToolStripMenuItem();

			//-----------------------------------------------------------------------------
			// Setup the settings menu :

			_SettingsMenuItem = new ToolStripMenuItem();
			_SettingsInstanceMenuItem = new ToolStripMenuItem();
			_SettingsTopMenuItem = new ToolStripMenuItem();
			_SettingsUpdateMenuItem = new ToolStripMenuItem();
			_SettingsTrayMenuItem = new ToolStripMenuItem();
			_SettingsRunMenuItem = new ToolStripMenuItem();

			//-----------------------------------------------------------------------------
			// Setup the help menu :

			_HelpMenuItem = new ToolStripMenuItem();
			_HelpHomepageMenuItem = new ToolStripMenuItem();
			_HelpSupportMenuItem = new ToolStripMenuItem();
			_HelpUpdatesMenuItem = new ToolStripMenuItem();
			_HelpAboutMenuItem = new ToolStripMenuItem();
			_Separator_0 = new ToolStripSeparator();
			_Separator_1 = new ToolStripSeparator();
			_Separator_2 = new ToolStripSeparator();
			_Separator_3 = new ToolStripSeparator();

			//-----------------------------------------------------------------------------
			// Start init :

			( ( ISupportInitialize ) _Grid ).BeginInit();
			// Layout is suspended on the grid and every container while properties are set, and
			// resumed at the end of this method, so the nested split containers are laid out only
			// once.
			_SplitContainer.Panel1.SuspendLayout();
			_SplitContainer.Panel2.SuspendLayout();
			_SplitContainer.SuspendLayout();
			_TopSplitContainer.Panel1.SuspendLayout();
			_TopSplitContainer.Panel2.SuspendLayout();
			_TopSplitContainer.SuspendLayout();
			_InfoSpltContainer.Panel1.SuspendLayout();
			_InfoSpltContainer.Panel2.SuspendLayout();
			_InfoSpltContainer.SuspendLayout();
			_TargetSplitContainer.Panel1.SuspendLayout();
			_TargetSplitContainer.Panel2.SuspendLayout();
			_TargetSplitContainer.SuspendLayout();
			_GainSplitContainer.Panel1.SuspendLayout();
			_GainSplitContainer.SuspendLayout();
			_GainPanel.SuspendLayout();
			_TargetPanel.SuspendLayout();
			_MainMenu.SuspendLayout();
			_MenuSplitContainer.Panel1.SuspendLayout();
			_MenuSplitContainer.Panel2.SuspendLayout();
			_MenuSplitContainer.SuspendLayout();
			SuspendLayout();

			//-----------------------------------------------------------------------------
			// _SplitContainer :
			// 
			this._SplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			// The form is a vertical stack. _MenuSplitContainer holds the menu strip above
			// _SplitContainer, and _SplitContainer puts the index and entry strip above the grid.
			// The strip is then split left to right into the index labels, the symbol entry, the
			// target panel and the gain panel.
			this._SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._SplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._SplitContainer.IsSplitterFixed = true;
			this._SplitContainer.Location = new System.Drawing.Point(0, 0);
			this._SplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._SplitContainer.Name = "SplitContainer";
			this._SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this._SplitContainer.Panel1MinSize = 0;
			this._SplitContainer.Panel2MinSize = 0;
			this._SplitContainer.Size = new System.Drawing.Size(1102, 171);
			this._SplitContainer.SplitterDistance = 58;
			this._SplitContainer.SplitterWidth = 2;
			this._SplitContainer.TabIndex = 0;
			this._SplitContainer.TabStop = false;
            this._SplitContainer.Panel1.Controls.Add( this._TopSplitContainer );
			this._SplitContainer.Panel2.Controls.Add( this._Grid );

			//-----------------------------------------------------------------------------
			// _TopSplitContainer :
			// 
			this._TopSplitContainer.BackColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			this._TopSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._TopSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TopSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._TopSplitContainer.ForeColor = System.Drawing.Color.Black;
			this._TopSplitContainer.IsSplitterFixed = true;
			this._TopSplitContainer.Location = new System.Drawing.Point(0, 0);
			this._TopSplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._TopSplitContainer.Name = "TopSplitContainer";
			this._TopSplitContainer.Panel1MinSize = 0;
			this._TopSplitContainer.Panel1.BackColor = System.Drawing.Color.Black;
			this._TopSplitContainer.Panel1.Controls.Add( this._Divider2 );
			this._TopSplitContainer.Panel1.Controls.Add( this._Divider1 );
			this._TopSplitContainer.Panel1.Controls.Add( this._SpPercent );
			this._TopSplitContainer.Panel1.Controls.Add( this._SpChange );
			this._TopSplitContainer.Panel1.Controls.Add( this._SpAverage );
			this._TopSplitContainer.Panel1.Controls.Add( this._SpTitle );
			this._TopSplitContainer.Panel1.Controls.Add( this._NasdaqPercent );
			this._TopSplitContainer.Panel1.Controls.Add( this._NasdaqChange );
			this._TopSplitContainer.Panel1.Controls.Add( this._NasdaqAverage );
			this._TopSplitContainer.Panel1.Controls.Add( this._NasdaqTitle );
			this._TopSplitContainer.Panel1.Controls.Add( this._DowPercent );
			this._TopSplitContainer.Panel1.Controls.Add( this._DowChange );
			this._TopSplitContainer.Panel1.Controls.Add( this._DowAverage );
			this._TopSplitContainer.Panel1.Controls.Add( this._DowTitle );
			this._TopSplitContainer.Panel2.Controls.Add( this._InfoSpltContainer );
			this._TopSplitContainer.Panel2MinSize = 0;
			this._TopSplitContainer.Size = new System.Drawing.Size(1102, 58);
			this._TopSplitContainer.SplitterDistance = 231;
			this._TopSplitContainer.SplitterWidth = 2;
			this._TopSplitContainer.TabIndex = 0;
			this._TopSplitContainer.TabStop = false;

			//-----------------------------------------------------------------------------
			// _Divider2 :
			// 
			this._Divider2.BackColor = System.Drawing.Color.FromArgb( 40, 40, 40 );
			// The dividers are 1-pixel-wide labels drawn between the three index columns, at x 75
			// and x 151.
			this._Divider2.Location = new System.Drawing.Point(151, 0);
			this._Divider2.Name = "Divider2";
			this._Divider2.Size = new System.Drawing.Size(1, 54);
			this._Divider2.TabIndex = 0;

			//-----------------------------------------------------------------------------
			// _Divider1 :
			// 
			this._Divider1.BackColor = System.Drawing.Color.FromArgb( 40, 40, 40 );
			this._Divider1.Location = new System.Drawing.Point(75, 0);
			this._Divider1.Name = "Divider1";
			this._Divider1.Size = new System.Drawing.Size(1, 54);
			this._Divider1.TabIndex = 0;

			//-----------------------------------------------------------------------------
			// _SpPercent :
			// 
			this._SpPercent.Location = new System.Drawing.Point(152, 38);
			this._SpPercent.Margin = new System.Windows.Forms.Padding(0);
			this._SpPercent.Name = "SpPercent";
			this._SpPercent.Size = new System.Drawing.Size(70, 12);
			this._SpPercent.TabIndex = 0;
			this._SpPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _SpChange :
			// 
			this._SpChange.Location = new System.Drawing.Point(152, 26);
			this._SpChange.Margin = new System.Windows.Forms.Padding(0);
			this._SpChange.Name = "SpChange";
			this._SpChange.Size = new System.Drawing.Size(70, 12);
			this._SpChange.TabIndex = 0;
			this._SpChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _SpAverage :
			// 
			this._SpAverage.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			this._SpAverage.Location = new System.Drawing.Point(152, 14);
			this._SpAverage.Margin = new System.Windows.Forms.Padding(0);
			this._SpAverage.Name = "SpAverage";
			this._SpAverage.Size = new System.Drawing.Size(70, 12);
			this._SpAverage.TabIndex = 0;
			this._SpAverage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _SpTitle :
			// 
			this._SpTitle.ForeColor = System.Drawing.Color.FromArgb( 255, 192, 128 );
			this._SpTitle.Location = new System.Drawing.Point(152, 2);
			this._SpTitle.Margin = new System.Windows.Forms.Padding(0);
			this._SpTitle.Name = "SpTitle";
			this._SpTitle.Size = new System.Drawing.Size(70, 12);
			this._SpTitle.TabIndex = 0;
			// UseMnemonic false keeps the "&" in "S&P" as a literal character instead of an
			// access-key marker.
			this._SpTitle.Text = "S&P";
			this._SpTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._SpTitle.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _NasdaqPercent :
			// 
			this._NasdaqPercent.Location = new System.Drawing.Point(76, 38);
			this._NasdaqPercent.Margin = new System.Windows.Forms.Padding(0);
			this._NasdaqPercent.Name = "NasdaqPercent";
			this._NasdaqPercent.Size = new System.Drawing.Size(70, 12);
			this._NasdaqPercent.TabIndex = 0;
			this._NasdaqPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _NasdaqChange :
			// 
			this._NasdaqChange.Location = new System.Drawing.Point(76, 26);
			this._NasdaqChange.Margin = new System.Windows.Forms.Padding(0);
			this._NasdaqChange.Name = "NasdaqChange";
			this._NasdaqChange.Size = new System.Drawing.Size(70, 12);
			this._NasdaqChange.TabIndex = 0;
			this._NasdaqChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _NasdaqAverage :
			// 
			this._NasdaqAverage.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			this._NasdaqAverage.Location = new System.Drawing.Point(76, 14);
			this._NasdaqAverage.Margin = new System.Windows.Forms.Padding(0);
			this._NasdaqAverage.Name = "NasdaqAverage";
			this._NasdaqAverage.Size = new System.Drawing.Size(70, 12);
			this._NasdaqAverage.TabIndex = 0;
			this._NasdaqAverage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _NasdaqTitle :
			// 
			this._NasdaqTitle.ForeColor = System.Drawing.Color.FromArgb( 255, 192, 128 );
			this._NasdaqTitle.Location = new System.Drawing.Point(76, 2);
			this._NasdaqTitle.Margin = new System.Windows.Forms.Padding(0);
			this._NasdaqTitle.Name = "NasdaqTitle";
			this._NasdaqTitle.Size = new System.Drawing.Size(70, 12);
			this._NasdaqTitle.TabIndex = 0;
			this._NasdaqTitle.Text = "NASDAQ";
			this._NasdaqTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		    this._NasdaqTitle.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _DowPercent :
			// 
			this._DowPercent.Location = new System.Drawing.Point(0, 38);
			this._DowPercent.Margin = new System.Windows.Forms.Padding(0);
			this._DowPercent.Name = "DowPercent";
			this._DowPercent.Size = new System.Drawing.Size(70, 12);
			this._DowPercent.TabIndex = 0;
			this._DowPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _DowChange :
			// 
			this._DowChange.Location = new System.Drawing.Point(0, 26);
			this._DowChange.Margin = new System.Windows.Forms.Padding(0);
			this._DowChange.Name = "DowChange";
			this._DowChange.Size = new System.Drawing.Size(70, 12);
			this._DowChange.TabIndex = 0;
			this._DowChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _DowAverage :
			// 
			this._DowAverage.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			this._DowAverage.Location = new System.Drawing.Point(0, 14);
			this._DowAverage.Margin = new System.Windows.Forms.Padding(0);
			this._DowAverage.Name = "DowAverage";
			this._DowAverage.Size = new System.Drawing.Size(70, 12);
			this._DowAverage.TabIndex = 0;
			this._DowAverage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			//-----------------------------------------------------------------------------
			// _DowTitle :
			// 
			this._DowTitle.ForeColor = System.Drawing.Color.FromArgb( 255, 192, 128 );
			this._DowTitle.Location = new System.Drawing.Point(0, 2);
			this._DowTitle.Margin = new System.Windows.Forms.Padding(0);
			this._DowTitle.Name = "DowTitle";
			this._DowTitle.Size = new System.Drawing.Size(70, 12);
			this._DowTitle.TabIndex = 0;
			this._DowTitle.Text = "DOW";
			this._DowTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		    this._DowTitle.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _InfoSpltContainer :
			// 
			this._InfoSpltContainer.BackColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			this._InfoSpltContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._InfoSpltContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._InfoSpltContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._InfoSpltContainer.IsSplitterFixed = true;
			this._InfoSpltContainer.Location = new System.Drawing.Point(0, 0);
			this._InfoSpltContainer.Margin = new System.Windows.Forms.Padding(0);
			this._InfoSpltContainer.Name = "InfoSpltContainer";
			this._InfoSpltContainer.Panel1MinSize = 0;
            this._InfoSpltContainer.Panel2MinSize = 0;
			this._InfoSpltContainer.Size = new System.Drawing.Size(869, 58);
			this._InfoSpltContainer.SplitterDistance = 178;
			this._InfoSpltContainer.SplitterWidth = 2;
			this._InfoSpltContainer.TabIndex = 0;
			this._InfoSpltContainer.TabStop = false;
			this._InfoSpltContainer.Panel1.Controls.Add( this._UpdateTime );
			this._InfoSpltContainer.Panel1.Controls.Add( this._UpdateTitle );
			this._InfoSpltContainer.Panel1.Controls.Add( this._AddSymbolButton );
			this._InfoSpltContainer.Panel1.Controls.Add( this._AddSymbolBox );
			this._InfoSpltContainer.Panel2.Controls.Add( this._TargetSplitContainer );

			//-----------------------------------------------------------------------------
			// _UpdateTime :
			// 
			this._UpdateTime.BackColor = System.Drawing.Color.Black;
			this._UpdateTime.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			this._UpdateTime.Location = new System.Drawing.Point(65, 39);
			this._UpdateTime.Margin = new System.Windows.Forms.Padding(0);
			this._UpdateTime.Name = "UpdateTime";
			this._UpdateTime.Size = new System.Drawing.Size(109, 15);
			this._UpdateTime.TabIndex = 0;
			this._UpdateTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this._UpdateTime.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _UpdateTitle :
			// 
			this._UpdateTitle.BackColor = System.Drawing.Color.Black;
			this._UpdateTitle.ForeColor = System.Drawing.Color.FromArgb( 255, 192, 128 );
			this._UpdateTitle.Location = new System.Drawing.Point(0, 39);
			this._UpdateTitle.Margin = new System.Windows.Forms.Padding(0);
			this._UpdateTitle.Name = "UpdateTitle";
			this._UpdateTitle.Size = new System.Drawing.Size(65, 15);
			this._UpdateTitle.TabIndex = 0;
			this._UpdateTitle.Text = "Last Update: ";
			this._UpdateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		    this._UpdateTitle.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _AddSymbolButton :
			// 
			this._AddSymbolButton.BackColor = System.Drawing.Color.FromArgb( 228, 228, 228 );
			this._AddSymbolButton.ForeColor = System.Drawing.Color.Black;
			this._AddSymbolButton.Location = new System.Drawing.Point(90, 8);
			this._AddSymbolButton.Name = "AddSymbolButton";
			this._AddSymbolButton.Size = new System.Drawing.Size(75, 23);
			this._AddSymbolButton.TabIndex = 2;
			this._AddSymbolButton.Text = "Add Symbol";
		    this._AddSymbolButton.UseMnemonic = false;
			this._AddSymbolButton.UseVisualStyleBackColor = true;

			//-----------------------------------------------------------------------------
			// _AddSymbolBox :
			// 
			this._AddSymbolBox.AcceptsReturn = true;
			this._AddSymbolBox.BackColor = System.Drawing.Color.White;
			// These fonts are sized in pixels, so text keeps the same pixel size whatever the
			// display's DPI.
			this._AddSymbolBox.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Italic, GraphicsUnit.Pixel, 0 );
			this._AddSymbolBox.ForeColor = System.Drawing.Color.Silver;
			this._AddSymbolBox.Location = new System.Drawing.Point(10, 9);
			// The symbol entry accepts at most ten characters.
			this._AddSymbolBox.MaxLength = 10;
			this._AddSymbolBox.Name = "AddSymbolBox";
			this._AddSymbolBox.Size = new System.Drawing.Size(75, 20);
			this._AddSymbolBox.TabIndex = 1;
			this._AddSymbolBox.Tag = "Stock Symbol";
			this._AddSymbolBox.Text = "Stock Symbol";
			this._AddSymbolBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._AddSymbolBox.WordWrap = false;

			//-----------------------------------------------------------------------------
			// _TargetSplitContainer :
			// 
			this._TargetSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._TargetSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TargetSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._TargetSplitContainer.ForeColor = System.Drawing.Color.Black;
			this._TargetSplitContainer.IsSplitterFixed = true;
			this._TargetSplitContainer.Location = new System.Drawing.Point(0, 0);
			this._TargetSplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._TargetSplitContainer.Name = "TargetSplitContainer";
			this._TargetSplitContainer.Panel1MinSize = 0;
			this._TargetSplitContainer.Panel2MinSize = 0;
			this._TargetSplitContainer.Size = new System.Drawing.Size(689, 58);
			this._TargetSplitContainer.SplitterDistance = 178;
			this._TargetSplitContainer.SplitterWidth = 2;
			this._TargetSplitContainer.TabIndex = 0;
			this._TargetSplitContainer.TabStop = false;
			this._TargetSplitContainer.Panel1.Controls.Add( this._TargetPanel );
			this._TargetSplitContainer.Panel2.Controls.Add( this._GainSplitContainer );

			//-----------------------------------------------------------------------------
			// _TargetPanel :
			// 
			this._TargetPanel.Controls.Add( this._InfoLabel );
			this._TargetPanel.Controls.Add( this._TargetButton );
			this._TargetPanel.Controls.Add( this._TargetPriceBox );
		    this._TargetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TargetPanel.Location = new System.Drawing.Point(0, 0);
			this._TargetPanel.Margin = new System.Windows.Forms.Padding(0);
			this._TargetPanel.Name = "TargetPanel";
		    this._TargetPanel.Size = new System.Drawing.Size(174, 54);
			this._TargetPanel.TabIndex = 0;
			// Both panels start hidden, and _UpdateDisplay shows them once the grid has rows.
			this._TargetPanel.Visible = false;

			//-----------------------------------------------------------------------------
			// _InfoLabel :
			// 
			this._InfoLabel.BackColor = System.Drawing.Color.Black;
			this._InfoLabel.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Bold, GraphicsUnit.Pixel, 0 );
			this._InfoLabel.ForeColor = System.Drawing.Color.FromArgb( 192, 192, 255 );
			this._InfoLabel.Location = new System.Drawing.Point(0, 39);
			this._InfoLabel.Margin = new System.Windows.Forms.Padding(0);
			this._InfoLabel.Name = "InfoLabel";
			this._InfoLabel.Padding = new System.Windows.Forms.Padding(10,0,10,0);
			this._InfoLabel.Size = new System.Drawing.Size(174, 15);
			this._InfoLabel.TabIndex = 0;
			this._InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		    this._InfoLabel.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _TargetButton :
			// 
			this._TargetButton.BackColor = System.Drawing.Color.FromArgb( 228, 228, 228 );
			this._TargetButton.ForeColor = System.Drawing.Color.Black;
			this._TargetButton.Location = new System.Drawing.Point(90, 8);
			this._TargetButton.Name = "TargetButton";
			this._TargetButton.Size = new System.Drawing.Size(75, 23);
			this._TargetButton.TabIndex = 4;
			this._TargetButton.Text = "Set Target";
		    this._TargetButton.UseMnemonic = false;
			this._TargetButton.UseVisualStyleBackColor = true;

			//-----------------------------------------------------------------------------
			// _TargetPriceBox :
			// 
			this._TargetPriceBox.AcceptsReturn = true;
			this._TargetPriceBox.BackColor = System.Drawing.Color.White;
			this._TargetPriceBox.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Italic, GraphicsUnit.Pixel, 0 );
			this._TargetPriceBox.ForeColor = System.Drawing.Color.Silver;
			this._TargetPriceBox.Location = new System.Drawing.Point(10, 9);
			this._TargetPriceBox.MaxLength = 10;
			this._TargetPriceBox.Name = "TargetPriceBox";
			this._TargetPriceBox.Size = new System.Drawing.Size(75, 20);
			this._TargetPriceBox.TabIndex = 3;
			this._TargetPriceBox.Tag = "Target Price";
			this._TargetPriceBox.Text = "Target Price";
			this._TargetPriceBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._TargetPriceBox.WordWrap = false;

			//-----------------------------------------------------------------------------
			// _GainSplitContainer :
			// 
			this._GainSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._GainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._GainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._GainSplitContainer.IsSplitterFixed = true;
			this._GainSplitContainer.Location = new System.Drawing.Point(0, 0);
			this._GainSplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._GainSplitContainer.Name = "GainSplitContainer";
			this._GainSplitContainer.Panel1MinSize = 0;
			this._GainSplitContainer.Panel2.BackColor = Color.Black;
			this._GainSplitContainer.Panel2MinSize = 0;
			this._GainSplitContainer.Size = new System.Drawing.Size(509, 58);
			this._GainSplitContainer.SplitterDistance = 258;
			this._GainSplitContainer.SplitterWidth = 2;
			this._GainSplitContainer.TabIndex = 0;
			this._GainSplitContainer.TabStop = false;
			this._GainSplitContainer.Panel1.Controls.Add( this._GainPanel );
            // The bitmap is read from an embedded resource named after the form's namespace. If
            // the resource is missing, the stream is null and creating the Bitmap fails during
            // startup.
            this._GainSplitContainer.Panel2.BackgroundImage = new Bitmap( _Assembly.GetManifestResourceStream( this.GetType().Namespace + ".Resources.DrameBex.bmp" ) );
			this._GainSplitContainer.Panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;

			//-----------------------------------------------------------------------------
			// _GainPanel :
			// 
			this._GainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._GainPanel.Location = new System.Drawing.Point(0, 0);
			this._GainPanel.Margin = new System.Windows.Forms.Padding(0);
			this._GainPanel.Name = "GainPanel";
			this._GainPanel.Size = new System.Drawing.Size(254, 54);
			this._GainPanel.TabIndex = 0;
			this._GainPanel.Visible = false;
			this._GainPanel.Controls.Add( this._PurchaseBox );
			this._GainPanel.Controls.Add( this._GainLabel );
			this._GainPanel.Controls.Add( this._GainButton );
			this._GainPanel.Controls.Add( this._SharesBox);

			//-----------------------------------------------------------------------------
			// _PurchaseBox :
			// 
			this._PurchaseBox.AcceptsReturn = true;
			this._PurchaseBox.BackColor = System.Drawing.Color.White;
			this._PurchaseBox.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Italic, GraphicsUnit.Pixel, 0 );
			this._PurchaseBox.ForeColor = System.Drawing.Color.Silver;
			this._PurchaseBox.Location = new System.Drawing.Point(90, 9);
			this._PurchaseBox.MaxLength = 10;
			this._PurchaseBox.Name = "PurchaseBox";
			this._PurchaseBox.Size = new System.Drawing.Size(75, 20);
			this._PurchaseBox.TabIndex = 6;
			this._PurchaseBox.Tag = "Purchase Price";
			this._PurchaseBox.Text = "Purchase Price";
			this._PurchaseBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._PurchaseBox.WordWrap = false;

			//-----------------------------------------------------------------------------
			// _GainLabel :
			// 
			this._GainLabel.BackColor = System.Drawing.Color.Black;
			this._GainLabel.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Bold, GraphicsUnit.Pixel, 0 );
			this._GainLabel.ForeColor = System.Drawing.Color.FromArgb( 192, 192, 255 );
			this._GainLabel.Location = new System.Drawing.Point(0, 39);
			this._GainLabel.Margin = new System.Windows.Forms.Padding(0);
			this._GainLabel.Name = "GainLabel";
			this._GainLabel.Padding = new System.Windows.Forms.Padding(10,0,10,0);
			this._GainLabel.Size = new System.Drawing.Size(254, 15);
			this._GainLabel.TabIndex = 0;
			this._GainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		    this._GainLabel.UseMnemonic = false;

			//-----------------------------------------------------------------------------
			// _GainButton :
			// 
			this._GainButton.BackColor = System.Drawing.Color.FromArgb( 228, 228, 228 );
			this._GainButton.ForeColor = System.Drawing.Color.Black;
			this._GainButton.Location = new System.Drawing.Point(170, 8);
			this._GainButton.Name = "GainButton";
			this._GainButton.Size = new System.Drawing.Size(75, 23);
			this._GainButton.TabIndex = 7;
			this._GainButton.Text = "Set Purchase";
		    this._GainButton.UseMnemonic = false;
			this._GainButton.UseVisualStyleBackColor = true;

			//-----------------------------------------------------------------------------
			// _SharesBox :
			// 
			this._SharesBox.AcceptsReturn = true;
			this._SharesBox.BackColor = System.Drawing.Color.White;
			this._SharesBox.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Italic, GraphicsUnit.Pixel, 0 );
			this._SharesBox.ForeColor = System.Drawing.Color.Silver;
			this._SharesBox.Location = new System.Drawing.Point(10, 9);
			this._SharesBox.MaxLength = 10;
			this._SharesBox.Name = "SharesBox";
			this._SharesBox.Size = new System.Drawing.Size(75, 20);
			this._SharesBox.TabIndex = 5;
			this._SharesBox.Tag = "Shares";
			this._SharesBox.Text = "Shares";
			this._SharesBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._SharesBox.WordWrap = false;

			//-----------------------------------------------------------------------------
			// _Grid :
			// 
			this._Grid.AllowUserToAddRows = false;
			this._Grid.AllowUserToDeleteRows = false;
			// Users may reorder columns but not resize them. The reordered DisplayIndex values are
			// what _GetColumnSetting saves.
			this._Grid.AllowUserToOrderColumns = true;
			this._Grid.AllowUserToResizeColumns = false;
			this._Grid.AllowUserToResizeRows = false;
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb( 40, 40, 40 );
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 222 );
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb( 80, 80, 120 );
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb( 255, 255, 222 );
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._Grid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this._Grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this._Grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this._Grid.BackgroundColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			this._Grid.CausesValidation = false;
			this._Grid.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb( 228, 228, 228 );
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Regular, GraphicsUnit.Pixel, 0 );
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._Grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this._Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Regular, GraphicsUnit.Pixel, 0 );
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._Grid.DefaultCellStyle = dataGridViewCellStyle3;
			this._Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			// Cells are read-only to the user; every value comes from _Info.
			this._Grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this._Grid.GridColor = System.Drawing.Color.FromArgb( 160, 160, 160 );
			this._Grid.Location = new System.Drawing.Point(0, 0);
			this._Grid.Margin = new System.Windows.Forms.Padding(2);
			this._Grid.MultiSelect = false;
			this._Grid.Name = "Grid";
			this._Grid.ReadOnly = true;
			this._Grid.RowHeadersWidth = 24;
			this._Grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb( 60, 60, 100 );
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb( 255, 255, 192 );
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._Grid.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this._Grid.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// Full-row, single selection, so CurrentRow is the one selected row used by Remove,
			// Copy and the two setters.
			this._Grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._Grid.ShowCellErrors = false;
			this._Grid.ShowCellToolTips = false;
			this._Grid.ShowEditingIcon = false;
			this._Grid.ShowRowErrors = false;
			this._Grid.Size = new System.Drawing.Size(1098, 107);
			this._Grid.StandardTab = true;
			this._Grid.TabIndex = 0;
			this._Grid.TabStop = false;

			//-----------------------------------------------------------------------------
			// _TrayIcon :
			// 
			this._TrayIcon.Icon = new Icon( _Assembly.GetManifestResourceStream( this.GetType().Namespace + ".Application.ico" ) );
			this._TrayIcon.Text = "Stock Stalker";

			//-----------------------------------------------------------------------------
			// _MainMenu :
			// 
			this._MainMenu.AllowMerge = false;
			this._MainMenu.BackColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			this._MainMenu.Dock = System.Windows.Forms.DockStyle.Fill;
			this._MainMenu.Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Regular, GraphicsUnit.Pixel, 0 );
			this._MainMenu.Location = new System.Drawing.Point(0, 0);
			this._MainMenu.Name = "MainMenu";
			this._MainMenu.Padding = new System.Windows.Forms.Padding(10, 2, 0, 2);
			this._MainMenu.Size = new System.Drawing.Size(1102, 24);
			this._MainMenu.TabIndex = 0;
			// Five top-level menus. _ColumnsMenuItem starts empty and is filled by
			// _SetColumnsMenu.
			this._MainMenu.Items.AddRange( new ToolStripItem[] { this._FileMenuItem, this._EditMenuItem, this._ColumnsMenuItem, this._SettingsMenuItem, this._HelpMenuItem } );

			//-----------------------------------------------------------------------------
			// _FileMenuItem :
			// 
			this._FileMenuItem.DropDownItems.AddRange( new ToolStripItem[] { this._FileExitMenuItem } );
			this._FileMenuItem.ForeColor = System.Drawing.Color.Black;
			this._FileMenuItem.Name = "FileMenuItem";
			this._FileMenuItem.Size = new System.Drawing.Size(36, 20);
			this._FileMenuItem.Text = "File";

			//-----------------------------------------------------------------------------
			// _FileExitMenuItem :
			// 
			this._FileExitMenuItem.ForeColor = System.Drawing.Color.Black;
			this._FileExitMenuItem.Name = "FileExitMenuItem";
			this._FileExitMenuItem.Size = new System.Drawing.Size(94, 22);
			this._FileExitMenuItem.Text = "Exit";

			//-----------------------------------------------------------------------------
			// _EditMenuItem :
			// 
			this._EditMenuItem.DropDownItems.AddRange( new ToolStripItem[] { this._CopyEditMenuItem, this._RemoveEditMenuItem, this._Separator_3, this._CopyAllEditMenuItem, this._RemoveAllEditMenuItem } );
			this._EditMenuItem.ForeColor = System.Drawing.Color.Black;
			this._EditMenuItem.Name = "EditMenuItem";
			this._EditMenuItem.Size = new System.Drawing.Size(40, 20);
			this._EditMenuItem.Text = "Edit";

			//-----------------------------------------------------------------------------
			// _CopyEditMenuItem :
			// 
			this._CopyEditMenuItem.ForeColor = System.Drawing.Color.Black;
			this._CopyEditMenuItem.Name = "CopyEditMenuItem";
			// Ctrl+C copies the selected row through _OnCopyRow.
			this._CopyEditMenuItem.ShortcutKeys = ( ( Keys ) ( Keys.Control | Keys.C ) );
			this._CopyEditMenuItem.Size = new System.Drawing.Size(250, 22);
			this._CopyEditMenuItem.Text = "Copy Selected Row Data";

			//-----------------------------------------------------------------------------
			// _RemoveEditMenuItem :
			// 
			this._RemoveEditMenuItem.ForeColor = System.Drawing.Color.Black;
			this._RemoveEditMenuItem.Name = "RemoveEditMenuItem";
			this._RemoveEditMenuItem.Size = new System.Drawing.Size(250, 22);
			this._RemoveEditMenuItem.Text = "Remove Selected Row";

			//-----------------------------------------------------------------------------
			// _Separator_3 :
			// 
			this._Separator_3.Name = "Separator_3";
			this._Separator_3.Size = new System.Drawing.Size(247, 6);

			//-----------------------------------------------------------------------------
			// _CopyAllEditMenuItem :
			// 
			this._CopyAllEditMenuItem.ForeColor = System.Drawing.Color.Black;
			this._CopyAllEditMenuItem.Name = "CopyAllEditMenuItem";
			this._CopyAllEditMenuItem.Size = new System.Drawing.Size(250, 22);
			this._CopyAllEditMenuItem.Text = "Copy All Row Data";

			//-----------------------------------------------------------------------------
			// _RemoveAllEditMenuItem :
			// 
			this._RemoveAllEditMenuItem.ForeColor = System.Drawing.Color.Black;
			this._RemoveAllEditMenuItem.Name = "RemoveAllEditMenuItem";
			this._RemoveAllEditMenuItem.Size = new System.Drawing.Size(250, 22);
			this._RemoveAllEditMenuItem.Text = "Remove All Rows";

			//-----------------------------------------------------------------------------
			// _ColumnsMenuItem :
			// 
			this._ColumnsMenuItem.ForeColor = System.Drawing.Color.Black;
			this._ColumnsMenuItem.Name = "ColumnsMenuItem";
			this._ColumnsMenuItem.Size = new System.Drawing.Size(64, 20);
			this._ColumnsMenuItem.Text = "Columns";

			//-----------------------------------------------------------------------------
			// _SettingsMenuItem :
			// 
			this._SettingsMenuItem.DropDownItems.AddRange( new ToolStripItem[] { this._SettingsInstanceMenuItem, this._SettingsTopMenuItem, this._SettingsUpdateMenuItem, this._SettingsTrayMenuItem, this._SettingsRunMenuItem } );
			this._SettingsMenuItem.ForeColor = System.Drawing.Color.Black;
			this._SettingsMenuItem.Name = "SettingsMenuItem";
			this._SettingsMenuItem.Size = new System.Drawing.Size(64, 20);
			this._SettingsMenuItem.Text = "Settings";

			//-----------------------------------------------------------------------------
			// _SettingsInstanceMenuItem :
			// 
			this._SettingsInstanceMenuItem.ForeColor = System.Drawing.Color.Black;
			this._SettingsInstanceMenuItem.Name = "SettingsInstanceMenuItem";
			this._SettingsInstanceMenuItem.Size = new System.Drawing.Size(239, 22);
			this._SettingsInstanceMenuItem.Text = "Allow Only One Instance";

			//-----------------------------------------------------------------------------
			// _SettingsTopMenuItem :
			// 
			this._SettingsTopMenuItem.ForeColor = System.Drawing.Color.Black;
			this._SettingsTopMenuItem.Name = "SettingsTopMenuItem";
			this._SettingsTopMenuItem.Size = new System.Drawing.Size(239, 22);
			this._SettingsTopMenuItem.Text = "Always On Top";

			//-----------------------------------------------------------------------------
			// _SettingsUpdateMenuItem :
			// 
			this._SettingsUpdateMenuItem.Name = "SettingsUpdateMenuItem";
			this._SettingsUpdateMenuItem.Size = new System.Drawing.Size(239, 22);
			this._SettingsUpdateMenuItem.Text = "Check For Updates At Startup";

			//-----------------------------------------------------------------------------
			// _SettingsTrayMenuItem :
			// 
			this._SettingsTrayMenuItem.ForeColor = System.Drawing.Color.Black;
			this._SettingsTrayMenuItem.Name = "SettingsTrayMenuItem";
			this._SettingsTrayMenuItem.Size = new System.Drawing.Size(239, 22);
			this._SettingsTrayMenuItem.Text = "Minimize To System Tray";

			//-----------------------------------------------------------------------------
			// _SettingsRunMenuItem :
			// 
			this._SettingsRunMenuItem.ForeColor = System.Drawing.Color.Black;
			this._SettingsRunMenuItem.Name = "SettingsRunMenuItem";
			this._SettingsRunMenuItem.Size = new System.Drawing.Size(239, 22);
			this._SettingsRunMenuItem.Text = "Run At Logon";

			//-----------------------------------------------------------------------------
			// _HelpMenuItem :
			// 
			this._HelpMenuItem.DropDownItems.AddRange( new ToolStripItem[] { this._HelpHomepageMenuItem, this._Separator_0, this._HelpSupportMenuItem, this._Separator_1, this._HelpUpdatesMenuItem, this._Separator_2, this._HelpAboutMenuItem } );
			this._HelpMenuItem.ForeColor = System.Drawing.Color.Black;
			this._HelpMenuItem.Name = "HelpMenuItem";
			this._HelpMenuItem.Size = new System.Drawing.Size(43, 20);
			this._HelpMenuItem.Text = "Help";

			//-----------------------------------------------------------------------------
			// _HelpHomepageMenuItem :
			// 
			this._HelpHomepageMenuItem.ForeColor = System.Drawing.Color.Black;
			this._HelpHomepageMenuItem.Name = "HelpHomepage";
			this._HelpHomepageMenuItem.Size = new Size(196, 22);
			this._HelpHomepageMenuItem.Text = _AssemblyInfo.ProductName + " Homepage";

			//-----------------------------------------------------------------------------
			// _Separator_0 :
			// 
			this._Separator_0.Size = new System.Drawing.Size(193, 6);

			//-----------------------------------------------------------------------------
			// _HelpSupportMenuItem :
			// 
			this._HelpSupportMenuItem.ForeColor = System.Drawing.Color.Black;
			this._HelpSupportMenuItem.Name = "HelpSupportMenuItem";
			this._HelpSupportMenuItem.Size = new System.Drawing.Size(196, 22);
			this._HelpSupportMenuItem.Text = "View Online Help";

			//-----------------------------------------------------------------------------
			// _Separator_1 :
			// 
			this._Separator_1.Size = new System.Drawing.Size(193, 6);

			//-----------------------------------------------------------------------------
			// _HelpUpdatesMenuItem :
			// 
			this._HelpUpdatesMenuItem.ForeColor = System.Drawing.Color.Black;
			this._HelpUpdatesMenuItem.Name = "HelpUpdatesMenuItem";
			this._HelpUpdatesMenuItem.Size = new System.Drawing.Size(196, 22);
			this._HelpUpdatesMenuItem.Text = "Check For Updates";

			//-----------------------------------------------------------------------------
			// _Separator_2 :
			//
			this._Separator_2.Name = "Separator_2";
			this._Separator_2.Size = new System.Drawing.Size(193, 6);

			//-----------------------------------------------------------------------------
			// _HelpAboutMenuItem :
			// 
			this._HelpAboutMenuItem.ForeColor = System.Drawing.Color.Black;
			this._HelpAboutMenuItem.Name = "HelpAboutMenuItem";
			this._HelpAboutMenuItem.Size = new Size(196, 22);
			this._HelpAboutMenuItem.Text = "About " + _AssemblyInfo.ProductName;

			//-----------------------------------------------------------------------------
			// _MenuSplitContainer :
			// 
			this._MenuSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._MenuSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._MenuSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._MenuSplitContainer.IsSplitterFixed = true;
			this._MenuSplitContainer.Location = new System.Drawing.Point(0, 0);
			this._MenuSplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._MenuSplitContainer.Name = "MenuSplitContainer";
			this._MenuSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this._MenuSplitContainer.Panel1MinSize = 0;
			this._MenuSplitContainer.Panel1.Controls.Add( this._MainMenu );
			this._MenuSplitContainer.Panel2.Controls.Add( this._SplitContainer );
			this._MenuSplitContainer.Panel2MinSize = 0;
			this._MenuSplitContainer.Size = new System.Drawing.Size(1104, 203);
			this._MenuSplitContainer.SplitterDistance = 26;
			this._MenuSplitContainer.TabIndex = 0;
			this._MenuSplitContainer.TabStop = false;

			//-----------------------------------------------------------------------------
			// MainForm :
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb( 191, 205, 219 );
			this.ClientSize = new System.Drawing.Size(1104, 203);
			this.Font = new System.Drawing.Font("Tahoma", 10, FontStyle.Regular, GraphicsUnit.Pixel, 0 );
			this.Icon = this._TrayIcon.Icon;
			// The form starts far off-screen with manual placement. _SetVisible moves it to the
			// saved or default position when it is shown.
			this.Location = new System.Drawing.Point(-10000, -10000);
			this.MainMenuStrip = this._MainMenu;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MinimumSize = new System.Drawing.Size( 870, 239 );
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = _AssemblyInfo.ProductName + " - " + _AssemblyInfo.CompanyName;
			// All four boxes share the one KeyDown handler, _OnKeyDown, which dispatches on the
			// sender.
			this._AddSymbolBox.KeyDown += this._OnKeyDown;
			this._TargetPriceBox.KeyDown += this._OnKeyDown;
			this._PurchaseBox.KeyDown += this._OnKeyDown;
			this._SharesBox.KeyDown += this._OnKeyDown;
			this._AddSymbolButton.Click += this._OnLookup;
			this._TargetButton.Click += this._OnSetTarget;
			this._GainButton.Click += this._OnSetPurchase;
			this._RemoveAllEditMenuItem.Click += this._OnRemoveAll;
			this._FileExitMenuItem.Click += this._OnExit;
			this._CopyEditMenuItem.Click += this._OnCopyRow;
			this._RemoveEditMenuItem.Click += this._OnRemove;
			this._CopyAllEditMenuItem.Click += this._OnCopyAll;
			this._Grid.KeyDown += this._OnRowChange;
			this._Grid.CellMouseDown += this._OnRowClick;
			this._Grid.RowsAdded += this._OnRowAdded;
			this._Grid.DataBindingComplete += this._OnBind;
			this._Grid.ColumnAdded += this._OnColumnAdded;
			this._TrayIcon.MouseClick += this._OnShow;
			this._ColumnsMenuItem.DropDownItemClicked += this._OnColumn;
			this._SettingsInstanceMenuItem.Click += this._OnOneInstance;
			this._SettingsTopMenuItem.Click += this._OnAlwaysOnTop;
			this._SettingsUpdateMenuItem.Click += this._OnAutoUpdate;
			this._SettingsTrayMenuItem.Click += this._OnMinimizeToTray;
			this._SettingsRunMenuItem.Click += this._OnRunAtLogon;
			this._HelpHomepageMenuItem.Click += this._OnHomepage;
			this._HelpSupportMenuItem.Click += this._OnOnlineSupport;
			this._HelpUpdatesMenuItem.Click += this._OnCheckUpdates;
			this._HelpAboutMenuItem.Click += this._OnAboutStalker;
			// Closing the window ends the application through _OnClosed, just as the Exit menu
			// items do.
			this.FormClosed += this._OnClosed;
			this.Move += this._OnMove;
			this.Resize += this._OnResize;
			this.Controls.Add( this._MenuSplitContainer );
			this._SplitContainer.Panel1.ResumeLayout( false );
			this._SplitContainer.Panel2.ResumeLayout( false );
			this._SplitContainer.ResumeLayout( false );
			this._TopSplitContainer.Panel1.ResumeLayout( false );
			this._TopSplitContainer.Panel2.ResumeLayout( false );
			this._TopSplitContainer.ResumeLayout( false );
			this._InfoSpltContainer.Panel1.ResumeLayout( false );
			this._InfoSpltContainer.Panel1.PerformLayout();
			this._InfoSpltContainer.Panel2.ResumeLayout( false );
			this._InfoSpltContainer.ResumeLayout( false );
			this._TargetSplitContainer.Panel1.ResumeLayout( false );
			this._TargetSplitContainer.Panel2.ResumeLayout( false );
			this._TargetSplitContainer.ResumeLayout( false );
			this._MenuSplitContainer.Panel1.ResumeLayout( false );
			this._MenuSplitContainer.Panel1.PerformLayout();
			this._MenuSplitContainer.Panel2.ResumeLayout( false );
			this._MenuSplitContainer.ResumeLayout( false );
			this._GainSplitContainer.Panel1.ResumeLayout( false );
			this._GainSplitContainer.ResumeLayout( false );
			this._TargetPanel.ResumeLayout( false );
			this._TargetPanel.PerformLayout();
			this._GainPanel.ResumeLayout( false );
			this._GainPanel.PerformLayout();
			this._MainMenu.ResumeLayout( false );
			this._MainMenu.PerformLayout();
			( ( ISupportInitialize ) _Grid ).EndInit();
			// Mono draws the border of every split container nested in another inside it, so the
			// panels shrink at each level and cut off their bottom labels, where .NET does not.
			if( _DataGridView._IsMono )
			{
				_InfoSpltContainer.BorderStyle = _TargetSplitContainer.BorderStyle = _GainSplitContainer.BorderStyle = BorderStyle.None;
			}
			ResumeLayout( false );

			//-----------------------------------------------------------------------------
			// Force handle creation so _Form.Invoke() won't die on line 1 :
			// 
			
			CreateHandle();
		}
		/// <summary>
		/// Sets built-in defaults, then lets _LoadSettings override them from saved settings. The
		/// default window size is read from the form as _InitializeForm laid it out, so this runs
		/// after that method.
		/// </summary>
		private void _SetDefaults()
		{
			// Initialize common column values :

			_DefaultSortColumn = "s";
			_DefaultSortAscending = true;

			// Initialize common form setting values :

			_IsMaximized = false;
			_OneInstanceOnly = true;
			_AlwaysOnTop = true;
			_MinimizeToTray = true;
			_RunAtLogon = true;
			_CheckForUpdates = true;
			_SortColumn = _DefaultSortColumn;
			_SortAscending = _DefaultSortAscending;
			// The current size is only a default; _LoadSettings keeps it unless a valid saved
			// "w,h" pair exists.
			_WindowSize = new int[] { Size.Width, Size.Height };

			// Process persisted initializers :

			_LoadSettings();
		}
		/// <summary>
		/// Places the window 5 pixels in from the bottom-right corner of the working area, which is
		/// the screen minus taskbars. Example: a working area of 1920 x 1040 and a form of 900 x
		/// 240 give left 1920 - 900 - 5 = 1015 and top 1040 - 240 - 5 = 795.
		/// </summary>
		private int[] _GetDefaultLocation()
		{
			// Set beginning distance from right bottom border :

			int _Distance = 5;
			int _Width = Screen.GetWorkingArea( this ).Width;
			int _Height = Screen.GetWorkingArea( this ).Height;
			int _X = this.Width;
			int _Y = this.Height;

			// Figure out the defaultx Y from the distance and window size :

			int _Left = _Width - _X - _Distance;
			int _Top = _Height - _Y - _Distance;

			// Return the calculatd values :

			return new int[] { _Left, _Top };
		}
		/// <summary>
		/// Reads the saved flags, window size and per-symbol lists into fields and caches. Symbols,
		/// targets, purchases and shares are four parallel comma-separated strings matched by
		/// position. A missing or unparsable entry gives 0, and a repeated symbol keeps only its
		/// first entry. Example: Symbols "xyz,abc", Targets "12.5" and Shares "10,20" give XYZ a
		/// target of 12.5 and 10 shares, and ABC a target of 0 and 20 shares; both purchase prices
		/// are 0.
		/// </summary>
		private void _LoadSettings()
		{
			// Get our persisted version number, we can't upgrade the default until we know
			// exactly what the previous version was so unless the versions are completely
			// different we have to force it :

			string sVersion = _GetNullAsEmpty( Settings.Default.Version );
			string sPrevious = _GetNullAsEmpty( string.Concat( Settings.Default.GetPreviousVersion( "Version" ) ) );
			string sActual = sVersion.Equals( "" ) ? _AssemblyInfo.VersionString : sVersion;
			string sUpgrade = sPrevious.Equals( "" ) ? "0.0.0.0" : sPrevious;

			// Make the comparison and upgrade if needed :

			if( ! sActual.Equals( sUpgrade ) )
			{
				Settings.Default.Upgrade();
			}

			// Read persist values into properties :
			
			_IsMaximized = _GetBoolean( Settings.Default.Maximized, _IsMaximized );
			_OneInstanceOnly = _GetBoolean( Settings.Default.OneInstanceOnly, _OneInstanceOnly );
			_AlwaysOnTop = _GetBoolean( Settings.Default.AlwaysOnTop, _AlwaysOnTop );
			_MinimizeToTray = _GetBoolean( Settings.Default.MinimizeToTray, _MinimizeToTray );
			_RunAtLogon = _GetBoolean( Settings.Default.RunAtLogon, _RunAtLogon );
			_CheckForUpdates = _GetBoolean( Settings.Default.CheckForUpdates, _CheckForUpdates );
			_SortAscending = _GetBoolean( Settings.Default.SortAscending, _DefaultSortAscending );
			// The window location is not read here. _ApplySettings reads it after the saved size
			// is applied, because the default location depends on the form size.
			_WindowSize = _GetIntegerArray( Settings.Default.WindowSize, _WindowSize );

			// Read symbol and column persist values :

			string sSortColumn = _GetNullAsEmpty( Settings.Default.SortColumn ).Trim();
			string sSymbols = _GetNullAsEmpty( Settings.Default.Symbols ).Trim();
			string sTargets = _GetNullAsEmpty( Settings.Default.Targets ).Trim();
			string sPurchases = _GetNullAsEmpty( Settings.Default.Purchases ).Trim();
			string sShares = _GetNullAsEmpty( Settings.Default.Shares ).Trim();

			// Assign computed values :

			_SortColumn = sSortColumn.Equals( "" ) ? _DefaultSortColumn : sSortColumn;

			// If we have persisted symbols, cache the symnol and data for each :

			if( ! _GetNullAsEmpty( sSymbols ).Equals( "" ) )
			{
				// Symbols are upper-cased to match the upper-case form that lookups add.
				string[] oSymbols = sSymbols.ToUpper().Split( ',' );
				string[] oTargets = sTargets.Split( ',' );
				string[] oPurchases = sPurchases.Split( ',' );
				string[] oShares = sShares.Split( ',' );
				for( int i = 0; i < oSymbols.Length; i ++)
				{
					string sSymbol = oSymbols[i].Trim();
					double xTarget = 0;
					double xPurchase = 0;
					int iShares = 0;
					// Duplicate symbols are skipped, so the Add calls below never receive a key
					// that is already present.
					if( ! _Symbols.Contains( sSymbol ) )
					{
						try
						{
							// Prices are parsed in the invariant culture that _SetSymbolData wrote
							// them in, as a decimal comma would split the list.
							xTarget = double.Parse( oTargets[i], CultureInfo.InvariantCulture );
						}
						catch
						{
						}
						try
						{
							xPurchase = double.Parse( oPurchases[i], CultureInfo.InvariantCulture );
						}
						catch
						{
						}
						try
						{
							iShares = int.Parse( oShares[i] );
						}
						catch
						{
						}

						// This runs inside the constructor, before _Start launches any thread that
						// reads _Symbols.
						_Symbols.Add( sSymbol );
						_Targets.Add( sSymbol, xTarget );
						_Purchases.Add( sSymbol, xPurchase );
						_Shares.Add( sSymbol, iShares );
					}
				}
			}
		}
		private string _GetNullAsEmpty( string sValue )
		{
			return sValue == null ? "" : sValue;
		}
		/// <summary>
		/// Settings store flags as "1" or "0". Anything else, including null or empty, yields the
		/// default. Example: "1" gives true, "0" gives false, and "yes" gives bDefault.
		/// </summary>
		private bool _GetBoolean( string sSetting, bool bDefault )
		{
			// If the value does not exist, we need to return the defult for the column
			// setting request value :

			sSetting = _GetNullAsEmpty( sSetting );
			if( sSetting.Equals( "" ) || ( ! sSetting.Equals( "0" ) && ! sSetting.Equals( "1" ) ) )
			{
				return bDefault;
			}

			return sSetting.Equals( "1" );
		}
		/// <summary>
		/// Parses an "a,b" pair. It returns the default for empty text, for a count other than two,
		/// or when either part fails to parse. Example: "800,600" gives {800, 600}; "800" or
		/// "800,x" gives iDefault.
		/// </summary>
		private int[] _GetIntegerArray( string sSetting, int[] iDefault )
		{
			// If we do not have a value, return the default integer array :

			sSetting = _GetNullAsEmpty( sSetting );
			if( sSetting.Equals( "" ) )
			{
				return iDefault;
			}

			// If all the values in the array are not valid, return the default
			// integer array :

			string[] oValues = sSetting.Split( ',' );
			if( oValues.Length != 2 )
			{
				return iDefault;
			}

			try
			{
				int iX = int.Parse( oValues[0] );
				int iY = int.Parse( oValues[1] );

				return new int[] { iX, iY };
			}
			catch
			{
			}

			return iDefault;
		}
		/// <summary>
		/// Parses like _GetInteger, and also returns the default when the value lies outside iLow
		/// to iHigh inclusive. Example: "50" with default 10 and range 0 to 40 gives 10; "40" gives
		/// 40.
		/// </summary>
		private int _GetIntegerInRange( string sSetting, int iDefault, int iLow, int iHigh )
		{
			int iValue = _GetInteger( sSetting, iDefault );
			bool _IsBad = iValue < iLow || iValue > iHigh;

			return _IsBad ? iDefault : iValue;
		}
		private int _GetInteger( string sSetting, int iDefault )
		{
			int iValue = 0;
			bool _IsBad = ! int.TryParse( _GetNullAsEmpty( sSetting ), out iValue );

			return _IsBad ? iDefault : iValue;
		}
		/// <summary>
		/// Pushes the loaded settings onto the form and builds the column menus. It runs after
		/// _SetColumns, because _SetColumnSettings and _SetColumnsMenu walk the grid columns.
		/// </summary>
		private void _ApplySettings()
		{
			//-----------------------------------------------------------------------------
			// Set the initial maximized value if necessary, set the TopMost toggle if
			// necessary and resize the window to it's saved size :

			WindowState = _IsMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
			TopMost = _AlwaysOnTop;
			// The saved size is applied before the location is read, because the fallback
			// bottom-right location is computed from the form's current size.
			Size = new Size( _WindowSize[0], _WindowSize[1] );

			//-----------------------------------------------------------------------------
			// Read the window location, if it is invalid, enter the default :

			_WindowLocation = _GetIntegerArray( Settings.Default.WindowLocation, _GetDefaultLocation() );

			//-----------------------------------------------------------------------------
			// Attempt to read the column settings from the previous persisted value :

			_SetColumnSettings();

			//-----------------------------------------------------------------------------
			// Based on column settings and runtime availability set the column menu :

			_SetColumnsMenu();

			//-----------------------------------------------------------------------------
			// Based on customer options settings check the menu items accordingly :

			_SetOptionsMenu();
		}
		/// <summary>
		/// Adds one item per grid column, in column index order, to both the Columns menu and the
		/// header popup, so each menu item's index is its column's index. "&amp;" in a header is
		/// doubled for the main menu so it shows as a literal character.
		/// </summary>
		private void _SetColumnsMenu()
		{
			foreach( DataGridViewColumn gColumn in _Grid.Columns )
			{
				ToolStripMenuItem _TopItem = new ToolStripMenuItem();
				_TopItem.ForeColor = System.Drawing.Color.Black;
				_TopItem.Text = gColumn.HeaderText.Replace( "&", "&&" );
				_TopItem.Checked = gColumn.Visible;
				_TopItem.Font = Font;
				_TopItem.Padding = new Padding(0);
				_TopItem.Margin = new Padding(0);
				_ColumnsMenuItem.DropDownItems.Add( _TopItem );

				ToolStripMenuItem _PopItem = ( ToolStripMenuItem ) _ColumnPopup.Items.Add( gColumn.HeaderText );
				_PopItem.Checked = gColumn.Visible;
			}
		}
		private void _SetOptionsMenu()
		{
			_SettingsInstanceMenuItem.Checked = _OneInstanceOnly;
			_SettingsTopMenuItem.Checked = _AlwaysOnTop;
			_SettingsTrayMenuItem.Checked = _MinimizeToTray;
			_SettingsRunMenuItem.Checked = _RunAtLogon;
			_SettingsUpdateMenuItem.Checked = _CheckForUpdates;
		}
		/// <summary>
		/// Applies the saved column layout only when every part of it is valid; any bad piece
		/// leaves the defaults from _SetColumns. The format is one "visible,displayIndex" pair per
		/// column, in column order, joined by "|", as _GetColumnSetting writes it. Example with
		/// three columns: "1,0|0,2|1,1" shows column 0 first, hides column 1 at position 2 and
		/// shows column 2 at position 1. "1,0|1,0|1,1" is rejected, because only the first pair may
		/// use index 0.
		/// </summary>
		private void _SetColumnSettings()
		{
			//-----------------------------------------------------------------------------
			// Get the column settings and verify we have data :

			string sSetting = Settings.Default.Columns;
			if( sSetting == null )
			{
				return;
			}
			int iColumns = _Grid.Columns.Count;

			//-----------------------------------------------------------------------------
			// Get the columns from the settings we will be applying, the valid count
			// should match what we have loaded :

			string[] oValues = sSetting.Split( '|' );
			// A count mismatch, as happens after a column is added to or removed from _SetColumns,
			// discards the saved layout.
			if( oValues.Length != iColumns )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// Create an array of data we will store the procested persisted settings and
			// use this date to save the valid values to the UI :

			int[,] iSettings = new int[iColumns, 2];

			//-----------------------------------------------------------------------------
			// Check to see each stored settings is valid, if not just return and allow
			// the defaults to load :

			for( int i = 0; i < iColumns; i ++ )
			{
				//-----------------------------------------------------------------------------
				// Make sure we have two values for the is visible and diplay index :

				string[] sPair = oValues[i].Split( ',' );
				if( sPair.Length != 2 )
				{
					return;
				}

				//-----------------------------------------------------------------------------
				// Attempt to parse the is visible (0, 1) and the display index normally
				// between 0 and the number of columns minus 1, a exception is if we are
				// on the first set of values, in this case ALWAYS default to column 0
				// just in case the first column is not set to be a valid frozen column
				// index e.g. the persisted column display index on the first pair was 1,
				// 1 instead of 1, 0 :

				int iVisible;
				int iOrder;
				try
				{
					iVisible = int.Parse( sPair[0] );
					iOrder = int.Parse( sPair[1] );
				}
				catch
				{
					return;
				}
				if( iVisible < 0 || iVisible > 1 || iOrder < 0 || iOrder > ( iColumns - 1) || ( i > 0 && iOrder == 0 ) )
				{
					return;
				}
				// The first column always goes to display index 0, whatever its saved index was.
				iOrder = i == 0 ? 0 : iOrder;

				//-----------------------------------------------------------------------------
				// At this point we have a valid column setting we need to cache to we can
				// process the save the data as a block :

				iSettings[ i, 0] = iVisible;
				iSettings[ i, 1] = iOrder;
			}

			//-----------------------------------------------------------------------------
			// Since all the values are valid, load the settings in the current grid columns :

			for( int i = 0; i < iColumns; i ++ )
			{
				_Grid.Columns[i].Visible = iSettings[i,0] == 1;
				_Grid.Columns[i].DisplayIndex = iSettings[i,1];
			}
		}
		/// <summary>
		/// Writes every persisted value as a string, with flags as "1"/"0" and pairs as "a,b", then
		/// the symbol lists, saves, and rewrites the logon entry. When the grid has no sorted
		/// column, the symbol column and ascending order are stored.
		/// </summary>
		private void _SaveSettings()
		{
			Settings.Default.Maximized = _IsMaximized ? "1" : "0";
			Settings.Default.OneInstanceOnly = _OneInstanceOnly ? "1" : "0";
			Settings.Default.AlwaysOnTop = _AlwaysOnTop ? "1" : "0";
			Settings.Default.MinimizeToTray = _MinimizeToTray ? "1" : "0";
			Settings.Default.RunAtLogon = _RunAtLogon ? "1" : "0";
			Settings.Default.CheckForUpdates = _CheckForUpdates ? "1" : "0";
			Settings.Default.WindowLocation = _WindowLocation[0] + "," + _WindowLocation[1];
			Settings.Default.WindowSize = _WindowSize[0] + "," + _WindowSize[1];
			Settings.Default.Columns = _GetColumnSetting();
			Settings.Default.Version = _AssemblyInfo.VersionString;
			if( _Grid.SortedColumn == null )
			{
				Settings.Default.SortColumn = "s";
				Settings.Default.SortAscending = "1";
			}
			else
			{
				Settings.Default.SortColumn = _Grid.SortedColumn.Name;
				// The sort direction is read from the sorted column's header glyph.
				Settings.Default.SortAscending = _Grid.SortedColumn.HeaderCell.SortGlyphDirection.Equals( SortOrder.Ascending ) ? "1" : "0";
			}
			_SetSymbolData();
			Settings.Default.Save();
			_SetAutoRunRegistry();
		}
		/// <summary>
		/// Writes the four parallel lists that _LoadSettings reads back by position. Prices use the
		/// invariant culture, so a culture with a decimal comma cannot add extra list separators.
		/// Example: XYZ (target 12.5, purchase 0, 10 shares) and ABC (0, 20.25, 5) give "XYZ,ABC",
		/// "12.5,0", "0,20.25" and "10,5".
		/// </summary>
		private void _SetSymbolData()
		{
			StringBuilder oSymbols = new StringBuilder();
			StringBuilder oTargets = new StringBuilder();
			StringBuilder oPurchases = new StringBuilder();
			StringBuilder oShares = new StringBuilder();
			foreach( string sSymbol in _Symbols )
			{
				if( oSymbols.Length > 0 )
				{
					oSymbols.Append(",");
					oTargets.Append(",");
					oPurchases.Append(",");
					oShares.Append(",");
				}
				oSymbols.Append(sSymbol);
				oTargets.Append(_Targets[sSymbol].ToString(CultureInfo.InvariantCulture));
				oPurchases.Append(_Purchases[sSymbol].ToString(CultureInfo.InvariantCulture));
				oShares.Append(_Shares[sSymbol]);
			}
			Settings.Default.Symbols = oSymbols.ToString();
			Settings.Default.Targets = oTargets.ToString();
			Settings.Default.Purchases = oPurchases.ToString();
			Settings.Default.Shares = oShares.ToString();
		}
		/// <summary>
		/// Example: three columns that are visible, hidden and visible, at display indexes 0, 2 and
		/// 1, give "1,0|0,2|1,1".
		/// </summary>
		private string _GetColumnSetting()
		{
			StringBuilder sValues = new StringBuilder();
			for( int i = 0; i < _Grid.Columns.Count; i ++ )
			{
				if( sValues.Length > 0 )
				{
					sValues.Append( "|" );
				}
				sValues.Append( _Grid.Columns[i].Visible ? "1" : "0" );
				sValues.Append( "," );
				sValues.Append( _Grid.Columns[i].DisplayIndex );
			}
			return sValues.ToString();
		}
		/// <summary>
		/// Keeps the current user's Run entry, named after the product, in step with _RunAtLogon.
		/// The value is always deleted first (false means a missing value is not an error) and
		/// written back with the executable path only when the flag is on. Any failure is
		/// swallowed, including a missing key, for which OpenSubKey returns null.
		/// </summary>
		private void _SetAutoRunRegistry()
		{
			try
			{
				string sSubKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
				Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( sSubKey, true );
				oKey.DeleteValue( _AssemblyInfo.ProductName, false );
				if( _RunAtLogon )
				{
					oKey.SetValue( _AssemblyInfo.ProductName, System.Windows.Forms.Application.ExecutablePath );
				}
				oKey.Close();
			}
			catch
			{
			}
		}

		// Application Entry Point :
		[STAThread]
		public static void Main( string[] sArguments )
		{
			//-----------------------------------------------------------------------------
			// Setup core WinForm graphics and formatting :

			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault( false );

			//-----------------------------------------------------------------------------
			// Build our singleton application instance :

			Assembly _Assembly = Assembly.GetExecutingAssembly();
			AssemblyInfo _AssemblyInfo = new AssemblyInfo( _Assembly );
			// Constructing the application loads the settings, so _OneInstanceOnly already holds
			// the saved value when it is checked below.
			_Application _App = new _Application( _Assembly, _AssemblyInfo );

			//-----------------------------------------------------------------------------
			// If we are restricting the application to one instance only and another
			// instance is running, exit now. Otherwise start the application :

			if( _App._OneInstanceOnly && Instance.IsRunning( _AssemblyInfo ) )
			{
				return;
			}
			// _Start runs only after the instance check, so a second instance never opens a
			// stream. Application.Run with no form keeps the message loop running while the window
			// is hidden in the tray.
			_App._Start();

			//-----------------------------------------------------------------------------
			// Start the message pump, it may be dedicated to the main form if the form
			// is visible and is not using the system tray :

			System.Windows.Forms.Application.Run();
		}

		// Application Constructor :
		private _Application( Assembly oAssembly, AssemblyInfo oAssemblyInfo ) : base( oAssembly , oAssemblyInfo )
		{
			// The order is required. Controls come first, then the fields that use them, then
			// defaults and saved settings (which fill _Symbols and the caches), then the columns
			// (which need _Info and the query builders), and finally applying settings (which
			// walks the columns).
			_InitializeForm();
			_Initialize();
			_SetDefaults();
			_SetColumns();
			_ApplySettings();
		}

		// Application Destructor :
		protected override void PreDispose()
		{
			//-----------------------------------------------------------------------------
			// Shutdown all inter thread communications :

			_Connector.Close();

			//-----------------------------------------------------------------------------
			// Shutdown processes and events :

			_SaveSettings();
			// Both timers are disabled before they are closed. _QuotePollerEnable(false) also
			// clears _QuotePollerEnabled, so later ticks and pending handlers see the quote poller
			// as off.
			_RealTimePollerEnable( false );
			_RealTimePoller.Close();
			_QuotePollerEnable( false );
			_QuotePoller.Close();

			//-----------------------------------------------------------------------------
			// Hide the tray icon :

			_SetTrayIcon( false );
		}

		// Application HTTP Methods :
		private string[] _RetrieveQuoteData()
		{
			// Runs on a thread-pool thread through _QuoteAsync, and once synchronously from
			// _Start. The request names every tracked symbol with the quote keys, and the reply is
			// split into lines. _GetResponse returns "" on failure, so a failed download gives a
			// single empty line that _UpdateQuoteRow ignores.
			string[] oRows = null;
			string sUrl = _QuoteUrl + _GetQuoteQuery();

			try
			{
				string sResponse = _GetResponse( sUrl, _QuoteTimeout );
				oRows = sResponse.Split( '\n' );
			}
			catch
			{
			}

			return oRows;
		}
		/// <summary>
		/// Asks the quote server for the single field "e1" of the symbol. The symbol is accepted
		/// only when the trimmed reply is exactly N/A in double quotes. Any other reply, including
		/// the empty string from a failed request, returns null, which _LookupSymbolHandler reports
		/// as invalid. It uses the short _LookupTimeout of 3 seconds.
		/// </summary>
		private string _ValidateSymbol( string sSymbol )
		{
			string sUrl = _QuoteUrl + sSymbol + "&f=e1";
			string sResponse = _GetResponse( sUrl, _LookupTimeout );
			bool _IsValid = sResponse.Equals( "\"N/A\"" );

			return _IsValid ? sSymbol : null;
		}
		/// <summary>
		/// Performs a blocking GET with the timeout given in seconds and returns the whole body
		/// trimmed, or "" on any failure. Callers cannot tell a failure from an empty body.
		/// </summary>
		private string _GetResponse( string sUrl, int iTimeout )
		{
			WebResponse _WebResponse = null;
			try
			{
				Uri _Uri = new Uri( sUrl );
				WebRequest _WebRequest = WebRequest.Create( _Uri );
				_WebRequest.Timeout = iTimeout * 1000;
				_WebResponse = _WebRequest.GetResponse();
				StreamReader _WebStream = new StreamReader( _WebResponse.GetResponseStream() );
				string sResponse = _WebStream.ReadToEnd().Trim();
				_WebStream.Close();
				return sResponse;
			}
			catch
			{
			}
			finally
			{
				// Closing the response also closes its stream, when the read fails as well.
				if( _WebResponse != null )
				{
					_WebResponse.Close();
				}
			}
			return "";
		}
		/// <summary>
		/// Example: symbols XYZ and ABC with quote keys s, n and x give "XYZ+ABC&amp;f=snx". The
		/// keys have no separators, so their order must match _ValueMap.
		/// </summary>
		private string _GetQuoteQuery()
		{
			return _GetSymbolQuery( "+" ) + "&f=" + _QuoteColumnQuery.ToString();
		}
		/// <summary>
		/// Joins the tracked symbols with the given separator under the _Symbols lock; it runs on
		/// the connect thread and the quote thread while the UI thread may add or remove symbols.
		/// The result is empty when nothing is tracked.
		/// </summary>
		private string _GetSymbolQuery( string sSeparator )
		{
			StringBuilder _Query = new StringBuilder();
			lock( _Symbols )
			{
				foreach( string sSymbol in _Symbols )
				{
					if( _Query.Length > 0 )
					{
						_Query.Append( sSeparator );
					}
					_Query.Append( sSymbol );
				}
			}
			return _Query.ToString();
		}
		/// <summary>
		/// Adds the symbol typed in the entry box. It does nothing before the first quote fetch
		/// completes or while one is in flight (_QuotePollerEnabled false), while another lookup
		/// runs, for an empty entry, or for an index symbol. A symbol already tracked is only
		/// selected; a new one is checked on a thread-pool thread, and _LookupSymbolHandler
		/// finishes the job.
		/// </summary>
		private void _LookupSymbol()
		{
			_AddSymbolBox.Activate();

			string sSymbol = _AddSymbolBox.GetText().ToUpper();

			//-----------------------------------------------------------------------------
			// If we are disabled or the inputted data is invalid , just leave :

			if( ! _QuotePollerEnabled || _LookingUp || sSymbol.Equals( "" ) || _IndexSymbols.Contains( sSymbol ) )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// If we already have the symbol we just need to go there :

			if( _Symbols.Contains( sSymbol ) )
			{
				// Selecting an existing symbol only changes _SelectedSymbol and turns grid
				// painting on.
				_SelectedSymbol = sSymbol;
				_Grid.SetPaint( true );
				return;
			}

			_LookingUp = true;
			// The delegate is passed as its own state, so _LookupSymbolCallback can call EndInvoke
			// on it.
			_LookupAsync.BeginInvoke( sSymbol, _LookupCallback, _LookupAsync );
		}
		private void _LookupSymbolCallback( IAsyncResult oResult )
		{
			_LookupSymbolHandler( ( ( LookupDelegate ) oResult.AsyncState ).EndInvoke( oResult ) );
		}
		/// <summary>
		/// Finishes a lookup on the UI thread. _LookingUp is cleared first, so another lookup can
		/// start even after the warning. A null symbol means the server did not accept it.
		/// </summary>
		private void _LookupSymbolHandler( string sSymbol )
		{
			//----------------------------------------------------------------------------
			// If we are dispatched back on another thread, post this event back to the
			// caller :

			if( InvokeRequired )
			{
				try
				{
					Invoke( _LookupSymbolHandlerRecall, sSymbol );
				}
				catch
				{
				}
				return;
			}
			_LookingUp = false;

			//-----------------------------------------------------------------------------
			// If the data is invalid, warn the user that its invalid :

			if( sSymbol == null )
			{
				MessageBox.Show( this, "The inputted stock symbol is not valid.", _AssemblyInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				_AddSymbolBox.Activate();
				return;
			}
			_SelectedSymbol = sSymbol;

			//-----------------------------------------------------------------------------
			// Since the imput works, clear the symbol box since all handling should be
			// done by the grid columns, cache the symbol, update the table and force
			// the socket to requery :

			_AddSymbolBox.Clear();
			// All four caches get an entry at once, which the later dictionary lookups rely on.
			// Locked, as the connect thread and the quote fetch read the list on their own threads.
			lock( _Symbols )
			{
				_Symbols.Add( sSymbol );
			}
			_Targets.Add( sSymbol, 0 );
			_Purchases.Add( sSymbol, 0 );
			_Shares.Add( sSymbol, 0 );
			// The new symbol gets quote data through _GetQuoteData, which skips the fetch if one
			// is already running. It also gets a stream reconnect, so the new request includes it.
			_GetQuoteData();
			_RetrySocket();
		}
		/// <summary>
		/// Opens the site prefix with the current row's symbol appended. Nothing happens when there
		/// is no current row.
		/// </summary>
		private void _LaunchQuote( string sSite )
		{
			if( _Grid.CurrentRow == null )
			{
				return;
			}
			string sQuery = sSite + _Grid.CurrentRow.Cells["s"].Value.ToString();
			HelpMenu.LaunchUrl( sQuery );
		}
		/// <summary>
		/// Validates the share count and purchase price typed for the current row and stores them.
		/// A blank value counts as zero. Shares must be 0 to 999,999 and the price at least 0 and
		/// below 1,000, both parsed in the current culture with any number style. If either value
		/// ends up zero, both are cleared. Example: 100 shares with a blank price stores 0 and 0;
		/// 2,000,000 shares shows the shares warning and focuses the shares box.
		/// </summary>
		private void _SetPurchaseData()
		{
			//-----------------------------------------------------------------------------
			// Capture the data from the texr boxes :

			string sShares = _SharesBox.GetText();
			string sPrice = _PurchaseBox.GetText();

			//-----------------------------------------------------------------------------
			// Figureout of the inputted data is valid :

			int iShares = 0;
			// Both bounds are exclusive. The same numbers, formatted with group separators, appear
			// in the warning text.
			int iTotal = 1000000;
			int iPrice = 1000;
			string sMaxShares = iTotal.ToString( "N0", CultureInfo.CurrentCulture );
			string sMaxPrice = iPrice.ToString( "N0", CultureInfo.CurrentCulture );

			double xPrice = 0;
			bool _IgnoreShares = int.TryParse( sShares, NumberStyles.Any, CultureInfo.CurrentCulture, out iShares ) || sShares.Equals( "" );
			bool _IgnorePrice = double.TryParse( sPrice, NumberStyles.Any, CultureInfo.CurrentCulture, out xPrice ) || sPrice.Equals( "" );
			// The panel holding these boxes is visible only while the grid has rows (see
			// _UpdateDisplay), so a current row is expected here.
			string _CurrentRow = _Grid.CurrentRow.Cells["s"].Value.ToString();

			//-----------------------------------------------------------------------------
			// If we do not have the prerequisites set to ignore shares, purchase the
			// share data is bad :

			bool _IsBadShares = ! _IgnoreShares || iShares < 0 || ! ( iShares < iTotal );
			bool _IsBadPrice = ! _IgnorePrice || xPrice < 0 || xPrice >= iPrice;
			bool _HasBadData = _IsBadShares || _IsBadPrice;

			//-----------------------------------------------------------------------------
			// Convert the shgare to an integer value :

			iShares = sShares.Equals( "" ) ? 0 : iShares;
			xPrice = sPrice.Equals( "" ) ? 0 : xPrice;
			// Both values or neither: a count without a price, or a price without a count, is
			// stored as no purchase.
			if( iShares == 0 || xPrice == 0 )
			{
				iShares = 0;
				xPrice = 0;
			}

			//-----------------------------------------------------------------------------
			// If we have bad data, warn the user, force blanking of the invalid shiuld
			// and price values, and force focus to the respective field :

			if( _HasBadData)
			{
				//-----------------------------------------------------------------------------
				// Build an intelligent message for one or both conditions :

				string sMessage = _IsBadShares ? "Number of shares must be a valid integer between 0 and " + sMaxShares + "." : "";
				sMessage += _IsBadShares && ( _IsBadPrice != false ) ? "\n\n" : "";
				sMessage += _IsBadPrice ? "Purchase price  must be a valid integer between 0 and " + sMaxPrice + "." : "";
				sMessage += "\n\nEnter 0 (zero) or blank for either shares or purchase price to clear the stock purchase.";
				MessageBox.Show( this, sMessage, _AssemblyInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				if( _IsBadShares )
				{
					_SharesBox.Activate();
				}
				else
				{
					_PurchaseBox.Activate();
				}
				return;
			}

			//-----------------------------------------------------------------------------
			// If we make it to here, we are valid stock purchase data, so cache it and
			// reset the index and gain cell calculations :

			_Shares[_CurrentRow] = iShares;
			// The price is rounded to two places before it is cached. The computed columns are
			// refreshed at once instead of waiting for the next stream update.
			_Purchases[_CurrentRow] = Math.Round( xPrice, 2 );
			_UpdateExternalValues( _Info.Rows.Find( _CurrentRow ), _CurrentRow );
			if( _PurchaseBox.Focused )
			{
				_PurchaseBox.Activate();
			}
			else
			{
				_SharesBox.Activate();
			}
		}
		/// <summary>
		/// Follows the same rules as _SetPurchaseData for a single value. Blank or 0 clears the
		/// target, and the price must be at least 0 and below 1,000. Example: "1,250" parses to
		/// 1250 in a culture with comma grouping and is rejected; "45.678" is accepted and stored
		/// as 45.68.
		/// </summary>
		private void _SetTargetPrice()
		{
			//-----------------------------------------------------------------------------
			// Get the new target value :

			string sPrice = _TargetPriceBox.GetText();

			//-----------------------------------------------------------------------------
			// Figureout of the inputted data is valid :

			double xPrice = 0;
			int iMaxPrice = 1000;
			bool _IgnorePrice = double.TryParse( sPrice, NumberStyles.Any, CultureInfo.CurrentCulture, out xPrice ) || sPrice.Equals( "" );
			string _CurrentRow = _Grid.CurrentRow.Cells["s"].Value.ToString();
			bool _IsBadPrice = ! _IgnorePrice || xPrice < 0 || xPrice >= iMaxPrice;
			string sMaxPrice = iMaxPrice.ToString( "N0", CultureInfo.CurrentCulture );

			//-----------------------------------------------------------------------------
			// Convert the share to an integer value :

			xPrice = sPrice.Equals( "" ) ? 0 : xPrice;

			//-----------------------------------------------------------------------------
			// If we have bad data, warn the user, force blanking of the invalid shiuld
			// and price values, and force focus to the respective field :

			if( _IsBadPrice)
			{
				//-----------------------------------------------------------------------------
				// Build an intelligent message for one or both conditions :

				string sMessage = "Target price must be blank or a valid price between 0 and " + sMaxPrice + ".";
				sMessage += "\n\nEnter 0 (zero) or blank to clear the target price.";
				MessageBox.Show( this, sMessage, _AssemblyInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
				_TargetPriceBox.Activate();
				return;
			}

			//-----------------------------------------------------------------------------
			// If we make it to here, we are valid stock purchase data, so cache it and
			// reset the index and gain cell calculations :

			_Targets[_CurrentRow] = Math.Round( xPrice, 2 );
			_UpdateExternalValues( _Info.Rows.Find( _CurrentRow ), _CurrentRow );
			_TargetPriceBox.Activate();
		}

		// Application Display Methods :
		private void _SetLastUpdate()
		{
			// Day, abbreviated month, year and 24-hour time, with the month name taken from the
			// current culture.
			_UpdateTime.Text = DateTime.Now.ToString( "dd-MMM-yyyy HH:mm:ss" );
		}
		private void _SetTrayIcon( bool bVisible )
		{
			_TrayIcon.Visible = bVisible;
		}
		/// <summary>
		/// Shows or hides the form. When it shows the form, it first checks the saved position
		/// against the current working area and falls back to the default corner if too little of
		/// the window would be on screen.
		/// </summary>
		private void _SetVisible( bool bVisible )
		{
			// Under Mono, showing a form that it still holds Minimized raises Resize as Minimized,
			// and _OnResize would hide it again inside this call; showing a form not yet mapped
			// raises Move at Mono's off-screen place, which _OnMove would keep as the saved
			// position. .NET raises neither here.
			Resize -= _OnResize;
			Move -= _OnMove;
			Visible = bVisible;
			Move += _OnMove;
			Resize += _OnResize;
			if( bVisible )
			{
				//-----------------------------------------------------------------------------
				// Set beginning distance from right bottom border :

				int _Distance = 5;

				//-----------------------------------------------------------------------------
				// Figure out the left, right, top and bottom position of the form :

				int _Left2Right = _WindowLocation[0] + Width - _Distance;
				// A saved position is kept unless less than 5 pixels of the window would remain
				// inside an edge. Example with a working width of 1920 and a form 900 wide: x =
				// -897 gives -897 + 900 - 5 = -2, below 0, so the default is used; x = 1918 gives
				// 1918 + 5 = 1923, above 1920, so it is reset too.
				int _Right2Left = _WindowLocation[0] + _Distance;
				int _Top2Bottom = _WindowLocation[1] + Height - _Distance;
				int _Bottom2Top = _WindowLocation[1] + _Distance;

				//-----------------------------------------------------------------------------
				// Figure out the available work area screen :

				int _Width = Screen.GetWorkingArea( this ).Width;
				int _Height = Screen.GetWorkingArea( this ).Height;

				//-----------------------------------------------------------------------------
				// If we are in a bad position, position us in an indestructable place :

				if( _Left2Right < 0 || _Right2Left > _Width || _Top2Bottom < 0 || _Bottom2Top > _Height )
				{
					_WindowLocation = _GetDefaultLocation();
				}

				//-----------------------------------------------------------------------------
				// Perform location and minimal setings and display :

                WindowState = _IsMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
				// The maximized state is applied again each time the window is shown from the
				// tray, and the saved location is set after it.
				Location = new Point( _WindowLocation[0], _WindowLocation[1] );
				Activate();
			}
		}
		/// <summary>
		/// Keeps the busy flag and the timer in step; _GetQuoteData describes how the flag gates
		/// fetches.
		/// </summary>
		private void _QuotePollerEnable( bool bEnable )
		{
			_QuotePollerEnabled = bEnable;
			_QuotePoller.Enabled = bEnable;
		}
		/// <summary>
		/// Runs on a thread-pool thread. _GetQuoteData repeats the flag check after marshaling to
		/// the UI thread.
		/// </summary>
		private void _QuotePollerEventHandler( Object oSource, ElapsedEventArgs oArguments )
		{
			//-----------------------------------------------------------------------------
			// Shut off processing if we are stopping :

			if( ! _QuotePollerEnabled )
			{
				return;
			}

			//-----------------------------------------------------------------------------
			// Get Quote Data Asynchronously :

			_GetQuoteData();
		}
		private void _RealTimePollerEnable( bool bEnable )
		{
			_RealTimePoller.Enabled = bEnable;
		}
		private void _RealTimePollerEventHandler( Object oSource, ElapsedEventArgs oArguments )
		{
			_RealTimeReQuery();
		}
		/// <summary>
		/// Each real-time timer tick closes the stream and reopens it on a new thread, which also
		/// resends the current symbol list.
		/// </summary>
		private void _RealTimeReQuery()
		{
			//-----------------------------------------------------------------------------
			// If we are dispatched back on another thread, post this event back to the
			// caller :

			if( InvokeRequired )
			{
				try
				{
					Invoke( _RealTimeReQueryRecall );
				}
				catch
				{
				}
				return;
			}

			//-----------------------------------------------------------------------------
			// Just force the connection to retry and the data flow will start over :

			_RetrySocket();
		}

		// Application Data Conversion Methods :
		private double _GetDecimal( string sValue )
		{
			// Turns server text into a number. It strips every character except digits, '.' and
			// '-', parses in en-US, then scales by letters found in the original text: M by a
			// million, B by a billion and T by a trillion. Example: "1.5B" becomes 1.5 and then
			// 1,500,000,000; "1,234.5" becomes 1234.5; "N/A" and "" give 0. The letter tests are
			// case-sensitive and apply independently of one another.
			string value = sValue == null ? "" : sValue.ToUpper();
			value = Regex.Replace( value, @"[^0-9\.\-]", "", RegexOptions.Compiled );
			double fValue;
			fValue = double.TryParse( value, NumberStyles.Any, _GetNativeCulture(), out fValue ) ? fValue : 0;
			fValue *= sValue.Contains( "M" ) ? 1000000 : 1;
			fValue *= sValue.Contains( "B" ) ? 1000000000 : 1;
			fValue *= sValue.Contains( "T" ) ? 1000000000000 : 1;

			return fValue;
		}
		/// <summary>
		/// Example: 0.42 with bShowPlus, format "N2" and suffix "%" gives "+0.42%" in en-US. A zero
		/// gets no plus sign and gives "0.00%". Digits follow the current culture.
		/// </summary>
		private string _GetFormattedNumber( double fValue, bool bShowPlus, string sFormat, string sPrefix, string sSuffix )
		{
			return sPrefix + ( bShowPlus && fValue > 0 ? "+" : "" ) + fValue.ToString( sFormat, CultureInfo.CurrentCulture ) + sSuffix;
		}
		/// <summary>
		/// Counts sValue seconds from the 1970 base and subtracts the fixed 18000-second offset.
		/// Example: "86400" lands 68400 seconds after the base. Text that does not parse gives the
		/// current local time instead.
		/// </summary>
		private DateTime _GetDateTime( string sValue )
		{
			//-----------------------------------------------------------------------------
			// Build the EPOCH baseline value and the timezone offset :

			DateTime _DateTime = new DateTime( 1970, 1, 1 );
			long _TimezoneOffset = 18000;

			//-----------------------------------------------------------------------------
			// Convert the value to a DateTime form :

			try
			{
				_DateTime = _DateTime.AddSeconds( long.Parse( sValue ) - _TimezoneOffset );
			}
			catch
			{
				_DateTime = DateTime.Now;
			}
			return _DateTime;
		}
		/// <summary>
		/// Fixes '.' as the decimal mark for numbers coming from the servers, whatever the user's
		/// own culture is.
		/// </summary>
		private CultureInfo _GetNativeCulture()
		{
			return new CultureInfo( "en-US" );
		}
	}
}
