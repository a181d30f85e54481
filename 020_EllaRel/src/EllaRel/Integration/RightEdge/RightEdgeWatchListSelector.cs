/*
 * A WinForms user control that lets the user pick watchlists in an embedded library control in the
 * top pane and shows their combined securities in a virtual, filterable, checkable list in the
 * bottom pane. Charts and research links for those securities are opened through IRightEdgeApp.
 * Watchlist selection changes restart a 300 ms timer, so a burst of changes leads to one load,
 * while SelectItems loads at once and can check every security. Each row's check state lives in
 * Security.IsActive, which the list's check delegates, the cell click handler and the header
 * checkbox all read or write. GetAllSymbols and GetSelectedSymbols turn list items into
 * SymbolSetup objects enriched by GetSymbolMetaData, and the selected path also pre-caches data
 * under a modal progress dialog.
 */
using BrightIdeasSoftware;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using PopupProgressBar;
using RightEdge.Common;
using RightEdge.DataStorage;
using RightEdge.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Text.RegularExpressions;

namespace EllaRel.Integration.RightEdge
{
	public partial class RightEdgeWatchListSelector : UserControl, IWatchListControl
	{
		private WatchlistLibraryUserControl wlLib;
		private IRightEdgeApp _rightEdgeApp;
		
		/// <summary>
		/// Set by SelectItems so the next loadWlConstituents checks every security;
		/// changeCheckOnAllSecs clears it again, so it applies to one load only.
		/// </summary>
		private bool checkAllWatchlistSecsOnLoad;
		/// <summary>
		/// Data source behind lvContents. It is null until the first load and is replaced, not
		/// updated, on every load, which is why several methods test it for null first.
		/// </summary>
		private VirtualListDataSource vds1;
		/// <summary>
		/// Overwritten for each selected watchlist during a load, so afterwards it holds the last
		/// one read.
		/// </summary>
		Watchlist currentWL;
		/// <summary>
		/// Captures 100 characters followed by one whitespace character; because '.' does not match
		/// a line break, the count restarts on each new line of the tooltip.
		/// </summary>
		Regex rgx = new Regex(@"(.{100}\s)");
		
		
		/// <summary>
		/// Stays null when the watchlist library fails to initialise, in which case FormatCell
		/// assigns a null decoration.
		/// </summary>
		BrightIdeasSoftware.CellBorderDecoration cellDecoration;

		
		public RightEdgeWatchListSelector(IRightEdgeApp rightEdgeApp)
		{
			_rightEdgeApp = rightEdgeApp;
			// InitializeComponent has to run first because WatchListSelectorinit uses the
			// designer-created controls.
			InitializeComponent();

			WatchListSelectorinit();
		}

        private void WatchListSelectorinit()
        {
            // The library control is placed in the top pane and hooked up only if it initialised;
            // otherwise the top pane stays empty and no selection events arrive.
            wlLib = new WatchlistLibraryUserControl(true);

            if (wlLib.IsValidInitialization)
            {
                wlLib.Parent = splitContainer1.Panel1;
                wlLib.Dock = DockStyle.Fill;

                wlLib.OnWatchlistSelectionChange += WlLib_OnWatchlistSelectionChange;
                cellDecoration = new CellBorderDecoration();
                cellDecoration.BorderPen = new Pen(Color.FromArgb(196, 217, 246));
                cellDecoration.FillBrush = null;
                cellDecoration.BoundsPadding = Size.Empty;
                cellDecoration.CornerRounding = 0.0f;

                // Keeps a cell tooltip visible for 32500 ms, time to read a long business summary.
                lvContents.CellToolTip.AutoPopDelay = 30000 + 2500;
                lvContents.CellToolTip.IsBalloon = true;
            }

            splitContainer1.Dock = DockStyle.Fill;
            

            // Set the delegates that knows how to convert an object into it's aspects
            lvContents.BooleanCheckStateGetter = (x) => { return ((Security)x).IsActive; };
            // Check boxes are bound to Security.IsActive, so the check state is stored on the
            // model objects themselves and survives filtering and list rebuilds that keep the same
            // objects.
            lvContents.BooleanCheckStatePutter = (x, newValue) =>
            {
                ((Security)x).IsActive = newValue;
                return newValue;
            };

            lvContentsCode.AspectGetter = (x) => { return ((Security)x).Symbol; };

            lvContentsName.AspectGetter = (x) => { return ((Security)x).Name; };


            // The name column takes all client width the ticker column leaves, for example 487 -
            // 100 = 387 pixels; lvContents_SizeChanged repeats this on every resize.
            lvContents.Columns[1].Width = lvContents.ClientSize.Width - lvContents.Columns[0].Width;

            lblEntityCount.Text = "";

            // The test button is only made visible when the machine name equals this exact value.
            if (Environment.MachineName == "DEVHOST") {
                btnTest.Show();
            }
            
        }

