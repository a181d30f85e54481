/*
 * Links the main program to a set of third-party integration packages, each identified by a
 * ThirdPartySources value. For any source it can report whether it is offered, give its display
 * name and icon, build its settings control, and run install upgrades at startup or on demand.
 * Each built control is kept in one static field per source, so later
 * UpdateGUIThirdPartyAvaliableByType calls can reach it. Each control's return button and update
 * callback are wired to static handlers that re-raise DoBackButton1 and
 * DoCallbackToMainAssembly_UpdateGUI, so the host subscribes once here and not on each control.
 * Every int overload casts its argument and forwards to the enum overload, and all state is static
 * and shared by every caller.
 */
using System;

namespace CalriNex
{
    public static class OBVERENThirdPartyControl
    {
        /// <summary>
        /// The delegate takes no parameters, so a handler gets no sender and cannot tell which
        /// source's control asked for the refresh.
        /// </summary>
        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Same shape for the back action; the subscriber learns only that some control's return
        /// button was pressed.
        /// </summary>
        public delegate void CallbackToMainAssembly_BackButtonEvent();

        /// <summary>
        /// Raised whenever any control built by ThirdPartFormByType raises its own update callback.
        /// Every per-source forwarder below funnels into this single event, so a subscriber added
        /// once covers all sources.
        /// </summary>
        public static event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;
        /// <summary>
        /// Raised from btnSubToolsReturn_1_Click, which is attached to the return button of every
        /// control ThirdPartFormByType builds. With no subscriber, a click does nothing here.
        /// </summary>
        public static event CallbackToMainAssembly_BackButtonEvent DoBackButton1;

        /// <summary>
        /// Holds the most recent AmiBroker control from ThirdPartFormByType and is replaced on each
        /// later build. Null means none has been built yet, and UpdateGUIThirdPartyAvaliableByType
        /// checks for that before calling into it.
        /// </summary>
        private static ObverenThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker baseAmibrokerForm;
        /// <summary>
        /// This field and the ones below follow the same rule as baseAmibrokerForm: one slot per
        /// source, written by ThirdPartFormByType and overwritten on every build of that source.
        /// </summary>
        private static CyviRix.UserForms.UserFormThirdPartyRightEdge baseRightEdgeForm;
        private static ObverenThirdPartyPython.UserForms.UserFormThirdPartyPython basePythonForm;
        private static ObverenThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader baseNinjaTraderForm;
        private static ObverenThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock baseMetastockForm;
        private static ObverenThirdPartyR.UserForms.UserFormThirdPartyR baseRForm;
        private static ObverenThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab baseMatlabForm;
        private static ObverenThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab baseWealthLabForm;
        /// <summary>
        /// XLQ's control type comes from the DrateTia namespace, and RightEdge's above from
        /// CyviRix, unlike the Obveren-prefixed namespaces of the other sources.
        /// </summary>
        private static DrateTia.UserForms.UserFormThirdPartyXLQ baseXLQForm;
        private static ObverenThirdPartyStator.UserForms.UserFormThirdPartyStator baseStatorForm;
        private static ObverenThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker baseShareTradeTrackerForm;
        private static ObverenThirdPartyQuantaculaStudio.UserForms.UserFormThirdPartyQuantaculaStudio baseQuantaculaStudioForm;
        private static ObverenThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner baseCandleScannerForm;
        private static ObverenThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014 baseOpenQuant2014Form;
        private static ObverenThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader baseTuringTraderForm;
        private static ObverenThirdPartyZipline.UserForms.UserFormThirdPartyZipline baseZiplineForm;
        private static ObverenThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest baseRealTestForm;
        private static ObverenThirdPartyUpData.UserForms.UserFormThirdPartyUpData baseUpDataForm;


        /// <summary>
        /// Returns an empty string whatever is installed or configured.
        /// </summary>
        public static string GetThirdPartyDBList()
        {
            return "";
        }

        /// <summary>
        /// Each isXInstalled helper passes a fixed key to OBVEREN.Integration.AppInstalled, so the
        /// answer depends only on how that call matches the key. IsThirdPartyAvaliableByType does
        /// not consult these helpers; it decides from file checks and fixed values.
        /// </summary>
        private static bool isMetastockInstalled()
        {
            // The keys are passed exactly as written, with differing case and punctuation such as
            // "metastock", "R" and "Wealth-Lab", so any change must match what AppInstalled
            // expects.
            return OBVEREN.Integration.AppInstalled("metastock");
        }
        private static bool isRInstalled()
        {
            return OBVEREN.Integration.AppInstalled("R");
        }
        private static bool isMatlabInstalled()
        {
            return OBVEREN.Integration.AppInstalled("matlab");
        }
        private static bool isWealthLabInstalled()
        {
            return OBVEREN.Integration.AppInstalled("Wealth-Lab");
        }
        private static bool isXLQInstalled()
        {
            return OBVEREN.Integration.AppInstalled("XLQ");
        }

