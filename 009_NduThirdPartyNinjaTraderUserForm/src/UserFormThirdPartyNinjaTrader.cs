/*
 * A WinForms control that reports NinjaTrader plugin installations as an HTML table and offers
 * buttons to refresh the list, add an install location and install the plugin. UpdateGUI is the
 * central step. It builds the report with getNinjaTraderStatusInfo, raises the host callback,
 * loads the HTML through SetHtmlPanel and then sets which buttons are enabled. Installation
 * discovery through NinjaTraderTools.FindInstallations runs at construction, inside every
 * SetHtmlPanel load and on Refresh. UpdateGUI and SetHtmlPanel both move themselves onto the UI
 * thread with Invoke, so worker threads can call them.
 */
using System;
using NduThirdPartyWealthLab.UserForms;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Distribution;
using Alvolix.Utils.MessageBoxExLib;
using onlyconnect;
using Environment = System.Environment;
using System.Runtime.InteropServices;

namespace NduThirdPartyNinjaTrader.UserForms
{
    public class UserFormThirdPartyNinjaTrader : UserControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl88;
        private DevExpress.XtraEditors.LabelControl labelControl89;
        private System.Windows.Forms.PictureBox pictureBox34;
        private DevExpress.XtraEditors.GroupControl groupControl9;
        /// <summary>
        /// The report panel. Its VisibleChanged event rebuilds the whole report.
        /// </summary>
        private HtmlEditor htmlEditorAmiBroker;
        /// <summary>
        /// A single dialog instance, reused for every Add Location click, so its path and
        /// description are reset before each use.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialogGeneral;
        public DevExpress.XtraEditors.SimpleButton btnSubToolsReturn;
        private DevExpress.XtraEditors.SimpleButton btnInstall;
        /// <summary>
        /// Despite its name, this is the Add NinjaTrader Location button, wired to
        /// btnAddInstallation_Click.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btnAddAmiBrokerInstallation;
        /// <summary>
        /// Despite its name, this is the Refresh button, wired to bntReinstall_Click.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton bntReinstallAmiBroker;
        /// <summary>
        /// Returns the handle of a top-level window with the given class. A null window name
        /// matches any title, and IntPtr.Zero means no window was found.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public delegate void CallbackToMainAssembly_UpdateGUIEvent();

        /// <summary>
        /// Raised from UpdateGUI before the new HTML is loaded. Having no subscriber is allowed,
        /// because it is null-checked.
        /// </summary>
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;

        /// <summary>
        /// Discovery runs once here, after the controls exist and before the panel's VisibleChanged
        /// first triggers UpdateGUI.
        /// </summary>
        public UserFormThirdPartyNinjaTrader()
        {
            InitializeComponent();

            NinjaTraderTools.FindInstallations();
        }

        /// <summary>
        /// If called off the UI thread, it re-invokes itself synchronously with the same three
        /// arguments. The delegate type from WebPageLoadClass must match this signature.
        /// </summary>
        private void SetHtmlPanel(HtmlEditor panel, string data, int tag)
        {
            if (panel.InvokeRequired)
            {
                var d = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
                Invoke(d, new object[] { panel, data, tag });
            }
            else
            {
                // Discovery runs again before every load, so each report refresh also rescans for
                // installations.
                NinjaTraderTools.FindInstallations();
                panel.Tag = tag;
                panel.LoadDocument(data);
                // This checks the "amibroker" integration. When called from UpdateGUI, the
                // btnInstall state set here is overwritten straight after the call returns.
                if (OBVEREN.Integration.AppInstalled("amibroker") == false)
                {
                    btnInstall.Enabled = false;
                }
                else
                {
                    btnInstall.Enabled = true;
                }
            }
        }

        public delegate void GenericEmptyHandler();