        private void WlLib_OnWatchlistSelectionChange()
        {
            // Turning the timer off and on restarts its 300 ms countdown, so each new selection
            // change pushes the reload back and only the last change in a burst triggers
            // loadWlConstituents.
            timerWlSelection.Enabled = false;
            timerWlSelection.Enabled = true;
        }

        private void GetSymbolMetaData(ref global::RightEdge.Common.Symbol s)
        {
            // The name is restored at the end, so any change made for the lookup does not reach
            // the caller's symbol.
            string originalName = s.Name;

            string alvolixName = s.Name;

            if (s.AssetClass == global::RightEdge.Common.AssetClass.ForexSpot)
            {
                // A forex name such as "EUR/USD" is looked up as "EURUSD"; names of other lengths
                // or without '/' at index 3 are looked up unchanged.
                if (s.Name.Length == 7 && s.Name.Substring(3, 1) == "/")
                {
                    alvolixName = alvolixName.Remove(3, 1);
                }
               
            }
            
            // Entries are positional: 0 asset class (or "Option/" plus contract type), 1 currency,
            // 2 expiry date, 3 sector, 4 industry, 5 exchange, 6 tick size, 8 margin, 9 contract
            // value.
            List<string> strList = Api.GetRightEdgeSymbolInfo(alvolixName);

			try
			{
				// For "Option/X" the asset class is parsed from the first part and the contract
				// type from the second; a value that does not parse leaves the symbol's existing
				// values in place.
				if (strList[0].StartsWith("Option/") == true)
				{
					string[] sl = strList[0].Split('/');
					s.AssetClass = (global::RightEdge.Common.AssetClass)Enum.Parse(typeof(global::RightEdge.Common.AssetClass), sl[0]);
					s.ContractType = (global::RightEdge.Common.ContractType)Enum.Parse(typeof(global::RightEdge.Common.ContractType), sl[1]);
				}
				else
				{
					s.AssetClass = (global::RightEdge.Common.AssetClass)Enum.Parse(typeof(global::RightEdge.Common.AssetClass), strList[0]);
				}
			}
			catch { } // Ignore any errors as we have default values
            
            try
			{
				if (strList[1] != "")
				{
					s.CurrencyType = (global::RightEdge.Common.CurrencyType)Enum.Parse(typeof(global::RightEdge.Common.CurrencyType), strList[1]);
				}
			}
			catch { } // Ignore any errors as we have default values

			try
			{
				// An empty expiry means the symbol never expires, represented by
				// DateTime.MaxValue.
				if (strList[2] != "")
				{
					// Need to use Invariant Culture due to the Australian CULTURE setting being Australian
					s.ExpirationDate = DateTime.Parse(strList[2], System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					s.ExpirationDate = DateTime.MaxValue;
				}
			}
			catch { } // Ignore any errors as we have default values

            // From here on nothing is inside a try block, so a list shorter than ten entries or a
            // number that does not parse throws out of this method to its caller.
            s.SymbolInformation.Sector = strList[3];
            s.SymbolInformation.Industry = strList[4];
            s.Exchange = strList[5];

            // Need to use Invariant Culture due to the Australian CULTURE setting being Australian
            if (strList[6] != "0")
            {
                s.SymbolInformation.TickSize = Double.Parse(strList[6], System.Globalization.CultureInfo.InvariantCulture);
            }

            if (strList[7] != "0")
            {
                Double.Parse(strList[7], System.Globalization.CultureInfo.InvariantCulture);
            }

			if (strList[8] != "0")
			{
				s.SymbolInformation.Margin = Double.Parse(strList[8], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (strList[8] != "0")
			{
				s.SymbolInformation.ShortMargin = Double.Parse(strList[8], System.Globalization.CultureInfo.InvariantCulture);
			}
			// Contract size is the value at index 9 divided by the tick size, for example 50 /
			// 0.25 = 200; it is only computed when index 6 set a tick size.
			if (strList[9] != "0" && strList[6] != "0")
            {
                s.SymbolInformation.ContractSize = Double.Parse(strList[9], System.Globalization.CultureInfo.InvariantCulture) / s.SymbolInformation.TickSize;
            }

			// Symbols whose names begin with '&' or '#' skip data validation.
			if (s.Name.StartsWith("&") || s.Name.StartsWith("#"))
			{
				s.IgnoreDataValidation = true;
			}

			// For forex these fixed values run last, so they replace whatever the lookup set for
			// contract size and margins.
			if (s.AssetClass == global::RightEdge.Common.AssetClass.ForexSpot)
            {
                s.SymbolInformation.ContractSize = 1000; // 1000 oz per contract
                s.SymbolInformation.Margin = 20;		// $20 margin
                s.SymbolInformation.ShortMargin = s.SymbolInformation.Margin;
            }

			s.Name = originalName;
		}

		private List<SymbolSetup> GetWatchlistSymbols(bool all)
		{
			List<SymbolSetup> symbols = new List<SymbolSetup>();

            // With no list loaded yet an empty list is returned; this method never returns null.
            if (vds1 == null)
            {
                return symbols;
            }

            HashSet<Security> checkedSecs;

            if (all)
            {
                vds1.AllItems(out checkedSecs);
            }
            else
            {
                vds1.CheckedItems(out checkedSecs);
            }

            foreach (Security security in checkedSecs)
            {
                Symbol s = new Symbol(security.Symbol);

                s.SymbolInformation.CompanyName = security.Name;
                s.SymbolInformation.DecimalPlaces = 4;

                GetSymbolMetaData(ref s);

                // Every symbol is set up with frequency 1440 and the paper broker service.
                SymbolSetup ss = new SymbolSetup(s, 1440);
                
                ss.BrokerService = "Paper Broker";
                
                symbols.Add(ss);
            }

            symbols.Sort((a, b) => a.Symbol.CompareTo(b.Symbol));

			// The forex pairs are added after the sort, so within this method they sit unsorted at
			// the end; GetAllSymbols sorts again.
			if (all == true)
			{
				// There are 27 entries, so the loops make 729 lookups, one per ordered pair
				// including same-currency pairs. Only pairs the store knows (asset id > 0) are
				// added.
				const string FX_CCYS = "AUD CAD EUR GBP CHF JPY HKD KRW SGD USD BRL CLP CNY DKK HUF INR ILS MYR MXN NZD NOK PLN RUB ZAR SEK TWD TRY";
				string[] fxCurrencies = FX_CCYS.Split(' ');

				foreach (string ccy1 in fxCurrencies)
				{
					foreach (string ccy2 in fxCurrencies)
					{
						// Now check that the ccy2 exists in the data store - not all do

						if (Api.GetAssetid(ccy1 + ccy2) > 0)
						{
							// The store is queried with the joined code, e.g. "AUDUSD", while the
							// symbol is named with a slash, "AUD/USD"; these pairs are not passed
							// through GetSymbolMetaData.
							Symbol symbol = new Symbol(ccy1 + "/" + ccy2);

							symbol.SymbolInformation.DecimalPlaces = 8;
							symbol.AssetClass = AssetClass.ForexSpot;
							symbols.Add(new SymbolSetup(symbol, 1440));
						}
					}
				}
			}

            return symbols;
        }

		/// <summary>
		/// Polls up to ten times, 100 ms apart, until at least one symbol comes back; after the
		/// tenth try it returns whatever it has, which can be an empty list.
		/// </summary>
		public List<SymbolSetup> GetAllSymbols()
		{
			List<SymbolSetup> allSymbols = null;
			int i = 0;

			while (true)
			{
				allSymbols = GetWatchlistSymbols(true);
				i = i + 1;
				if ((allSymbols != null && allSymbols.Count > 0) || i > 9)
				{
					break;
				}

				Thread.Sleep(100);
			}

			// This second sort puts the appended forex pairs in order with the rest.
			allSymbols.Sort((a, b) => a.Symbol.CompareTo(b.Symbol));

			return allSymbols;
		}

		/// <summary>
		/// Returns only the checked securities, but first blocks on a modal progress dialog that
		/// pre-caches data for each of them.
		/// </summary>
		public List<SymbolSetup> GetSelectedSymbols()
		{
			List<SymbolSetup> symbols = null;

			int i = 0;

			while (true)
			{
				symbols = GetWatchlistSymbols(false);
				i = i + 1;
				// Because GetWatchlistSymbols always returns a list, this test passes on the first
				// call; an empty selection gives an empty list, not a retry.
				if (symbols != null || i > 9)
				{
					break;
				}

				Console.WriteLine(@"NDUWatchlistSelector GetSelectedSymbols returned a NULL for watchlist contents of " + wlLib.SelectedWatchlistName + " - this should not occur - sleeping 100ms just in case");
				Thread.Sleep(100);
			}
			symbols.Sort((a, b) => a.Symbol.CompareTo(b.Symbol));

			List<object> parameters = new List<object>();

			parameters.Add(symbols);

			// PreCacheWatchlistSymbols runs as the dialog's work, receiving the symbol list as its
			// argument, and ShowDialog returns when it finishes.
			ProgressWithoutCancel progress = new ProgressWithoutCancel("EllaRel", PreCacheWatchlistSymbols, parameters);

			progress.ShowDialog();

			return symbols;
		}

		/// <summary>
		/// Runs on a BackgroundWorker; for each symbol it builds an EllaRelAccessor at frequency
		/// 1440 on a binary store whose directory is the EllaRel store's cache directory.
		/// </summary>
		private void PreCacheWatchlistSymbols(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgWorker = sender as BackgroundWorker;

			EllaRelStore dataStore = new EllaRelStore();

			BinaryDataStore dataStoreUsedForCaching = new BinaryDataStore();

			dataStoreUsedForCaching.DataDirectory = dataStore.DataCacheDirectory;

			List<object> parameters = e.Argument as List<object>;

			if (parameters != null && parameters[0] != null)
			{
				List<SymbolSetup> symbols = (List<SymbolSetup>)parameters[0];

				int index = 0;
				string status = "Caching symbols...";
				foreach (SymbolSetup ss in symbols)
				{
					index++;
					// Percent done as whole numbers, e.g. symbol 125 of 250 gives 50; an empty
					// list skips the loop, so there is no division by zero.
					int progress = ((index * 100) / symbols.Count);

					EllaRelAccessor nda = new EllaRelAccessor(new SymbolFreq(ss.Symbol, 1440), dataStore.DataCacheDirectory, ref dataStoreUsedForCaching, dataStore);

					// The status text changes only on every hundredth symbol, for example "Caching
					// EUR/USD" at symbol 100, and is reported unchanged in between.
					if( (index % 100) == 0)
					{
						status = "Caching " + ss.Symbol.Name;
					}
					bgWorker.ReportProgress(progress, status);
				}
			}
		}

		public void RemoveSelectedSymbols()
		{
            Console.Beep();
		}

		public void ShowNewFolderWizard()
		{
			Console.Beep();
		}

		/// <summary>
		/// Selects the named watchlists and loads their securities at once with all of them
		/// checked; null names and names the library does not contain are skipped.
		/// </summary>
		public void SelectItems(IEnumerable<string> wlNames)
        {
            // Stops any pending delayed reload so it cannot run after this direct load.
            timerWlSelection.Enabled = false;

			if (wlNames != null)
			{
				foreach (string wlName in wlNames)
				{
					if (wlName == null)
					{
						continue;
					}

					if (wlLib.ContainsWatchlist(wlName))
					{
						// Detaching the handler keeps AddToSelectedWatchLists from restarting the
						// reload timer; it is attached again after the load.
						wlLib.OnWatchlistSelectionChange -= WlLib_OnWatchlistSelectionChange;
						// set the check status of all the securities in the watchlist to checked
						checkAllWatchlistSecsOnLoad = true;

						wlLib.AddToSelectedWatchLists(wlName);
					}
				}

				loadWlConstituents();
			}

            wlLib.OnWatchlistSelectionChange += WlLib_OnWatchlistSelectionChange;

		}

		public List<string> GetPossibleDataImportFolders()
		{
			return new List<string>();
		}

		public void AddSymbols(string foldername, IEnumerable<SymbolFreq> symbols)
		{
			Console.Beep();
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			btnTest.Enabled = false;

			UpdateDynamicWatchlistConstituents.ProcessWatchlist(Api.WatchlistPath + @"aa.wld");

			btnTest.Enabled = true;
		}

		/// <summary>
		/// Rebuilds the list from every selected watchlist. With none selected it returns early and
		/// leaves the current list and data source as they are.
		/// </summary>
		private void loadWlConstituents()
		{
			lvContents.SelectedObject = null;

			lvContents.LowLevelScroll(0, -10000000);

			// Clearing the last clicked row stops a later shift-click from spanning rows of the
			// previous list.
			if (lvContents != null) lvContents.PreviousRowClicked = -1;

			List<string> wls = wlLib.AllSelectedWatchLists;

			if (wls.Count < 1)
			{
				return;
			}
			lvContents.CheckedCount = 0;

			tbCodeSearch.Text = "Search";
			tbNameSearch.Text = "Search";
			
			// We need to combine all the securities selected watchlists and deduplicate them
			
			HashSet<Security> securities = new HashSet<Security>();

			foreach (string wl in wls)
			{
				// The watchlist API takes names without their ".wld" or ".wls" extension.
				Api.GetWatchlist(wl.Replace(".wld", "").Replace(".wls", ""), out currentWL);
				SecurityList slist;
				currentWL.GetAssetList(out slist);

				foreach (Security s in ( List<Security>) slist)
				{
					securities.Add(s);
				}
			}

			vds1 = new VirtualListDataSource(lvContents, securities);
			
			refreshLvContents();

			checkSearchBoxEnablement();

			// This runs after refreshLvContents has set the header checkbox to Unchecked, so the
			// header and every row end up checked.
			if (checkAllWatchlistSecsOnLoad)
			{
				lvContentsCode.HeaderCheckState = CheckState.Checked;
				changeCheckOnAllSecs(CheckState.Checked);
			}
		}

		/// <summary>
		/// Same reset as loadWlConstituents, but takes a ready SecurityList instead of reading
		/// watchlists.
		/// </summary>
		private void populateLvContents(ref SecurityList items)
		{
			lvContents.SelectedObject = null;
			lvContents.LowLevelScroll(0, -10000000);

			tbCodeSearch.Text = "Search";
			tbNameSearch.Text = "Search";
			Application.DoEvents();

			vds1 = new VirtualListDataSource(lvContents, items);

			lvContents.CheckedCount = 0;

			refreshLvContents();

			checkSearchBoxEnablement();
		}

		private void checkSearchBoxEnablement()
		{
			// Uses the unfiltered count, so a filter that hides every row still leaves the search
			// boxes usable.
			bool enableSearch = (vds1 != null && vds1.GetFullObjectCount() > 0);

			tbCodeSearch.Enabled = enableSearch;
			tbNameSearch.Enabled = enableSearch;

			lvContents.SelectedObject = null;
			lvContents.LowLevelScroll(0, -10000000);
		}

		/// <summary>
		/// Each refresh resets the header checkbox to Unchecked, whatever the rows' check state,
		/// then attaches the current source and rebuilds the rows.
		/// </summary>
		private void refreshLvContents()
		{
			lvContentsCode.HeaderCheckState = CheckState.Unchecked;

			lvContents.VirtualListDataSource = vds1;

			lvContents.BuildList();

			showSecsSelected();
		}

		/// <summary>
		/// Shows a rotated "Loading Candidate List" overlay when none is set, otherwise removes the
		/// current one.
		/// </summary>
		private void toggleLv1Overlay()
		{
			if (lvContents.OverlayText == null || lvContents.OverlayText.Text == null || lvContents.OverlayText.Text == "")
			{
				TextOverlay textOverlay = new TextOverlay();
				textOverlay.Alignment = ContentAlignment.MiddleCenter;
				textOverlay.Font = new Font(@"Microsoft Sans Serif", 18);
				textOverlay.TextColor = System.Drawing.Color.Blue;
				textOverlay.BorderColor = System.Drawing.Color.Blue;
				textOverlay.BorderWidth = 2.0f;
				textOverlay.Rotation = -45;
				textOverlay.Text = "Loading Candidate List";

				lvContents.OverlayText = textOverlay;
			}
			else
			{
				lvContents.OverlayText = null;
			}
		}

		private void lvContents_MouseClick(object sender, MouseEventArgs e)
		{
			lvContents.RebuildColumns();
		}

		private void lvContents_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (_rightEdgeApp == null)
			{
				// Without a RightEdge app only a message is shown, using the checked object
				// instead of the row under the cursor.
				MessageBox.Show(String.Format(@"Showing chart for {0}", ((Security)lvContents.CheckedObject).Symbol));
				return;
			}

			// A double click below the last row hits no row object, so nothing is charted.
			Security security = ((Security)lvContents.OlvHitTest(e.X, e.Y).RowObject);

			if (security != null)
			{
				showChart(security);
			}
			return;
		}

		private void showChartDelegate(Symbol s, DateTime dt)
		{
			SymbolSetup symbolSetup = new SymbolSetup(s, 1440);
			_rightEdgeApp.ShowQuickChart(symbolSetup);
		}

		private void showChart(Security sec)
		{
			global::RightEdge.Common.Symbol s = new global::RightEdge.Common.Symbol(sec.Symbol);

			s.SymbolInformation.CompanyName = sec.Name;
			s.SymbolInformation.DecimalPlaces = 4;

			GetSymbolMetaData(ref s);

			SymbolSetup symbolSetup = new SymbolSetup(s, 1440);
			_rightEdgeApp.ShowQuickChart(symbolSetup);
		}

		/// <summary>
		/// "Search" is the placeholder text. Entering one box clears its placeholder and puts the
		/// placeholder back in the other box, so only one box holds search text at a time.
		/// </summary>
		private void tbSearch_Enter(object sender, EventArgs e)
		{
			TextBox tb = (sender as TextBox);

			if (((TextBox)sender).Name == "tbCodeSearch")
			{
				if (tbCodeSearch.Text == "Search")
				{
					tbCodeSearch.Text = "";
				}
				tbNameSearch.Text = "Search";
			}

			if (tb.Name == "tbNameSearch")
			{
				if (tbNameSearch.Text == "Search")
				{
					tbNameSearch.Text = "";
				}

				tbCodeSearch.Text = "Search";
			}
		}

		private void tbSearch_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;

			// The box is told apart by its Name: the code box filters column 0 and the name box
			// column 1.
			int cellIndex = 0;
			string searchText = tbCodeSearch.Text;

			if (tb.Name == "tbNameSearch")
			{
				cellIndex = 1;
				searchText = tbNameSearch.Text;
			}
			
			lvContents.LowLevelScroll(0, -10000000);

			TextMatchFilter filter2 = TextMatchFilter.Contains(lvContents, searchText);
			
			// While a box shows only the placeholder, no match highlighting is drawn in its
			// column.
			if (searchText.Equals("Search"))
			{
				lvContents.GetColumn(cellIndex).Renderer = null;
			}
			else
			{
				lvContents.GetColumn(cellIndex).Renderer = new HighlightTextRenderer(filter2);
			}

			vds1.ApplyMyFilters(cellIndex, searchText);

			// Refreshing after filtering also resets the header checkbox to Unchecked.
			refreshLvContents();
		}

		private void lvContents_SizeChanged(object sender, EventArgs e)
		{
			lvContents.Columns[1].Width = lvContents.ClientSize.Width - lvContents.Columns[0].Width;
		}

		private void lvContents_HeaderCheckBoxChanging(object sender, HeaderCheckBoxChangingEventArgs e)
		{
			// A header toggle also clears the shift-click anchor.
			lvContents.PreviousRowClicked = -1;

			changeCheckOnAllSecs(e.NewCheckState);
		}

		/// <summary>
		/// Applies a header check state to all items through vds1 and keeps lvContents.CheckedCount
		/// in step; an Indeterminate state changes the items but leaves the count alone.
		/// </summary>
		private void changeCheckOnAllSecs(CheckState newCheckState)
		{
			if (vds1 == null)
			{
				return;
			}

			this.lvContents.SuspendLayout();
			
			vds1.ChangeCheckOnAllItems(newCheckState == CheckState.Checked);
			if (newCheckState == CheckState.Checked)
			{
				lvContents.CheckedCount = vds1.GetObjectCount();
			}
			if (newCheckState == CheckState.Unchecked)
			{
				lvContents.CheckedCount = 0;
			}

			lvContents.RebuildColumns();
			showSecsSelected();
			this.lvContents.ResumeLayout();
			Application.DoEvents();

			// Cleared here so the check-all request from SelectItems does not carry over to later
			// loads.
			checkAllWatchlistSecsOnLoad = false;
		}

		/// <summary>
		/// Opens a chart for every checked security, asking for confirmation first when there are
		/// more than 20.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (_rightEdgeApp == null || vds1 == null)
			{
				return;
			}

			bool doLoad = true;

			HashSet<Security> checkedSecs;

			vds1.CheckedItems(out checkedSecs);

			if (checkedSecs.Count > 20)
			{
				doLoad = (MessageBox.Show(String.Format(@"Confirm load {0} charts?", checkedSecs.Count), "Large Number of Charts", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes);
			}
			if (doLoad)
			{
				foreach (Security security in checkedSecs)
				{
					showChart(security);
				}
			}
		}

		private void tsmiRefreshWatchlists_Click(object sender, EventArgs e)
		{
			UpdateDynamicWatchlistConstituents.RefreshAllWatchlists();
		}

		private void tsmiRefreshTextFiles_Click(object sender, EventArgs e)
		{
			UpdateDynamicWatchlistConstituents.RefreshTextfiles();
		}

		/// <summary>
		/// Checked rows are drawn in selection colours; unchecked rows use the alternate colour on
		/// odd row indexes and the normal background otherwise.
		/// </summary>
		private void lvContents_FormatCell(object sender, FormatCellEventArgs e)
		{
			Security data = e.Model as Security;

			if (data != null)
			{ 
				if (data.IsActive)
				{
					e.SubItem.BackColor = SystemColors.Highlight;
					e.SubItem.ForeColor = SystemColors.Window;
				}
				else
				{
					e.SubItem.BackColor = e.RowIndex % 2 == 1 ? lvContents.AlternateRowBackColorOrDefault : lvContents.BackColor;
					e.SubItem.ForeColor = SystemColors.WindowText;

					// Clearing the selection keeps the list's own selection highlight from being
					// confused with the checked-row colours.
					lvContents.SelectedObject = null;
				}
			}

			if (e.Column.IsVisible)
			{
				e.SubItem.Decoration = cellDecoration;
			}
		}

		private void lvContents_SelectionChanged(object sender, EventArgs e)
		{
			if (lvContents.SelectedObject != null)
			{
				lvContents.SelectedItem.Checked = !lvContents.SelectedItem.Checked;
			}
		}

		private void lvContents_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (lvContents.SelectedObject != null)
			{
				lvContents.SelectedItem.Checked = !lvContents.SelectedItem.Checked;
			}
		}

