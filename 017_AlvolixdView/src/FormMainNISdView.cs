/*
 * Main window of a price-data viewer. The sidebar lists the available databases and watchlist
 * files. Picking one fills the security list, and picking a security loads its full daily, weekly
 * or monthly history into the price grid. populateChartAndGraph is the hub: the periodicity,
 * range, padding, option, date, count and column-menu handlers store their choice in settings or
 * fields and then call it again. Each load rebuilds the column menu and applies per-market column
 * visibility from UIMarketOverrides, which is kept in an XML file beside the executable. Static
 * registry helpers find the data API DLL, and an AssemblyResolve hook loads it from there.
 */
using BrightIdeasSoftware;
using Microsoft.Win32;
using EllaRel.DataAccess;
using EllaRel.WatchListLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using WindowPlacementControl;

namespace Alvolix.dView
{
    public partial class FormMainNISdView : Form
    {
        #region - UI STUFF -

        /// <summary>
        /// Working copies that populateChartAndGraph sets from savedPadType and savedAdjType at the
        /// start of each load. The data fetch itself passes the saved values.
        /// </summary>
        private PaddingType padtype = PaddingType.None;
        private AdjustmentType adjtype = AdjustmentType.None;
        /// <summary>
        /// Built once in InitListView. fastDataListViewSecurities_FormatCell attaches it to every
        /// visible cell of the security list, which draws a thin light-blue grid.
        /// </summary>
        private CellBorderDecoration cellDecoration;
        /// <summary>
        /// Cache of Watchlist objects opened from watchlist files, searched by case-insensitive
        /// name. It stays null until the first watchlist row is selected.
        /// </summary>
        private List<Watchlist> wllists = null;
        public const string DoubleFixedPoint = "0.###################################################################################################################################################################################################################################################################################################################################################";
        /// <summary>
        /// Holds the last series passed to UpdatePriceDataToChart. It is only a reference to the
        /// caller's list.
        /// </summary>
        private List<RecOHLC> lastDataSeries;
        /// <summary>
        /// The database currently open in the security list. It is closed through Api.CloseDatabase
        /// when another one is picked. Its DB value also decides how column overrides are matched:
        /// equity databases by adjustment type, all others by display name.
        /// </summary>
        private DatabaseNameItem lastSelectedDBIitem;

        /// <summary>
        /// Per-market column visibility choices made through the grid's context menu. Loaded from
        /// uiOverrideFilename in the constructor and written back after every change.
        /// </summary>
        List<MarketOverride> UIMarketOverrides = new List<MarketOverride>();

        /// <summary>
        /// True between ResizeBegin and ResizeEnd. While set, ResizePriceColumns returns at once,
        /// so column widths are not recomputed for every pixel of a drag.
        /// </summary>
        bool inFormResize = false;

        /// <summary>
        /// The watchlist whose assets are shown in the security list. Set to null whenever the list
        /// is filled from a database or the sidebar tab changes.
        /// </summary>
        Watchlist selectedWatchlist = null;
        /// <summary>
        /// One list shared by the database and watchlist paths: whichever filled the security grid
        /// last owns it. The header tooltip reports its Count as the total before filtering.
        /// </summary>
        SecurityList securitryList = null;
        NumberFormatInfo nfi = new NumberFormatInfo();
        /// <summary>
        /// Set from the command line in the constructor. The constructor then uses them to
        /// preselect a database or watchlist.
        /// </summary>
        LoadOnStart doLoadOnStart = LoadOnStart.Nothing;
        string loadOnStartItem = "";
        /// <summary>
        /// Persisted padding and adjustment choices. They are read from settings at start-up,
        /// updated by the ribbon and options handlers, and passed to every Api.GetData call.
        /// </summary>
        PaddingType savedPadType = PaddingType.None;
        AdjustmentType savedAdjType = AdjustmentType.None;
        /// <summary>
        /// Stamped at the start of each load. Before the first load GetTimeTaken subtracts
        /// DateTime.MaxValue, which gives a large negative span.
        /// </summary>
        DateTime startLoadData = DateTime.MaxValue;
        Security lastSelectedSecurity = null;
        /// <summary>
        /// Path of the column-override file, fixed to the application base directory rather than
        /// the working directory.
        /// </summary>
        string uiOverrideFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uioverrides.xml");

        #endregion

        #region - FILE MENU -

        #endregion

        #region - DATE PADDING MENU -

        #endregion

        #region - DATA CONFIGURATION MENU -

        #endregion

        #region - EDIT MENU -

        #endregion

        #region - ABOUT MENU -

        #endregion

        #region - FORM SETUP -

        /// <summary>
        /// Handles system commands because maximize, minimize and restore change the client size
        /// without a drag, so ResizeEnd is not raised and the columns would otherwise keep their
        /// old widths.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_MINIMIZE = 0xF020;
            const int SC_MAXIMIZE = 0xF030;
            const int SC_RESTORE = 0xF120;

            bool handled = false;
            if (m.Msg == WM_SYSCOMMAND)
            {
                // The low four bits of a system-command wParam are used by the system, so they are
                // masked off before comparing. For example, 0xF032 (maximize by double-clicking
                // the caption) becomes 0xF030 and is treated as SC_MAXIMIZE.
                int command = m.WParam.ToInt32() & 0xFFF0;
                if (command == SC_MAXIMIZE || command == SC_MINIMIZE || command == SC_RESTORE)
                {
                    // The base handler runs first, so the window already has its new size when
                    // ResizePriceColumns reads the grid's ClientSize. The handled flag stops the
                    // message being dispatched a second time below.
                    base.WndProc(ref m);
                    handled = true;
                    // Cleared so that the following ResizePriceColumns call is not skipped if a
                    // drag flag was left set.
                    inFormResize = false;
                    ResizePriceColumns();
                }
            }

            if (!handled) base.WndProc(ref m);
        }

        /// <summary>
        /// Re-reads the registry on every access; nothing is cached.
        /// </summary>
        private static bool isNDUInstalled => checkForNDUInstallKey();
        static string actualAPILocation
        {
            get
            {
                // Stays empty unless the install flag is set, a bin folder is found, and the DLL
                // exists in it. The bin path already ends with a backslash, so plain concatenation
                // forms the full file path.
                string actualAPILocation = "";
                if (isNDUInstalled)
                {
                    string tbinpath = "";
                    if (getNDUBinPath(out tbinpath))
                    {
                        if (File.Exists(tbinpath + "alvolix.data.dotnet.dll"))
                            actualAPILocation = tbinpath + "alvolix.data.dotnet.dll";
                    }
                }

                return actualAPILocation;
            }
        }

        static bool isAPIavailable
        {
            get
            {
                // File.Exists returns false for an empty path, so an unresolved location simply
                // reads as not available.
                if (File.Exists(actualAPILocation)) return true;
                else return false;
            }
            
        }

