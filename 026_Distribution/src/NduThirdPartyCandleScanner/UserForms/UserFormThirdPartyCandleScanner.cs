/*
 * Shows what the CandleScanner installation search found and switches the control's buttons on or
 * off to match. The constructor runs the search once. UpdateGUI runs when the HTML editor's
 * visibility changes and after the Refresh button finishes a new search. UpdateGUI moves onto the
 * UI thread, builds the status HTML with getCandleScannerStatusInfo, raises
 * DoCallbackToMainAssembly_UpdateGUI, loads the HTML through SetHtmlPanel, then sets the button
 * states from the required data files and the integration check. WebPageLoadClass downloads a page
 * with retries, caches it to a temp file and passes the text to a SetHtmlPanelCallback such as
 * SetHtmlPanel.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Alvolix.Utils;
using onlyconnect;

namespace NduThirdPartyCandleScanner.UserForms
{
    public partial class UserFormThirdPartyCandleScanner : UserControl
    {
        /// <summary>
        /// Win32 lookup of a top-level window by class name and/or title; it returns IntPtr.Zero
        /// when no window matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        /// <summary>
        /// Raised on every UpdateGUI pass, before the panel is reloaded; with no subscribers it
        /// stays null and is skipped.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI = null;

        #region public delegates

        public delegate void GenericEmptyHandler();

        #endregion

        public UserFormThirdPartyCandleScanner()
        {
            InitializeComponent();
            Distribution.CandleScannerTools.FindInstallations();
        }

        /// <summary>
        /// Has the SetHtmlPanelCallback signature, so WebPageLoadClass can call it from any thread.
        /// The InvokeRequired branch re-enters this method on the UI thread and then returns.
        /// </summary>
        private void SetHtmlPanel(onlyconnect.HtmlEditor panel, string data, int tag)
        {
            if (panel.InvokeRequired)
            {
                var d = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
                this.Invoke(d, new object[] { panel, data, tag });
                return;
            }

            Distribution.CandleScannerTools.FindInstallations();
              // The tag is 0 from UpdateGUI, the serving server number from WebPageLoadClass, or
              // -1 when every download attempt failed.
              panel.Tag = tag;
              panel.LoadDocument(data);
        }

        public void UpdateGUI()
        {
            if (this.InvokeRequired)
            {
                var d = new GenericEmptyHandler(UpdateGUI);
                // Invoke is synchronous, so a background caller waits until the UI thread has
                // finished the refresh.
                this.Invoke(d);
                return;
            }

            string infoAboutCustomInstallation;
            // When Status is null, a fixed message is shown instead of the HTML report.
            if (Distribution.CandleScannerTools.Status != null)
                infoAboutCustomInstallation = getCandleScannerStatusInfo(true);
            else
                infoAboutCustomInstallation = "No CandleScanner Installation could be found";

            if (DoCallbackToMainAssembly_UpdateGUI != null)
                DoCallbackToMainAssembly_UpdateGUI();

            SetHtmlPanel(htmlEditorCandleScanner, infoAboutCustomInstallation, 0);

            // All three buttons are re-enabled first so the checks below start fresh. Without
            // this, a button disabled on an earlier pass would stay disabled after the files
            // appear.
            btnAddAmiBrokerInstallation.Enabled = true;
            bntReinstallAmiBroker.Enabled = true;
            btnInstall.Enabled = true;

            // do a couple more checks to ensure the required NDU files exist.  If they do not we will make sure the controls are disabled.
            if (!File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") ||
                !File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb"))
            {
                btnAddAmiBrokerInstallation.Enabled = false;
                bntReinstallAmiBroker.Enabled = false;
                btnInstall.Enabled = false;
            }
            else if (!OBVEREN.Integration.AppInstalled("CandleScanner")) {
                btnInstall.Enabled = false;
            }
        }

        /// <summary>
        /// With inHtml false the result is plain text joined by "\n" and has no style header. Any
        /// exception is swallowed, and the text built up to that point is returned.
        /// </summary>
        private string getCandleScannerStatusInfo(bool inHtml)
        {
            string html;
            string lineReturn = "\n";
            html = "";
            if (inHtml)
            {
                lineReturn = "</br>";
                html = html +
                       "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }
            try
            {
                // Either data file missing gives an early return with only the update
                // instructions.
                if (!System.IO.File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") || !System.IO.File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb"))
                {
                    html = html + "<br><br>CandleScanner is not supported since there are essential files missing.  This can happen if you have just installed NDU but have " +
                           "not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";
                    return html;
                }

                html = html + "<center><b>CandleScanner</b></center>";
                html = html + lineReturn;
                int supportedStatus = 0;
                bool isInstalled = false;
                // If Status is null, reading Count throws and the catch returns just the heading.
                // Example: three entries with two installed gives isInstalled true and
                // supportedStatus 2, so the support line is added; with none installed, the
                // not-installed line is added.
                if (Distribution.CandleScannerTools.Status.Count > 0)
                {
                    foreach (Distribution.CandleScannerTools.CandleScannerPluginStatus myStatus in Distribution.CandleScannerTools.Status)
                    {
                        if (myStatus.Installed)
                        {
                            isInstalled = true;
                            break;
                        }
                    }
                }

                if (isInstalled)
                {
                    if (Distribution.CandleScannerTools.Status.Count > 0)
                    {
                        foreach (Distribution.CandleScannerTools.CandleScannerPluginStatus myStatus in Distribution.CandleScannerTools.Status)
                        {
                            if (myStatus.Installed)
                                supportedStatus++;
                        }
                        if (supportedStatus > 0) 
                            html += "<center>CandleScanner v4.4+ found with EllaRel Support</center>";
                    }
                }
                else
                    html = html + lineReturn +
                           "<center>CandleScanner does not appear to be installed on this computer.</center>";
            }
            catch
            {}
            return html;
        }


        private void bntReinstallAmiBroker_Click(object sender, EventArgs e)
        {
            string caption = "EllaRel CandleScanner plugin - Searching...";
            // The button calls FindCandleScannerInstallations, while the constructor and
            // SetHtmlPanel call FindInstallations.
            Distribution.CandleScannerTools.FindCandleScannerInstallations();
            
            // The message box is given a timeout of 10000 with OK as its timeout result.
            Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show("Searching for CandleScanner installations completed", caption,
                MessageBoxButtons.OK,
                Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Information, 10000,
                Alvolix.Utils.MessageBoxExLib.TimeoutResult.OK,
                true);
            UpdateGUI();
        }



        private void btnAddCandleScannerInstallation_Click(object sender, EventArgs e)
        {
        }
        
        private void btnInstall_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This handler is wired to the HTML editor's VisibleChanged event, so it runs when the
        /// editor is shown and also when it is hidden.
        /// </summary>
        private void UserFormThirdPartyCandleScanner_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

    }
    /// <summary>
    /// Set Panel, CallbackToPanel, URL and optionally Filename, then call Start. The callback runs
    /// on whichever thread calls Start.
    /// </summary>
    public class WebPageLoadClass
    {
        public onlyconnect.HtmlEditor Panel = null;
        public delegate void SetHtmlPanelCallback(onlyconnect.HtmlEditor panel, string data, int tag);
        public SetHtmlPanelCallback CallbackToPanel = null;
        public string URL = "";
        public string Filename = "";
        public int ServerNum = -1;
        public void Start()
        {
            int c = 0;
            string output;
            // c runs from 0 to 4, so there are up to five attempts. After each failure ServerNum
            // is increased before GetBestUrlForPage is asked again. Example: the server returned
            // is 2 and the fetch fails, so the next attempt passes 3.
            do
            {
                var url = "pdu/" + URL;
                Alvolix.G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} CandleScanner SetHtmlPanelCallback)",
                    Alvolix.G.Cfg.verStrLong, Alvolix.G.Cfg.UserName, Alvolix.G.Cfg.AgentID);
                ServerNum = Alvolix.G.Http.GetBestUrlForPage(ref url, ServerNum);

                if (Alvolix.G.Http.rawGetString(url, out output))
                {
                    // Removes tbody tags from the downloaded text before it is cached and
                    // displayed.
                    output = output.Replace("<tbody>", "").Replace("</tbody>", "");
                    try
                    {
                        string p = this.URL;
                        if (this.Filename != "")
                            p = this.Filename;
                        // The cache file is LocalApplicationData\NDU\<flavor>\temp\<Filename, or
                        // URL when Filename is empty>. If writing fails, the callback still gets
                        // the downloaded text.
                        string pp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\NDU\\" + Alvolix.Utils.GlobalProcs.NduFlavorName + "\\temp\\" + p;
                        if (File.Exists(pp))
                            File.Delete(pp);
                        StreamWriter f = new StreamWriter(pp);
                        f.Write(output);
                        f.Close();
                    }
                    catch
                    {
                    }
                    if (CallbackToPanel != null)
                        CallbackToPanel(Panel, output, ServerNum);
                    return;
                }
                ServerNum++;
                c++;
            } while (c <= 4);
            // Reached only after all five attempts fail, so the panel gets a fixed message and tag
            // -1.
            output = "Unable to download Information";
            if (CallbackToPanel != null)
                CallbackToPanel(Panel, output, -1);
        }
    }
}
