using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alvolix.Utils.MessageBoxExLib;

namespace CalriNex.UserForms
{
    /// <summary>
    /// Settings panel shared by the integrations that have no panel of their own. Like the
    /// RightEdge and Stator panels it shows an HTML status page of the installations recorded in
    /// ndu_integrations.ngdb, with Refresh, Add location, Install and Return buttons. The
    /// buttons stay disabled until DataPth holds core.ngdb and ndu_integrations.ngdb.
    /// </summary>
    public class UserFormThirdPartyGeneric : UserControl
    {
        public delegate void CallbackToMainAssembly_UpdateGUIEvent();
        public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;
        public delegate void GenericEmptyHandler();

        public DevExpress.XtraEditors.SimpleButton btnSubToolsReturn;
        private DevExpress.XtraEditors.SimpleButton btnInstall;
        private DevExpress.XtraEditors.SimpleButton btnAddInstallation;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private onlyconnect.HtmlEditor htmlEditorStatus;
        private FolderBrowserDialog folderBrowserDialogGeneral;

        private readonly string productName;    // shown in titles and the page
        private readonly string appName;        // applicationname in ndu_integrations.ngdb
        private readonly string[] exeNames;     // a chosen folder must hold one of these; none = any folder
        private readonly string pluginFile;     // plug-in file below an install folder, or null
        private readonly Action find;           // the tools' search, or null
        private readonly Action<string> install; // the tools' plug-in setup for one folder, or null

