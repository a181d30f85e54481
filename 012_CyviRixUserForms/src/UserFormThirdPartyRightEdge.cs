/*
 * Builds a status and settings panel for the RightEdge integration. It gathers installation
 * folders from OBVEREN.Integration, compares the version stamps of two plugin DLLs in each
 * installation's Plugins folder with the copies in BinPth, and shows the result as HTML in
 * htmlEditorAmiBroker. UpdateGUI is the single refresh path: it moves to the UI thread, rescans,
 * builds the HTML through getRightEdgeStatusInfo, raises DoCallbackToMainAssembly_UpdateGUI and
 * sets the button states. Refresh, a successful add and a completed install each end by calling
 * UpdateGUI. Installing needs both .ngdb files in DataPth and no running rightedge.exe.
 */
namespace CyviRix.UserForms
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using Alvolix.Utils.MessageBoxExLib;
	using Alvolix.Utils;
	using DevExpress.XtraEditors;
	using NduThirdPartyWealthLab.UserForms;

	/// <summary>
	/// Settings panel for RightEdge. It lists the RightEdge installations found, their versions,
	/// and whether the Alvolix Data plugin in each one matches the copies shipped in BinPth.
	/// </summary>
	public class UserFormThirdPartyRightEdge : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Designer container; Dispose releases it only when it has been created.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.PanelControl panelControl24;
		private DevExpress.XtraEditors.LabelControl labelControl88;
		private DevExpress.XtraEditors.LabelControl labelControl89;
		private System.Windows.Forms.PictureBox pictureBox34;
		private DevExpress.XtraEditors.GroupControl groupControl9;
		/// <summary>
		/// Read-only HTML view that shows the status report; its VisibleChanged event triggers a
		/// full refresh.
		/// </summary>
		private onlyconnect.HtmlEditor htmlEditorAmiBroker;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogGeneral;
		/// <summary>
		/// Public so the hosting form can attach its own handler; no Click handler is wired to it
		/// in this class.
		/// </summary>
		public DevExpress.XtraEditors.SimpleButton btnSubToolsReturn;
		private DevExpress.XtraEditors.SimpleButton btnInstall;
		private DevExpress.XtraEditors.SimpleButton btnAddAmiBrokerInstallation;
		private DevExpress.XtraEditors.SimpleButton bntReinstallAmiBroker;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// Raised by UpdateGUI on every refresh, after the status HTML is built but before it is
		/// loaded into the panel.
		/// </summary>
		public event CallbackToMainAssembly_UpdateGUIEvent DoCallbackToMainAssembly_UpdateGUI;
		public delegate void CallbackToMainAssembly_UpdateGUIEvent();

		/// <summary>
		/// The installation scan runs after the controls exist, so later refreshes start from
		/// folders already found.
		/// </summary>
		public UserFormThirdPartyRightEdge()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Distribution.RightEdgeTools.FindInstallations();
		}

		/// <summary>
		/// Loads HTML into an editor from any thread. The tag is stored before the document loads.
		/// </summary>
		void SetHtmlPanel(
			onlyconnect.HtmlEditor panel,
			string data,
			int tag)
		{
			// Off the UI thread, the call is re-sent to this same method through Invoke, which
			// blocks until the UI thread has run it. The delegate type must keep the (HtmlEditor,
			// string, int) signature.
			if (panel.InvokeRequired)
			{
				WebPageLoadClass.SetHtmlPanelCallback del = new WebPageLoadClass.SetHtmlPanelCallback(SetHtmlPanel);
				this.Invoke(del, new object[] { panel, data, tag });
			}
			else
			{
				panel.Tag = tag;
				panel.LoadDocument(data);
			}
		}

		public delegate void GenericEmptyHandler();

		/// <summary>
		/// Rescans installations, rebuilds the status HTML and resets the buttons. It is safe to
		/// call from worker threads because it re-enters itself on the UI thread.
		/// </summary>
		public void UpdateGUI()
		{
			// Invoke waits for the UI-thread pass, and the return keeps the worker thread from
			// touching controls.
			if (this.InvokeRequired)
			{
				GenericEmptyHandler del = new GenericEmptyHandler(UpdateGUI);
				this.Invoke(del);
				return;
			}

			Distribution.RightEdgeTools.FindInstallations();

			string htmlStatusInfo = getRightEdgeStatusInfo(true);

			if (this.DoCallbackToMainAssembly_UpdateGUI != null)
				DoCallbackToMainAssembly_UpdateGUI();
			SetHtmlPanel(htmlEditorAmiBroker, htmlStatusInfo, 0);
			// All three buttons are enabled first so that each refresh starts from a known state;
			// the checks below then switch off what can't be used.
			btnAddAmiBrokerInstallation.Enabled = true;
			bntReinstallAmiBroker.Enabled = true;
			btnInstall.Enabled = true;

			#region DISABLE BUTTONS IF INSTALLING, OR IF NEED UDAPTE
			// If either database file is missing, every action is disabled and the install-state
			// check is skipped.
			if (!File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb")
				|| !File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb"))
			{
				this.btnAddAmiBrokerInstallation.Enabled = false;
				this.bntReinstallAmiBroker.Enabled = false;
				this.btnInstall.Enabled = false;

				return;
			}
			else
			{
				// With both files present, only Install depends on whether the integration reports
				// the application as installed.
				if (!OBVEREN.Integration.AppInstalled("rightedge")) this.btnInstall.Enabled = false;
			}
			#endregion DISABLE BUTTONS IF INSTALLING, OR IF NEED UDAPTE
		}

		/// <summary>
		/// Returns the status report. When inHtml is true, line breaks become tags and the states
		/// are coloured; otherwise plain newlines and no spans are used.
		/// </summary>
		private string getRightEdgeStatusInfo(bool inHtml)
		{
			FileVersionInfo version;
			// Reference versions come from the copies in BinPth. A missing file yields "Does not
			// exist", which never equals the installed-side fallbacks "Not Found" or "-", so such
			// a row can't show OK.
			string dataInterfaceVersion = "Does not exist";
			if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll"))
			{
				version = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");
				dataInterfaceVersion = version.ProductMajorPart + "."
					+ version.ProductMinorPart + "."
					+ version.ProductBuildPart + "."
					+ version.ProductPrivatePart;
			}

			string pluginVersion = "Does not exist";
			if (File.Exists(Alvolix.G.Cfg.BinPth + "EllaRel-RightEdge.dll"))
			{
				version = FileVersionInfo.GetVersionInfo(Alvolix.G.Cfg.BinPth + "EllaRel-RightEdge.dll");
				pluginVersion = version.ProductMajorPart + "."
					+ version.ProductMinorPart + "."
					+ version.ProductBuildPart + "."
					+ version.ProductPrivatePart;
			}
			

			string htmlStatusInfo = "";

			string lf = "\n";
			string startRed = "";
			string startGreen = "";
			string endTag = "";
			if (inHtml)
			{
				lf = @"</br>";
				startRed = "<span style=\"color:red\">";
				startGreen = "<span style=\"color:green\">";
				endTag = "</span>";
				htmlStatusInfo += @"<head><style>body, th, td, p, span, a, div, li, ul, ol{font-family:geneva,helvetica,arial,""lucida sans"",sans-serif;font-size:10pt;height:100%}';</style></head>";
			}

			try
			{
				// Same file check as UpdateGUI; without these files the report is only the update
				// instruction.
				if (!File.Exists(Alvolix.G.Cfg.DataPth + "core.ngdb") || !File.Exists(Alvolix.G.Cfg.DataPth + "ndu_integrations.ngdb") )
				{
					htmlStatusInfo += "<br><br>The RightEdge plugin cannot be installed since there are essential files missing.  "
						+ "This can happen if you have just installed OBVEREN but have not yet run an update.  Please click the "
						+ "<b>Update</b> tab and then click the <b>Check for Updates</b> button.</body>";
					return htmlStatusInfo;
				}

				htmlStatusInfo += @"<center><b>RightEdge</b></center>";

				List<OBVEREN.Integration.PluginStatus> reStatus = OBVEREN.Integration.GetPluginStatus("rightedge");


				// Counts entries whose folder still exists and holds rightedge.exe. Any positive
				// count switches from the not-found message to the two tables.
				int found = 0;
				foreach (OBVEREN.Integration.PluginStatus installation in reStatus)
				{
					if (Directory.Exists(installation.Folder) && File.Exists(installation.Folder + "\\rightedge.exe")) found++;
				}

				if (found > 0)
				{
					htmlStatusInfo += @"<center><table border=1 cellspacing=1 cellpadding=2 style=""border-collapse: collapse"" align=""center""><tr bgcolor=#CCCCCC><td>Location</td><td>Version</td></tr>";
					// First table: one row per entry that passes the same rightedge.exe test used
					// for the count.
					foreach (OBVEREN.Integration.PluginStatus installation in reStatus)
					{
						if (Directory.Exists(installation.Folder) && File.Exists(installation.Folder + "\\rightedge.exe"))
						{
							htmlStatusInfo += "<tr>";
							htmlStatusInfo += @"<td>" + installation.Folder + "</td>";
							htmlStatusInfo += @"<td>" + installation.Version + "</td>";
							htmlStatusInfo += "</tr>";
						}
					}
					htmlStatusInfo += "</table></center>";
				}

				if (found > 0)
				{
					OBVEREN.Integration.GetPluginStatus("rightedge");
					htmlStatusInfo += @"<br><center><b>Alvolix Data plugin</b></center>";
					htmlStatusInfo += @"<center><table border=1 cellspacing=1 cellpadding=2 style=""border-collapse: collapse"" align=""center""><tr bgcolor=#CCCCCC><td>Location</td><td>Version</td><td>Status</td></tr>";
					// Second table: this filter differs from the first, since an entry needs only
					// an existing Plugins subfolder, whether or not rightedge.exe is present.
					foreach (OBVEREN.Integration.PluginStatus s in reStatus)
					{
						if (Directory.Exists(s.Folder) && Directory.Exists(s.Folder + "\\Plugins"))
						{
							htmlStatusInfo += "<td>" + s.Folder + "\\Plugins </td>";
							
							string installedNUDDataInterfaceVersion = "Not Found";
							if (File.Exists(s.Folder + "\\Plugins\\EllaRel.DataAccess.API.dll"))
							{
								version = FileVersionInfo.GetVersionInfo(s.Folder + "\\Plugins\\EllaRel.DataAccess.API.dll");
								installedNUDDataInterfaceVersion = version.ProductMajorPart + "."
									 + version.ProductMinorPart + "."
									 + version.ProductBuildPart + "."
									 + version.ProductPrivatePart;
							}
							
							string installedPluginVersion = "-";
							if (File.Exists(s.Folder + "\\Plugins\\EllaRel-RightEdge.dll"))
							{
								version = FileVersionInfo.GetVersionInfo(s.Folder + "\\Plugins\\EllaRel-RightEdge.dll");
								installedPluginVersion = version.ProductMajorPart + "."
									 + version.ProductMinorPart + "."
									 + version.ProductBuildPart + "."
									 + version.ProductPrivatePart;
							}

							htmlStatusInfo += "<td>" + installedPluginVersion + "</td>";

							// OK only when the entry is flagged Installed and both DLL versions
							// match the BinPth copies exactly.
							if (s.Installed && installedNUDDataInterfaceVersion == dataInterfaceVersion
								&& installedPluginVersion == pluginVersion)
							{
								htmlStatusInfo += "<td>" + startGreen + " OK" + endTag + "</td>";
							}
							else
							{
								// Checks run in order: a data-interface mismatch is reported
								// before a plugin mismatch, and an entry not flagged Installed
								// shows Not Installed whatever its versions.
								if (s.Installed && installedNUDDataInterfaceVersion != dataInterfaceVersion)
									htmlStatusInfo += "<td>" + startRed + " Data Interface Wrong Version " + installedNUDDataInterfaceVersion
										+ lf + "Expected " + dataInterfaceVersion
										+ endTag + lf + s.Message + "</td>";

								else if (s.Installed && installedPluginVersion != pluginVersion)
									htmlStatusInfo += "<td>" + startRed + " Plugin Wrong Version " + installedPluginVersion
										+ lf + "Expected " + pluginVersion + endTag + lf + s.Message + "</td>";

								else htmlStatusInfo += "<td>" + startRed + " Not Installed " + endTag + "</td>";

							
							}
							htmlStatusInfo += "</tr>";
						}
					}
					htmlStatusInfo += "</table></center>";
				}
				else
				{
					htmlStatusInfo += lf + "RightEdge does not appear to be installed on this computer, or is installed in a non-standard location and cannot be found.  If RightEdge has already been installed, click the \"Add RightEdge  Location\" button below to select the location.";
				}
				
				htmlStatusInfo += lf;

			}
			catch
			{
			}

			// Any exception while building ends the build early, and the markup gathered up to
			// that point is returned.
			return htmlStatusInfo;
		}

		/// <summary>
		/// Refresh button: writes the integration report to the log before and after a rescan, so
		/// the two log entries show what the scan changed.
		/// </summary>
		private void bntReinstall_Click(object sender, System.EventArgs e)
		{
			string heading = "Alvolix Data RightEdge plugin - Searching...";
			Alvolix.G.Cfg.AddLogLine("Refresh button clicked");
			Alvolix.G.Cfg.AddLogLine("Prior to refresh:\r\n" + OBVEREN.Integration.ReportIntegrations("rightedge"));
			Distribution.RightEdgeTools.FindInstallations();
			NorMsgBoxEx.Show(this, "Searching for additional RightEdge installations complete", heading,
				System.Windows.Forms.MessageBoxButtons.OK, MessageBoxExIcon.Information, 10000, TimeoutResult.Default, true);
			// Refresh runs after the timed notice, and FindInstallations runs again inside it.
			UpdateGUI();
			Alvolix.G.Cfg.AddLogLine("After refresh:\r\n" + OBVEREN.Integration.ReportIntegrations("rightedge"));
		}

		/// <summary>
		/// Lets the user register a folder by hand. It is accepted only if rightedge.exe sits
		/// directly in the chosen folder.
		/// </summary>
		private void btnAddInstallation_Click(object sender, System.EventArgs e)
		{
			folderBrowserDialogGeneral.RootFolder = System.Environment.SpecialFolder.MyComputer;
			folderBrowserDialogGeneral.SelectedPath = System.Environment.GetEnvironmentVariable("ProgramFiles");
			folderBrowserDialogGeneral.Description = "Browse to the root folder of the RightEdge installation you wish to add.";
			if (folderBrowserDialogGeneral.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string path = folderBrowserDialogGeneral.SelectedPath;
				if (System.IO.File.Exists(path + @"\rightedge.exe"))
				{
					var version = FileVersionInfo.GetVersionInfo(path + @"\rightedge.exe");
					string versionNumber = version.ProductMajorPart + "."
					   + version.ProductMinorPart + "."
					   + version.ProductBuildPart + "."
					   + version.ProductPrivatePart;
					// Stores the folder together with the executable's product version, then
					// refreshes so the new entry appears in the tables.
					OBVEREN.Integration.StoreExePath("rightedge", path, versionNumber, true);
					UpdateGUI();
				}
				else
				{
					string heading = "Alvolix Data RightEdge plugin - RightEdge not found";
					try
					{
						// Prefixes the heading with the running program's file name; if reading
						// the main module fails, the plain heading is kept.
						heading = System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) + " - " + heading;
					}
					catch { }
					Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
						this.ParentForm,
						"The RightEdge program (RightEdge.exe) could not be found in " + path,
						heading,
						System.Windows.Forms.MessageBoxButtons.OK,
						Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Warning,
						true
						);
				}
			}
		}

		/// <summary>
		/// Installs the plugin into every registered folder, but only when no rightedge.exe process
		/// is running and at least one folder is known.
		/// </summary>
		private void btnInstall_Click(object sender, System.EventArgs e)
		{
			bool reRunning = false;

			Alvolix.G.Cfg.AddLogLine("RightEdge plugin install button clicked");
			Alvolix.G.Cfg.AddLogLine("Prior to install:\r\n" + OBVEREN.Integration.ReportIntegrations("rightedge"));

			// Check if rightedge.exe is running
			if (Alvolix.Utils.NgProcessUtils.DetectExecutableRunning("rightedge.exe"))
			{
				reRunning = true;
			}

			// Closed all RightEdge instances then try to install 
			List<string> reFolders = OBVEREN.Integration.GetApplicationPaths("rightedge", false);
			string initialHeading = "Alvolix Data RightEdge plugin - ";
			if (reRunning)
			{
				Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
					this.ParentForm,
					"The installation cannot proceed because an instance of RightEdge was found to be running."
					+ " Click \"OK\" and then shut down RightEdge before trying again.\n\nIf no instance of RightEdge appears to be open, then reboot your machine before trying again.",
					initialHeading + "installation cannot proceed",
					System.Windows.Forms.MessageBoxButtons.OK,
					Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error,
					true
					);

				Alvolix.G.Cfg.AddLogLine("RightEdge plugin install cancelled due to RightEdge still running");
				return;
			}
			else if (reFolders.Count == 0)
			{
				Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
					this.ParentForm,
					"RightEdge was not found on this computer.  Click the Add RightEdge Location button.",
					initialHeading + "installation cannot proceed",
					System.Windows.Forms.MessageBoxButtons.OK,
					Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error
					);
				return;
			}
			else
			{
				bool errors = false;
				bool warnings = false;
				foreach (string f in reFolders)
				{
					// Result codes: below zero sets the error flag, zero sets the warning flag,
					// above zero sets neither. For folders returning 1, 0 and -1, both flags are
					// set.
					int result = Distribution.RightEdgeTools.InstallPlugin(f);
					if (result < 0) errors = true;
					if (result == 0) warnings = true;
				}

				UpdateGUI();
				Alvolix.G.Cfg.AddLogLine("After install:\r\n" + OBVEREN.Integration.ReportIntegrations("rightedge"));
				// Errors take precedence over warnings, so in the 1, 0, -1 example only the
				// failure message is shown.
				if (errors)
				{
					Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
						this.ParentForm,
						"There were problems installing the RightEdge msgboxplugin.",
						initialHeading + "installation failed",
						System.Windows.Forms.MessageBoxButtons.OK,
						Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error
						);
				}
				else
				{
					if (warnings)
						Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
							this.ParentForm,
							"An old version of RightEdge was found that isn't compatible with the latest Alvolix Data plugin.",
							initialHeading + "wrong RightEdge version found",
							System.Windows.Forms.MessageBoxButtons.OK,
							Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error
							);
					else
						Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(
							this.ParentForm,
							"RightEdge Plugin installed successfullly.",
							initialHeading + "installation succeeded"
							);
				}
			}
		}

		/// <summary>
		/// Fires on both show and hide, so each time the panel appears it shows a fresh scan.
		/// </summary>
		private void htmlEditorAmiBroker_VisibleChanged(object sender, System.EventArgs e)
		{
			UpdateGUI();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer-generated layout: it creates the controls, tooltips and skins and wires the
		/// three Click handlers and the VisibleChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserFormThirdPartyRightEdge));
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
			this.panelControl24 = new DevExpress.XtraEditors.PanelControl();
			this.btnInstall = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddAmiBrokerInstallation = new DevExpress.XtraEditors.SimpleButton();
			this.bntReinstallAmiBroker = new DevExpress.XtraEditors.SimpleButton();
			this.groupControl9 = new DevExpress.XtraEditors.GroupControl();
			this.htmlEditorAmiBroker = new onlyconnect.HtmlEditor();
			this.btnSubToolsReturn = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl88 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl89 = new DevExpress.XtraEditors.LabelControl();
			this.pictureBox34 = new System.Windows.Forms.PictureBox();
			this.folderBrowserDialogGeneral = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.panelControl24)).BeginInit();
			this.panelControl24.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl9)).BeginInit();
			this.groupControl9.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).BeginInit();
			this.SuspendLayout();
			// 
			// panelControl24
			// 
			this.panelControl24.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panelControl24.Controls.Add(this.btnInstall);
			this.panelControl24.Controls.Add(this.btnAddAmiBrokerInstallation);
			this.panelControl24.Controls.Add(this.bntReinstallAmiBroker);
			this.panelControl24.Controls.Add(this.groupControl9);
			this.panelControl24.Controls.Add(this.btnSubToolsReturn);
			this.panelControl24.Controls.Add(this.labelControl88);
			this.panelControl24.Controls.Add(this.labelControl89);
			this.panelControl24.Controls.Add(this.pictureBox34);
			this.panelControl24.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControl24.Location = new System.Drawing.Point(0, 0);
			this.panelControl24.LookAndFeel.SkinName = "Office 2010 Blue";
			this.panelControl24.LookAndFeel.UseDefaultLookAndFeel = false;
			this.panelControl24.Name = "panelControl24";
			this.panelControl24.Size = new System.Drawing.Size(450, 434);
			this.panelControl24.TabIndex = 6;
			// 
			// btnInstall
			// 
			this.btnInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInstall.Image = ((System.Drawing.Image)(resources.GetObject("btnInstall.Image")));
			this.btnInstall.Location = new System.Drawing.Point(305, 408);
			this.btnInstall.LookAndFeel.SkinName = "Office 2010 Blue";
			this.btnInstall.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btnInstall.Name = "btnInstall";
			this.btnInstall.Size = new System.Drawing.Size(140, 21);
			toolTipTitleItem1.Text = "Install Plugin";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = "Make sure that all instances of RightEdge are closed before attempting to install the plugin.";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			this.btnInstall.SuperTip = superToolTip1;
			this.btnInstall.TabIndex = 39;
			this.btnInstall.Text = "Install Plugin";
			this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
			// 
			// btnAddAmiBrokerInstallation
			// 
			this.btnAddAmiBrokerInstallation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAddAmiBrokerInstallation.Image = ((System.Drawing.Image)(resources.GetObject("btnAddAmiBrokerInstallation.Image")));
			this.btnAddAmiBrokerInstallation.Location = new System.Drawing.Point(10, 408);
			this.btnAddAmiBrokerInstallation.LookAndFeel.SkinName = "Office 2010 Blue";
			this.btnAddAmiBrokerInstallation.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btnAddAmiBrokerInstallation.Name = "btnAddAmiBrokerInstallation";
			this.btnAddAmiBrokerInstallation.Size = new System.Drawing.Size(165, 21);
			toolTipTitleItem2.Text = "Add RightEdge Location";
			toolTipItem2.LeftIndent = 6;
			toolTipItem2.Text = "Click to add an RightEdge location not already shown above.";
			superToolTip2.Items.Add(toolTipTitleItem2);
			superToolTip2.Items.Add(toolTipItem2);
			this.btnAddAmiBrokerInstallation.SuperTip = superToolTip2;
			this.btnAddAmiBrokerInstallation.TabIndex = 38;
			this.btnAddAmiBrokerInstallation.Text = "Add RightEdge Location";
			this.btnAddAmiBrokerInstallation.Click += new System.EventHandler(this.btnAddInstallation_Click);
			// 
			// bntReinstallAmiBroker
			// 
			this.bntReinstallAmiBroker.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.bntReinstallAmiBroker.Image = ((System.Drawing.Image)(resources.GetObject("bntReinstallAmiBroker.Image")));
			this.bntReinstallAmiBroker.Location = new System.Drawing.Point(193, 408);
			this.bntReinstallAmiBroker.LookAndFeel.SkinName = "Office 2010 Blue";
			this.bntReinstallAmiBroker.LookAndFeel.UseDefaultLookAndFeel = false;
			this.bntReinstallAmiBroker.Name = "bntReinstallAmiBroker";
			this.bntReinstallAmiBroker.Size = new System.Drawing.Size(90, 21);
			toolTipTitleItem3.Text = "Refresh";
			toolTipItem3.LeftIndent = 6;
			toolTipItem3.Text = "Click to recheck RightEdge locations and other information.";
			superToolTip3.Items.Add(toolTipTitleItem3);
			superToolTip3.Items.Add(toolTipItem3);
			this.bntReinstallAmiBroker.SuperTip = superToolTip3;
			this.bntReinstallAmiBroker.TabIndex = 37;
			this.bntReinstallAmiBroker.Text = "Refresh";
			this.bntReinstallAmiBroker.Click += new System.EventHandler(this.bntReinstall_Click);
			// 
			// groupControl9
			// 
			this.groupControl9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl9.Controls.Add(this.htmlEditorAmiBroker);
			this.groupControl9.Location = new System.Drawing.Point(8, 109);
			this.groupControl9.LookAndFeel.SkinName = "Office 2010 Blue";
			this.groupControl9.LookAndFeel.UseDefaultLookAndFeel = false;
			this.groupControl9.Name = "groupControl9";
			this.groupControl9.Size = new System.Drawing.Size(437, 293);
			this.groupControl9.TabIndex = 36;
			// 
			// htmlEditorAmiBroker
			// 
			this.htmlEditorAmiBroker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.htmlEditorAmiBroker.BackColor = System.Drawing.SystemColors.Window;
			this.htmlEditorAmiBroker.DefaultComposeSettings.BackColor = System.Drawing.Color.White;
			this.htmlEditorAmiBroker.DefaultComposeSettings.DefaultFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.htmlEditorAmiBroker.DefaultComposeSettings.Enabled = true;
			this.htmlEditorAmiBroker.DefaultComposeSettings.ForeColor = System.Drawing.Color.Black;
			this.htmlEditorAmiBroker.DefaultPreamble = onlyconnect.EncodingType.UTF8;
			this.htmlEditorAmiBroker.DocumentEncoding = onlyconnect.EncodingType.WindowsCurrent;
			this.htmlEditorAmiBroker.IsActivationEnabled = false;
			this.htmlEditorAmiBroker.IsActiveContentEnabled = false;
			this.htmlEditorAmiBroker.IsContextMenuEnabled = false;
			this.htmlEditorAmiBroker.Location = new System.Drawing.Point(2, 20);
			this.htmlEditorAmiBroker.Name = "htmlEditorAmiBroker";
			this.htmlEditorAmiBroker.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.htmlEditorAmiBroker.SelectionBackColor = System.Drawing.Color.Empty;
			this.htmlEditorAmiBroker.SelectionBullets = false;
			this.htmlEditorAmiBroker.SelectionFont = null;
			this.htmlEditorAmiBroker.SelectionForeColor = System.Drawing.Color.Empty;
			this.htmlEditorAmiBroker.SelectionNumbering = false;
			this.htmlEditorAmiBroker.Size = new System.Drawing.Size(434, 272);
			this.htmlEditorAmiBroker.TabIndex = 25;
			this.htmlEditorAmiBroker.Text = "htmlEditor1";
			this.htmlEditorAmiBroker.VisibleChanged += new System.EventHandler(this.htmlEditorAmiBroker_VisibleChanged);
			// 
			// btnSubToolsReturn
			// 
			this.btnSubToolsReturn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSubToolsReturn.Appearance.Font = new System.Drawing.Font("Tahoma", 11F);
			this.btnSubToolsReturn.Appearance.Options.UseFont = true;
			this.btnSubToolsReturn.Image = ((System.Drawing.Image)(resources.GetObject("btnSubToolsReturn.Image")));
			this.btnSubToolsReturn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btnSubToolsReturn.Location = new System.Drawing.Point(405, 2);
			this.btnSubToolsReturn.LookAndFeel.SkinName = "Office 2010 Blue";
			this.btnSubToolsReturn.LookAndFeel.UseDefaultLookAndFeel = false;
			this.btnSubToolsReturn.Name = "btnSubToolsReturn";
			this.btnSubToolsReturn.Size = new System.Drawing.Size(43, 43);
			this.btnSubToolsReturn.TabIndex = 30;
			// 
			// labelControl88
			// 
			this.labelControl88.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelControl88.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl88.Location = new System.Drawing.Point(78, 38);
			this.labelControl88.LookAndFeel.SkinName = "Office 2010 Blue";
			this.labelControl88.Name = "labelControl88";
			this.labelControl88.Size = new System.Drawing.Size(316, 39);
			this.labelControl88.TabIndex = 9;
			this.labelControl88.Text = "Shows information about RightEdge installations found on your machine.\r\n\r\n";
			// 
			// labelControl89
			// 
			this.labelControl89.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labelControl89.Location = new System.Drawing.Point(78, 13);
			this.labelControl89.LookAndFeel.SkinName = "Office 2010 Blue";
			this.labelControl89.Name = "labelControl89";
			this.labelControl89.Size = new System.Drawing.Size(231, 19);
			this.labelControl89.TabIndex = 8;
			this.labelControl89.Text = "RightEdge Status && Settings";
			// 
			// pictureBox34
			// 
			this.pictureBox34.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox34.Image")));
			this.pictureBox34.Location = new System.Drawing.Point(8, 13);
			this.pictureBox34.Name = "pictureBox34";
			this.pictureBox34.Size = new System.Drawing.Size(64, 64);
			this.pictureBox34.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox34.TabIndex = 7;
			this.pictureBox34.TabStop = false;
			// 
			// folderBrowserDialogGeneral
			// 
			this.folderBrowserDialogGeneral.ShowNewFolderButton = false;
			// 
			// UserFormThirdPartyRightEdge
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelControl24);
			this.Name = "UserFormThirdPartyRightEdge";
			this.Size = new System.Drawing.Size(450, 434);
			((System.ComponentModel.ISupportInitialize)(this.panelControl24)).EndInit();
			this.panelControl24.ResumeLayout(false);
			this.panelControl24.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl9)).EndInit();
			this.groupControl9.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox34)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