        /// <summary>
        /// Order matters: first the report text, then the host callback, then the HTML load. Only
        /// after that comes button state: all three are enabled, then conditions disable some.
        /// </summary>
        public void UpdateGUI()
        {
            if (InvokeRequired)
            {
                var d = new GenericEmptyHandler(UpdateGUI);
                Invoke(d);
            }
            else
            {
                var text = getNinjaTraderStatusInfo(true);
                if (DoCallbackToMainAssembly_UpdateGUI != null)
                    DoCallbackToMainAssembly_UpdateGUI();

                SetHtmlPanel(htmlEditorAmiBroker, text, 0);

                btnAddAmiBrokerInstallation.Enabled = true;
                bntReinstallAmiBroker.Enabled = true;
                btnInstall.Enabled = true;

                // Paths are built by plain concatenation, so DataPth must end with a separator. If
                // either data file is missing, all three buttons are disabled. Otherwise only
                // Install depends on the "ninjatrader" integration check.
                if (File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") == false || File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") == false)
                {
                    btnAddAmiBrokerInstallation.Enabled = false;
                    bntReinstallAmiBroker.Enabled = false;
                    btnInstall.Enabled = false;
                }
                else
                {
                    if (OBVEREN.Integration.AppInstalled("ninjatrader") == false)
                    {
                        btnInstall.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the status report. The reference versions come from the application's own BinPth
        /// copies of the two DLLs, and each installation's Plugins copies are compared with them.
        /// With inHtml false, only the line breaks and colour spans change; the table and center
        /// tags are still emitted.
        /// </summary>
        private string getNinjaTraderStatusInfo(bool inHtml)
        {
            var res = "";
            // Shared by every FileVersionInfo read below, including the per-installation reads
            // inside the loop.
            var vi = default(FileVersionInfo);
            var ndiVersion = "Does not exist";
            var ndiPluginVersion = "Does not exist";
            // An exception while reading either reference version returns only the error text,
            // with no table.
            try
            {
                if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
                {
                    vi = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");
                    // Builds "Major.Minor.Build.Private" from the product version, e.g. 1.2.3.4.
                    // Comparisons below are plain string equality on this form.
                    ndiVersion = vi.ProductMajorPart + "." + vi.ProductMinorPart + "." + vi.ProductBuildPart + "." + vi.ProductPrivatePart;
                }

                if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel-NinjaTrader.dll"))
                {
                    vi = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-NinjaTrader.dll");
                    ndiPluginVersion = vi.ProductMajorPart + "." + vi.ProductMinorPart + "." + vi.ProductBuildPart + "." + vi.ProductPrivatePart;
                }
            }
            catch
            {
                res = "Error retrieving version data!";
                return res;
            }

            var sNewLine = "\n";
            var sRed = "";
            var sGreen = "";
            var sEndFont = "";
            if (inHtml)
            {
                sNewLine = "</br>";
                sRed = "<span style=\"color:red\">";
                sGreen = "<span style=\"color:green\">";
                sEndFont = "</span>";
                // The style block is added only in HTML mode and sets the font for the whole
                // document.
                res += "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt;height:100%}';</style></head>";
            }

            try
            {
                // When either data file is missing, the report ends here with just the
                // instructions. The version checks above still ran, but their results are unused.
                if (File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") == false || File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") == false)
                {
                    res += "<br><br>The NinjaTrader plugin cannot be installed since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";
                    return res;
                }

                res += "<center><b>NinjaTrader Programs</b></center>";
                res += sNewLine;
                // Each status entry becomes one table row. An empty list falls through to the "not
                // found" text.
                var plugins_status = OBVEREN.Integration.GetPluginStatus("NinjaTrader");
                if (plugins_status.Count > 0)
                {
                    res += "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Location</td><td>NinjaTrader Version</td><td>Status</td><td>Plugin Version</td><td>Notifications</td></tr>";
                    foreach (var plugin_status in plugins_status)
                    {
                        res += "<tr>";
                        res += "<td>" + plugin_status.Folder + "</td>";
                        res += "<td>" + plugin_status.Version + "</td>";

                        // Per-installation copies are read from the Plugins subfolder. A missing
                        // data DLL shows as "Not Found" and a missing plugin DLL as "-".
                        var dataInterfaceVersion = "Not Found";
                        if (File.Exists(plugin_status.Folder + "\\Plugins\\EllaRel.DataAccess.API.dll"))
                        {
                            vi = FileVersionInfo.GetVersionInfo(plugin_status.Folder + "\\Plugins\\EllaRel.DataAccess.API.dll");
                            dataInterfaceVersion = vi.ProductMajorPart + "." + vi.ProductMinorPart + "." + vi.ProductBuildPart +
                                                   "." + vi.ProductPrivatePart;
                        }

                        var pluginInterfaceVersion = "-";
                        if (File.Exists(plugin_status.Folder + "\\Plugins\\EllaRel-NinjaTrader.dll"))
                        {
                            vi = FileVersionInfo.GetVersionInfo(plugin_status.Folder + "\\Plugins\\EllaRel-NinjaTrader.dll");
                            pluginInterfaceVersion = vi.ProductMajorPart + "." + vi.ProductMinorPart + "." +
                                                     vi.ProductBuildPart +
                                                     "." + vi.ProductPrivatePart;
                        }


                        // Precedence: a fully matching installed entry shows OK; otherwise a data
                        // DLL mismatch is reported before a plugin DLL mismatch; any entry not
                        // marked installed shows Not Installed whatever files exist. For example,
                        // if the reference data DLL is absent ("Does not exist") and the folder
                        // copy is absent ("Not Found"), an installed entry shows Data Interface
                        // Wrong Version.
                        if (plugin_status.Installed && dataInterfaceVersion == ndiVersion && pluginInterfaceVersion == ndiPluginVersion)
                            res += "<td>" + sGreen + " OK" + sEndFont + "</td>";
                        else if (plugin_status.Installed && dataInterfaceVersion != ndiVersion)
                            res += "<td>" + sRed + " Data Interface Wrong Version " + dataInterfaceVersion + sNewLine + "Expected " + ndiVersion + sEndFont + "</td>";
                        else if (plugin_status.Installed && pluginInterfaceVersion != ndiPluginVersion)
                            res += "<td>" + sRed + " Plugin Wrong Version " + pluginInterfaceVersion + sNewLine + "Expected " + ndiPluginVersion + sEndFont + "</td>";
                        else
                            res += "<td>" + sRed + " Not Installed " + sEndFont + "</td>";

                        // This column repeats the folder's plugin version, even when the status
                        // cell already reported a mismatch.
                        res += "<td>" + pluginInterfaceVersion + "</td>";
                        res += "<td>" + plugin_status.Message + "</td>";

                        res += "</tr>";
                    }

                    res += "</table></center>";
                }
                else
                {
                    // With HTML off this still emits plain text, because sNewLine is "\n".
                    res += sNewLine + "NinjaTrader does not appear to be installed on this computer, or is installed in a non-standard location and cannot be found.  If NinjaTrader has already been installed, click the \"Add NinjaTrader Location\" button below to select the location.";
                }

                res += sNewLine;

                // A summary of the application's own data interface DLL, independent of any
                // NinjaTrader folder.
                res += "<center><b>Alvolix Data Interface</b><br>";
                if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
                {
                    res += sNewLine + "Version " + ndiVersion + "<br>";
                }
                else
                {
                    res += sNewLine + "Data interface is MISSING<br>";
                }

                res += "</center>";
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// The integration report is logged before and after the rescan, so the log shows what
        /// discovery changed. The message box is given a timeout value, and UpdateGUI runs only
        /// after it returns.
        /// </summary>
        private void bntReinstall_Click(object sender, System.EventArgs e)
        {
            var strMsg = @"Alvolix Data NinjaTrader plugin - Searching...";
            Alvolix.G.Cfg.AddLogLine("Refresh button clicked");
            Alvolix.G.Cfg.AddLogLine("Prior to refresh:\r\n" + OBVEREN.Integration.ReportIntegrations("NinjaTrader"));

            NinjaTraderTools.FindInstallations();

            NorMsgBoxEx.Show(this, "Searching for additional NinjaTrader installations complete", strMsg, MessageBoxButtons.OK, MessageBoxExIcon.Information, 10000, TimeoutResult.Default, true);

            UpdateGUI();

            Alvolix.G.Cfg.AddLogLine("After refresh:\r\n" + OBVEREN.Integration.ReportIntegrations("NinjaTrader"));
        }

        /// <summary>
        /// Only a folder that directly contains NinjaTrader.exe is accepted. Its product version is
        /// stored with the path, and the report is then refreshed. Cancelling the dialog does
        /// nothing.
        /// </summary>
        private void btnAddInstallation_Click(object sender, EventArgs e)
        {
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = @"Browse to the root folder of the NinjaTrader installation you wish to add.";
            if (folderBrowserDialogGeneral.ShowDialog() == DialogResult.OK)
            {
                var sPath = folderBrowserDialogGeneral.SelectedPath;
                if (File.Exists(sPath + "\\NinjaTrader.exe"))
                {
                    var vi = FileVersionInfo.GetVersionInfo(sPath + "\\NinjaTrader.exe");
                    var version = vi.ProductMajorPart + "." + vi.ProductMinorPart + "." + vi.ProductBuildPart + "." + vi.ProductPrivatePart;
                    OBVEREN.Integration.StoreExePath("NinjaTrader", sPath, version, true);
                    UpdateGUI();
                }
                else
                {
                    var applicationCaption = "NinjaTrader not found";
                    try
                    {
                        // The caption is prefixed with the running executable's name. If reading
                        // the main module throws, the plain caption is kept.
                        applicationCaption = System.IO.Path.GetFileNameWithoutExtension(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName) + " - " + applicationCaption;
                    }
                    catch
                    {
                    }
                    NorMsgBoxEx.Show(this.ParentForm, "The NinjaTrader program (NinjaTrader.exe) could not be found in " + sPath, applicationCaption, MessageBoxButtons.OK, MessageBoxExIcon.Asterisk, true);
                }
            }
        }

        /// <summary>
        /// Installs the plugin into every known NinjaTrader location, after checking that
        /// NinjaTrader is not running and that at least one location is stored.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            Alvolix.G.Cfg.AddLogLine("NinjaTrader plugin install button clicked");
            Alvolix.G.Cfg.AddLogLine("Prior to install:\r\n" + OBVEREN.Integration.ReportIntegrations("NinjaTrader"));

            // Looks for a top-level window of NinjaTrader's class. Either button stops here; the
            // install below does not run while NinjaTrader is open.
            if (FindWindow(Alvolix.Utils.NgEnumWindows.GetClassName("NinjaTrader"), null) != IntPtr.Zero)
            {
                var strMsg = "Alvolix Data NinjaTrader plugin - installation cannot proceed";
                NorMsgBoxEx.Show(ParentForm, "The installation cannot proceed because an instance of NinjaTrader was found to be running. Click \"OK\" and then shut down NinjaTrader before trying again." +
                    "\n" + "\n" + "If no instance of NinjaTrader appears to be open, then reboot your machine before trying again.", strMsg, MessageBoxButtons.OKCancel, MessageBoxExIcon.Exclamation, true);
                Alvolix.G.Cfg.AddLogLine("NinjaTrader plugin install cancelled");
                return;
            }

            // Locations come from the stored integration data, which includes paths added by hand
            // and found by discovery.
            var ninjaTraderPaths = OBVEREN.Integration.GetApplicationPaths("NinjaTrader", false);


            // With no stored locations, nothing is logged and the report is not refreshed.
            if (ninjaTraderPaths.Count == 0)
            {
                NorMsgBoxEx.Show(this.ParentForm, "NinjaTrader was not found on this computer.  Click the Add NinjaTrader Location button.", "Alvolix RightEgde Plugin Installation", MessageBoxButtons.OK, MessageBoxExIcon.Exclamation);
                return;
            }

            // Return codes from InstallPlugin: a negative value marks a problem and zero marks an
            // old version. Any other value sets neither flag. Every location is attempted, even
            // after a failure.
            var bProblem = false;
            var bOldVersion = false;
            foreach (var ninjaTraderPath in ninjaTraderPaths)
            {
                var retStatus = NinjaTraderTools.InstallPlugin(ninjaTraderPath);
                if (retStatus < 0)
                    bProblem = true;
                if (retStatus == 0)
                    bOldVersion = true;
            }
            // The report is refreshed and the result logged before any message appears, so the
            // panel already shows the new state while the user reads it.
            UpdateGUI();
            Alvolix.G.Cfg.AddLogLine("After install:\r\n" + OBVEREN.Integration.ReportIntegrations("NinjaTrader"));

            // A problem at any location outranks an old version. Success is reported only when
            // neither flag was set.
            if (bProblem)
                NorMsgBoxEx.Show(this.ParentForm, "There were problems installing the plugins could not be installed correctly.", "Alvolix RightEgde Plugin Installation", MessageBoxButtons.OK, MessageBoxExIcon.Exclamation);
            else if (bOldVersion)
                NorMsgBoxEx.Show(this.ParentForm, "An old version of NinjaTrader was found.  You need to be using Build 54.", "Alvolix RightEgde Plugin Installation", MessageBoxButtons.OK, MessageBoxExIcon.Exclamation);
            else
                NorMsgBoxEx.Show(this.ParentForm, "NinjaTrader Plugin install successfullly", "Alvolix RightEgde Plugin Installation");
        }

        /// <summary>
        /// This fires on both show and hide, so each visibility change rebuilds the report and
        /// reruns discovery.
        /// </summary>
        private void htmlEditorAmiBroker_VisibleChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        /// <summary>
        /// Disposes the designer-created components container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the control. It wires the three bottom buttons to their click
        /// handlers and the report panel's VisibleChanged to UpdateGUI. btnSubToolsReturn is public
        /// and gets no Click handler in this class.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UserFormThirdPartyNinjaTrader));
            var superToolTipInstall = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItemInstall = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItemInstall = new DevExpress.Utils.ToolTipItem();
            var superToolTipAdd = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItemAdd = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItemAdd = new DevExpress.Utils.ToolTipItem();
            var superToolTipRefresh = new DevExpress.Utils.SuperToolTip();
            var toolTipTitleItemRefresh = new DevExpress.Utils.ToolTipTitleItem();
            var toolTipItemRefresh = new DevExpress.Utils.ToolTipItem();
            panelControl24 = new DevExpress.XtraEditors.PanelControl();
            btnInstall = new DevExpress.XtraEditors.SimpleButton();
            btnAddAmiBrokerInstallation = new DevExpress.XtraEditors.SimpleButton();
            bntReinstallAmiBroker = new DevExpress.XtraEditors.SimpleButton();
            groupControl9 = new DevExpress.XtraEditors.GroupControl();
            htmlEditorAmiBroker = new HtmlEditor();
            btnSubToolsReturn = new DevExpress.XtraEditors.SimpleButton();
            labelControl88 = new DevExpress.XtraEditors.LabelControl();
            labelControl89 = new DevExpress.XtraEditors.LabelControl();
            pictureBox34 = new System.Windows.Forms.PictureBox();
            folderBrowserDialogGeneral = new FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)panelControl24).BeginInit();
            panelControl24.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl9).BeginInit();
            groupControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox34).BeginInit();
            SuspendLayout();
            // 
            // panelControl24
            // 
            panelControl24.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelControl24.Controls.Add(btnInstall);
            panelControl24.Controls.Add(btnAddAmiBrokerInstallation);
            panelControl24.Controls.Add(bntReinstallAmiBroker);
            panelControl24.Controls.Add(groupControl9);
            panelControl24.Controls.Add(btnSubToolsReturn);
            panelControl24.Controls.Add(labelControl88);
            panelControl24.Controls.Add(labelControl89);
            panelControl24.Controls.Add(pictureBox34);
            panelControl24.Dock = DockStyle.Fill;
            panelControl24.Location = new System.Drawing.Point(0, 0);
            panelControl24.LookAndFeel.SkinName = "Office 2010 Blue";
            panelControl24.LookAndFeel.UseDefaultLookAndFeel = false;
            panelControl24.Name = "panelControl24";
            panelControl24.Size = new System.Drawing.Size(450, 434);
            panelControl24.TabIndex = 6;
            // 
            // btnInstall
            // 
            btnInstall.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnInstall.Image = (System.Drawing.Image)resources.GetObject("btnInstall.Image");
            btnInstall.Location = new System.Drawing.Point(305, 408);
            btnInstall.LookAndFeel.SkinName = "Office 2010 Blue";
            btnInstall.LookAndFeel.UseDefaultLookAndFeel = false;
            btnInstall.Name = "btnInstall";
            btnInstall.Size = new System.Drawing.Size(140, 21);
            toolTipTitleItemInstall.Text = "Install Plugin";
            toolTipItemInstall.LeftIndent = 6;
            toolTipItemInstall.Text = "Make sure that all instances of NinjaTrader are closed before attempting to install the plugin.";
            superToolTipInstall.Items.Add(toolTipTitleItemInstall);
            superToolTipInstall.Items.Add(toolTipItemInstall);
            btnInstall.SuperTip = superToolTipInstall;
            btnInstall.TabIndex = 39;
            btnInstall.Text = "Install Plugin";
            btnInstall.Click += new EventHandler(btnInstall_Click);
            // 
            // btnAddAmiBrokerInstallation
            // 
            btnAddAmiBrokerInstallation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnAddAmiBrokerInstallation.Image = (System.Drawing.Image)resources.GetObject("btnAddAmiBrokerInstallation.Image");
            btnAddAmiBrokerInstallation.Location = new System.Drawing.Point(10, 408);
            btnAddAmiBrokerInstallation.LookAndFeel.SkinName = "Office 2010 Blue";
            btnAddAmiBrokerInstallation.LookAndFeel.UseDefaultLookAndFeel = false;
            btnAddAmiBrokerInstallation.Name = "btnAddAmiBrokerInstallation";
            btnAddAmiBrokerInstallation.Size = new System.Drawing.Size(165, 21);
            toolTipTitleItemAdd.Text = "Add NinjaTrader Location";
            toolTipItemAdd.LeftIndent = 6;
            toolTipItemAdd.Text = "Click to add an NinjaTrader location not already shown above.";
            superToolTipAdd.Items.Add(toolTipTitleItemAdd);
            superToolTipAdd.Items.Add(toolTipItemAdd);
            btnAddAmiBrokerInstallation.SuperTip = superToolTipAdd;
            btnAddAmiBrokerInstallation.TabIndex = 38;
            btnAddAmiBrokerInstallation.Text = "Add NinjaTrader Location";
            btnAddAmiBrokerInstallation.Click += new EventHandler(btnAddInstallation_Click);
            // 
            // bntReinstallAmiBroker
            // 
            bntReinstallAmiBroker.Anchor = AnchorStyles.Bottom;
            bntReinstallAmiBroker.Image = (System.Drawing.Image)resources.GetObject("bntReinstallAmiBroker.Image");
            bntReinstallAmiBroker.Location = new System.Drawing.Point(192, 408);
            bntReinstallAmiBroker.LookAndFeel.SkinName = "Office 2010 Blue";
            bntReinstallAmiBroker.LookAndFeel.UseDefaultLookAndFeel = false;
            bntReinstallAmiBroker.Name = "bntReinstallAmiBroker";
            bntReinstallAmiBroker.Size = new System.Drawing.Size(90, 21);
            toolTipTitleItemRefresh.Text = "Refresh";
            toolTipItemRefresh.LeftIndent = 6;
            toolTipItemRefresh.Text = "Click to recheck NinjaTrader locations and other information.";
            superToolTipRefresh.Items.Add(toolTipTitleItemRefresh);
            superToolTipRefresh.Items.Add(toolTipItemRefresh);
            bntReinstallAmiBroker.SuperTip = superToolTipRefresh;
            bntReinstallAmiBroker.TabIndex = 37;
            bntReinstallAmiBroker.Text = "Refresh";
            bntReinstallAmiBroker.Click += new EventHandler(bntReinstall_Click);
            // 
            // groupControl9
            // 
            groupControl9.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupControl9.Controls.Add(htmlEditorAmiBroker);
            groupControl9.Location = new System.Drawing.Point(8, 109);
            groupControl9.LookAndFeel.SkinName = "Office 2010 Blue";
            groupControl9.LookAndFeel.UseDefaultLookAndFeel = false;
            groupControl9.Name = "groupControl9";
            groupControl9.Size = new System.Drawing.Size(437, 293);
            groupControl9.TabIndex = 36;
            // 
            // htmlEditorAmiBroker
            // 
            htmlEditorAmiBroker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            htmlEditorAmiBroker.BackColor = System.Drawing.SystemColors.Window;
            htmlEditorAmiBroker.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
            htmlEditorAmiBroker.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            htmlEditorAmiBroker.DefaultComposeSettings.Enabled = true;
            htmlEditorAmiBroker.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
            htmlEditorAmiBroker.DefaultPreamble = EncodingType.UTF8;
            htmlEditorAmiBroker.DocumentEncoding = EncodingType.WindowsCurrent;
            htmlEditorAmiBroker.IsActivationEnabled = false;
            htmlEditorAmiBroker.IsActiveContentEnabled = false;
            htmlEditorAmiBroker.IsContextMenuEnabled = false;
            htmlEditorAmiBroker.Location = new System.Drawing.Point(2, 20);
            htmlEditorAmiBroker.Name = "htmlEditorAmiBroker";
            htmlEditorAmiBroker.SelectionAlignment = HorizontalAlignment.Left;
            htmlEditorAmiBroker.SelectionBackColor = System.Drawing.Color.Empty;
            htmlEditorAmiBroker.SelectionBullets = false;
            htmlEditorAmiBroker.SelectionFont = null;
            htmlEditorAmiBroker.SelectionForeColor = System.Drawing.Color.Empty;
            htmlEditorAmiBroker.SelectionNumbering = false;
            htmlEditorAmiBroker.Size = new System.Drawing.Size(434, 272);
            htmlEditorAmiBroker.TabIndex = 25;
            htmlEditorAmiBroker.Text = "htmlEditor1";
            htmlEditorAmiBroker.VisibleChanged += new EventHandler(htmlEditorAmiBroker_VisibleChanged);
            // 
            // btnSubToolsReturn
            // 
            btnSubToolsReturn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSubToolsReturn.Appearance.Font = new System.Drawing.Font("Tahoma", 11f);
            btnSubToolsReturn.Appearance.Options.UseFont = true;
            btnSubToolsReturn.Image = (System.Drawing.Image)resources.GetObject("btnSubToolsReturn.Image");
            btnSubToolsReturn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            btnSubToolsReturn.Location = new System.Drawing.Point(405, 2);
            btnSubToolsReturn.LookAndFeel.SkinName = "Office 2010 Blue";
            btnSubToolsReturn.LookAndFeel.UseDefaultLookAndFeel = false;
            btnSubToolsReturn.Name = "btnSubToolsReturn";
            btnSubToolsReturn.Size = new System.Drawing.Size(43, 43);
            btnSubToolsReturn.TabIndex = 30;
            // 
            // labelControl88
            // 
            labelControl88.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelControl88.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl88.Location = new System.Drawing.Point(78, 38);
            labelControl88.LookAndFeel.SkinName = "Office 2010 Blue";
            labelControl88.Name = "labelControl88";
            labelControl88.Size = new System.Drawing.Size(316, 39);
            labelControl88.TabIndex = 9;
            labelControl88.Text = "Shows information about NinjaTrader installations found on your machine.\r\n\r\n";
            // 
            // labelControl89
            // 
            labelControl89.Appearance.Font = new System.Drawing.Font("Tahoma", 12f, System.Drawing.FontStyle.Bold);
            labelControl89.Location = new System.Drawing.Point(78, 13);
            labelControl89.LookAndFeel.SkinName = "Office 2010 Blue";
            labelControl89.Name = "labelControl89";
            labelControl89.Size = new System.Drawing.Size(245, 19);
            labelControl89.TabIndex = 8;
            labelControl89.Text = "NinjaTrader Status && Settings";
            // 
            // pictureBox34
            // 
            pictureBox34.Image = (System.Drawing.Image)resources.GetObject("pictureBox34.Image");
            pictureBox34.Location = new System.Drawing.Point(8, 13);
            pictureBox34.Name = "pictureBox34";
            pictureBox34.Size = new System.Drawing.Size(64, 64);
            pictureBox34.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox34.TabIndex = 7;
            pictureBox34.TabStop = false;
            // 
            // folderBrowserDialogGeneral
            // 
            folderBrowserDialogGeneral.ShowNewFolderButton = false;
            // 
            // UserFormThirdPartyNinjaTrader
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelControl24);
            Name = "UserFormThirdPartyNinjaTrader";
            Size = new System.Drawing.Size(450, 434);
            ((System.ComponentModel.ISupportInitialize)panelControl24).EndInit();
            panelControl24.ResumeLayout(false);
            panelControl24.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupControl9).EndInit();
            groupControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pictureBox34).EndInit();
            ResumeLayout(false);
        }
    }
}