		private void timerOnWatchlistSelectionChange_Tick(object sender, EventArgs e)
		{
			// The timer fires once per restart; disabling it here stops a repeat load every 300
			// ms.
			timerWlSelection.Enabled = false;

			loadWlConstituents();
		}

		private void lvContents_CellToolTipShowing(object sender, ToolTipShowingEventArgs e)
		{
			// Only the ticker column gets a tooltip; a null text suppresses it for the others.
			if (e.ColumnIndex > 0)
			{
				e.Text = null;
				return;
			}

			string toolTip = Api.GetBusinessSummary((e.Item.RowObject as Security).AssetID);

			if (toolTip.ToLower().StartsWith("n/a"))
			{
				e.Text = "No info for this security";
				return;
			}

			// Each sentence break starts a new line, then the regex adds a line break after each
			// run of 100 characters plus one whitespace character, so long sentences wrap too.
			toolTip = toolTip.Replace(". ", ".\r\n");

            toolTip = rgx.Replace(toolTip, @"$1" + "\n");
            e.Text = toolTip;
		}

		private void lvContents_CellClick(object sender, CellClickEventArgs e)
		{
			// Clicks on the header or empty space report a negative row and are ignored.
			if (e.RowIndex < 0)
			{
				return;
			}

			// Shift state is read from the keyboard at click time; either shift key counts.
			Boolean shiftPressed = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

			int firstRow = e.RowIndex;
			int lastRow = firstRow;

			// A shift-click works as a range only when an earlier row click set the anchor;
			// otherwise it acts like a plain click.
			Boolean updateMultipleRows = shiftPressed && lvContents.PreviousRowClicked >= 0;

			// if the SHIFT button is pressed, and there has been another row clicked
			if (updateMultipleRows == true)
			{
				// The range is ordered either way round: anchor 3 and click 7, or anchor 7 and
				// click 3, both cover rows 3 to 7 inclusive.
				if( e.RowIndex > lvContents.PreviousRowClicked)
				{
					firstRow = lvContents.PreviousRowClicked;
					lastRow = e.RowIndex;
				}
				if (e.RowIndex < lvContents.PreviousRowClicked)
				{
					firstRow = e.RowIndex;
					lastRow = lvContents.PreviousRowClicked;
				}
			}



			for (int i = firstRow; i <= lastRow; i++)
			{
				Security data = lvContents.GetItem(i).RowObject as Security;

				if (data != null)
				{ 
					// Toggle the current value and recalculate the sum
					if (data.IsActive == true )
					{
						// In a range, rows are only checked and never unchecked, so shift-click
						// over 3 to 7 with row 5 already checked leaves row 5 checked and adds 4
						// to the count.
						if (!updateMultipleRows)
						{
							data.IsActive = false;
							lvContents.CheckedCount--;
						}
					}
					else
					{
						data.IsActive = true;
						lvContents.CheckedCount++;
					}
				}
			}
			
			// Set the previous row clicked so that we know what row to use to allow multiple entries to be selected at same time using SHIFT
			lvContents.PreviousRowClicked = e.RowIndex;
			
			// Rebuilding the columns repaints the rows with their new check colours.
			lvContents.RebuildColumns();

			showSecsSelected();
		}