        protected UserFormThirdPartyGeneric(string productName, string appName, string[] exeNames, string pluginFile, Action find, Action<string> install)
        {
            this.productName = productName;
            this.appName = appName;
            this.exeNames = exeNames ?? new string[0];
            this.pluginFile = pluginFile;
            this.find = find;
            this.install = install;

            SuspendLayout();
            var title = new DevExpress.XtraEditors.LabelControl { Text = productName + " Status && Settings", Location = new Point(78, 13), AutoSize = true };
            title.Appearance.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            var info = new DevExpress.XtraEditors.LabelControl { Text = "Shows information about " + productName + " installations found on your machine.", Location = new Point(78, 42), AutoSize = true };
            var icon = new PictureBox { Location = new Point(8, 13), Size = new Size(64, 64) };
            btnSubToolsReturn = new DevExpress.XtraEditors.SimpleButton { Location = new Point(405, 2), Size = new Size(43, 43), Text = "<", Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var group = new DevExpress.XtraEditors.GroupControl { Location = new Point(8, 109), Size = new Size(437, 293), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            htmlEditorStatus = new onlyconnect.HtmlEditor { Dock = DockStyle.Fill };
            group.Controls.Add(htmlEditorStatus);
            btnAddInstallation = new DevExpress.XtraEditors.SimpleButton { Location = new Point(10, 408), Size = new Size(165, 21), Text = "Add " + productName + " Location", Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            btnRefresh = new DevExpress.XtraEditors.SimpleButton { Location = new Point(191, 408), Size = new Size(90, 21), Text = "Refresh", Anchor = AnchorStyles.Bottom };
            btnInstall = new DevExpress.XtraEditors.SimpleButton { Location = new Point(305, 408), Size = new Size(140, 21), Text = "Install Plugin", Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Visible = install != null };
            btnAddInstallation.Click += btnAddInstallation_Click;
            btnRefresh.Click += btnRefresh_Click;
            btnInstall.Click += btnInstall_Click;
            htmlEditorStatus.VisibleChanged += (s, e) => UpdateGUI();
            folderBrowserDialogGeneral = new FolderBrowserDialog { ShowNewFolderButton = false };

            AutoScaleDimensions = new SizeF(6F, 13F);   // scaled to the font, as the designer panels are
            AutoScaleMode = AutoScaleMode.Font;
            Size = new Size(450, 434);   // before the anchored controls are added
            Controls.AddRange(new Control[] { title, info, icon, btnSubToolsReturn, group, btnAddInstallation, btnRefresh, btnInstall });
            ResumeLayout(false);
            PerformLayout();
            find?.Invoke();
        }

        public void UpdateGUI()
        {
            if (InvokeRequired)
            {
                Invoke(new GenericEmptyHandler(UpdateGUI));
                return;
            }

            string html = getStatusInfo();
            if (DoCallbackToMainAssembly_UpdateGUI != null) DoCallbackToMainAssembly_UpdateGUI();
            htmlEditorStatus.LoadDocument(html);

            bool filesPresent = File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") && File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb");
            btnAddInstallation.Enabled = filesPresent;
            btnRefresh.Enabled = filesPresent;
            btnInstall.Enabled = filesPresent && OBVEREN.Integration.AppInstalled(appName);
        }

        private bool holdsProgram(string folder)
        {
            if (!Directory.Exists(folder)) return false;
            if (exeNames.Length == 0) return true;
            foreach (string exe in exeNames)
            {
                if (File.Exists(folder + "\\" + exe)) return true;
            }
            return false;
        }

        private static string fileVersion(string filename)
        {
            FileVersionInfo v = FileVersionInfo.GetVersionInfo(filename);
            return v.ProductMajorPart + "." + v.ProductMinorPart + "." + v.ProductBuildPart + "." + v.ProductPrivatePart;
        }

        private string getStatusInfo()
        {
            string s = "<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,\"lucida sans\",sans-serif;font-size:10pt}</style></head>";
            if (!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") || !File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb"))
            {
                return s + "<br><br>" + productName + " is not supported since there are essential files missing.  This can happen if you have just installed NDU but have not yet run an update.  Please click the <b>Update</b> tab and then click the <b>Check for Updates</b> button.";
            }

            s += "<center><b>" + productName + "</b></center><br>";
            var rows = new List<OBVEREN.Integration.PluginStatus>();
            foreach (OBVEREN.Integration.PluginStatus ps in OBVEREN.Integration.GetPluginStatus(appName))
            {
                if (holdsProgram(ps.Folder)) rows.Add(ps);
            }
            if (rows.Count == 0)
            {
                return s + "<center>" + productName + " does not appear to be installed on this computer, or is installed in a non-standard location.  Click the \"Add " + productName + " Location\" button below to select the location.</center>";
            }

            s += "<center><table border=1 cellspacing=1 cellpadding=2 style=\"border-collapse: collapse\" align=\"center\"><tr bgcolor=#CCCCCC><td>Location</td><td>Version</td>" + (pluginFile != null ? "<td>Alvolix Data plugin</td>" : "") + "</tr>";
            foreach (OBVEREN.Integration.PluginStatus ps in rows)
            {
                s += "<tr><td>" + ps.Folder + "</td><td>" + ps.Version + "</td>";
                if (pluginFile != null)
                {
                    string plugin = ps.Folder + "\\" + pluginFile;
                    s += File.Exists(plugin) ? "<td><span style=\"color:green\">" + fileVersion(plugin) + " OK</span></td>" : "<td><span style=\"color:red\">Not Installed</span> " + ps.Message + "</td>";
                }
                s += "</tr>";
            }
            return s + "</table></center>";
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            find?.Invoke();
            NorMsgBoxEx.Show("Searching for additional " + productName + " installations completed", "Alvolix Data " + productName + " plugin - Searching...",
                MessageBoxButtons.OK, MessageBoxExIcon.Info, 10000);
            UpdateGUI();
        }

        private void btnAddInstallation_Click(object sender, EventArgs e)
        {
            folderBrowserDialogGeneral.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialogGeneral.SelectedPath = Environment.GetEnvironmentVariable("ProgramFiles");
            folderBrowserDialogGeneral.Description = "Browse to the root folder of the " + productName + " installation you wish to add.";
            if (folderBrowserDialogGeneral.ShowDialog() != DialogResult.OK) return;

            string folder = folderBrowserDialogGeneral.SelectedPath;
            if (!holdsProgram(folder))
            {
                NorMsgBoxEx.Show("The " + productName + " program could not be found in " + folder, "Alvolix Data " + productName + " plugin - " + productName + " not found",
                    MessageBoxButtons.OK, MessageBoxExIcon.Warning);
                return;
            }
            string version = "";
            foreach (string exe in exeNames)
            {
                if (File.Exists(folder + "\\" + exe)) { version = fileVersion(folder + "\\" + exe); break; }
            }
            OBVEREN.Integration.StoreExePath(appName, folder, version, true);
            UpdateGUI();
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            Alvolix.G.Cfg.AddLogLine(productName + " plugin install requested");
            foreach (string folder in OBVEREN.Integration.GetApplicationPaths(appName, false))
            {
                install(folder);
            }
            UpdateGUI();
        }
    }
}
