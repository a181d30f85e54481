// Example host standing in for the RightEdge trading program: it does only the host's part for the EllaRel-RightEdge
// plug-in. It loads the plug-ins in its Plugins folder, asks the data store for a symbol's daily bars and prints them,
// and shows the watch-list plug-in's control in a window ("Quick chart" lists the symbol's bars; the settings editor
// named by the store's PluginEditor attribute is shown with /settings).
// Usage: rightedge.exe [symbol] [/watchlist:<name>] [/selected] [/settings]
//   /watchlist ticks a watch list's securities; /selected prints the selected symbols' setups once the window shows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RightEdge.Common;

namespace RightEdge.Host
{
    public class Program : IRightEdgeApp
    {
        private IDataStore store;

        [STAThread]
        public static int Main(string[] args)
        {
            string pluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            List<Type> types = Directory.GetFiles(pluginFolder, "*.dll").SelectMany(ExportedTypes).Where(t => t.IsClass && !t.IsAbstract).ToList();
            // Found by their interfaces alone: the plug-in's types load its libraries only once it has registered its resolver.
            Type storeType = types.FirstOrDefault(t => t.GetInterfaces().Contains(typeof(IDataStore)));
            Type watchListType = types.FirstOrDefault(t => t.GetInterfaces().Contains(typeof(IWatchListPlugin)));
            if (storeType == null || watchListType == null)
            {
                Console.WriteLine("No data store or watch-list plug-in in " + pluginFolder);
                return 1;
            }
            Console.WriteLine("Data store: " + NameOf(storeType) + "; watch list: " + NameOf(watchListType));
            Program app = new Program { store = (IDataStore)Activator.CreateInstance(storeType) };

            string symbol = args.FirstOrDefault(a => !a.StartsWith("/"));
            if (symbol != null)
            {
                List<BarData> bars = app.DailyBars(new Symbol(symbol));
                Console.WriteLine(symbol + ": " + bars.Count + " daily bars");
                foreach (BarData bar in bars)
                {
                    Console.WriteLine(BarText(bar));
                }
            }

            Application.EnableVisualStyles();
            PluginEditorAttribute editor = storeType.GetCustomAttribute<PluginEditorAttribute>();
            if (args.Contains("/settings") && editor != null)
            {
                IPluginEditor pluginEditor = (IPluginEditor)Activator.CreateInstance(editor.EditorType);
                pluginEditor.ShowSettings(app.store);
                ShowInWindow((Control)pluginEditor, NameOf(storeType) + " settings", null);
                pluginEditor.GetSettings();
            }

            IWatchListControl watchList = ((IWatchListPlugin)Activator.CreateInstance(watchListType)).CreateWatchlistControl(app);
            string wlName = args.Where(a => a.StartsWith("/watchlist:")).Select(a => a.Substring(11)).FirstOrDefault();
            ShowInWindow((Control)watchList, NameOf(watchListType), form =>
            {
                if (wlName != null)
                {
                    watchList.SelectItems(new[] { wlName });
                }
                if (args.Contains("/selected"))
                {
                    foreach (SymbolSetup ss in watchList.GetSelectedSymbols())
                    {
                        Symbol s = ss.Symbol;
                        Console.WriteLine("Selected: {0} {1} {2} {3} {4} {5} {6} {7}/{8} {9}", s.Name, s.SymbolInformation.CompanyName, s.Exchange, s.AssetClass,
                            s.CurrencyType, ss.Frequency, ss.BrokerService, s.SymbolInformation.Sector, s.SymbolInformation.Industry, s.ExpirationDate.ToString("yyyy-MM-dd"));
                    }
                }
            });
            return 0;
        }

        /// <summary>The types of a dll in Plugins that load (a plug-in's own libraries may sit beside it).</summary>
        private static IEnumerable<Type> ExportedTypes(string file)
        {
            try
            {
                return Assembly.LoadFrom(file).GetExportedTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        private static string NameOf(Type t)
        {
            return t.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? t.Name;
        }

        private static string BarText(BarData b)
        {
            return string.Format("{0:yyyy-MM-dd} {1} {2} {3} {4} {5} {6}", b.BarStartTime, b.Open, b.High, b.Low, b.Close, b.Volume, b.OpenInterest);
        }

        private static void ShowInWindow(Control control, string title, Action<Form> shown)
        {
            Form form = new Form { Text = title, Size = new Size(600, 820) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            if (shown != null)
            {
                form.Shown += (s, e) => shown(form);
            }
            Application.Run(form);
        }

        private List<BarData> DailyBars(Symbol symbol)
        {
            using (IDataAccessor<BarData> bars = store.GetBarStorage(new SymbolFreq(symbol, 1440)))
            {
                return bars.Load(DateTime.MinValue, DateTime.MaxValue, 0, false);
            }
        }

        /// <summary>The host's quick chart, plainly: a window listing the symbol's daily bars.</summary>
        public void ShowQuickChart(SymbolSetup symbolSetup)
        {
            ListBox list = new ListBox { Font = new Font(FontFamily.GenericMonospace, 9) };
            list.Items.AddRange(DailyBars(symbolSetup.Symbol).Select(b => (object)BarText(b)).ToArray());
            Form chart = new Form { Text = "Quick chart: " + symbolSetup.Symbol.Name, Size = new Size(480, 400) };
            list.Dock = DockStyle.Fill;
            chart.Controls.Add(list);
            chart.Show();
        }

        public IEnumerable<KeyValuePair<string, Action>> GetQuickChartSettingsDelegates(SymbolSetup symbolSetup)
        {
            return new List<KeyValuePair<string, Action>>();
        }

        public IDataStore GetDataStore()
        {
            return store;
        }
    }
}