		private void showSecsSelected()
		{
			try
			{

				if (vds1 != null)
				{
					// The label shows the source's object count, e.g. "42 Securities"; any
					// exception is swallowed and the previous text stays.
					lblEntityCount.Text = String.Format("{0} Securities", vds1.GetObjectCount());
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Row under the cursor at the last mouse press, or null when none; it has to be recorded
		/// before the context menu opens because the menu handlers read it.
		/// </summary>
		private Security clickedSecurity;

		private void tsmiShowQuickChart_Click(object sender, EventArgs e)
		{
			if (_rightEdgeApp == null)
			{
				MessageBox.Show(String.Format(@"Showing chart for {0}", ((Security)lvContents.CheckedObject).Symbol));
				return;
			}

			if (clickedSecurity != null)
			{
				showChart(clickedSecurity);
			}
		}

		private void lvContents_MouseDown(object sender, MouseEventArgs e)
		{
			this.clickedSecurity = lvContents.OlvHitTest(e.X, e.Y).RowObject as Security;
		}

		/// <summary>
		/// Both submenus are cleared on every opening so entries do not pile up; with no row under
		/// the cursor the menu still opens but the submenus stay empty.
		/// </summary>
		private void cmsLvContent_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.tsmiResearchSymbol.DropDownItems.Clear();
			this.tsmiShowQuickChartWithSettings.DropDownItems.Clear();
			if (this.clickedSecurity == null)
			{
				return;
			}
			global::RightEdge.Common.Symbol symbol = new global::RightEdge.Common.Symbol(this.clickedSecurity.Symbol);
			symbol.SymbolInformation.CompanyName = this.clickedSecurity.Name;
			symbol.SymbolInformation.DecimalPlaces = 4;
			this.GetSymbolMetaData(ref symbol);
			// Stored for menuItemDoSearch_Activate, which runs later when a research entry is
			// clicked.
			this.currentSymbolSetup = new SymbolSetup(symbol, 1440);
			foreach (ResearchItem researchItem in new ResearchItemManager().LoadResearchItems())
			{
				// Only research items with a non-empty URL template get an entry; the item itself
				// rides in the entry's Tag.
				if (researchItem.UrlTemplate.Length > 0)
				{
					ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(researchItem.ResearchItemType.ToString());
					toolStripMenuItem.Tag = researchItem;
					toolStripMenuItem.Click += new EventHandler(this.menuItemDoSearch_Activate);
					this.tsmiResearchSymbol.DropDownItems.Add(toolStripMenuItem);
				}
			}
			foreach (KeyValuePair<string, Action> chartSetting in this._rightEdgeApp.GetQuickChartSettingsDelegates(this.currentSymbolSetup))
			{
				string key = chartSetting.Key;
				// Copying the action into a local inside the loop gives each menu entry its own
				// chart setting to run.
				Action showChartAction = chartSetting.Value;
				ToolStripMenuItem chartSettingMenuItem = new ToolStripMenuItem(key);
				chartSettingMenuItem.Click += delegate(object s, EventArgs args)
				{
					showChartAction();
				};
				this.tsmiShowQuickChartWithSettings.DropDownItems.Add(chartSettingMenuItem);
			}
		}
		/// <summary>
		/// Builds the research target by filling the template: %s symbol name, %c company name, %i
		/// industry and %f sector, then starts it through the shell, so a URL opens in the default
		/// handler.
		/// </summary>
		private void menuItemDoSearch_Activate(object sender, EventArgs e)
		{
			ResearchItem researchItem = (ResearchItem)((ToolStripMenuItem)sender).Tag;
			if (this._rightEdgeApp.GetDataStore() == null)
			{
				return;
			}
			global::RightEdge.Common.Symbol symbol = this.currentSymbolSetup.Symbol;
			if (researchItem != null)
			{
				Process process = new Process();
				string text = researchItem.UrlTemplate.Replace("%s", symbol.Name);
				if (symbol != null)
				{
					text = text.Replace("%c", symbol.SymbolInformation.CompanyName);
					text = text.Replace("%i", symbol.SymbolInformation.Industry);
					text = text.Replace("%f", symbol.SymbolInformation.Sector);
				}
				process.StartInfo.UseShellExecute = true;
				process.StartInfo.FileName = text;
				process.Start();
			}
		}

		/// <summary>
		/// Set in cmsLvContent_Opening and read by menuItemDoSearch_Activate, so research clicks
		/// use the symbol of the row that opened the menu.
		/// </summary>
		private SymbolSetup currentSymbolSetup;

		private void lvContents_HeaderToolTipShowing(object sender, ToolTipShowingEventArgs e)
		{
			// Only the ticker column has a header checkbox, so only its header gets this tooltip,
			// shown for 3 seconds.
			if (e.ColumnIndex != 0)
			{
				return;
			}
			e.AutoPopDelay = 3000;
			e.Text = "Tick the checkbox to select/deselect all items in the list";
		}
	}
}
