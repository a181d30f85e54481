/*
 * Tells the host UI, for each ThirdPartySources value, whether that integration is offered,
 * whether it is in use, what to call it, which icon to show, and which settings UserControl to
 * build. Built forms are kept in static fields so that UpdateGUIThirdPartyAvaliableByType can
 * refresh the latest one. Each form's return button and update event are passed on through this
 * class's two static events to whatever the main assembly subscribed.
 * RunThirdPartyProgramStartupCode builds the integration database, logs what was found, and then
 * upgrades each source that is both available and reported Used, catching and logging every
 * failure. The int overloads cast straight to the enum and call the enum versions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Windows.Forms.Design;
using Distribution;

namespace CalriNex
{
    /// <summary>
    /// Static class, so the two events and the per-source form fields below are shared by every
    /// caller for as long as the class is loaded; building a form anywhere replaces the stored
    /// reference everywhere.
    /// </summary>
    public static class NDUThirdPartyControl
    {
        #region Variables Interface 
        /// <summary>
        /// Parameterless signature for the refresh relay; the main assembly subscribes to
        /// DoCallbackToMainAssembly_UpdateGUI to learn that some integration form asked for a GUI
        /// update.
        /// </summary>
        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Raised by every uform_*_DoCallbackToMainAssembly_UpdateGUI relay, so a single subscriber
        /// hears refresh requests from any source's form; with no subscriber the relays do nothing.
        /// </summary>
        public static event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;

        /// <summary>
        /// Signature for the back-button event; it carries no arguments, so the subscriber cannot
        /// tell which source's form raised it.
        /// </summary>
        public delegate void CallbackToMainAssembly_BackButtonEvent();
        /// <summary>
        /// Raised from btnSubToolsReturn_1_Click, which ThirdPartFormByType attaches to the
        /// btnSubToolsReturn button of every form it builds.
        /// </summary>
        public static event CallbackToMainAssembly_BackButtonEvent DoBackButton1;
        #endregion



        #region Public Methods
        /// <summary>
        /// Callers always get an empty string, whatever integrations are installed.
        /// </summary>
        public static string GetThirdPartyDBList()
        {
            // deprecated
            return "";
        }

        /// <summary>
        /// True when OBVEREN.Integration reports an application under the key "metastock"; the
        /// checks below follow the same pattern with other keys.
        /// </summary>
        private static bool isMetastockInstalled()
        {
            return OBVEREN.Integration.AppInstalled("metastock");
        }

        /// <summary>
        /// Application check for the key "R", passed as written.
        /// </summary>
        private static bool isRInstalled()
        {
            return OBVEREN.Integration.AppInstalled("R");
        }

        /// <summary>
        /// Application check for the key "matlab".
        /// </summary>
        private static bool isMatlabInstalled()
        {
            return OBVEREN.Integration.AppInstalled("matlab");
        }

        /// <summary>
        /// Application check for the key "Wealth-Lab"; the key keeps its hyphen and capitals
        /// exactly as passed.
        /// </summary>
        private static bool isWealthLabInstalled()
        {
            return OBVEREN.Integration.AppInstalled("Wealth-Lab");
        }

        /// <summary>
        /// Application check for the key "XLQ".
        /// </summary>
        private static bool isXLQInstalled()
        {
            return OBVEREN.Integration.AppInstalled("XLQ");
        }


        /// <summary>
        /// Application check for the key "amibroker".
        /// </summary>
        private static bool isAmibrokerInstalled()
        {
            return OBVEREN.Integration.AppInstalled("amibroker");
        }

        /// <summary>
        /// Uses IntegrationPluginInstalled rather than AppInstalled, so it answers a different
        /// question from isRightEdgeInstalled below even though both pass "rightedge".
        /// </summary>
        private static bool isRightEdgePluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("rightedge");
        }

        /// <summary>
        /// Host application check for RightEdge, as opposed to the plugin check above.
        /// </summary>
        private static bool isRightEdgeInstalled()
        {
            return OBVEREN.Integration.AppInstalled("rightedge");
        }

        private static bool isPythonInstalled()
        {
            // not neccessry since the DLL is always loaded
            return true;
        }

        private static bool isPythonPluginInstalled()
        {
            // not neccessry since the DLL is always loaded
            return true;
        }

        /// <summary>
        /// Application check for the key "ninjatrader"; the plugin check below uses the same key.
        /// </summary>
        private static bool isNinjaTraderInstalled()
        {
            return OBVEREN.Integration.AppInstalled("ninjatrader");
        }

        /// <summary>
        /// Plugin check for "ninjatrader", the counterpart of isNinjaTraderInstalled.
        /// </summary>
        private static bool isNinjaTraderPluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("ninjatrader");
        }

        /// <summary>
        /// Plugin-only check; there is no matching application check for Updata here.
        /// </summary>
        private static bool isUpDataPluginInstalled()
        {
            return (OBVEREN.Integration.IntegrationPluginInstalled("updata"));
        }

        /// <summary>
        /// Plugin-only check for the key "realtest".
        /// </summary>
        private static bool isRealTestPluginInstalled()
        {
            return (OBVEREN.Integration.IntegrationPluginInstalled("realtest"));
        }

        private static bool isTuringTraderPluginInstalled()
        {
            return (OBVEREN.Integration.IntegrationPluginInstalled("turningtrader"));
        }

        /// <summary>
        /// Plugin-only check for the key "zipline".
        /// </summary>
        private static bool isZiplinePluginInstalled()
        {
            return (OBVEREN.Integration.IntegrationPluginInstalled("zipline"));
        }

        /// <summary>
        /// Always true, so every IsThirdPartyAllowed gate in the Run methods passes and their
        /// bodies always run.
        /// </summary>
        public static bool IsThirdPartyAllowed()
        {
            return true;
        }

        /// <summary>
        /// Casts the int without a range check; a value that matches no enum member falls to the
        /// final return false in the enum overload.
        /// </summary>
        public static bool IsThirdPartyAvaliableByType(int id)
        {
            return IsThirdPartyAvaliableByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Gives a three-way answer per source: Used, Unused, or Unknown when the code cannot tell.
        /// Only RightEdge (folder probe) and Python, Matlab and R (integration database lookup) can
        /// return Used. The sources with a fixed Unknown never do, and any value without a branch,
        /// such as AmiBroker, NinjaTrader, EdgeRaterPRO or QuantumX, reaches the final else and
        /// gets Unused. Startup compares the result with Used only, so Unknown and Unused both skip
        /// the upgrade there.
        /// </summary>
        public static ThirdPartyUsageState IsThirdPartyUsed(ThirdPartySources id)
        {
            if (id == ThirdPartySources.RightEdge)
            {
                // Candidate RightEdge install folders from the integration layer; the second
                // argument is passed through as true.
                var tryPaths = OBVEREN.Integration.GetApplicationPaths("rightedge", true);

                // Folders are tried in the order returned, and the first one holding both
                // rightedge.exe and a plugins subfolder gives Used. For example, a folder with
                // rightedge.exe but no plugins folder is skipped and the loop moves on. An empty
                // list, or no matching folder, gives Unused.
                foreach (string path in tryPaths)
                {
                    //if the folder and exe exist check for the plugins folder
                    if (System.IO.File.Exists(path + @"\rightedge.exe") && System.IO.Directory.Exists(path + @"\plugins"))
                    {
                        // Returns on the first match, so later candidate folders are not examined.
                        return ThirdPartyUsageState.Used;
                    }
                }

                return ThirdPartyUsageState.Unused;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                // there is no good way to tell if the integration is being use, since these things are extremelly
                // user-mutable.  Therefore, we can't do anything without getting a malfored gui.  If this is 
                // True, then this will force the thirdparty/GUI init/deint code to be run, this is done
                // for all other thirdparties, but not for Wealth-Lab
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                // there is no good way to tell if the integration is being use, since these things are extremelly
                // user-mutable.  Therefore, we can't do anything without getting a malfored gui.  If this is 
                // True, then this will force the thirdparty/GUI init/deint code to be run, this is done
                // for all other thirdparties, but not for XLQ
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.Python)
            {
                // Python counts as Used only if ndu_integrations.ngdb holds an installed row named
                // "python"; if that file does not exist the answer is Unknown.
                return checkIfThirdPartyInstallExistsInDatabase(ThirdPartySources.Python, "python");
            }
            else if (id == ThirdPartySources.Metastock)
            {
                // Fixed Unknown, so the Metastock step in RunThirdPartyProgramStartupCode is
                // skipped on this test as well as on availability.
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.Matlab)
            {
                // Same database lookup as Python, with the name "Matlab" written as passed into
                // the SQL comparison.
                return checkIfThirdPartyInstallExistsInDatabase(ThirdPartySources.Matlab, "Matlab");
            }
            else if (id == ThirdPartySources.R)
            {
                // Database lookup under the name "R".
                return checkIfThirdPartyInstallExistsInDatabase(ThirdPartySources.R, "R");
            }
            else if (id == ThirdPartySources.Stator)
            {
                // Stator and every source below it through RealTest return a fixed Unknown, so
                // like Wealth-Lab and XLQ they never pass the Used test at startup.
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.Updata)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.TuringTrader)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.Zipline)
            {
                return ThirdPartyUsageState.Unknown;
            }
            else if (id == ThirdPartySources.RealTest)
            {
                return ThirdPartyUsageState.Unknown;
            }
            
            else
            {
                //should never get here
                return ThirdPartyUsageState.Unused;
            }
        }

        /// <summary>
        /// Looks in the integration database for an installed entry named thirdpartyname. The
        /// result is Unknown when the database file is missing, Used when the query returns at
        /// least one row, and Unused when it returns none or when opening or querying throws before
        /// a row is seen.
        /// </summary>
        private static ThirdPartyUsageState checkIfThirdPartyInstallExistsInDatabase(ThirdPartySources python, string thirdpartyname)
        {
            // Starting value; it is also what the exception path returns if the failure happens
            // before the row check.
            ThirdPartyUsageState rc = ThirdPartyUsageState.Unused;

            // Declared outside the try so that the finally block can reach and close it.
            Nis.Tools.NGDB database = null;
            // Plain concatenation, so DataPth has to end with a directory separator for the file
            // to sit inside that folder.
            string filename = Alvolix.G.Cfg.DataPth + @"ndu_integrations.ngdb";

            // A missing file is reported as Unknown rather than Unused; callers that act only on
            // Used skip the source either way.
            if (System.IO.File.Exists(filename) == false)
            {
                return ThirdPartyUsageState.Unknown;
            }

            try
            {
                // Opens the file as an NGDB; any failure here lands in the empty catch and yields
                // Unused.
                database = new Nis.Tools.NGDB(filename);

                if (database == null)
                {
                    return ThirdPartyUsageState.Unknown;
                }

                // Doubles every single quote so that the name stays one SQL string literal, e.g.
                // a'b becomes a''b; a null name is treated as an empty one.
                string safeName = (thirdpartyname ?? "").Replace("'", "''");
                // Matches only rows flagged installed=1; the code checks only whether a row exists
                // and never reads the two selected columns.
                string thisSql = "SELECT applicationpath, pluginversion FROM applicationpaths WHERE applicationname='" + safeName + "' AND installed=1";
                // The table is opened on the database's own connection, so it has to be closed
                // before the database.
                var T = new Nis.Tools.NGTable(database.dbCon, thisSql);

                // EOF false means the query produced at least one row; for example, one installed
                // "R" row makes R Used.
                if (T.EOF == false)
                {
                    rc = ThirdPartyUsageState.Used;
                }

                T.Close();
                database.Close();

                // The finally block still runs after this return.
                return rc;
            }
            catch { }
            finally
            {
                // Runs on every exit, including the normal return and the swallowed-exception
                // path, so a database opened before a failure is closed.
                if (database != null)
                {
                    database.Close();
                }

                database = null;
            }

            // Reached only after an exception was swallowed; rc is still Unused unless the row
            // check had already set Used, for instance when closing the table throws.
            return rc;
        }

        /// <summary>
        /// Decides whether a source is offered at all. AmiBroker, RightEdge, XLQ and Stator depend
        /// on their ndu.thirdparty.*.4.dll being present in BinPth, and the rest have a fixed
        /// answer. Values with no branch, such as CSVText and Excel, fall through to false.
        /// </summary>
        public static bool IsThirdPartyAvaliableByType(ThirdPartySources id)
        {
            if (id == ThirdPartySources.AmiBroker)
            {
                // Existence check only; the DLL is not loaded here, and BinPth is concatenated
                // directly, so it has to end with a separator.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + @"ndu.thirdparty.amibroker.4.dll") == false)
                {
                    return false;
                }

                return true;
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                // RightEdge availability is the DLL probe only; whether RightEdge itself is
                // installed is decided separately by IsThirdPartyUsed.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + @"ndu.thirdparty.rightedge.4.dll") == false)
                {
                    return false;
                }

                return true;
            }
            else if (id == ThirdPartySources.Python)
            {
                // Python is always offered, which matches isPythonInstalled above.
                return true;
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                // NinjaTrader, Metastock, R, Matlab, ShareTradeTracker and OpenQuant2014 return a
                // fixed false, so startup skips them whatever IsThirdPartyUsed says.
                return false;
            }
            else if (id == ThirdPartySources.Metastock)
            {
                return false;
            }
            else if (id == ThirdPartySources.R)
            {
                return false;
            }
            else if (id == ThirdPartySources.Matlab)
            {
                return false;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                // Wealth-Lab is always offered, but its usage state is always Unknown.
                return true;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                // XLQ is offered only when its DLL is in BinPth.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + @"ndu.thirdparty.xlq.4.dll") == false)
                {
                    return false;
                }

                return true;
            }
            else if (id == ThirdPartySources.Stator)
            {
                // Stator is offered only when its DLL is in BinPth.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + @"ndu.thirdparty.stator.4.dll") == false)
                {
                    return false;
                }

                return true;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                return false;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
                // CandleScanner, TuringTrader, RealTest, Zipline, Updata, EdgeRaterPRO and
                // QuantumX are always offered, with no file check.
                return true;
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {
                return false;
            }
            else if (id == ThirdPartySources.TuringTrader)
            {
                return true;
            }
            else if (id == ThirdPartySources.RealTest)
            {
                return true;
            }
            else if (id == ThirdPartySources.Zipline)
            {
                return true;
            }
            else if (id == ThirdPartySources.Updata)
            {
                return true;
            }
            else if (id == ThirdPartySources.EdgeRaterPRO)
            {
                return true;
            }
            else if (id == ThirdPartySources.QuantumX)
            {
                return true;
            }

            // Reached for any value without a branch.
            return false;
        }

        /// <summary>
        /// Casts without a range check; an int that matches no member gets the empty string from
        /// the default case.
        /// </summary>
        public static string ThirdPartyNameByType(int id)
        {
            return ThirdPartyNameByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Display names, which can differ from the enum spelling: Metastock gives "MetaStock",
        /// Updata gives "Updata Analytics" and OpenQuant2014 gives "OpenQuant 2014". Any other
        /// value gives an empty string.
        /// </summary>
        public static string ThirdPartyNameByType(ThirdPartySources id)
        {
            switch (id)
            {
                case ThirdPartySources.AmiBroker: return "AmiBroker";
                case ThirdPartySources.RightEdge: return "RightEdge";
                case ThirdPartySources.CSVText: return "CSVText";
                case ThirdPartySources.Excel: return "Excel";
                case ThirdPartySources.Python: return "Python";
                case ThirdPartySources.NinjaTrader: return "NinjaTrader";
                case ThirdPartySources.Metastock: return "MetaStock";
                case ThirdPartySources.Matlab: return "Matlab";
                case ThirdPartySources.R: return "R";
                case ThirdPartySources.WealthLab: return "Wealth-Lab";
                case ThirdPartySources.XLQ: return "XLQ";
                case ThirdPartySources.Stator: return "Stator";
                case ThirdPartySources.ShareTradeTracker: return "Share Trade Tracker";
                case ThirdPartySources.CandleScanner: return "CandleScanner";
                case ThirdPartySources.OpenQuant2014: return "OpenQuant 2014";
                case ThirdPartySources.TuringTrader: return "Turing Trader";
                case ThirdPartySources.RealTest: return "Real Test";
                case ThirdPartySources.Zipline: return "Zipline";
                case ThirdPartySources.Updata: return "Updata Analytics";
                case ThirdPartySources.EdgeRaterPRO: return "Edge Rater PRO";
                case ThirdPartySources.QuantumX: return "QuantumX";
                default: return "";
            }
        }

        /// <summary>
        /// Casts without a range check; an unmatched int yields null from the enum overload.
        /// </summary>
        public static Image ThirdPartyIconByType(int id, NDUImageSize size)
        {
            return ThirdPartyIconByType((ThirdPartySources)id, size);
        }

        /// <summary>
        /// Picks the Large or Small icon from the source's own resource assembly. It returns null
        /// when id has no branch, as with CSVText or Excel, or when size is neither Large nor
        /// Small, because the inner ifs then fall out of the branch to the final return.
        /// </summary>
        public static Image ThirdPartyIconByType(ThirdPartySources id, NDUImageSize size)
        {
            if (id == ThirdPartySources.AmiBroker)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.AmiBroker.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.AmiBroker.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.RightEdge.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.RightEdge.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Python)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Python.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Python.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.NinjaTrader.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.NinjaTrader.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Metastock)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Metastock.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Metastock.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Matlab)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Matlab.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Matlab.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.R)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.R.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.R.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.WealthLab.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.WealthLab.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.XLQ.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.XLQ.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Stator)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Stator.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Stator.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.ShareTradeTracker.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.ShareTradeTracker.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.CandleScanner.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.CandleScanner.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.OpenQuant2014.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.OpenQuant2014.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.TuringTrader)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.TuringTrader.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.TuringTrader.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.RealTest)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.RealTest.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.RealTest.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Updata)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Updata.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Updata.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.Zipline)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.Zipline.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.Zipline.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.EdgeRaterPRO)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.EdgeRaterPRO.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.EdgeRaterPRO.Properties.Resources.SmallIcon;
            }
            else if (id == ThirdPartySources.QuantumX)
            {
                if (size == NDUImageSize.Large) return EllaRel.Integration.QuantumX.Properties.Resources.LargeIcon;
                if (size == NDUImageSize.Small) return EllaRel.Integration.QuantumX.Properties.Resources.SmallIcon;
            }


            // Shared fallback for unmatched ids and sizes, so callers that draw the image have to
            // expect null.
            return null;
        }

        /// <summary>
        /// Casts without a range check; an unmatched int yields null from the default case.
        /// </summary>
        public static UserControl ThirdPartFormByType(int id)
        {
            return ThirdPartFormByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Holds the most recent form built for each source by ThirdPartFormByType; each field is
        /// null until that source's form is first requested. Each call replaces the reference, so
        /// UpdateGUIThirdPartyAvaliableByType reaches only the latest instance, while earlier
        /// instances keep their own event subscriptions.
        /// </summary>
        static NduThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker baseAmibrokerForm;
        static CyviRix.UserForms.UserFormThirdPartyRightEdge baseRightEdgeForm;
        static NduThirdPartyPython.UserForms.UserFormThirdPartyPython basePythonForm;
        static NduThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader baseNinjaTraderForm;
        static NduThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock baseMetastockForm;
        static NduThirdPartyR.UserForms.UserFormThirdPartyR baseRForm;
        static NduThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab baseMatlabForm;
        static NduThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab baseWealthLabForm;
        static DrateTia.UserForms.UserFormThirdPartyXLQ baseXLQForm;
        static NduThirdPartyStator.UserForms.UserFormThirdPartyStator baseStatorForm;
        static NduThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker baseShareTradeTrackerForm;
        static NduThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner baseCandleScannerForm;
        static NduThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014 baseOpenQuant2014Form;
        static NduThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader baseTuringTraderForm;
        static NduThirdPartyZipline.UserForms.UserFormThirdPartyZipline baseZiplineForm;
        static NduThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest baseRealTestForm;
        static NduThirdPartyUpData.UserForms.UserFormThirdPartyUpData baseUpDataForm;
        static NduThirdPartyEdgeRaterPRO.UserForms.UserFormThirdPartyEdgeRaterPRO baseEdgeRaterPROForm;
        static NduThirdPartyQuantumX.UserForms.UserFormThirdPartyQuantumX baseQuantumXForm;

        /// <summary>
        /// Builds a new settings form on every call and never reuses the stored instance. Before
        /// returning, it attaches btnSubToolsReturn_1_Click to the form's btnSubToolsReturn button
        /// and the matching relay to its DoCallbackToMainAssembly_UpdateGUI event, so both user
        /// actions reach this class's static events. Values with no case, such as CSVText and
        /// Excel, return null.
        /// </summary>
        public static UserControl ThirdPartFormByType(ThirdPartySources id)
        {
            switch (id)
            {
                case ThirdPartySources.AmiBroker:

                    // Stored before wiring and returning, so a later UpdateGUI call for AmiBroker
                    // targets this instance; every case below follows the same order.
                    baseAmibrokerForm = new NduThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker();

                    // One static handler serves every source's return button, so all forms raise
                    // the single DoBackButton1 event.
                    baseAmibrokerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    // Each form declares its own CallbackToMainAssembly_UpdateGUIEvent type, so
                    // the delegate is built from the form's type; the relay only re-raises the
                    // static event.
                    baseAmibrokerForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker.CallbackToMainAssembly_UpdateGUIEvent(uform_Amibroker_DoCallbackToMainAssembly_UpdateGUI);

                    return baseAmibrokerForm;

                case ThirdPartySources.RightEdge:

                    // The RightEdge form type lives under CyviRix.UserForms rather than an
                    // NduThirdParty namespace; the wiring is otherwise the same.
                    baseRightEdgeForm = new CyviRix.UserForms.UserFormThirdPartyRightEdge();

                    baseRightEdgeForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseRightEdgeForm.DoCallbackToMainAssembly_UpdateGUI += new CyviRix.UserForms.UserFormThirdPartyRightEdge.CallbackToMainAssembly_UpdateGUIEvent(uform_RightEdge_DoCallbackToMainAssembly_UpdateGUI);

                    return baseRightEdgeForm;

                case ThirdPartySources.NinjaTrader:

                    baseNinjaTraderForm = new NduThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader();

                    baseNinjaTraderForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseNinjaTraderForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader.CallbackToMainAssembly_UpdateGUIEvent(uform_NinjaTrader_DoCallbackToMainAssembly_UpdateGUI);

                    return baseNinjaTraderForm;

                case ThirdPartySources.Metastock:

                    baseMetastockForm = new NduThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock();

                    baseMetastockForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseMetastockForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock.CallbackToMainAssembly_UpdateGUIEvent(uform_Metastock_DoCallbackToMainAssembly_UpdateGUI);

                    return baseMetastockForm;

                case ThirdPartySources.Matlab:

                    baseMatlabForm = new NduThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab();

                    baseMatlabForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseMatlabForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab.CallbackToMainAssembly_UpdateGUIEvent(uform_Matlab_DoCallbackToMainAssembly_UpdateGUI);

                    return baseMatlabForm;

                case ThirdPartySources.R:

                    baseRForm = new NduThirdPartyR.UserForms.UserFormThirdPartyR();

                    baseRForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseRForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyR.UserForms.UserFormThirdPartyR.CallbackToMainAssembly_UpdateGUIEvent(uform_R_DoCallbackToMainAssembly_UpdateGUI);

                    return baseRForm;

                case ThirdPartySources.Python:

                    basePythonForm = new NduThirdPartyPython.UserForms.UserFormThirdPartyPython();

                    basePythonForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    basePythonForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyPython.UserForms.UserFormThirdPartyPython.CallbackToMainAssembly_UpdateGUIEvent(uform_Python_DoCallbackToMainAssembly_UpdateGUI);

                    return basePythonForm;

                case ThirdPartySources.WealthLab:
                    
                    baseWealthLabForm = new NduThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab();

                    baseWealthLabForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseWealthLabForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab.CallbackToMainAssembly_UpdateGUIEvent(uform_WealthLab_DoCallbackToMainAssembly_UpdateGUI);

                    return baseWealthLabForm;

                case ThirdPartySources.XLQ:

                    // The XLQ form type lives under DrateTia.UserForms; the wiring is the same as
                    // for the other sources.
                    baseXLQForm = new DrateTia.UserForms.UserFormThirdPartyXLQ();

                    baseXLQForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseXLQForm.DoCallbackToMainAssembly_UpdateGUI += new DrateTia.UserForms.UserFormThirdPartyXLQ.CallbackToMainAssembly_UpdateGUIEvent(uform_XLQ_DoCallbackToMainAssembly_UpdateGUI);

                    return baseXLQForm;

                case ThirdPartySources.Stator :

                    baseStatorForm = new NduThirdPartyStator.UserForms.UserFormThirdPartyStator();

                    baseStatorForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseStatorForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyStator.UserForms.UserFormThirdPartyStator.CallbackToMainAssembly_UpdateGUIEvent(uform_Stator_DoCallbackToMainAssembly_UpdateGUI);

                    return baseStatorForm;

                case ThirdPartySources.ShareTradeTracker:

                    baseShareTradeTrackerForm = new NduThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker();

                    baseShareTradeTrackerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseShareTradeTrackerForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker.CallbackToMainAssembly_UpdateGUIEvent(uform_ShareTradeTracker_DoCallbackToMainAssembly_UpdateGUI);

                    return baseShareTradeTrackerForm;

                case ThirdPartySources.CandleScanner :

                    baseCandleScannerForm = new NduThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner();

                    baseCandleScannerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseCandleScannerForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner.CallbackToMainAssembly_UpdateGUIEvent(uform_CandleScanner_DoCallbackToMainAssembly_UpdateGUI);

                    return baseCandleScannerForm;

                case ThirdPartySources.OpenQuant2014:

                    baseOpenQuant2014Form = new NduThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014();

                    baseOpenQuant2014Form.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseOpenQuant2014Form.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014.CallbackToMainAssembly_UpdateGUIEvent(uform_OpenQuant2014_DoCallbackToMainAssembly_UpdateGUI);

                    return baseOpenQuant2014Form;

                case ThirdPartySources.TuringTrader:

                    baseTuringTraderForm = new NduThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader();

                    baseTuringTraderForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseTuringTraderForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader.CallbackToMainAssembly_UpdateGUIEvent(uform_TuringTrader_DoCallbackToMainAssembly_UpdateGUI);

                    return baseTuringTraderForm;

                case ThirdPartySources.Zipline:

                    baseZiplineForm = new NduThirdPartyZipline.UserForms.UserFormThirdPartyZipline();

                    baseZiplineForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseZiplineForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyZipline.UserForms.UserFormThirdPartyZipline.CallbackToMainAssembly_UpdateGUIEvent(uform_Zipline_DoCallbackToMainAssembly_UpdateGUI);

                    return baseZiplineForm;

                case ThirdPartySources.RealTest:

                    baseRealTestForm = new NduThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest();

                    baseRealTestForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseRealTestForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest.CallbackToMainAssembly_UpdateGUIEvent(uform_RealTest_DoCallbackToMainAssembly_UpdateGUI);

                    return baseRealTestForm;

                case ThirdPartySources.Updata:

                    baseUpDataForm = new NduThirdPartyUpData.UserForms.UserFormThirdPartyUpData();

                    baseUpDataForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseUpDataForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyUpData.UserForms.UserFormThirdPartyUpData.CallbackToMainAssembly_UpdateGUIEvent(uform_UpData_DoCallbackToMainAssembly_UpdateGUI);

                    return baseUpDataForm;

                case ThirdPartySources.EdgeRaterPRO:

                    baseEdgeRaterPROForm = new NduThirdPartyEdgeRaterPRO.UserForms.UserFormThirdPartyEdgeRaterPRO();

                    baseEdgeRaterPROForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseEdgeRaterPROForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyEdgeRaterPRO.UserForms.UserFormThirdPartyEdgeRaterPRO.CallbackToMainAssembly_UpdateGUIEvent(uform_EdgeRaterPRO_DoCallbackToMainAssembly_UpdateGUI);

                    return baseEdgeRaterPROForm;

                case ThirdPartySources.QuantumX:

                    baseQuantumXForm = new NduThirdPartyQuantumX.UserForms.UserFormThirdPartyQuantumX();

                    baseQuantumXForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                    baseQuantumXForm.DoCallbackToMainAssembly_UpdateGUI += new NduThirdPartyQuantumX.UserForms.UserFormThirdPartyQuantumX.CallbackToMainAssembly_UpdateGUIEvent(uform_QuantumX_DoCallbackToMainAssembly_UpdateGUI);

                    return baseQuantumXForm;


                // No form exists for this value; callers adding the result to a container have to
                // check for null.
                default:

                    return null;
            }
        }

        /// <summary>
        /// Ignores sender, so the subscriber learns only that some form's return button was
        /// clicked. The null check avoids invoking an event with no subscribers, which would throw
        /// a NullReferenceException.
        /// </summary>
        private static void btnSubToolsReturn_1_Click(object sender, EventArgs e)
        {
            if(DoBackButton1 != null)
            {
                DoBackButton1();
            }
        }

        /// <summary>
        /// Casts without a range check; an unmatched int does nothing.
        /// </summary>
        public static void UpdateGUIThirdPartyAvaliableByType(int id)
        {
            UpdateGUIThirdPartyAvaliableByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Asks the stored form for a source to redraw itself, and does nothing when that source's
        /// form was never built. Sources with a branch either return at once or, for CandleScanner,
        /// OpenQuant2014, Updata and RealTest, reach the end of the method because nothing follows
        /// the chain. Values with no branch, such as EdgeRaterPRO and QuantumX, do nothing.
        /// </summary>
        public static void UpdateGUIThirdPartyAvaliableByType(ThirdPartySources id)
        {
            if (id == ThirdPartySources.AmiBroker)
            {
                if (baseAmibrokerForm != null) baseAmibrokerForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                if (baseRightEdgeForm != null) baseRightEdgeForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.Python)
            {
                if (basePythonForm != null) basePythonForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                if (baseNinjaTraderForm != null) baseNinjaTraderForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.Metastock)
            {
                if (baseMetastockForm != null) baseMetastockForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.Matlab)
            {
                if (baseMatlabForm != null) baseMatlabForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.R)
            {
                if (baseRForm != null) baseRForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                if (baseWealthLabForm != null) baseWealthLabForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                if (baseXLQForm != null) baseXLQForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.Stator)
            {
                if (baseStatorForm != null) baseStatorForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                if (baseShareTradeTrackerForm != null) baseShareTradeTrackerForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
                if (baseCandleScannerForm != null) baseCandleScannerForm.UpdateGUI();
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {
                if (baseOpenQuant2014Form != null) baseOpenQuant2014Form.UpdateGUI();
            }
            else if (id == ThirdPartySources.Updata)
            {
                if (baseUpDataForm != null) baseUpDataForm.UpdateGUI();
            }
            else if (id == ThirdPartySources.RealTest)
            {
                if (baseRealTestForm != null) baseRealTestForm.UpdateGUI();
            }
            else if (id == ThirdPartySources.TuringTrader )
            {
                if (baseTuringTraderForm != null) baseTuringTraderForm.UpdateGUI();
                return;
            }
            else if (id == ThirdPartySources.Zipline)
            {
                if (baseZiplineForm != null) baseZiplineForm.UpdateGUI();
                return;
            }
        }

        /// <summary>
        /// Re-raises the class-level event for a refresh request from the AmiBroker form. Every
        /// relay below has the same body, so the subscriber cannot tell which source asked; the
        /// null check works as in btnSubToolsReturn_1_Click.
        /// </summary>
        private static void uform_Amibroker_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_RightEdge_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Python_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_WealthLab_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Metastock_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Matlab_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_R_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }


        /// <summary>
        /// Same relay for the NinjaTrader form.
        /// </summary>
        private static void uform_NinjaTrader_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_XLQ_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Stator_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_CandleScanner_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_OpenQuant2014_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_ShareTradeTracker_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_TuringTrader_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Zipline_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_RealTest_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_UpData_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_EdgeRaterPRO_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        /// <summary>
        /// Adding a source follows the same pattern: a static form field, a case in
        /// ThirdPartFormByType that wires a relay like this one, and a branch in
        /// UpdateGUIThirdPartyAvaliableByType.
        /// </summary>
        private static void uform_QuantumX_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
        }

        /// <summary>
        /// Startup sequence: create the integration database, log what was found, then run each
        /// source's upgrade only when IsThirdPartyAvaliableByType is true and IsThirdPartyUsed
        /// returns exactly Used. Each upgrade goes through a private wrapper that catches and logs,
        /// so one failing source does not stop the rest. AmiBroker and NinjaTrader have no step in
        /// this list.
        /// </summary>
        public static void RunThirdPartyProgramStartupCode()
        {
            if (IsThirdPartyAllowed())
            {
                // A failure to create the database is logged and startup continues; the report and
                // the per-source checks still run, and the database lookups answer Unknown if the
                // file is absent.
                try
                {
                    OBVEREN.Integration.CreateIntegrationDatabase();
                }
                catch
                {
                    Alvolix.G.Cfg.AddLogLine("Exception calling NDU.Integration.CreateIntegrationDatabase");
                }

                // Written once, before any upgrade runs.
                Alvolix.G.Cfg.AddSysStatusLogLine("Integrations found.\r\n" + OBVEREN.Integration.ReportIntegrations());

                // && short-circuits, so the RightEdge folder scan in IsThirdPartyUsed runs only
                // when the RightEdge DLL is present.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.RightEdge) && IsThirdPartyUsed(ThirdPartySources.RightEdge) == ThirdPartyUsageState.Used)
                {
                    RightEdgeToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.WealthLab) && IsThirdPartyUsed(ThirdPartySources.WealthLab) == ThirdPartyUsageState.Used)
                {
                    WealthLabToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.XLQ) && IsThirdPartyUsed(ThirdPartySources.XLQ) == ThirdPartyUsageState.Used)
                {
                    XLQToolsEnsureAllInstallsAreUpgraded();
                }
                // For Python, Used requires an installed "python" row in ndu_integrations.ngdb.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Python) && IsThirdPartyUsed(ThirdPartySources.Python) == ThirdPartyUsageState.Used)
                {
                    PythonToolsEnsureAllInstallsAreUpgraded();
                }
                // Metastock, Matlab and R fail the fixed availability test, so their upgrades are
                // not reached from here.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Metastock) && IsThirdPartyUsed(ThirdPartySources.Metastock) == ThirdPartyUsageState.Used)
                {
                    MetastockToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Matlab) && IsThirdPartyUsed(ThirdPartySources.Matlab) == ThirdPartyUsageState.Used)
                {
                    MatlabToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.R) && IsThirdPartyUsed(ThirdPartySources.R) == ThirdPartyUsageState.Used)
                {
                    RToolsEnsureAllInstallsAreUpgraded();
                }
                // From Stator down, IsThirdPartyUsed answers Unknown, or for EdgeRaterPRO and
                // QuantumX falls to Unused, so these conditions stay false unless its answer for
                // that source becomes Used.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Stator) && IsThirdPartyUsed(ThirdPartySources.Stator) == ThirdPartyUsageState.Used)
                {
                    StatorToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.ShareTradeTracker) && IsThirdPartyUsed(ThirdPartySources.ShareTradeTracker) == ThirdPartyUsageState.Used)
                {
                    ShareTradeTrackerToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.CandleScanner) && IsThirdPartyUsed(ThirdPartySources.CandleScanner) == ThirdPartyUsageState.Used)
                {
                    CandleScannerToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.OpenQuant2014) && IsThirdPartyUsed(ThirdPartySources.OpenQuant2014) == ThirdPartyUsageState.Used)
                {
                    OpenQuant2014ToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Updata) && IsThirdPartyUsed(ThirdPartySources.Updata) == ThirdPartyUsageState.Used)
                {
                    UpDataToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.TuringTrader) && IsThirdPartyUsed(ThirdPartySources.TuringTrader) == ThirdPartyUsageState.Used)
                {
                    TuringTraderToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Zipline) && IsThirdPartyUsed(ThirdPartySources.Zipline) == ThirdPartyUsageState.Used)
                {
                    ZiplineToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.RealTest) && IsThirdPartyUsed(ThirdPartySources.RealTest) == ThirdPartyUsageState.Used)
                {
                    RealTestToolsEnsureAllInstallsAreUpgraded();
                }
                if (IsThirdPartyAvaliableByType(ThirdPartySources.EdgeRaterPRO) && IsThirdPartyUsed(ThirdPartySources.EdgeRaterPRO) == ThirdPartyUsageState.Used)
                {
                    EdgeRaterPROToolsEnsureAllInstallsAreUpgraded();
                }
                // due to UI requirements, QuantumX must be the last item initialized, or the forms get messed up
                if (IsThirdPartyAvaliableByType(ThirdPartySources.QuantumX) && IsThirdPartyUsed(ThirdPartySources.QuantumX) == ThirdPartyUsageState.Used)
                {
                    QuantumXToolsEnsureAllInstallsAreUpgraded();
                }
            }
        }

        /// <summary>
        /// Logs the milliseconds since startTimer under the label v and moves startTimer to the
        /// current time, so consecutive calls time consecutive steps. For example, 250 ms after the
        /// last reset it logs "v took 250 ms" with the label substituted.
        /// </summary>
        private static void writeTimeDiff(DateTime now, ref DateTime startTimer, string v)
        {
            TimeSpan delta = (DateTime.Now - startTimer);
            Alvolix.G.Cfg.AddLogLine(v + " took " + delta.TotalMilliseconds.ToString() + " ms");
            startTimer = DateTime.Now;
        }

        /// <summary>
        /// Calls the worker directly on the caller's thread rather than starting a thread for it.
        /// </summary>
        private static void OpenQuant2014ToolsEnsureAllInstallsAreUpgraded()
        {
            // eclipse fails with stack overflow when trying to thread this, need to do it manually

            OpenQuant2014ToolsEnsureAllInstallsAreUpgraded2();
        }

        /// <summary>
        /// Same direct call for CandleScanner, on the caller's thread.
        /// </summary>
        private static void CandleScannerToolsEnsureAllInstallsAreUpgraded()
        {
            // eclipse fails with stack overflow when trying to thread this, need to do it manually

            CandleScannerToolsEnsureAllInstallsAreUpgraded2();
        }

        /// <summary>
        /// Same catch-and-log pattern as every *ToolsEnsureAllInstallsAreUpgraded wrapper: call the
        /// tool's upgrade, and on any exception write one log line naming the call and return
        /// normally. The exception object is not logged, so the log shows which tool failed but not
        /// why.
        /// </summary>
        private static void OpenQuant2014ToolsEnsureAllInstallsAreUpgraded2()
        {
            try
            {
                OpenQuant2014Tools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling OpenQuant2014Tools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void CandleScannerToolsEnsureAllInstallsAreUpgraded2()
        {
            try
            {
                CandleScannerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling CandleScannerTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Called from startup only when ShareTradeTracker passes both gates.
        /// </summary>
        private static void ShareTradeTrackerToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void StatorToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                StatorTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling StatorTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Catch-and-log wrapper for XLQ; reached at startup only on a Used answer.
        /// </summary>
        private static void XLQToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                XLQTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling XLQTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void WealthLabToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                WealthLabTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling WealthLabTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void RToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                RTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling RTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void MatlabToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                MatlabTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling MatlabTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void MetastockToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                MetastockTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling MetastockTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Returns false both when the registry check finds nothing and when it throws; only the
        /// log line tells the two apart.
        /// </summary>
        private static bool MetastockDetect()
        {
            bool rc = false;

            try
            {
                rc = MetastockTools.CheckRegistryForMetaStock();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling MetastockTools.MetastockDetect");
            }

            return rc;
        }

        private static void PythonToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                PythonTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling PythonTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void RightEdgeToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                RightEdgeTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling RightEdgeTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Catch-and-log wrapper for AmiBroker; RunThirdPartyProgramIntermittentCode calls
        /// AmiBrokerTools directly, without this protection.
        /// </summary>
        private static void AmiBrokerToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                AmiBrokerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling AmiBrokerTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Catch-and-log wrapper for Updata.
        /// </summary>
        private static void UpDataToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                UpDataTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling UpDataTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void RealTestToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                RealTestTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling RealTestTools.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void EdgeRaterPROToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                EdgeRaterPROTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                // The log text reads "EdgeRaterPRO.EnsureAllInstallsAreUpgraded", without "Tools",
                // so a log search has to use this exact string.
                Alvolix.G.Cfg.AddLogLine("Exception calling EdgeRaterPRO.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void QuantumXToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                QuantumXTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                // The log text likewise reads "QuantumX.EnsureAllInstallsAreUpgraded", without
                // "Tools".
                Alvolix.G.Cfg.AddLogLine("Exception calling QuantumX.EnsureAllInstallsAreUpgraded");
            }
        }

        private static void TuringTraderToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                TuringTraderTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling TuringTraderTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Called from startup only when Zipline is both available and reported Used.
        /// </summary>
        private static void ZiplineToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                ZiplineTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling ZiplineTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Runs every listed tool's upgrade in a fixed order. Unlike startup, nothing here is gated
        /// on availability or usage and nothing is caught. The first exception goes to the caller
        /// and skips the remaining upgrades and the report line.
        /// </summary>
        public static void RunThirdPartyProgramIntermittentCode(int id)
        {
            if (IsThirdPartyAllowed())
            {
                // Not wrapped here, so a failure to create the database ends the method before any
                // upgrade runs.
                OBVEREN.Integration.CreateIntegrationDatabase();

                AmiBrokerTools.EnsureAllInstallsAreUpgraded();
                RightEdgeTools.EnsureAllInstallsAreUpgraded();
                PythonTools.EnsureAllInstallsAreUpgraded();
                MetastockTools.EnsureAllInstallsAreUpgraded();
                MatlabTools.EnsureAllInstallsAreUpgraded();
                RTools.EnsureAllInstallsAreUpgraded();
                WealthLabTools.EnsureAllInstallsAreUpgraded();
                XLQTools.EnsureAllInstallsAreUpgraded();
                StatorTools.EnsureAllInstallsAreUpgraded();
                ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded();
                CandleScannerTools.EnsureAllInstallsAreUpgraded();
                OpenQuant2014Tools.EnsureAllInstallsAreUpgraded();
                TuringTraderTools.EnsureAllInstallsAreUpgraded();
                RealTestTools.EnsureAllInstallsAreUpgraded();
                UpDataTools.EnsureAllInstallsAreUpgraded();
                ZiplineTools.EnsureAllInstallsAreUpgraded();

                // Logged only after every upgrade above has returned normally.
                Alvolix.G.Cfg.AddSysStatusLogLine("Integrations found:\r\n" + OBVEREN.Integration.ReportIntegrations());
            }
        }

        /// <summary>
        /// Writes AmiBroker, RightEdge and XLQ details in that order, with no catch, so an
        /// exception from one stops the later dumps.
        /// </summary>
        public static void DumpThirdPartyDetailedConfigToLogs()
        {
            AmiBrokerTools.DumpDetailedConfigToLogs();
            RightEdgeTools.DumpDetailedConfigToLogs();
            XLQTools.DumpDetailedConfigToLogs();
        }
        #endregion
    }
}