        public static void HandleUnresovledAssemblies()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Adds the resolver to the current AppDomain. It is called only when the runtime fails
            // to find an assembly through its normal probing.
            currentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Only alvolix.data.dotnet is redirected, by exact, case-sensitive name. Returning null
        /// for any other assembly leaves the runtime's normal failure in place.
        /// </summary>
        private static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // AssemblyName strips the version, culture and key token from the requested display
            // name, so only the simple name is compared.
            string assemblyName = new AssemblyName(args.Name).Name;
            if (assemblyName == "alvolix.data.dotnet" && isAPIavailable)
            {
                // LoadFrom loads the DLL from the install bin folder located through the registry.
                return Assembly.LoadFrom(actualAPILocation);
            }
            else return null;
        }

        #region - INIT -

        public FormMainNISdView(string[] args)
        {
            #region - PARAMS CHECK -

            // Only exactly two arguments are recognised. The first is matched by case-insensitive
            // prefix, so "databases us" selects database mode with item "us". Any other shape
            // leaves LoadOnStart.Nothing.
            if (args.Length == 2)
            {
                if (args[0].ToLower().StartsWith("database"))
                {
                    doLoadOnStart = LoadOnStart.Database;
                    loadOnStartItem = args[1];
                }
                else if (args[0].ToLower().StartsWith("watchlist"))
                {
                    doLoadOnStart = LoadOnStart.Watchlist;
                    // Doubled backslashes are collapsed, so C:\\lists\\a.wlx becomes
                    // C:\lists\a.wlx. It can then equal an UnloadedWatchlist.FullFilePath exactly
                    // when the list is searched later.
                    loadOnStartItem = args[1].Replace(@"\\", @"\");
                }
            }

            #endregion

            #region - USE PROPERTIES SETTTNGS -

            // Reading PadSetting right after Reload forces the settings file to be parsed here. A
            // corrupt file then throws inside this try instead of at some later use.
            try
            {
                Properties.Settings.Default.Reload();
                    uint test = Properties.Settings.Default.PadSetting;
            }
            catch (System.Configuration.ConfigurationErrorsException e)
            {
                // trying to deal with corrupted user settings xml file
                string filename =
                    ((System.Configuration.ConfigurationErrorsException)e.InnerException)
                    .Filename;
                // Yes deletes the user settings file named by the inner exception and reloads
                // defaults. No ends the process at once, so nothing after this point runs.
                if (MessageBox.Show("Alvolix Data Viewer has detected that your user settings file has become corrupted or is missing. This may be due to a crash or improper exiting of the program. Alvolix Data Viewer must reset your user settings in order to continue.\n\n" +
                "Click Yes to reset your user settings and continue.\n\n" +
                "Click No if you wish to attempt manual repair or to rescue information before proceeding.",
                "Corrupt user settings", MessageBoxButtons.YesNo,
                MessageBoxIcon.Stop) == DialogResult.Yes)
                {
                    if (System.IO.File.Exists(filename))
                        System.IO.File.Delete(filename);
                    Properties.Settings.Default.Reload();
                }
                else
                    Process.GetCurrentProcess().Kill();
            }

            #endregion

            // Runs after the settings check and before anything below that touches a control.
            InitializeComponent();

            #region - INIT UI OVERRIDES -

            // Loaded before any security can be shown, so getColumnUIOverride has the saved
            // choices on the first load.
            loadUserUIOverrides();

            #endregion

            #region - INIT GRID CONTROL -

            (ribbonLabelCurrentSymbol as RibbonItem).Text = "";
            // The designer places the grid at a fixed spot. Docking it here makes it fill the
            // right-hand panel.
            fastDataListViewPriceData.Dock = DockStyle.Fill;
            ribbon1.ActiveTab = ribbonTabView;
            fastDataListViewPriceData.EmptyListMsg = "Nothing selected!";

            // Setting these values raises ValueChanged, which calls populateChartAndGraph. That
            // call does nothing yet because no security is selected.
            numericUpDown1.Value = Properties.Settings.Default.LastNumCount;
            dtpTo.Value = DateTime.Now;
            // The default defined range is the last month up to now.
            dtpFrom.Value = System.DateTime.Now.AddMonths(-1);
            splitContainerSideBar.SplitterDistance = Properties.Settings.Default.SidebarSplitter;
            splitContainerMain.SplitterDistance = Properties.Settings.Default.MainSplitter;

            // load any defaults
            Properties.Settings.Default.Reload();
            // The stored uint is mapped back to the enum. Any value that is not None,
            // AllCalendarDays or AllMarketDays checks the weekdays button.
            savedPadType = (PaddingType)Enum.ToObject(typeof(PaddingType), Properties.Settings.Default.PadSetting);
            if (savedPadType == PaddingType.None) ribbonButtonDatePadNone.Checked = true;
            else if (savedPadType == PaddingType.AllCalendarDays) ribbonButtonDatePadCal.Checked = true;
            else if (savedPadType == PaddingType.AllMarketDays) ribbonButtondatePadMarket.Checked = true;
            else ribbonButtonDatePadWeekdays.Checked = true;

            savedAdjType = (AdjustmentType)Enum.ToObject(typeof(AdjustmentType), Properties.Settings.Default.AdjSetting);

            // Grey text marks the placeholder prompts. The Enter and Leave handlers switch colours
            // and clear or restore the text.
            textBoxCodeSearch.ForeColor = System.Drawing.SystemColors.GrayText;
            textBoxNameSearch.ForeColor = System.Drawing.SystemColors.GrayText;

            #endregion

            #region - LOAD DB INTO LIST IN SIDEBAR SETTINGS -

            // Styles all four list headers before they are filled.
            InitListView();

            // Each file found becomes an UnloadedWatchlist row. The Watchlist object is only
            // opened when the row is selected.
            List<UnloadedWatchlist> users = getListOfAvaliableWL();

            if (users != null && users.Count > 0)
            {
                fastDataListViewWatchlists.SetObjects(users);
                fastDataListViewWatchlists.Sort(olvColumnWatchListName, SortOrder.Ascending);
            }
            else
            {
                fastDataListViewPriceData.EmptyListMsg = "No watchlists found!";
            }

            // Applies the designer's IsVisible flags, such as the hidden Dividend column, before
            // the first width calculation.
            fastDataListViewPriceData.RebuildColumns();

            ResizePriceColumns();

            // Other market overrides
            bool australiaDelistedOverride = false;
            bool usaDelistedOverride = false;
            bool canadaDelistedOverride = false;
            try
            {
                string oString = (string)readRegValue(
                  Registry.CurrentUser,
                 @"Software\NDU\alvolix",
                 "historyextentdisplay", "");

                string[] strings = oString.Split(',');

                foreach (string str in strings)
                {
                    string[] spl = str.Split('=');
                    if (spl.Length == 2)
                    {
                        if (spl[0] == "audelisted") australiaDelistedOverride = true;
                        else if (spl[0] == "usdelisted") usaDelistedOverride = true;
                        else if (spl[0] == "cadelisted") canadaDelistedOverride = true;
                    }
                }
            }
            catch
            {
                // assume all false
            }

            // Fills the list with every database the API reports as available, plus the delisted
            // variants enabled in the registry. It also reports whether any equity or futures
            // database was found.
            bool foundFuturesDB = false;
            bool foundEquityDB = false;
            List<DatabaseNameItem> allAvailableDatabaseList = new List<DatabaseNameItem>();
            SetupDatabaseSelectionList(
                ref allAvailableDatabaseList,
                out foundEquityDB,
                out foundFuturesDB);
            fastDataListViewDatabases.SetObjects(allAvailableDatabaseList);
            fastDataListViewDatabases.Sort(olvColumnDBSelect, SortOrder.Ascending);

            // The data-configuration panel shows when at least one of the two kinds exists. Each
            // button shows only for its own kind.
            if (foundFuturesDB | foundEquityDB)
                ribbonPanelDataConfig.Visible = true;
            else
                ribbonPanelDataConfig.Visible = false;

            ribbonButtonOptionsEquities.Visible = foundEquityDB;
            ribbonButtonOptionsFutures.Visible = foundFuturesDB;

            try
            {
                // A stored width of 0 is the settings default and is treated as never saved, so
                // the designer width stays.
                int tColNameWidth = Properties.Settings.Default.ColNameWidth;
                if (tColNameWidth != 0 /* 0 is the intial setting, so can't be right */)
                    olvColumnName.Width = tColNameWidth;

                int tColSymbolWidth = Properties.Settings.Default.ColSymbolWidth;
                if (tColSymbolWidth != 0 /* 0 is the intial setting, so can't be right */)
                    olvColumnCode.Width = tColSymbolWidth;

            }
            catch { } // ignoring corrupt settings issues

            #endregion

            #region - AUTO LOAD EXISTING DB -

            // Sets the window title with the app and API versions.
            loadInitialDatabase();

            // SelectObject raises the watchlist list's SelectedIndexChanged, which opens the file
            // and fills the security list. The path comparison is exact and case-sensitive.
            if (doLoadOnStart == LoadOnStart.Watchlist)
            {
                tabControlLeftSideBarTop.SelectTab(tabPageWatchList);
                foreach (UnloadedWatchlist obj in fastDataListViewWatchlists.Objects)
                {
                    if (obj.FullFilePath == loadOnStartItem)
                    {
                        this.fastDataListViewWatchlists.SelectObject(obj);
                        break;
                    }
                }

            }
            else if (doLoadOnStart == LoadOnStart.Database)
            {
                tabControlLeftSideBarTop.SelectTab(tabPageDatabase);
                DatabaseNameItem startItem = null;
                // The argument must equal the enum member name exactly, case included. The
                // DatabaseNameItem built from it carries the same description shown in the list.
                foreach (Database current in (Database[])Enum.GetValues(typeof(Database)))
                {
                    if (current.ToString() == this.loadOnStartItem)
                    {
                        startItem = new DatabaseNameItem(GetEnumDesc(current), current);
                        break;
                    }
                }


                if (startItem != null)
                {
                    // The loop below then selects the row whose text equals the description. This
                    // works whether or not SelectObject can match the newly built item.
                    this.fastDataListViewDatabases.SelectObject(startItem);
                    for (int i = 0; i < this.fastDataListViewDatabases.Items.Count; i++)
                    {
                        if (this.fastDataListViewDatabases.Items[i].Text == startItem.DatabaseName)
                        {
                            this.fastDataListViewDatabases.SelectedIndex = i;
                            fastDataListViewDatabases.FocusedItem=(ListViewItem)fastDataListViewDatabases.SelectedItem;
                            break;
                        }
                    }
                }

            }

            #endregion

            // Only the digit count is set on this format object.
            nfi.NumberDecimalDigits = 8;

            // Replaces the column's text conversion for volume. The float is cast to decimal and
            // printed with group separators and up to 20 decimals in the UI culture, so 12345.5f
            // shows as 12,345.5 in en-US. The aspect value must be a float or the cast throws.
            olvColumnVolume.AspectToStringConverter = delegate (object x)
            {
                var val = (float)x;

                return ((decimal)val).ToString("###################################################################,0.####################", CultureInfo.CurrentUICulture.NumberFormat);
            };

        }

        private void SetupDatabaseSelectionList(ref List<DatabaseNameItem> dblist, out bool foundEquityDB, out bool foundFuturesDB)
        {
            // Both flags start false and become true only for a database that is actually
            // available.
            foundEquityDB = false;
            foundFuturesDB = false;
            #region - OTHER ASSET LISTS -

            /* The uesr data base now includes DELISTED which only have a useraddress, so lets now generate 
             * some predefined options */
            bool usDelisted = false;
            bool auDelisted = false;
            bool caDelisted = false;
            // The registry value is a comma-separated list of key=value pairs, and only the key
            // counts. "audelisted=1,usdelisted=0" enables both the Australian and US delisted
            // entries. A missing value gives "", which yields no pairs. A non-string value makes
            // the cast throw, leaving every flag false.
            try
            {
                string oString = (string)readRegValue(
                  Registry.CurrentUser,
                 @"Software\NDU\alvolix",
                 "historyextentdisplay", "");

                string[] strings = oString.Split(',');

                foreach (string str in strings)
                {
                    string[] spl = str.Split('=');
                    if (spl.Length == 2)
                    {
                        if (spl[0] == "audelisted") auDelisted = true;
                        else if (spl[0] == "cadelisted") caDelisted = true;
                        else if (spl[0] == "usdelisted") usDelisted = true;
                    }
                }
            }
            catch
            {
                // assume all false
            }

            /* Lets sort database list by name so they appear in oder in database selector */
            SortedList<string, Database> sorteddblist = new SortedList<string, Database>();
            // Keyed by description, so the selector is ordered by display name. SortedList.Add
            // throws if two enum members share a description.
            foreach (Database current in (Database[])Enum.GetValues(typeof(Database)))
            {
                sorteddblist.Add(GetEnumDesc(current), current);
            }

            foreach (Database current in sorteddblist.Values)
            {
                string name = GetEnumDesc(current);

                // Only databases the API reports as available are listed. A delisted entry is
                // added straight after its parent when the parent is available and its registry
                // flag is set.
                if (Api.DBAvailable(current))
                {
                    if (isEquity(current)) foundEquityDB = true;
                    // Plain and continuous futures both count as futures for the futures options
                    // button.
                    if (current == Database.future || current == Database.contfuture) foundFuturesDB = true;
                    dblist.Add(new DatabaseNameItem(name, current));
                    if (current == Database.au && auDelisted)
                    {
                        dblist.Add(new DatabaseNameItem(GetEnumDesc(Database.asxdelisted), Database.asxdelisted));
                    }
                    else if (current == Database.ca && caDelisted)
                    {
                        dblist.Add(new DatabaseNameItem(GetEnumDesc(Database.cadelisted), Database.cadelisted));
                    }
                    else if (current == Database.us && usDelisted)
                    {
                        dblist.Add(new DatabaseNameItem(GetEnumDesc(Database.usdelisted), Database.usdelisted));
                    }
                }
            }
            #endregion
        }

        private static bool isEquity(Database db)
        {
            // These six members are the equity databases. Every other database is non-equity,
            // which changes how column overrides are keyed and named.
            if (db == Database.us ||
             db == Database.usdelisted ||
             db == Database.au ||
             db == Database.asxdelisted ||
             db == Database.usindex ||
             db == Database.ca)
                return true;
            else
                return false;
        }

        private List<UnloadedWatchlist> getListOfAvaliableWL()
        {
            List<UnloadedWatchlist> retlist = new List<UnloadedWatchlist>();
            // The data path comes from the registry; a missing value becomes "" through the
            // default.
            string baseFoldeString = readRegValue(Registry.CurrentUser, NduApiGlobals.NduRegistryHive, "datapath", "").ToString();
            string[] folderExtra = { baseFoldeString, @"Configuration", @"Watchlists" };
            // For example, a data path of D:\Data gives D:\Data\Configuration\Watchlists.
            string dir = Path.Combine(folderExtra);

            // A missing folder shows a message and returns the empty list. The constructor then
            // sets the "No watchlists found!" message.
            if (!Directory.Exists(dir))
            {
                MessageBox.Show("Alvolix Data Viewer cannot find any watchlists to load in folder " + dir);
                return retlist;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            if (!dirInfo.Exists)
                dirInfo.Create();

            FileInfo[] p;

            // In the Windows search pattern the trailing ? matches zero or one character, so .wl,
            // .wlx and .wlh files are all returned here.
            p = dirInfo.GetFiles("*.wl?");

            if (p.Length == 0)
            {
                MessageBox.Show("Alvolix Data Viewer cannot find any watchlists to load in folder " + dir);
                return retlist;
            }

            foreach (System.IO.FileInfo file in p)
            {
                try
                {
                    // .wlh files are skipped. The test is case-sensitive, so .WLH is not excluded.
                    if (!file.FullName.EndsWith("wlh"))
                    {
                        // The displayed name is the file name without its extension, so Shares.wlx
                        // appears as Shares.
                        string thisListsName = file.Name.Replace(file.Extension, "");
                        UnloadedWatchlist x = new UnloadedWatchlist();
                        x.Name = thisListsName;
                        x.FullFilePath = file.FullName;
                        retlist.Add(x);
                    }
                }
                catch (Exception)
                {
                }
            }
            return retlist;
        }

        private void InitListView()
        {

            #region - SECURITY LIST -

            // add cell borders
            cellDecoration = new CellBorderDecoration();
            // One decoration instance is shared by every cell it is applied to.
            cellDecoration.BorderPen = new Pen(Color.FromArgb(196, 217, 246));
            cellDecoration.FillBrush = null;
            cellDecoration.BoundsPadding = Size.Empty;
            cellDecoration.CornerRounding = 0.0F;

            // change header to lighter blue color
            HeaderStateStyle headerstate = new HeaderStateStyle();
            headerstate.BackColor = Color.FromArgb(242, 246, 251);
            headerstate.FrameColor = Color.FromArgb(196, 217, 246);
            headerstate.ForeColor = Color.DarkBlue;
            headerstate.FrameWidth = 0.5F;

            // A single HeaderFormatStyle object is shared by all four lists below, so changing it
            // restyles all of them.
            HeaderFormatStyle headerformat = new HeaderFormatStyle();
            headerformat.Normal = headerstate;

            this.fastDataListViewSecurities.HeaderFormatStyle = headerformat;

            #endregion

            #region - PRICE DATA LIST -

            this.fastDataListViewPriceData.HeaderFormatStyle = headerformat;

            #endregion

            #region - DATABASE LIST -

            this.fastDataListViewDatabases.HeaderFormatStyle = headerformat;

            #endregion

            #region - WATCHLIST -

            this.fastDataListViewWatchlists.HeaderFormatStyle = headerformat;
            #endregion


        }

        private string GetEnumDesc(Enum e)
        {
            // Looks up the enum member's field by name and reads its DescriptionAttribute.
            FieldInfo fi = e.GetType().GetField(e.ToString());
            DescriptionAttribute[] attributes;
            attributes = (DescriptionAttribute[])
                            fi.GetCustomAttributes(typeof(DescriptionAttribute),
                            false);


            // Without the attribute the member name is returned, so every enum value has some
            // label.
            if (attributes.Length != 0)
            {
                return attributes[0].Description;
            }

            return e.ToString();

        }

        #endregion

        #region - OTHER INIT FUNCTIONS -

        private void loadInitialDatabase()
        {
            // n.b., this sets the title information, and must be run before LoadWatchLists
            loadSelectedDB();

            // Runs after loadSelectedDB has set the title; the method body is empty.
            LoadWatchLists();
        }

        private void LoadWatchLists()
        {
        }

        private string GetAppVersionString()
        {
            // Application.ProductVersion must parse as a Version. A two-part value such as 1.2
            // leaves Build and Revision at -1, giving 1.2.-1.-1.
            System.Version ver = new System.Version(Application.ProductVersion);
            return ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString() +
                "." + ver.Revision.ToString();
        }

        #endregion

        #endregion

        #region - LOAD DATA -

        #region - ADD COLUMN HANDLER -

        private void AddColumn(System.Data.DataTable data, string name, Type type)
        {
            // Shorthand that adds a writable column.
            AddColumn(data, name, type, false);
        }

        private void AddColumn(System.Data.DataTable data, string name, Type type, bool ro)
        {
            // Create DataColumn, set properties, and add it to the table.
            DataColumn column = new DataColumn(name, type);

            // The caption is the same as the column name.
            column.Caption = name;
            column.ReadOnly = ro;

            // Add the new columns to the columns list.
            data.Columns.Add(column);
        }

        #endregion

        #region - LOAD DATA INTO UI -

        private void UpdatePriceDataToGrid(List<RecOHLC> data, PriceDisplayController fcontrol)
        {
            // A null series clears the grid, shows the message in both the status bar and the
            // empty grid, and beeps.
            if (data == null)
            {
                fastDataListViewPriceData.Clear();
                this.tsslblPriceRecCount.Text = "No price data found!";
                fastDataListViewPriceData.EmptyListMsg = "No price data found!";
                SystemSounds.Beep.Play();
            }
            else
            {
                if (fcontrol != null)
                {
                    List<RecStringOHLC> newlist = new List<RecStringOHLC>();
                    DateTime tdtt = new DateTime(2009, 11, 17);
                    foreach (var pr in data)
                    {
                        if (pr.Date.Date == tdtt.Date)
                        {
                            Console.WriteLine("HEre");
                        }
                        // Open, high, low and close become strings formatted by the asset's price
                        // controller. Volume, the aux fields and status pass through unchanged for
                        // the column converters.
                        newlist.Add(new RecStringOHLC(pr.Date, fcontrol.FormattedPrice(pr.Open),
                            fcontrol.FormattedPrice(pr.High), fcontrol.FormattedPrice(pr.Low),
                            fcontrol.FormattedPrice(pr.Close),
                            pr.Volume, pr.Aux1, pr.Aux2, pr.Aux3, pr.Status));
                    }
                    fastDataListViewPriceData.SetObjects(newlist);
                }
                else
                {
                    // Without a controller nothing is shown, and the method returns before any
                    // filter or scrolling is applied.
                    fastDataListViewPriceData.Clear();
                    this.tsslblPriceRecCount.Text = "No price formatter found!";
                    fastDataListViewPriceData.EmptyListMsg = "No price formatter found!";
                    SystemSounds.Beep.Play();
                    return;
                }

                // The three range buttons share the CheckedGroup "Range", so only one branch
                // applies.
                if (ribbonButtonRangeShowAll.Checked)
                {
                    // With no filter the count is simply the full series length.
                    this.tsslblPriceRecCount.Text = "Price Record Count: " + data.Count.ToString();
                    fastDataListViewPriceData.EmptyListMsg = "No price data found!";
                    fastDataListViewPriceData.UseFiltering = false;
                }

                else if (ribbonButtonShowLast.Checked == true)
                {
                    int tLastNum = (int)numericUpDown1.Value;

                    // TailFilter keeps the last N rows. With 250 set and 1000 rows, rows 750 to
                    // 999 show and the status bar reads 250 of 1000. The model filter is cleared
                    // so only the tail rule applies.
                    fastDataListViewPriceData.ListFilter = new TailFilter(tLastNum);
                    fastDataListViewPriceData.ModelFilter = null;
                    fastDataListViewPriceData.UseFiltering = true;
                    fastDataListViewPriceData.EmptyListMsg = "No price data found in limit!";

                    this.tsslblPriceRecCount.Text = "Price Record Count: " + fastDataListViewPriceData.Items.Count.ToString() + " of " + data.Count.ToString() + " ";
                }
                else if (ribbonButtonShowDefinedRange.Checked)
                {
                    fastDataListViewPriceData.ListFilter = null;
                    // AddDays(1) lets a row dated on the From day pass although the picker value
                    // carries a time of day. With From at 1 March 14:30, a 1 March row becomes 2
                    // March 00:00 and is kept, while 28 February becomes 1 March 00:00 and is
                    // dropped.
                    fastDataListViewPriceData.ModelFilter = new ModelFilter(x => ((RecStringOHLC)x).Date.AddDays(1) >= dtpFrom.Value && ((RecStringOHLC)x).Date <= dtpTo.Value);
                    fastDataListViewPriceData.UseFiltering = true;
                    fastDataListViewPriceData.EmptyListMsg = "No price data found in date range!";
                    // The count is read after filtering is switched on, so it is the number of
                    // rows inside the range.
                    this.tsslblPriceRecCount.Text = "Price Record Count: " + fastDataListViewPriceData.Items.Count.ToString() + " of " + data.Count.ToString();
                }

                // we want to scroll to the last item in the list:
                if (fastDataListViewPriceData.Items.Count > 0)
                {
                    // Scrolls to the last row so the newest prices are in view.
                    fastDataListViewPriceData.EnsureVisible(fastDataListViewPriceData.Items.Count - 1);
                }

            }
        }

        private TimeSpan GetTimeTaken()
        {
            return DateTime.Now - startLoadData;
        }

        #endregion

        #region - LIMIT RECORDS FUNCITONS -

        private void chkLimitRecs_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion

        #region EVENT FUNCTIONS

        private void chkByDate_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region - OTHER FUNCTIONS -

        private AssetInfoEx getAssetInfoExInternal(Database db)
        {
            AssetInfoEx ai = null;
            // The label text decides how txtCode is read. With the designer text "AssetID:", the
            // box must hold an integer.
            if (lblCodeOrAssetId.Text == "AssetID:")
            {
                try
                {
                    int assetid;
                    assetid = Convert.ToInt32(txtCode.Text);
                    ai = EllaRel.DataAccess.Api.GetAssetInfoEx(assetid);
                }
                catch
                {
                    // A failed conversion shows the text and returns null.
                    MessageBox.Show("Could not convert the assetid : " + txtCode.Text);
                }
            }
            else
            {
                // Any other label text looks the asset up by its code.
                ai = EllaRel.DataAccess.Api.GetAssetInfoEx(txtCode.Text);
            }

            return ai;
        }

        private bool isGoodOpResState(OperationResult opres)
        {
            if (opres.IsSuccess())
                return true;
            else
            {
                // A failure shows the error text and returns false. Callers use that to stop the
                // current load.
                MessageBox.Show(opres.ErrorMessage);
                return false;
            }
        }

        #endregion

        #region - DEFUNCT FUNCTIONS -
        private void mnuRecordStatusTypeList_Click(object sender, EventArgs e)
        {
        }

        private void mnuDilutionTypeList_Click(object sender, EventArgs e)
        {
        }

        private void lblCodeOrAssetId_Click(object sender, EventArgs e)
        {
        }

        private void mnuGetIndexParticipationInfo_Click(object sender, EventArgs e)
        {
        }

        #region - DATABASE MENU UI -

        private void loadSelectedDB()
        {
            // The title joins the app version, the API's reported DllVersion and the DLL file's
            // product version. The last part is empty when the DLL path could not be found.
            this.Text = "Alvolix Data Viewer " + GetAppVersionString() + " (API: " + EllaRel.DataAccess.Api.DllVersion + " - " + GetApiVersionString() + ")";
        }

        #endregion

        #region - UI FUNCTION DONE QUICK -

        private string GetApiVersionString()
        {
            string dllPath = actualAPILocation;
            // An empty location means the DLL was not found, so no file version is read.
            if (dllPath != "")
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(dllPath);
                return myFileVersionInfo.ProductVersion;
            }
            else
            {
                return "";
            }
        }

        #region - SETTINGS -

        private void btnPadding_Click(object sender, EventArgs e)
        {
        }

        private void btnAdjustment_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region - UNIVERSE FUNCTIONS -

        #endregion

        #region - FUNCTIONS - 

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {

        }

        private void getFirstdateLastdateReccountToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void rawDilutionDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AssetInfo ai = null;
            // Same code-or-asset-id choice as getAssetInfoExInternal, but keyed on the "Code:"
            // label text.
            if (lblCodeOrAssetId.Text == "Code:")
            {
                ai = EllaRel.DataAccess.Api.GetAssetInfo(txtCode.Text);
            }
            else
            {
                try
                {
                    int assetid;
                    assetid = Convert.ToInt32(txtCode.Text);
                    ai = EllaRel.DataAccess.Api.GetAssetInfo(assetid);
                }
                catch
                {
                    MessageBox.Show("Could not convert the assetid : " + txtCode.Text);
                }
            }

            if (ai != null)
            {
                // Once an asset is resolved, only a message is shown.
                MessageBox.Show("GetCobraDilutionData is a debug build only call");
            }
        }

        #region PERSPECTIVE DATA

        private void rawICHDataToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        #endregion
        private void lastDilutionsAddedDEBUGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("GetCobraLastDilutionsAdded is a debug build only call");
        }
        #endregion

        #region - NDU RELATED -
        private static bool getNDUBinPath(out string binPath)
        {
            bool retVal = false;
            binPath = "";

            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\NDU\alvolix");
                if (regKey != null)
                {
                    object val;

                    // InstallPath is preferred, and BasePath is used only when InstallPath is
                    // absent.
                    val = regKey.GetValue("InstallPath");

                    if (val == null)
                        val = regKey.GetValue("BasePath");

                    if (val != null)
                    {
                        string ss = (string)val;
                        // "bin\" is appended directly, so the stored path must end with a
                        // separator. C:\Data\ gives C:\Data\bin\.
                        ss += @"bin\";
                        // Returns true only if that folder exists.
                        if (System.IO.Directory.Exists(ss))
                        {
                            binPath = ss;
                            retVal = true;
                        }
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            catch
            {
                // Any exception, such as a non-string registry value failing the cast, reports no
                // bin path.
                retVal = false;
            }

            return retVal;
        }

        private static bool checkForNDUInstallKey()
        {
            bool retVal = false;

            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\NDU\alvolix");
                if (regKey != null)
                {
                    // Only an integer value of exactly 1 means installed. A missing value gives
                    // false.
                    object val = regKey.GetValue("nduInstalled");
                    if (val != null)
                    {
                        // A value stored as a string cannot be cast to int. The exception is
                        // caught below and reads as not installed.
                        int ival = (int)val;
                        if (ival != 1)
                        {
                            retVal = false;
                        }
                        else
                        {
                            retVal = true;
                        }
                    }
                }
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }
        #endregion

        #endregion

        #endregion

        #region - HELPER FUNCTIONS -

        private ArrayList CreateArrayListPriceData(List<RecOHLC> data)
        {
            ArrayList p = new ArrayList();

            foreach (RecOHLC rec in data)
            {
                // Each record is wrapped in a ChartRecOHLC, keeping the input order.
                p.Add(new ChartRecOHLC(rec));
            }


            return p;
        }

        private void UpdatePriceDataToChart(Security secutity, List<RecOHLC> data)
        {
            // create a 'lastDataSeries' so that we can refer back to the last price series
            lastDataSeries = data;
        }

        #endregion

        private void populateChartAndGraph()
        {

            // Nothing happens until a security is selected. This is why the many handlers that
            // call this during start-up are harmless.
            if (lastSelectedSecurity != null)
            {
                startLoadData = DateTime.Now;
                List<RecOHLC> pricedatalist = null;
                // Paired with EndUpdate at the end of a successful load, so the grid repaints
                // once.
                fastDataListViewPriceData.BeginUpdate();

                padtype = savedPadType;
                adjtype = savedAdjType;

                // The column menu is rebuilt from scratch on every load, so its check marks always
                // match the current visibility.
                clearContextMenu();            
                #region - GET DATA -

                // Field descriptions for this asset supply each aux column's label, format string
                // and used flag, so the aux columns change per market.
                var fnlist = Api.FieldnameDescriptions(lastSelectedSecurity.AssetID);
              
                OperationResult opres;

                // The futures-as-quoted setting is passed in, so the futures options dialog
                // changes how prices are printed.
                var fcontrol = Api.GetPriceController(lastSelectedSecurity.AssetID, Properties.Settings.Default.FormatFuturesAsQuoted);

                FieldnameControlClass fncc = fnlist.GetAuxFieldInfo("aux1");
                olvColumnAux1.AspectToStringFormat = fncc.AspectStringFormat;
                // The converter reads the column's AspectToStringFormat when a cell is drawn, not
                // when the delegate is made. A format of {0:N} turns 1234.5f into 1,234.50 in
                // en-US.
                olvColumnAux1.AspectToStringConverter = delegate (object x)
                {
                    var val = (float)x;

                    return string.Format(CultureInfo.CurrentUICulture.NumberFormat, olvColumnAux1.AspectToStringFormat, (decimal)val);
                };
                olvColumnAux1.Text = fncc.DescriptiveName;
                olvColumnAux1.IsVisible = fncc.IsUsed;
                olvColumnAux1.TextAlign = HorizontalAlignment.Right;

                fncc = fnlist.GetAuxFieldInfo("aux2");
                olvColumnAux2.AspectToStringFormat = fncc.AspectStringFormat;
                olvColumnAux2.AspectToStringConverter = delegate (object x)
                {
                    var val = (float)x;

                    return string.Format(CultureInfo.CurrentUICulture.NumberFormat, olvColumnAux2.AspectToStringFormat, (decimal)val);
                };
                olvColumnAux2.Text = fncc.DescriptiveName;
                olvColumnAux2.IsVisible = fncc.IsUsed;
                olvColumnAux2.TextAlign = HorizontalAlignment.Right;

                fncc = fnlist.GetAuxFieldInfo("aux3");
                olvColumnAux3.AspectToStringFormat = fncc.AspectStringFormat;
                olvColumnAux3.AspectToStringConverter = delegate (object x)
                {
                    var val = (float)x;

                    return string.Format(CultureInfo.CurrentUICulture.NumberFormat, olvColumnAux3.AspectToStringFormat, (decimal)val);
                };

                olvColumnAux3.Text = fncc.DescriptiveName;
                olvColumnAux3.IsVisible = fncc.IsUsed;
                olvColumnAux3.TextAlign = HorizontalAlignment.Right;

                // An unadjusted-close column is shown only when some adjustment is active.
                if (olvColumnAux1.Text == "Unadjusted Close" && savedAdjType==AdjustmentType.None)
                {
                    olvColumnAux1.IsVisible = false;
                }

                if (olvColumnAux2.Text == "Unadjusted Close" && savedAdjType == AdjustmentType.None)
                {
                    olvColumnAux2.IsVisible = false;
                }

                if (olvColumnAux3.Text == "Unadjusted Close" && savedAdjType == AdjustmentType.None)
                {
                    olvColumnAux3.IsVisible = false;
                }

                // Dividend is hidden by default for every asset, unless a saved override turns it
                // back on below.
                if (olvColumnAux3.Text == "Dividend")
                {
                    this.olvColumnAux3.IsVisible = false;
                }

                // Make the always visible ones visible..
                olvColumnDay.IsVisible = true;
                olvColumnDate.IsVisible = true;

                olvColumnOpen.IsVisible = true;
                olvColumnHigh.IsVisible = true;
                olvColumnLow.IsVisible = true;
                olvColumnClose.IsVisible = true;
               
                // Volume shows only when the asset's field list marks it as used.
                olvColumnVolume.IsVisible = fnlist.GetAuxFieldInfo("Volume").IsUsed;


                // Check for User Override preferences
                bool colvis;
                // Overrides are applied after the defaults so the user's menu choices win. Aux
                // columns labelled "unused" skip the lookup and keep the field-info visibility.
                if (getColumnUIOverride(olvColumnDay.Text, out colvis)) olvColumnDay.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnDate.Text, out colvis)) olvColumnDate.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnOpen.Text, out colvis)) olvColumnOpen.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnHigh.Text, out colvis)) olvColumnHigh.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnLow.Text, out colvis)) olvColumnLow.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnClose.Text, out colvis)) olvColumnClose.IsVisible = colvis;
                if (getColumnUIOverride(olvColumnVolume.Text, out colvis)) olvColumnVolume.IsVisible = colvis;
                if (!olvColumnAux1.Text.Equals("unused", StringComparison.OrdinalIgnoreCase) && getColumnUIOverride(olvColumnAux1.Text, out colvis)) olvColumnAux1.IsVisible = colvis;
                if (!olvColumnAux2.Text.Equals("unused", StringComparison.OrdinalIgnoreCase) && getColumnUIOverride(olvColumnAux2.Text, out colvis)) olvColumnAux2.IsVisible = colvis;
                if (!olvColumnAux3.Text.Equals("unused", StringComparison.OrdinalIgnoreCase) && getColumnUIOverride(olvColumnAux3.Text, out colvis)) olvColumnAux3.IsVisible = colvis;

                // add the first (always unmovable) column
                cmsAddDisabled(olvColumnDay);
                cmsAdd(olvColumnDate);
                cmsAdd(olvColumnOpen);
                cmsAdd(olvColumnHigh);
                cmsAdd(olvColumnLow);
                cmsAdd(olvColumnClose);

                // reset the listview to rebuild the columns
                fastDataListViewPriceData.RebuildColumns();

                // add the three extra fields based on size
                // add in relevant columns.
                if (olvColumnAux1.Text == "Delivery Month" || olvColumnAux1.Text == "Underlying Contract")
                {
                    int cpos = 0;
                    if (olvColumnDay.IsVisible) { olvColumnDay.DisplayIndex = cpos; cpos++; }
                    if (olvColumnDate.IsVisible) { olvColumnDate.DisplayIndex = cpos; cpos++; }
                    if (olvColumnOpen.IsVisible) { olvColumnOpen.DisplayIndex = cpos; cpos++; }
                    if (olvColumnHigh.IsVisible) { olvColumnHigh.DisplayIndex = cpos; cpos++; }
                    if (olvColumnLow.IsVisible) { olvColumnLow.DisplayIndex = cpos; cpos++; }
                    if (olvColumnClose.IsVisible) { olvColumnClose.DisplayIndex = cpos; cpos++; }
                    if (olvColumnVolume.IsVisible) { olvColumnVolume.DisplayIndex = cpos; cpos++; }
                    if (olvColumnAux2.IsVisible) { olvColumnAux2.DisplayIndex = cpos; cpos++; olvColumnAux2.TextAlign = HorizontalAlignment.Right; }
                    if (olvColumnAux3.IsVisible) { olvColumnAux3.DisplayIndex = cpos; cpos++; olvColumnAux3.TextAlign = HorizontalAlignment.Right; }
                    if (olvColumnAux1.IsVisible) { olvColumnAux1.DisplayIndex = cpos; cpos++; olvColumnAux1.TextAlign = HorizontalAlignment.Right; }

                    cmsAdd(olvColumnVolume);
                    cmsAdd(olvColumnAux2);
                    cmsAdd(olvColumnAux3);
                    cmsAdd(olvColumnAux1);
                }
                else if (olvColumnAux1.Text == "Unadjusted Close")
                {
                    int cpos = 0;

                    if (olvColumnDay.IsVisible) { olvColumnDay.DisplayIndex = cpos; cpos++; }
                    if (olvColumnDate.IsVisible) { olvColumnDate.DisplayIndex = cpos; cpos++; }
                    if (olvColumnOpen.IsVisible) { olvColumnOpen.DisplayIndex = cpos; cpos++; }
                    if (olvColumnHigh.IsVisible) { olvColumnHigh.DisplayIndex = cpos; cpos++; }
                    if (olvColumnLow.IsVisible) { olvColumnLow.DisplayIndex = cpos; cpos++; }
                    if (olvColumnClose.IsVisible) { olvColumnClose.DisplayIndex = cpos; cpos++; }
                    if (olvColumnAux2.IsVisible) { olvColumnAux2.DisplayIndex = cpos; cpos++; olvColumnAux2.TextAlign = HorizontalAlignment.Left; }
                    if (olvColumnVolume.IsVisible) { olvColumnVolume.DisplayIndex = cpos; cpos++; }
                    if (olvColumnAux1.IsVisible) { olvColumnAux1.DisplayIndex = cpos; cpos++; olvColumnAux1.TextAlign = HorizontalAlignment.Right; }
                    if (olvColumnAux3.IsVisible) { olvColumnAux3.DisplayIndex = cpos; olvColumnAux3.TextAlign = HorizontalAlignment.Right; }

                    cmsAdd(olvColumnAux2);
                    cmsAdd(olvColumnVolume);
                    cmsAdd(olvColumnAux1);
                    cmsAdd(olvColumnAux3);
                }
                else
                {
                    cmsAdd(olvColumnVolume);
                    cmsAdd(olvColumnAux1);
                    cmsAdd(olvColumnAux2);
                    cmsAdd(olvColumnAux3);
                }

                // Adds the separator and the reset item after the column entries.
                cmsAddOtherMenuFunctions();


                // Periodicity picks the code passed to Api.GetData: W, M or otherwise D. The full
                // history is requested, from DateTime's minimum to MaxValue. A failed result shows
                // its message and returns at once.
                if (ribbonButtonPeriodWeekly.Checked)
                {
                    int assetid = lastSelectedSecurity.AssetID;
                    PaddingType padding = savedPadType;
                    AdjustmentType adj = savedAdjType;

                    (OperationResult result, List<RecOHLC> data) result2 = Api.GetData(assetid, new DateTime(), DateTime.MaxValue, padding, adj, -1, "W", true, false);
                    
                    opres = result2.result;
                    pricedatalist = result2.data;

                    if (!isGoodOpResState(opres)) return;
                }
                else if (ribbonButtonPeriodMonthly.Checked)
                {
                    int assetid = lastSelectedSecurity.AssetID;
                    PaddingType padding = savedPadType;
                    AdjustmentType adj = savedAdjType;

                    (OperationResult result, List<RecOHLC> data) result2 = Api.GetData(assetid, new DateTime(), DateTime.MaxValue, padding, adj, -1, "M", true, false);
                    
                    opres = result2.result;
                    pricedatalist = result2.data;

                    if (!isGoodOpResState(opres)) return;
                }
                else
                {
                    int assetid = lastSelectedSecurity.AssetID;
                    PaddingType padding = savedPadType;
                    AdjustmentType adj = savedAdjType;

                    (OperationResult result, List<RecOHLC> data) result2 = Api.GetData(assetid, new DateTime(), DateTime.MaxValue, padding, adj, -1, "D", true, false);
                   
                    opres = result2.result;
                    pricedatalist = result2.data;

                    if (!isGoodOpResState(opres)) return;
                }
                #endregion


                #region - DISPLAY DATA -

                #region - INFORMATION BAR -

                // After a successful fetch the scroll panel and both scroll buttons are enabled
                // and the current symbol is shown.
                ribbonPanelScroll.Visible = true;
                // txtCode follows the same label mode used by getAssetInfoExInternal: the symbol
                // for "Code:", otherwise the asset id.
                if (lblCodeOrAssetId.Text == "Code:")
                    txtCode.Text = (lastSelectedSecurity as Security).Symbol;
                else
                    txtCode.Text = (lastSelectedSecurity as Security).AssetID.ToString();

                ribbonButtonScrollPrevious.Enabled = true;
                ribbonButtonScrollNext.Enabled = true;

                (ribbonLabelCurrentSymbol as RibbonItem).Text = (lastSelectedSecurity as Security).Symbol;

                // A single & in ToolStrip text marks a mnemonic, so it is doubled to show
                // literally. A name of A&B is set as A&&B and displays as A&B.
                toolStripStatusLabelName.Text = "Name: " + (lastSelectedSecurity as Security).Name.Replace("&", "&&");
                toolStripStatusLabelCode.Text = "Symbol: " + (lastSelectedSecurity as Security).Symbol.Replace("&", "&&");

                #endregion

                // Filters and the count text are applied first. The columns are then re-fitted to
                // the new visibility.
                UpdatePriceDataToGrid(pricedatalist, fcontrol);

                ResizePriceColumns();

                // end of grid update
                fastDataListViewPriceData.EndUpdate();
                #endregion
            }
        }

        private void cmsAddOtherMenuFunctions()
        {
            cmsColumnVisibility.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem cmdReset = new ToolStripMenuItem();
            // ItemClicked recognises this entry by its text, so the two strings must stay the
            // same.
            cmdReset.Text = "Reset Columns to Defaults";

            cmsColumnVisibility.Items.Add(cmdReset);
        }

        private void cmsAddDisabled(OLVColumn colToAdd)
        {
            // Columns labelled "unused", in any case, get no menu entry.
            if (colToAdd.Text.ToLower() != "unused")
            {
                ToolStripMenuItem newtialCell = new ToolStripMenuItem();
                newtialCell.Checked = true;
                newtialCell.Text = colToAdd.Text;
                newtialCell.Enabled = false;
                // CheckState is overwritten from the column's visibility, so the earlier Checked
                // assignment has no lasting effect.
                if (colToAdd.IsVisible)
                    newtialCell.CheckState = CheckState.Checked;
                else
                    newtialCell.CheckState = CheckState.Unchecked;

                cmsColumnVisibility.Items.Add(newtialCell);
            }
        }

        private void cmsAdd(OLVColumn colToAdd)
        {
            if (colToAdd.Text.ToLower() != "unused")
            {
                ToolStripMenuItem newtialCell = new ToolStripMenuItem();
                newtialCell.Checked = true;
                newtialCell.Text = colToAdd.Text;
                // CheckOnClick is not set, so a click does not toggle the mark. ItemClicked sees
                // the state from before the click and inverts it into the new visibility.
                if (colToAdd.IsVisible)
                    newtialCell.CheckState = CheckState.Checked;
                else
                    newtialCell.CheckState = CheckState.Unchecked;

                cmsColumnVisibility.Items.Add(newtialCell);
            }
        }

        private void clearContextMenu()
        {
            cmsColumnVisibility.Items.Clear();
        }

        private void loadUserUIOverrides()
        {

            bool fileCorrupt = false;
            try
            {
                // A missing file leaves the list empty and needs no recovery.
                if (File.Exists(uiOverrideFilename))
                {
                    System.Xml.Serialization.XmlSerializer x =
                    new System.Xml.Serialization.XmlSerializer(UIMarketOverrides.GetType());

                    using (System.IO.Stream reader = new System.IO.FileStream(uiOverrideFilename, FileMode.Open))
                    {
                        // Call the Deserialize method to restore the object's state. 
                        UIMarketOverrides = (List<MarketOverride>)x.Deserialize(reader);
                    }
                }

            }
            catch
            {
                // Any read or deserialisation failure marks the file corrupt. The list keeps its
                // empty value because the assignment never happened.
                fileCorrupt = true;
            }

            try
            {
                if (fileCorrupt)
                {
                    // A corrupt file is deleted so the next save starts fresh. A failed delete is
                    // ignored.
                    File.Delete(uiOverrideFilename);
                }
            }
            catch
            {

            }
        }
        private void saveUserUIOverrides()
        {
            try
            {
                // FileMode.Create replaces any existing file. Errors are swallowed, so a failed
                // save only loses the latest change.
                using (FileStream savFileStream = new FileStream(this.uiOverrideFilename, FileMode.Create))
                {
                    System.Xml.Serialization.XmlSerializer x =
                    new System.Xml.Serialization.XmlSerializer(UIMarketOverrides.GetType());
                    x.Serialize(savFileStream, UIMarketOverrides);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region - EVENTS -


        #region - TOOLBAR OPTION HANDLERS -

              
        private void OnClickRangeType(object sender, EventArgs e)
        {
            // With CheckOnClick, clicking the already-checked button of a group would clear it.
            // Re-checking keeps exactly one periodicity selected before reloading.
            if (sender is RibbonButton)
            {
                if (!(sender as RibbonButton).Checked)
                {
                    (sender as RibbonButton).Checked = true;
                }
            }
            populateChartAndGraph();
        }

        #endregion

        #region - EVENTS - 

        private void ribbonCheckBoxLimitRecords_CheckBoxCheckChanged(object sender, EventArgs e)
        {
        }

        private void chart1_MouseLeave(object sender, EventArgs e)
        {
            tsslMouseOverChart.Text = "";
        }

        private void ribbonButtonZoomOut_Click(object sender, EventArgs e)
        {
        }

        private void ribbonComboBoxPadding_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            // Resets the working copy from the saved padding and reloads.
            padtype = savedPadType;

            populateChartAndGraph();
        }

        private void ribbonComboBoxPriceAdjustment_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            // Same for the adjustment copy.
            adjtype = savedAdjType;

            populateChartAndGraph();
        }

        private void ribbonButtonShowAll_Click(object sender, EventArgs e)
        {
        }

        private void ribbonButtonZoomIn_Click(object sender, EventArgs e)
        {
        }

        private void ribbonButtonJobList_Click(object sender, EventArgs e)
        {
        }

        private void ribbonButtonCreateJob_Click(object sender, EventArgs e)
        {
        }

        private void fastDataListViewSecurities_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is FastDataListView)
            {
                // Only a Security selection triggers a load. Clearing the selection leaves the
                // last security's prices in the grid.
                if ((sender as FastDataListView).SelectedObject is Security)
                {
                    lastSelectedSecurity =
                     ((sender as FastDataListView).SelectedObject as Security);

                    fastDataListViewPriceData.EmptyListMsg = "No price data found!";
                    // populate the charting tool
                    populateChartAndGraph();
                    
                    ResizePriceColumns();
                }
            }

        }

        private void textBoxNameSearch_Enter(object sender, EventArgs e)
        {
            // The prompt is removed only if it is still the exact placeholder, so typed text is
            // kept when focus returns.
            if (textBoxNameSearch.Text == "Search by name")
                textBoxNameSearch.Text = "";

            textBoxNameSearch.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        private void textBoxCodeSearch_Enter(object sender, EventArgs e)
        {
            if (textBoxCodeSearch.Text == "Search by symbol")
                textBoxCodeSearch.Text = "";

            textBoxCodeSearch.ForeColor = System.Drawing.SystemColors.WindowText;
        }

        /// <summary>
        /// Shared by both search boxes. Placeholder text counts as empty, and matching is
        /// case-insensitive through ToUpper. With "bh" in the symbol box and the name prompt still
        /// showing, the third branch keeps only symbols containing BH. The filter lambdas read the
        /// boxes when they run, not when they are built.
        /// </summary>
        private void textBoxCodeSearch_TextChanged(object sender, EventArgs e)
        {
            string symbol = textBoxCodeSearch.Text;

            // if both search boxes are empty or have default text, remove filtering completely
            if (textBoxCodeSearch.Text != "" && textBoxCodeSearch.Text.ToUpper() != "SEARCH BY SYMBOL" &&
                textBoxNameSearch.Text != "" && textBoxNameSearch.Text.ToUpper() != "SEARCH BY NAME")
            {
                // filter by both values 
                fastDataListViewSecurities.ModelFilter = new ModelFilter(x => (((x as Security).Symbol).ToUpper().Contains(textBoxCodeSearch.Text.ToUpper()) && ((x as Security).Name).ToUpper().Contains(textBoxNameSearch.Text.ToUpper())));
                fastDataListViewSecurities.UseFiltering = true;

                // use the filter to draw highlights to column
                TextMatchFilter filter1 = TextMatchFilter.Contains(fastDataListViewSecurities, textBoxCodeSearch.Text);
                HighlightTextRenderer highlighter1 = new HighlightTextRenderer(filter1);
                highlighter1.FramePen = new Pen(Color.RoyalBlue);
                highlighter1.FillBrush = new SolidBrush(Color.Violet);
                highlighter1.TextBrush = new SolidBrush(Color.White);

                // column number is zero-indexed:
                fastDataListViewSecurities.GetColumn(0).Renderer = highlighter1;

                // use the filter to draw highlights to column
                TextMatchFilter filter2 = TextMatchFilter.Contains(fastDataListViewSecurities, textBoxNameSearch.Text);
                HighlightTextRenderer highlighter2 = new HighlightTextRenderer(filter2);
                highlighter2.FramePen = new Pen(Color.RoyalBlue);
                highlighter2.FillBrush = new SolidBrush(Color.Violet);
                highlighter2.TextBrush = new SolidBrush(Color.White);

                // column number is zero-indexed:
                fastDataListViewSecurities.GetColumn(1).Renderer = highlighter2;
            }
            else if (textBoxNameSearch.Text != "" && textBoxNameSearch.Text.ToUpper() != "SEARCH BY NAME")
            {
                // only filter name view
                fastDataListViewSecurities.ModelFilter = new ModelFilter(x => ((x as Security).Name).ToUpper().Contains(textBoxNameSearch.Text.ToUpper()));
                fastDataListViewSecurities.UseFiltering = true;

                // use the filter to draw highlights to column
                TextMatchFilter filter2 = TextMatchFilter.Contains(fastDataListViewSecurities, textBoxNameSearch.Text);
                HighlightTextRenderer highlighter2 = new HighlightTextRenderer(filter2);
                highlighter2.FramePen = new Pen(Color.RoyalBlue);
                highlighter2.FillBrush = new SolidBrush(Color.Violet);
                highlighter2.TextBrush = new SolidBrush(Color.White);

                // column number is zero-indexed:
                fastDataListViewSecurities.GetColumn(1).Renderer = highlighter2;
            }
            else if (textBoxCodeSearch.Text != "" && textBoxCodeSearch.Text.ToUpper() != "SEARCH BY SYMBOL")
            {
                // only filter symbol view
                fastDataListViewSecurities.ModelFilter = new ModelFilter(x => ((x as Security).Symbol).ToUpper().Contains(textBoxCodeSearch.Text.ToUpper()));
                fastDataListViewSecurities.UseFiltering = true;

                // use the filter to draw highlights to column
                TextMatchFilter filter1 = TextMatchFilter.Contains(fastDataListViewSecurities, textBoxCodeSearch.Text);
                HighlightTextRenderer highlighter1 = new HighlightTextRenderer(filter1);
                highlighter1.FramePen = new Pen(Color.RoyalBlue);
                highlighter1.FillBrush = new SolidBrush(Color.Violet);
                highlighter1.TextBrush = new SolidBrush(Color.White);

                // column number is zero-indexed:
                fastDataListViewSecurities.GetColumn(0).Renderer = highlighter1;
            }
            else
            {
                // no filtering!
                fastDataListViewSecurities.UseFiltering = false;
                // remove renderer in columns
                fastDataListViewSecurities.GetColumn(0).Renderer = null;
                fastDataListViewSecurities.GetColumn(1).Renderer = null;
            }


        }

        private void splitContainerSideBar_Panel2_Resize(object sender, EventArgs e)
        {
        }

        private void splitContainerSideBar_Resize(object sender, EventArgs e)
        {
        }

        private void fastDataListViewSecurities_FormatCell(object sender, FormatCellEventArgs e)
        {
            // Hidden columns get no decoration.
            if (e.Column.IsVisible)
            {
                e.SubItem.Decoration = this.cellDecoration;
            }

        }

        #region PriceData Grid Control routines
        private void ResizePriceColumns()
        {
            // not suppposed to be run while we are moving the form
            if (inFormResize) return;

            fastDataListViewPriceData.BeginUpdate();

            // 1. how many are visible?
            int colcount = 0;

            if (olvColumnDay.IsVisible) colcount++;
            if (olvColumnDate.IsVisible) colcount++;
            if (olvColumnOpen.IsVisible) colcount++;
            if (olvColumnHigh.IsVisible) colcount++;
            if (olvColumnLow.IsVisible) colcount++;
            if (olvColumnClose.IsVisible) colcount++;
            if (olvColumnVolume.IsVisible) colcount++;
            if (olvColumnAux1.IsVisible) colcount++;
            if (olvColumnAux2.IsVisible) colcount++;
            if (olvColumnAux3.IsVisible) colcount++;

            // 2. how many pixles free? / current number visible = base width
            int newwidth = (fastDataListViewPriceData.ClientSize.Width / colcount);

            // 3. set columns width
            if (olvColumnDay.IsVisible) setColumnWidth(olvColumnDay, newwidth);
            if (olvColumnDate.IsVisible) setColumnWidth(olvColumnDate, newwidth);
            if (olvColumnOpen.IsVisible) setColumnWidth(olvColumnOpen, newwidth);
            if (olvColumnHigh.IsVisible) setColumnWidth(olvColumnHigh, newwidth);
            if (olvColumnLow.IsVisible) setColumnWidth(olvColumnLow, newwidth);
            if (olvColumnClose.IsVisible) setColumnWidth(olvColumnClose, newwidth);
            if (olvColumnVolume.IsVisible) setColumnWidth(olvColumnVolume, newwidth);
            if (olvColumnAux1.IsVisible) setColumnWidth(olvColumnAux1, newwidth);
            if (olvColumnAux2.IsVisible) setColumnWidth(olvColumnAux2, newwidth);
            if (olvColumnAux3.IsVisible) setColumnWidth(olvColumnAux3, newwidth);

            fastDataListViewPriceData.EndUpdate();
        }

        private void setColumnWidth(OLVColumn olvColumnToChange, int newWidth)
        {
            // Minimum and maximum are pinned to the same value, so the user cannot drag a price
            // column wider or narrower.
            olvColumnToChange.Width = newWidth;
            olvColumnToChange.MinimumWidth = newWidth;
            olvColumnToChange.MaximumWidth = newWidth;
        }



        private void FormMainNISdView_ResizeEnd(object sender, EventArgs e)
        {
            // reset flag
            inFormResize = false;

            // One re-fit after a move or resize ends, rather than one per intermediate size.
            ResizePriceColumns();
        }

        private void splitContainerMain_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // splitter member is moved during the resize operation. We could possibly resize after every
            // pixel left or right, but it is better to do it after the resize operations either:
            // A: Moving the form
            // B: Resizing the form.
            if (inFormResize) return;

            ResizePriceColumns();
        }
        #endregion

        private void FormMainNISdView_ResizeBegin(object sender, EventArgs e)
        {
            // Suppresses column re-fitting until ResizeEnd or a min, max or restore command clears
            // the flag.
            inFormResize = true;
        }
        private void textBoxCodeSearch_Leave(object sender, EventArgs e)
        {
            // An empty box gets its grey prompt back. Any other text is left alone.
            if (textBoxCodeSearch.Text == "")
            {
                textBoxCodeSearch.Text = "Search by symbol";
                textBoxCodeSearch.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        private void textBoxNameSearch_Leave(object sender, EventArgs e)
        {
            if (textBoxNameSearch.Text == "")
            {
                textBoxNameSearch.Text = "Search by name";
                textBoxNameSearch.ForeColor = System.Drawing.SystemColors.GrayText;
            }
        }

        /// <summary>
        /// Wraps from the first row to the last: with 5 rows, 0 goes to 4, and so does no selection (-1).
        /// </summary>
        private void ribbonButtonScrollPrevious_Click(object sender, EventArgs e)
        {
            if (fastDataListViewSecurities.Items.Count == 0) return;

            // Covers both the first row and no selection (-1). Any other index moves up by one.
            if (fastDataListViewSecurities.SelectedIndex <= 0)
            {
                fastDataListViewSecurities.SelectedIndex = fastDataListViewSecurities.Items.Count - 1;
            }
            else
            {
                fastDataListViewSecurities.SelectedIndex = fastDataListViewSecurities.SelectedIndex - 1;
            }

            // Changing SelectedIndex raises SelectedIndexChanged, which loads that security. Focus
            // and scrolling follow the new row.
            fastDataListViewSecurities.FocusedItem = (ListViewItem)fastDataListViewSecurities.SelectedItem;
            fastDataListViewSecurities.EnsureVisible(fastDataListViewSecurities.SelectedIndex);
        }

        private void ribbonButtonScrollNext_Click(object sender, EventArgs e)
        {
            // With an empty list there is nothing to step to.
            if (fastDataListViewSecurities.Items.Count == 0) return;

            // Wraps from the last row to the first: with 5 rows, index 4 goes to 0. No selection
            // (-1) goes to 0 through the else branch.
            if (fastDataListViewSecurities.SelectedIndex == fastDataListViewSecurities.Items.Count - 1)
            {
                fastDataListViewSecurities.SelectedIndex = 0;
            }
            else
            {
                fastDataListViewSecurities.SelectedIndex = fastDataListViewSecurities.SelectedIndex + 1;
            }

            // The new selection loads through the security list's SelectedIndexChanged, as in the
            // Previous handler.
            fastDataListViewSecurities.FocusedItem = (ListViewItem)fastDataListViewSecurities.SelectedItem;
            fastDataListViewSecurities.EnsureVisible(fastDataListViewSecurities.SelectedIndex);
        }

        private void ribbonButtonOptions_Click(object sender, EventArgs e)
        {
            // Modal dialog seeded with the current adjustment.
            FormViewOptionsStocks fvoptions = new FormViewOptionsStocks();
            fvoptions.AdjSetting = savedAdjType;
            fvoptions.ShowDialog(this);
            
            // Only OK saves the setting. Changing the adjustment also switches which equity column
            // overrides apply, since those are matched by adjustment type.
            if(fvoptions.DialogResult==DialogResult.OK)
            {
                Properties.Settings.Default.AdjSetting = (uint)fvoptions.AdjSetting;
                Properties.Settings.Default.Save();

                savedAdjType = fvoptions.AdjSetting;
                populateChartAndGraph();
                ResizePriceColumns();
            }
        }

        private void ribbonButtonAbout_Click(object sender, EventArgs e)
        {
            FormAbout FA = new FormAbout();
            FA.ShowDialog(this);
        }

        private void FormMainNISdView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // These values are what the constructor and the Load handler restore on the next
            // start.
            Properties.Settings.Default.LastNumCount = numericUpDown1.Value;
            Properties.Settings.Default.SidebarSplitter = splitContainerSideBar.SplitterDistance;
            Properties.Settings.Default.MainSplitter = splitContainerMain.SplitterDistance;
            Properties.Settings.Default.ColNameWidth = olvColumnName.Width;
            Properties.Settings.Default.ColSymbolWidth = olvColumnCode.Width;
            // The placement is read from the live window handle, so it must be taken while the
            // handle still exists.
            Properties.Settings.Default.MainWindowPlacement = WindowPlacement.GetPlacement(this.Handle);
            Properties.Settings.Default.Save();
        }



        private void ribbonButtonDatePadNone_Click(object sender, EventArgs e)
        {
            // Same re-check as OnClickRangeType, keeping one padding option checked.
            if (sender is RibbonButton)
            {
                if (!(sender as RibbonButton).Checked)
                {
                    (sender as RibbonButton).Checked = true;
                }
            }

            // The checked button decides the padding. Anything other than none, calendar or market
            // days means weekdays.
            if (ribbonButtonDatePadNone.Checked)
            {
                savedPadType = PaddingType.None;
            }
            else if (ribbonButtonDatePadCal.Checked)
            {
                savedPadType = PaddingType.AllCalendarDays;
            }
            else if (ribbonButtondatePadMarket.Checked)
            {
                savedPadType = PaddingType.AllMarketDays;
            }
            else
            {
                savedPadType = PaddingType.AllWeekDays;
            }

            // Stored as uint, the same form the constructor reads back.
            Properties.Settings.Default.PadSetting = (uint)savedPadType;
            Properties.Settings.Default.Save();
            populateChartAndGraph();
        }

        private void ribbonButtonRangeShowAll_Click(object sender, EventArgs e)
        {
            // Shared by Show All, Show Last and Start/End; all three re-run the load, which
            // applies the matching filter.
            if (sender is RibbonButton)
            {
                if (!(sender as RibbonButton).Checked)
                {
                    (sender as RibbonButton).Checked = true;
                }
            }
            populateChartAndGraph();
        }

        private void dtpFrom_ValueChanged(object sender, EventArgs e)
        {
            // Both date pickers use this handler. Every change reloads, even when the defined
            // range is not the active mode.
            populateChartAndGraph();
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // ValueChanged, Leave and KeyUp each reload, so one key press can trigger more than
            // one reload.
            populateChartAndGraph();
        }
        private void numericUpDown1_Leave(object sender, EventArgs e)
        {
            populateChartAndGraph();
        }
        private void numericUpDown1_KeyUp(object sender, KeyEventArgs e)
        {
            populateChartAndGraph();
        }

        private void fastDataListViewSecurities_HeaderToolTipShowing(object sender, ToolTipShowingEventArgs e)
        {
            // The first number is the rows left after filtering and the second is the list size
            // before filtering.
            if (securitryList != null)
                e.Text = "Number of securities " + fastDataListViewSecurities.Items.Count.ToString() + " of " + securitryList.Count.ToString();
            else
                e.Text = "No securities found";
        }

        private void fastDataListViewDatabases_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender is FastDataListView)
            {
                if ((sender as FastDataListView).SelectedObject is DatabaseNameItem)
                {
                    DatabaseNameItem newdbsel = (DatabaseNameItem)(sender as FastDataListView).SelectedObject;

                    // The previous database is closed before the new one is read.
                    if (lastSelectedDBIitem != null)
                    {
                        Api.CloseDatabase(lastSelectedDBIitem.DB);
                    }

                    // to update reports.
                    lastSelectedDBIitem = newdbsel;

                    // bodge the list as some databases need to be 'mapped'
                    Database DBToLoad = newdbsel.DB;
                    bool junkandusermarket = false;
                    // Delisted entries reuse their parent database. asxdelisted loads au and keeps
                    // only assets with StatusCode 100, while plain au keeps every asset except
                    // those.
                    if (DBToLoad == Database.asxdelisted)
                    {
                        DBToLoad = Database.au;
                        junkandusermarket = true;
                    }
                    else if (DBToLoad == Database.cadelisted)
                    {
                        DBToLoad = Database.ca;
                        junkandusermarket = true;
                    }
                    else if (DBToLoad == Database.usdelisted)
                    {
                        DBToLoad = Database.us;
                        junkandusermarket = true;
                    }

                    List<AssetInfo> assetList = Api.GetAssetList(DBToLoad);
                    String posfix = "";
                    // The suffix is taken from the first asset's symbol alone. If it reads XYZ.au,
                    // every listed symbol gets .au appended. An empty asset list leaves no suffix.
                    if (assetList.Count > 0)
                    {
                        string Symbol = Api.GetSymbol(assetList[0].AssetID);

                        if (Symbol.EndsWith(".au"))
                        {
                            posfix = ".au";
                        }
                        if (Symbol.EndsWith(".ca"))
                        {
                            posfix = ".ca";
                        }
                    }


                    fastDataListViewSecurities.BeginUpdate();
                    #region - OPTIONS -

                    if (securitryList == null) securitryList = new SecurityList();

                    // clear normal security list
                    selectedWatchlist = null;
                    securitryList.Clear();

                    foreach (AssetInfo a in assetList)
                    {
                        if (((junkandusermarket && a.StatusCode == 100) || (!junkandusermarket && a.StatusCode != 100)))
                        {
                            // The name shown is the asset name and description joined by a space.
                            securitryList.Add(new Security(a.AssetID, a.Symbol + posfix, a.Name + " " + a.Description));
                        }
                    }


                    #endregion

                    #region - WATCHLIST OPTIONS -

                    if (securitryList != null && securitryList.Count > 0)
                    {
                        fastDataListViewSecurities.SetObjects(securitryList);
                        fastDataListViewSecurities.Sort(olvColumnCode, SortOrder.Ascending);
                    }
                    else
                    {
                        fastDataListViewSecurities.ClearObjects();
                    }

                    #endregion

                    // All rows are deselected so no security loads until the user picks one.
                    if (fastDataListViewSecurities.Items.Count > 0)
                    {
                        for (int i = 0; i < fastDataListViewSecurities.Items.Count; i++)
                            fastDataListViewSecurities.Items[i].Selected = false;
                    }


                    fastDataListViewSecurities.EndUpdate();
                }
            }


        }

        private void tabControlLeftSideBarTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching tabs empties the security list and clears both sidebar selections. The
            // price grid keeps its last content.
            fastDataListViewSecurities.ClearObjects();
            selectedWatchlist = null;

            for (int i = 0; i < fastDataListViewWatchlists.Items.Count; i++)
                fastDataListViewWatchlists.Items[i].Selected = false;

            for (int i = 0; i < fastDataListViewDatabases.Items.Count; i++)
                fastDataListViewDatabases.Items[i].Selected = false;
        }

        private void fastDataListViewWatchlists_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isNewWatchlistObject = false;
            if (sender is FastDataListView)
            {
                // This local shadows the field of the same name. The comparison below sets the
                // field from it.
                Watchlist selectedWatchlist = null;

                if ((sender as FastDataListView).SelectedObject is UnloadedWatchlist)
                {
                    selectedWatchlist = null;
                    // attempt to clear out old one from cache
                    if (wllists == null)
                    {
                        wllists = new List<Watchlist>();
                    }
                    else
                    {
                        // Reuses a cached Watchlist with the same name, compared
                        // case-insensitively.
                        selectedWatchlist = wllists.SingleOrDefault(
                            x => x.Name.ToLower() == ((sender as FastDataListView).SelectedObject as UnloadedWatchlist).Name.ToLower());
                    }

                    if (selectedWatchlist == null)
                    {
                        // A cache miss opens the file and adds it to the cache. The flag records
                        // that this object can be used as it is.
                        selectedWatchlist = new Watchlist(((sender as FastDataListView).SelectedObject as UnloadedWatchlist).FullFilePath);
                        wllists.Add(selectedWatchlist);
                        isNewWatchlistObject = true;
                    }
                }
                else if ((sender as FastDataListView).SelectedObject is Watchlist)
                {

                    selectedWatchlist = (sender as FastDataListView).SelectedObject as Watchlist;
                }

                // Reloads only when the path differs, case-insensitively, from the watchlist
                // already shown. Reselecting the same list keeps the current security list.
                if (selectedWatchlist != null
                    &&
                    (this.selectedWatchlist == null ||
                    this.selectedWatchlist.FullPathName.ToLower() != selectedWatchlist.FullPathName.ToLower())
                    )
                {
                    ribbonButtonScrollPrevious.Enabled = false;
                    ribbonButtonScrollNext.Enabled = false;
                    (ribbonLabelCurrentSymbol as RibbonItem).Text = "";

                    // get new 
                    if (isNewWatchlistObject)
                        this.selectedWatchlist = selectedWatchlist;
                    else
                        this.selectedWatchlist = new Watchlist(selectedWatchlist.FullPathName);

                    // GetAssetList fills the shared securitryList.
                    this.selectedWatchlist.GetAssetList(out securitryList);

                    if (securitryList != null && securitryList.Count > 0)
                    {
                        fastDataListViewSecurities.SetObjects(securitryList);
                        fastDataListViewSecurities.Sort(olvColumnCode, SortOrder.Ascending);
                    }
                    else
                    {
                        fastDataListViewSecurities.ClearObjects();
                    }

                    for (int i = 0; i < fastDataListViewSecurities.Items.Count; i++)
                        fastDataListViewSecurities.Items[i].Selected = false;
                }


            }

        }

        #endregion

        public static object readRegValue(RegistryKey root, string section, string item, object defVal)
        {
            // Returns the default when the key is missing, or when the value is missing or null.
            RegistryKey usersUIRegKey = root.OpenSubKey(section);
            if (usersUIRegKey == null) return defVal;
            object val = usersUIRegKey.GetValue(item, defVal);
            if (val == null) return defVal;

            return val;
        }

        private void ribbonButtonOptionsFutures_Click(object sender, EventArgs e)
        {
            FormViewOptionsFutures fvoptions = new FormViewOptionsFutures();
            // Seeded with the stored flag, which populateChartAndGraph passes to the price
            // controller.
            fvoptions.FormatFuturesAsQuoted = Properties.Settings.Default.FormatFuturesAsQuoted;
            fvoptions.ShowDialog(this);

            if (fvoptions.DialogResult == DialogResult.OK)
            {
                Properties.Settings.Default.FormatFuturesAsQuoted = fvoptions.FormatFuturesAsQuoted;
                Properties.Settings.Default.Save();

                populateChartAndGraph();
            }
        }

        private void FormMainNISdView_Load(object sender, EventArgs e)
        {
            // Applied in Load, once the window handle exists. FormClosed saves it.
            WindowPlacement.SetPlacement(this.Handle, Properties.Settings.Default.MainWindowPlacement);
        }


        #endregion

        #region - SETTINGS -

        private void fastDataListViewPriceData_ColumnRightClick(object sender, ColumnClickEventArgs e)
        {

        }

        private void cmsColumnVisibility_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The reset entry is recognised by its text. Reset removes one stored override set for
            // the current market.
            if (e.ClickedItem.Text == "Reset Columns to Defaults")
            {
                #region - RESET -


                clearMarketUIOverride();

                #endregion
            }
            else
            {

                // A change is recorded only when both a database and a security are selected,
                // since the override key comes from the database.
                if (this.lastSelectedDBIitem != null && lastSelectedSecurity != null)
                {
                    // An Unchecked item means the column was hidden, so clicking it stores
                    // visible. A checked item stores hidden.
                    updateColumnUIOverride(e.ClickedItem.Text, ((e.ClickedItem as ToolStripMenuItem).CheckState == CheckState.Unchecked), true);
                }
            }

            // Reloading rebuilds the menu and columns from the updated overrides.
            populateChartAndGraph();
            ResizePriceColumns();
        }

        private void updateColumnUIOverride(string columnName, bool state, bool andSave = false)
        {
            bool foundCurrentQueryRules = false;
            foreach (MarketOverride mo in UIMarketOverrides)
            {
                // Equity databases match on adjustment type alone, and the market name is not
                // compared. Other databases match on the database display name.
                // lastSelectedDBIitem must be set; ItemClicked checks this before calling.
                if ((isEquity(lastSelectedDBIitem.DB) && mo.AdjustmentType.Equals(savedAdjType.ToString(), StringComparison.OrdinalIgnoreCase)) ||
                    (!isEquity(lastSelectedDBIitem.DB) && mo.MarketName.Equals(lastSelectedDBIitem.DatabaseName, StringComparison.OrdinalIgnoreCase)))
                {
                    // found our market...
                    foreach (FieldOverride fo in mo.FieldList)
                    {
                        if (fo.FieldName.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            foundCurrentQueryRules = true;
                            // Every matching market has its first field with this name updated.
                            fo.IsVisible = state; break;
                        }
                    }
                }
            }

            if (foundCurrentQueryRules == false)
            {
                // No matching field anywhere hands over to addColumnUIOverride, which may create a
                // new market entry.
                addColumnUIOverride(columnName, state);
            }

            if (andSave) saveUserUIOverrides();
        }

        private void addColumnUIOverride(string columnName, bool state)
        {
            bool foundCurrentQueryRules = false;
            bool foundFieldWhilstLookingQueryRules = false;
            foreach (MarketOverride mo in UIMarketOverrides)
            {
                if ((lastSelectedDBIitem != null && isEquity(lastSelectedDBIitem.DB) && mo.AdjustmentType.Equals(savedAdjType.ToString(), StringComparison.OrdinalIgnoreCase)) ||
                    (lastSelectedDBIitem != null && !isEquity(lastSelectedDBIitem.DB) && mo.MarketName.Equals(lastSelectedDBIitem.DatabaseName, StringComparison.OrdinalIgnoreCase)))
                {
                    // found our market...
                    foundCurrentQueryRules = true;
                    // In each matching market an existing field is updated. Otherwise the field is
                    // appended to that market.
                    foreach (FieldOverride fo in mo.FieldList)
                    {
                        if (fo.FieldName.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            foundFieldWhilstLookingQueryRules = true;
                            fo.IsVisible = state;
                            break;
                        }
                    }

                    if (foundFieldWhilstLookingQueryRules == false)
                    {
                        // add the column in
                        FieldOverride nfo = new FieldOverride();
                        nfo.FieldName = columnName;
                        nfo.IsVisible = state;
                        mo.FieldList.Add(nfo);
                    }
                }
            }

            if (foundCurrentQueryRules == false)
            {
                // Add the query in
                MarketOverride nmo = new MarketOverride();
                // A new equity entry is named Stock and tagged with the adjustment name, for
                // example Stock with None. Other databases use their display name and the tag
                // Default.
                nmo.MarketName = isEquity(lastSelectedDBIitem.DB) ? "Stock" : lastSelectedDBIitem.DatabaseName;
                nmo.AdjustmentType = isEquity(lastSelectedDBIitem.DB) ? savedAdjType.ToString() : "Default";
                nmo.FieldList = new List<FieldOverride>();
                FieldOverride nfo = new FieldOverride();
                nfo.FieldName = columnName;
                nfo.IsVisible = state;
                nmo.FieldList.Add(nfo);
                UIMarketOverrides.Add(nmo);
            }

        }


        private bool getColumnUIOverride(string columnName, out bool isChecked)
        {
            // The first matching market holding the field decides. It returns false when no
            // database is selected or nothing matches.
            foreach (MarketOverride mo in UIMarketOverrides)
            {
                if ((lastSelectedDBIitem != null && isEquity(lastSelectedDBIitem.DB) && mo.AdjustmentType.Equals(savedAdjType.ToString(), StringComparison.OrdinalIgnoreCase)) ||
                    ((lastSelectedDBIitem != null && !isEquity(lastSelectedDBIitem.DB) && mo.MarketName.Equals(lastSelectedDBIitem.DatabaseName, StringComparison.OrdinalIgnoreCase))))
                {
                    // found our market...
                    foreach (FieldOverride fo in mo.FieldList)
                    {
                        if (fo.FieldName.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                        {
                            isChecked = fo.IsVisible;
                            return true;
                        }
                    }
                }
            }

            isChecked = false;
            return false;
        }

        private void clearMarketUIOverride()
        {
            // Walks backwards and stops at the first match, so only the highest-index matching
            // entry is removed. The file is then rewritten.
            for (int cpos = UIMarketOverrides.Count - 1; cpos >= 0; cpos--)
            {
                if ((lastSelectedDBIitem != null && isEquity(lastSelectedDBIitem.DB) && UIMarketOverrides[cpos].AdjustmentType.Equals(savedAdjType.ToString(), StringComparison.OrdinalIgnoreCase)) ||
                    (lastSelectedDBIitem != null && !isEquity(lastSelectedDBIitem.DB) && UIMarketOverrides[cpos].MarketName.Equals(lastSelectedDBIitem.DatabaseName, StringComparison.OrdinalIgnoreCase)))
                {
                    UIMarketOverrides.RemoveAt(cpos);
                    break;
                }
            }
            saveUserUIOverrides();
        }

        #endregion
    }
}