        private static bool isAmibrokerInstalled()
        {
            return OBVEREN.Integration.AppInstalled("amibroker");
        }
        /// <summary>
        /// Checks the integration plugin rather than the application. isRightEdgeInstalled below
        /// asks AppInstalled with the same key, so the two can disagree when only one side is
        /// present.
        /// </summary>
        private static bool isRightEdgePluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("rightedge");
        }
        private static bool isRightEdgeInstalled()
        {
            return OBVEREN.Integration.AppInstalled("rightedge");
        }
        /// <summary>
        /// Both Python helpers return true without any lookup, unlike the other sources.
        /// </summary>
        private static bool isPythonInstalled()
        {
            return true;
        }
        private static bool isPythonPluginInstalled()
        {
            return true;
        }

        /// <summary>
        /// NinjaTrader has both an application check and a plugin check, each passing the key
        /// "ninjatrader" to a different Integration method.
        /// </summary>
        private static bool isNinjaTraderInstalled()
        {
            return OBVEREN.Integration.AppInstalled("ninjatrader");
        }
        private static bool isNinjaTraderPluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("ninjatrader");
        }
        /// <summary>
        /// The plugin checks for UpData, RealTest, TuringTrader and Zipline go through
        /// IntegrationPluginInstalled, with the key strings passed through unchanged.
        /// </summary>
        private static bool isUpDataPluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("updata");
        }
        private static bool isRealTestPluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("realtest");
        }
        private static bool isTuringTraderPluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("turningtrader");
        }
        private static bool isZiplinePluginInstalled()
        {
            return OBVEREN.Integration.IntegrationPluginInstalled("zipline");
        }
        /// <summary>
        /// Returns true unconditionally, so the IsThirdPartyAllowed gate in both Run methods always
        /// lets their bodies execute.
        /// </summary>
        public static bool IsThirdPartyAllowed()
        {
            return true;
        }

        /// <summary>
        /// Casting an int to the enum never throws. A number with no named ThirdPartySources member
        /// reaches the enum overload and ends at its final return false; for example, if no member
        /// has the value 999, passing 999 gives false.
        /// </summary>
        public static bool IsThirdPartyAvaliableByType(int id)
        {
            return IsThirdPartyAvaliableByType( (ThirdPartySources)id );
        }

        /// <summary>
        /// Decides each source in one of three ways: a fixed true, a fixed false, or a check that a
        /// DLL exists in Alvolix.G.Cfg.BinPth. Sources with no branch, such as CSVText and Excel,
        /// end at the final false. The result also decides which upgrade routines
        /// RunThirdPartyProgramStartupCode calls, so changing a branch here changes startup
        /// behaviour too.
        /// </summary>
        public static bool IsThirdPartyAvaliableByType(ThirdPartySources id)
        {
            if (id == ThirdPartySources.AmiBroker)
            {
                // BinPth is joined to the file name by plain concatenation, so it must already end
                // with a path separator. For example, "C:\App\bin\" gives
                // "C:\App\bin\obveren.thirdparty.amibroker.4.dll"; without the trailing separator
                // the check looks for a different file and returns false.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + "obveren.thirdparty.amibroker.4.dll") == false)
                {
                    return false;
                }
                return true;
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                // Same DLL check as AmiBroker with its own file name; RightEdge counts as
                // available only while that file is in the bin folder.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + "obveren.thirdparty.rightedge.4.dll") == false)
                {
                    return false;
                }
                return true;
            }
            else if (id == ThirdPartySources.Python)
            {
                // Python is reported available with no file check, in line with isPythonInstalled
                // and isPythonPluginInstalled.
                return true;
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                // NinjaTrader, Metastock, R, Matlab, QuantaculaStudio and OpenQuant2014 all return
                // false. RunThirdPartyProgramStartupCode therefore skips their upgrade routines,
                // yet ThirdPartFormByType still builds their controls on request.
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
            else if (id == ThirdPartySources.QuantaculaStudio)
            {
                return false;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                // WealthLab, ShareTradeTracker, CandleScanner, TuringTrader, RealTest and Zipline
                // report true with no file or plugin check.
                return true;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                // XLQ and Stator each need their own DLL in the bin folder, checked the same way
                // as AmiBroker.
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + "obveren.thirdparty.xlq.4.dll") == false)
                {
                    return false;
                }
                return true;
            }
            else if (id == ThirdPartySources.Stator)
            {
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + "obveren.thirdparty.stator.4.dll") == false)
                {
                    return false;
                }
                return true;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                return true;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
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
            else if (id == ThirdPartySources.UpData)
            {
                // UpData has two conditions, checked in order: Alvolix.G.Cfg.PS.TesterCat must be
                // at least 3, and then the DLL must exist. With TesterCat at 2 the result is false
                // without touching the disk; with 3 or more, the file check decides.
                if (Alvolix.G.Cfg.PS.TesterCat < 3)
                {
                    return false;
                }
                if (System.IO.File.Exists(Alvolix.G.Cfg.BinPth + "obveren.thirdparty.updata.4.dll") == false)
                {
                    return false;
                }
                return true;
            }
            // Reached for any value without a branch above, including CSVText, Excel and cast
            // numbers that match no member.
            return false;
        }

        /// <summary>
        /// Same unchecked cast as IsThirdPartyAvaliableByType(int); an out-of-range number yields
        /// the empty string from the default path.
        /// </summary>
        public static string ThirdPartyNameByType(int id)
        {
            return ThirdPartyNameByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Maps each source to the label shown to users. Some labels differ from the enum names,
        /// such as "Wealth-Lab" for WealthLab and "Share Trade Tracker" for ShareTradeTracker, so
        /// code that compares these strings must use the returned text, not the member name.
        /// CSVText and Excel have names here even though IsThirdPartyAvaliableByType treats them as
        /// unavailable.
        /// </summary>
        public static string ThirdPartyNameByType(ThirdPartySources id)
        {
            switch (id)
            {
                case ThirdPartySources.AmiBroker:
                    return "AmiBroker";
                case ThirdPartySources.RightEdge:
                    return "RightEdge";
                case ThirdPartySources.CSVText:
                    return "CSVText";
                case ThirdPartySources.Excel:
                    return "Excel";
                case ThirdPartySources.Python:
                    return "Python";
                case ThirdPartySources.NinjaTrader:
                    return "NinjaTrader";
                case ThirdPartySources.Metastock:
                    return "Metastock";
                case ThirdPartySources.Matlab:
                    return "Matlab";
                case ThirdPartySources.R:
                    return "R";
                case ThirdPartySources.WealthLab:
                    return "Wealth-Lab";
                case ThirdPartySources.XLQ:
                    return "XLQ";
                case ThirdPartySources.Stator:
                    return "Stator";
                case ThirdPartySources.ShareTradeTracker:
                    return "Share Trade Tracker";
                case ThirdPartySources.QuantaculaStudio:
                    return "Quantacula Studio";
                case ThirdPartySources.CandleScanner:
                    return "CandleScanner";
                case ThirdPartySources.OpenQuant2014:
                    return "OpenQuant 2014";
                case ThirdPartySources.TuringTrader:
                    return "Turing Trader";
                case ThirdPartySources.RealTest:
                    return "Real Test";
                case ThirdPartySources.Zipline:
                    return "Zipline";
                case ThirdPartySources.UpData:
                    return "UpData";
                // Any value without a case breaks out, and the method returns an empty string
                // rather than null.
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Forwards after the unchecked cast; numbers that match no member end in null from the
        /// enum overload.
        /// </summary>
        public static System.Drawing.Image ThirdPartyIconByType(int id, OBVERENImageSize size)
        {
            return ThirdPartyIconByType((ThirdPartySources)id, size);
        }

        /// <summary>
        /// Returns the LargeIcon or SmallIcon resource from the assembly for the source. It returns
        /// null when the source has no branch, which covers CSVText and Excel, and also when size
        /// is neither Large nor Small, because each branch tests only those two values and then
        /// drops to the final return. Callers must check for null before drawing.
        /// </summary>
        public static System.Drawing.Image ThirdPartyIconByType(ThirdPartySources id, OBVERENImageSize size)
        {
            if (id == ThirdPartySources.AmiBroker)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyAmibroker.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyAmibroker.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                if (size == OBVERENImageSize.Large)
                {
                    // RightEdge icons come from CyviRix resources, and XLQ icons further down come
                    // from DrateTia, matching the namespaces of their controls.
                    return CyviRix.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return CyviRix.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.Python)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyPython.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyPython.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyNinjaTrader.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyNinjaTrader.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.Metastock)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyMetastock.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyMetastock.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.Matlab)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyMatlab.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyMatlab.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.R)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyR.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyR.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyWealthLab.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyWealthLab.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.XLQ)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return DrateTia.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return DrateTia.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.Stator)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyStator.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyStator.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyShareTradeTracker.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyShareTradeTracker.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.QuantaculaStudio)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyQuantaculaStudio.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyQuantaculaStudio.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.CandleScanner)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyCandleScanner.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyCandleScanner.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyOpenQuant2014.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyOpenQuant2014.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.TuringTrader)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyTuringTrader.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyTuringTrader.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.RealTest)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyRealTest.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyRealTest.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.UpData)
            {
                // UpData is tested before Zipline here, unlike in the other methods. Each branch
                // tests a different value, so the order does not change the result.
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyUpData.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyUpData.Properties.Resources.SmallIcon;
                }
            }
            else if (id == ThirdPartySources.Zipline)
            {
                if (size == OBVERENImageSize.Large)
                {
                    return ObverenThirdPartyZipline.Properties.Resources.LargeIcon;
                }
                else if (size == OBVERENImageSize.Small)
                {
                    return ObverenThirdPartyZipline.Properties.Resources.SmallIcon;
                }
            }
            // Shared exit for sources with no branch and for sizes other than Large and Small.
            return null;
        }


        /// <summary>
        /// Unchecked cast, then the enum overload; numbers that match no member give null.
        /// </summary>
        public static System.Windows.Forms.UserControl ThirdPartFormByType(int id)
        {
            return ThirdPartFormByType((ThirdPartySources)id);
        }
        /// <summary>
        /// Each branch creates a new control, stores it in that source's static field, attaches the
        /// shared return-button handler and a per-source update forwarder, and returns it. A second
        /// call for the same source builds another control and replaces the stored one, so from
        /// then on UpdateGUIThirdPartyAvaliableByType reaches only the newest. The method does not
        /// consult IsThirdPartyAvaliableByType, so sources reported unavailable still get a
        /// control; only sources without a branch get null.
        /// </summary>
        public static System.Windows.Forms.UserControl ThirdPartFormByType(ThirdPartySources id)
        {

            if (id == ThirdPartySources.AmiBroker)
            {
                // The field is assigned before the handlers are attached, so the stored control
                // and the returned one are the same object.
                baseAmibrokerForm = new ObverenThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker();

                // All controls share btnSubToolsReturn_1_Click, so DoBackButton1 fires the same
                // way whichever control's button is pressed.
                baseAmibrokerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                // The forwarder is named for AmiBroker but has the same body as every other
                // forwarder: it re-raises DoCallbackToMainAssembly_UpdateGUI.
                baseAmibrokerForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyAmibroker.UserForms.UserFormThirdPartyAmiBroker.CallbackToMainAssembly_UpdateGUIEvent(uform_Amibroker_DoCallbackToMainAssembly_UpdateGUI);

                return baseAmibrokerForm;
            }
            else if (id == ThirdPartySources.RightEdge)
            {
                baseRightEdgeForm = new CyviRix.UserForms.UserFormThirdPartyRightEdge();

                baseRightEdgeForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                // RightEdge's control lives in the CyviRix namespace but has the same shape: a
                // public btnSubToolsReturn and its own nested delegate type for the update
                // callback.
                baseRightEdgeForm.DoCallbackToMainAssembly_UpdateGUI += new CyviRix.UserForms.UserFormThirdPartyRightEdge.CallbackToMainAssembly_UpdateGUIEvent(uform_RightEdge_DoCallbackToMainAssembly_UpdateGUI);

                return baseRightEdgeForm;
            }
            else if (id == ThirdPartySources.NinjaTrader)
            {
                baseNinjaTraderForm = new ObverenThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader();

                baseNinjaTraderForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseNinjaTraderForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyNinjaTrader.UserForms.UserFormThirdPartyNinjaTrader.CallbackToMainAssembly_UpdateGUIEvent(uform_NinjaTrader_DoCallbackToMainAssembly_UpdateGUI);

                return baseNinjaTraderForm;
            }
            else if (id == ThirdPartySources.Metastock)
            {
                baseMetastockForm = new ObverenThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock ();

                baseMetastockForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseMetastockForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyMetastock.UserForms.UserFormThirdPartyMetastock.CallbackToMainAssembly_UpdateGUIEvent(uform_Metastock_DoCallbackToMainAssembly_UpdateGUI);

                return baseMetastockForm;
            }
            else if (id == ThirdPartySources.Matlab)
            {
                baseMatlabForm = new ObverenThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab ();

                baseMatlabForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseMatlabForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyMatlab.UserForms.UserFormThirdPartyMatlab.CallbackToMainAssembly_UpdateGUIEvent(uform_Matlab_DoCallbackToMainAssembly_UpdateGUI);

                return baseMatlabForm;
            }
            else if (id == ThirdPartySources.R)
            {
                baseRForm = new ObverenThirdPartyR.UserForms.UserFormThirdPartyR ();

                baseRForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseRForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyR.UserForms.UserFormThirdPartyR.CallbackToMainAssembly_UpdateGUIEvent(uform_R_DoCallbackToMainAssembly_UpdateGUI);

                return baseRForm;
            }
            else if (id == ThirdPartySources.Python)
            {
                // Python is built after R in this chain. Each branch tests a different value, so
                // branch order does not affect which source matches.
                basePythonForm = new ObverenThirdPartyPython.UserForms.UserFormThirdPartyPython();

                basePythonForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                basePythonForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyPython.UserForms.UserFormThirdPartyPython.CallbackToMainAssembly_UpdateGUIEvent(uform_Python_DoCallbackToMainAssembly_UpdateGUI);

                return basePythonForm;
            }
            else if (id == ThirdPartySources.WealthLab)
            {
                baseWealthLabForm = new ObverenThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab();

                baseWealthLabForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseWealthLabForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyWealthLab.UserForms.UserFormThirdPartyWealthLab.CallbackToMainAssembly_UpdateGUIEvent(uform_WealthLab_DoCallbackToMainAssembly_UpdateGUI);

                return baseWealthLabForm;
            }
            else if (id == ThirdPartySources.XLQ)
            {
                // The XLQ control from DrateTia is wired in the same two steps as the others.
                baseXLQForm = new DrateTia.UserForms.UserFormThirdPartyXLQ();

                baseXLQForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseXLQForm.DoCallbackToMainAssembly_UpdateGUI += new DrateTia.UserForms.UserFormThirdPartyXLQ.CallbackToMainAssembly_UpdateGUIEvent(uform_XLQ_DoCallbackToMainAssembly_UpdateGUI);

                return baseXLQForm;
            }
            else if (id == ThirdPartySources.Stator)
            {
                baseStatorForm = new ObverenThirdPartyStator.UserForms.UserFormThirdPartyStator();

                baseStatorForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseStatorForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyStator.UserForms.UserFormThirdPartyStator.CallbackToMainAssembly_UpdateGUIEvent(uform_Stator_DoCallbackToMainAssembly_UpdateGUI);

                return baseStatorForm;
            }
            else if (id == ThirdPartySources.ShareTradeTracker)
            {
                baseShareTradeTrackerForm = new ObverenThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker();

                baseShareTradeTrackerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseShareTradeTrackerForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyShareTradeTracker.UserForms.UserFormThirdPartyShareTradeTracker.CallbackToMainAssembly_UpdateGUIEvent(uform_ShareTradeTracker_DoCallbackToMainAssembly_UpdateGUI);

                return baseShareTradeTrackerForm;
            }
            else if (id == ThirdPartySources.QuantaculaStudio)
            {
 
                // QuantaculaStudio gets a stored control and handlers, but
                // UpdateGUIThirdPartyAvaliableByType has no branch for it, so refresh requests for
                // this source never reach the control.
                baseQuantaculaStudioForm = new ObverenThirdPartyQuantaculaStudio.UserForms.UserFormThirdPartyQuantaculaStudio();

                baseQuantaculaStudioForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseQuantaculaStudioForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyQuantaculaStudio.UserForms.UserFormThirdPartyQuantaculaStudio.CallbackToMainAssembly_UpdateGUIEvent(uform_QuantaculaStudio_DoCallbackToMainAssembly_UpdateGUI);

                return baseQuantaculaStudioForm;
            }
            else if (id == ThirdPartySources.CandleScanner)
            {

                baseCandleScannerForm = new ObverenThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner();

                baseCandleScannerForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseCandleScannerForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyCandleScanner.UserForms.UserFormThirdPartyCandleScanner.CallbackToMainAssembly_UpdateGUIEvent(uform_CandleScanner_DoCallbackToMainAssembly_UpdateGUI);

                return baseCandleScannerForm;
            }
            else if (id == ThirdPartySources.OpenQuant2014)
            {

                baseOpenQuant2014Form = new ObverenThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014();

                baseOpenQuant2014Form.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseOpenQuant2014Form.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyOpenQuant2014.UserForms.UserFormThirdPartyOpenQuant2014.CallbackToMainAssembly_UpdateGUIEvent(uform_OpenQuant2014_DoCallbackToMainAssembly_UpdateGUI);

                return baseOpenQuant2014Form;
            }
            else if (id == ThirdPartySources.TuringTrader)
            {

                baseTuringTraderForm = new ObverenThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader();

                baseTuringTraderForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseTuringTraderForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyTuringTrader.UserForms.UserFormThirdPartyTuringTrader.CallbackToMainAssembly_UpdateGUIEvent(uform_TuringTrader_DoCallbackToMainAssembly_UpdateGUI);

                return baseTuringTraderForm;
            }
            else if (id == ThirdPartySources.Zipline)
            {

                baseZiplineForm = new ObverenThirdPartyZipline.UserForms.UserFormThirdPartyZipline();

                baseZiplineForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseZiplineForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyZipline.UserForms.UserFormThirdPartyZipline.CallbackToMainAssembly_UpdateGUIEvent(uform_Zipline_DoCallbackToMainAssembly_UpdateGUI);

                return baseZiplineForm;
            }
            else if (id == ThirdPartySources.RealTest)
            {

                baseRealTestForm = new ObverenThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest();

                baseRealTestForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseRealTestForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyRealTest.UserForms.UserFormThirdPartyRealTest.CallbackToMainAssembly_UpdateGUIEvent(uform_RealTest_DoCallbackToMainAssembly_UpdateGUI);

                return baseRealTestForm;
            }
            else if (id == ThirdPartySources.UpData)
            {

                // UpData's control is built here without the TesterCat and DLL checks that
                // IsThirdPartyAvaliableByType applies.
                baseUpDataForm = new ObverenThirdPartyUpData.UserForms.UserFormThirdPartyUpData();

                baseUpDataForm.btnSubToolsReturn.Click += new EventHandler(btnSubToolsReturn_1_Click);
                baseUpDataForm.DoCallbackToMainAssembly_UpdateGUI += new ObverenThirdPartyUpData.UserForms.UserFormThirdPartyUpData.CallbackToMainAssembly_UpdateGUIEvent(uform_UpData_DoCallbackToMainAssembly_UpdateGUI);

                return baseUpDataForm;
            }
            // Reached for CSVText, Excel and cast numbers that match no member; the caller gets
            // null and no field changes.
            return null;
        }


        /// <summary>
        /// Attached to every control's return button. The null check avoids a
        /// NullReferenceException when nothing subscribes to DoBackButton1; sender and e are not
        /// passed on.
        /// </summary>
        private static void btnSubToolsReturn_1_Click(object sender, EventArgs e)
        {
            if (DoBackButton1 != null)
                DoBackButton1();
        }

        /// <summary>
        /// Unchecked cast, then forward; numbers that match no member do nothing.
        /// </summary>
        public static void UpdateGUIThirdPartyAvaliableByType(int id)
        {
            UpdateGUIThirdPartyAvaliableByType((ThirdPartySources)id);
        }

        /// <summary>
        /// Calls UpdateGUI on the stored control for the given source, but only once
        /// ThirdPartFormByType has built one; before that the field is null and nothing runs. A
        /// matching id with a null field falls through the rest of the chain, where no other id
        /// test can match. Sources with no branch, including QuantaculaStudio, CSVText and Excel,
        /// also do nothing.
        /// </summary>
        public static void UpdateGUIThirdPartyAvaliableByType(ThirdPartySources id)
        {
            if ((id == ThirdPartySources.AmiBroker) && (baseAmibrokerForm != null))
            {
                baseAmibrokerForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.RightEdge) && (baseRightEdgeForm != null))
            {
                baseRightEdgeForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.Python) && (basePythonForm != null))
            {
                basePythonForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.NinjaTrader) && (baseNinjaTraderForm != null))
            {
                baseNinjaTraderForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.Metastock) && (baseMetastockForm != null))
            {
                baseMetastockForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.Matlab) && (baseMatlabForm != null))
            {
                baseMatlabForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.R) && (baseRForm != null))
            {
                baseRForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.WealthLab) && (baseWealthLabForm != null))
            {
                baseWealthLabForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.XLQ) && (baseXLQForm != null))
            {
                baseXLQForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.Stator) && (baseStatorForm != null))
            {
                baseStatorForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.ShareTradeTracker) && (baseShareTradeTrackerForm != null))
            {
                baseShareTradeTrackerForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.CandleScanner) && (baseCandleScannerForm != null))
            {
                baseCandleScannerForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.OpenQuant2014) && (baseOpenQuant2014Form != null))
            {
                baseOpenQuant2014Form.UpdateGUI();
            }
            else if ((id == ThirdPartySources.UpData) && (baseUpDataForm != null))
            {
                baseUpDataForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.RealTest) && (baseRealTestForm != null))
            {
                baseRealTestForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.TuringTrader) && (baseTuringTraderForm != null))
            {
                baseTuringTraderForm.UpdateGUI();
            }
            else if ((id == ThirdPartySources.Zipline) && (baseZiplineForm != null))
            {
                baseZiplineForm.UpdateGUI();
            }
        }

        /// <summary>
        /// Each uform_* forwarder re-raises DoCallbackToMainAssembly_UpdateGUI, with a null check
        /// for the case where nothing subscribes. Because they all raise the same event, the
        /// subscriber cannot tell which source asked and must refresh whatever it shows.
        /// </summary>
        private static void uform_Amibroker_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }

        /// <summary>
        /// Attached to the RightEdge control by ThirdPartFormByType; same body as the AmiBroker
        /// forwarder.
        /// </summary>
        private static void uform_RightEdge_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_Python_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        /// <summary>
        /// Attached to the WealthLab control; the wiring for each source is done only in
        /// ThirdPartFormByType, so a new source needs a forwarder here and a line there.
        /// </summary>
        private static void uform_WealthLab_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }

        private static void uform_Metastock_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_Matlab_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_R_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_NinjaTrader_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_XLQ_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_Stator_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_CandleScanner_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_OpenQuant2014_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }



        /// <summary>
        /// ShareTradeTracker's forwarder; as with the others, a control built earlier keeps calling
        /// it even after a newer control has replaced it in the static field.
        /// </summary>
        private static void uform_ShareTradeTracker_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_QuantaculaStudio_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_TuringTrader_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_Zipline_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        private static void uform_RealTest_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        /// <summary>
        /// Last forwarder, attached to the UpData control. Like the others, it does nothing when
        /// DoCallbackToMainAssembly_UpdateGUI has no subscriber.
        /// </summary>
        private static void uform_UpData_DoCallbackToMainAssembly_UpdateGUI()
        {
            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();
        }
        /// <summary>
        /// Ensures the integration database exists, logs the integrations report, and then, for
        /// each source that IsThirdPartyAvaliableByType reports as available, calls its upgrade
        /// wrapper. Each wrapper catches and logs its own exception, so one failing upgrade does
        /// not stop the later ones. With the current availability values, Metastock, Matlab, R,
        /// QuantaculaStudio and OpenQuant2014 are skipped, and NinjaTrader has no line here at all.
        /// </summary>
        public static void RunThirdPartyProgramStartupCode()
        {

            if (IsThirdPartyAllowed())
            {
                //Make sure we have a database
                try
                {
                    // A failure here is logged and startup goes on, so the report and upgrades
                    // below may run even though the database was not created.
                    OBVEREN.Integration.CreateIntegrationDatabase();
                }
                catch
                {
                    Alvolix.G.Cfg.AddLogLine("Exception calling OBVEREN.Integration.CreateIntegrationDatabase");
                }

                // This call is not inside a try/catch, so an exception from ReportIntegrations
                // leaves the method before any upgrade runs.
                Alvolix.G.Cfg.AddLogLine("Integrations found:\r\n" + OBVEREN.Integration.ReportIntegrations());


                // Availability is evaluated afresh on each line, so AmiBroker, RightEdge, XLQ,
                // Stator and UpData each check the disk once here.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.AmiBroker)) AmiBrokerToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.RightEdge)) RightEdgeToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.WealthLab)) WealthLabToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.XLQ)) XLQToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Python)) PythonToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Metastock)) MetastockToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Matlab)) MatlabToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.R)) RToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Stator)) StatorToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.ShareTradeTracker)) ShareTradeTrackerToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.QuantaculaStudio)) QuantaculaStudioToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.CandleScanner)) CandleScannerToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.OpenQuant2014)) OpenQuant2014ToolsEnsureAllInstallsAreUpgraded();
                // UpData's upgrade runs only when TesterCat is at least 3 and its DLL exists, the
                // same test IsThirdPartyAvaliableByType applies.
                if (IsThirdPartyAvaliableByType(ThirdPartySources.UpData)) UpDataToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.TuringTrader)) TuringTraderToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.Zipline)) ZiplineToolsEnsureAllInstallsAreUpgraded();
                if (IsThirdPartyAvaliableByType(ThirdPartySources.RealTest)) RealTestToolsEnsureAllInstallsAreUpgraded();
            }
        }

        /// <summary>
        /// Forwards to the method ending in 2, which holds the try/catch. CandleScanner has the
        /// same two-step shape, while the other sources catch inside a single method.
        /// </summary>
        private static void OpenQuant2014ToolsEnsureAllInstallsAreUpgraded()
        {
            OpenQuant2014ToolsEnsureAllInstallsAreUpgraded2();
        }

        private static void CandleScannerToolsEnsureAllInstallsAreUpgraded()
        {
            CandleScannerToolsEnsureAllInstallsAreUpgraded2();
        }

        /// <summary>
        /// The catch has no exception variable, so only the fixed message reaches the log; the
        /// exception type and details are not recorded.
        /// </summary>
        private static void OpenQuant2014ToolsEnsureAllInstallsAreUpgraded2()
        {
            try
            {
                Distribution.OpenQuant2014Tools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling OpenQuant2014Tools.EnsureAllInstallsAreUpgraded");
            }
        }
        /// <summary>
        /// Reached only through CandleScannerToolsEnsureAllInstallsAreUpgraded, which adds no logic
        /// of its own.
        /// </summary>
        private static void CandleScannerToolsEnsureAllInstallsAreUpgraded2()
        {
            try
            {
                Distribution.CandleScannerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling CandleScannerTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Runs the Distribution upgrade and logs a fixed message if it throws, letting
        /// RunThirdPartyProgramStartupCode go on to the next source. With QuantaculaStudio
        /// currently reported unavailable, startup does not reach this wrapper.
        /// </summary>
        private static void QuantaculaStudioToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.QuantaculaStudioTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling QuantaculaStudioTools.EnsureAllInstallsAreUpgraded");
            }
        }
        private static void ShareTradeTrackerToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Runs at startup only while the Stator DLL is present in BinPth.
        /// </summary>
        private static void StatorToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.StatorTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling StatorTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Runs at startup only while the XLQ DLL is present in BinPth.
        /// </summary>
        private static void XLQToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.XLQTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling XLQTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// WealthLab is a fixed true in IsThirdPartyAvaliableByType, so this wrapper runs on every
        /// startup.
        /// </summary>
        private static void WealthLabToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.WealthLabTools.EnsureAllInstallsAreUpgraded();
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
                Distribution.RTools.EnsureAllInstallsAreUpgraded();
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
                Distribution.MatlabTools.EnsureAllInstallsAreUpgraded();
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
                Distribution.MetastockTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling MetastockTools.EnsureAllInstallsAreUpgraded");
            }
        }
        /// <summary>
        /// Python's availability is also a fixed true, so its upgrade is attempted on every
        /// startup.
        /// </summary>
        private static void PythonToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.PythonTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling PythonTools.EnsureAllInstallsAreUpgraded");
            }
        }
        /// <summary>
        /// Runs only when the RightEdge DLL exists; any exception is reduced to the fixed log line.
        /// </summary>
        private static void RightEdgeToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.RightEdgeTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling RightEdgeTools.EnsureAllInstallsAreUpgraded");
            }
        }

        /// <summary>
        /// Called first in the startup sequence, immediately after the integrations report is
        /// logged.
        /// </summary>
        private static void AmiBrokerToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.AmiBrokerTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling AmiBrokerTools.EnsureAllInstallsAreUpgraded");
            }
        }


        /// <summary>
        /// Reached only when UpData passes both checks in IsThirdPartyAvaliableByType.
        /// </summary>
        private static void UpDataToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.UpDataTools.EnsureAllInstallsAreUpgraded();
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
                Distribution.RealTestTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling RealTestTools.EnsureAllInstallsAreUpgraded");
            }
        }
        private static void TuringTraderToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.TuringTraderTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling TuringTraderTools.EnsureAllInstallsAreUpgraded");
            }
        }
        private static void ZiplineToolsEnsureAllInstallsAreUpgraded()
        {
            try
            {
                Distribution.ZiplineTools.EnsureAllInstallsAreUpgraded();
            }
            catch
            {
                Alvolix.G.Cfg.AddLogLine("Exception calling ZiplineTools.EnsureAllInstallsAreUpgraded");
            }
        }
        /// <summary>
        /// Creates the integration database and runs every Distribution upgrade directly, with no
        /// availability checks and no try/catch, then logs the integrations report. Since nothing
        /// is caught, the first exception skips the remaining upgrades and the report and
        /// propagates to the caller, unlike RunThirdPartyProgramStartupCode. Upgrades here include
        /// sources that IsThirdPartyAvaliableByType reports as unavailable, such as Metastock, and
        /// UpData regardless of TesterCat.
        /// </summary>
        public static void RunThirdPartyProgramIntermittentCode(int id)
        {
            if (IsThirdPartyAllowed())
            {
                //Make sure we have a database
                OBVEREN.Integration.CreateIntegrationDatabase();

                // The calls run in a fixed order; if AmiBroker's upgrade throws, none of the later
                // ones run.
                Distribution.AmiBrokerTools.EnsureAllInstallsAreUpgraded();
                Distribution.RightEdgeTools.EnsureAllInstallsAreUpgraded();
                Distribution.PythonTools.EnsureAllInstallsAreUpgraded();
                Distribution.MetastockTools.EnsureAllInstallsAreUpgraded();
                Distribution.MatlabTools.EnsureAllInstallsAreUpgraded();
                Distribution.RTools.EnsureAllInstallsAreUpgraded();
                Distribution.WealthLabTools.EnsureAllInstallsAreUpgraded();
                Distribution.XLQTools.EnsureAllInstallsAreUpgraded();
                Distribution.StatorTools.EnsureAllInstallsAreUpgraded();
                Distribution.ShareTradeTrackerTools.EnsureAllInstallsAreUpgraded();
                Distribution.QuantaculaStudioTools.EnsureAllInstallsAreUpgraded();
                Distribution.CandleScannerTools.EnsureAllInstallsAreUpgraded();
                Distribution.OpenQuant2014Tools.EnsureAllInstallsAreUpgraded();
                Distribution.TuringTraderTools.EnsureAllInstallsAreUpgraded();
                Distribution.RealTestTools.EnsureAllInstallsAreUpgraded();
                Distribution.UpDataTools.EnsureAllInstallsAreUpgraded();
                Distribution.ZiplineTools.EnsureAllInstallsAreUpgraded();
                
                // Logged after the upgrades, whereas startup logs it before them, so here the
                // report is written only if every upgrade above returns normally.
                Alvolix.G.Cfg.AddLogLine("Integrations found:\r\n" + OBVEREN.Integration.ReportIntegrations());
            }
        }

        /// <summary>
        /// Asks only the AmiBroker, RightEdge and XLQ tools to write their detailed configuration.
        /// There is no IsThirdPartyAllowed or availability check and no try/catch, so an exception
        /// from the first call skips the other two and reaches the caller.
        /// </summary>
        public static void DumpThirdPartyDetailedConfigToLogs()
        {
            Distribution.AmiBrokerTools.DumpDetailedConfigToLogs();
            Distribution.RightEdgeTools.DumpDetailedConfigToLogs();
            Distribution.XLQTools.DumpDetailedConfigToLogs();
        }
    }
}
