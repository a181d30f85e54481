using System;
using System.Drawing;
using System.Windows.Forms;
using CalriNex;
using DevExpress.XtraEditors;
using EllaRel.WatchListLibrary;

namespace Alvolix
{
    /// <summary>
    /// Navigation of the main window. The left column holds one PanelControl "tab" per area, each
    /// with a sub-tab panel under it that names the open sub-page; tabControlMain shows the pages
    /// with its tab headers cut away (ResetTabRegion).
    /// </summary>
    public partial class MainForm
    {
        /// <summary>The sub-pages that have a caption under their area's tab.</summary>
        public enum SubTab
        {
            InformationEditions,
            InformationSubscription,
            InformationExchanges,
            InformationHolidays,
            InformationWorldClock,
            InformationActivityLog,
            SettingBalloon,
            SettingDatabaseLocation,
            SettingDiagnostics,
            SettingUpdateType,
            SettingComputerUsage,
            SettingProgramStart,
            SettingLogin,
            SettingProxy,
            ThirdPartyStatus,
            ToolsExportManager
        }

        private static readonly Color selectedTabColor = Color.White;

        /// <summary>
        /// Cuts the tab headers off tabControlMain, so only the page area shows. The region is set
        /// again whenever the control is resized.
        /// </summary>
        private void ResetTabRegion()
        {
            if (tabControlMain.TabCount == 0)
                return;
            Rectangle page = tabControlMain.DisplayRectangle;
            tabControlMain.Region = new Region(new Rectangle(page.Left - 1, page.Top - 1, tabControlMain.Width - page.Left + 1, tabControlMain.Height - page.Top + 1));
            tabControlMain.SizeChanged -= tabControlMain_SizeChanged;
            tabControlMain.SizeChanged += tabControlMain_SizeChanged;
        }

        private void tabControlMain_SizeChanged(object sender, EventArgs e)
        {
            ResetTabRegion();
        }

        private PanelControl[] LeftTabs
        {
            get { return new[] { tabUpdate, tabDatabase, tabInformation, tabSettings, tabIntegration, tabTools, tabWatchlistLib }; }
        }

        /// <summary>Marks one left tab as the selected one.</summary>
        private void SelectTab(PanelControl tab)
        {
            foreach (PanelControl t in LeftTabs)
            {
                bool selected = t == tab;
                t.Appearance.BackColor = selected ? selectedTabColor : SystemColors.Control;
                t.Appearance.Options.UseBackColor = selected;
                t.BackColor = selected ? selectedTabColor : SystemColors.Control;
                t.BorderStyle = selected ? DevExpress.XtraEditors.Controls.BorderStyles.Simple : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            }
            // As on a resize (MainForm_SizeChanged_1): the plug-in gallery and the sync info are
            // brought up to date while the Integration tab is selected, and hidden otherwise.
            isIntergrationTabSelected = tab == tabIntegration;
            if (isIntergrationTabSelected)
                UpdateThirdPartySyncSGUI();
            else
                ShowThirdPartySycnInfo(false);
        }

        /// <summary>Back to an area's main page: every sub-tab caption is hidden.</summary>
        private void SelectMainTab()
        {
            foreach (Control c in new Control[] { subTabSettings, panelBackgroundLineSettings, subTabInformation, panelBackgroundLineSubscription,
                                                  subTabRelatedDB, panelBackgroundLineRelatedDB, subTabTools, panelBackgroundLineTools })
            {
                c.Visible = false;
            }
        }

        /// <summary>The window as it comes up: the update page.</summary>
        private void showMainTab()
        {
            SelectMainTab();
            SelectTab(tabUpdate);
            tabControlMain.SelectedTab = pageUpdate;
        }

        /// <summary>
        /// Shows the caption of a sub-page under its area's tab; a plug-in's page shows the
        /// plug-in's name. The caller selects the tab and the page.
        /// </summary>
        private void ShowSubTab(SubTab subTab, ThirdPartySources source)
        {
            SelectMainTab();
            switch (subTab)
            {
                case SubTab.ThirdPartyStatus:
                    lblSubRelatedDB.Text = NDUThirdPartyControl.ThirdPartyNameByType(source);
                    subTabRelatedDB.Visible = true;
                    panelBackgroundLineRelatedDB.Visible = true;
                    break;
                case SubTab.ToolsExportManager:
                    lblSubRelatedTools.Text = "Export Task Manager";
                    subTabTools.Visible = true;
                    panelBackgroundLineTools.Visible = true;
                    break;
                case SubTab.InformationEditions:
                case SubTab.InformationSubscription:
                case SubTab.InformationExchanges:
                case SubTab.InformationHolidays:
                case SubTab.InformationWorldClock:
                case SubTab.InformationActivityLog:
                case SubTab.SettingDiagnostics:
                    lblSubInformation.Text = SubTabCaption(subTab);
                    subTabInformation.Visible = true;
                    panelBackgroundLineSubscription.Visible = true;
                    break;
                default:
                    lblSubSettings.Text = SubTabCaption(subTab);
                    subTabSettings.Visible = true;
                    panelBackgroundLineSettings.Visible = true;
                    break;
            }
        }

        private static string SubTabCaption(SubTab subTab)
        {
            switch (subTab)
            {
                case SubTab.InformationEditions: return "Schedule";
                case SubTab.InformationSubscription: return "Subscriptions";
                case SubTab.InformationExchanges: return "Exchanges";
                case SubTab.InformationHolidays: return "Holidays";
                case SubTab.InformationWorldClock: return "World Clock";
                case SubTab.InformationActivityLog: return "Activity Log";
                case SubTab.SettingDiagnostics: return "Diagnostics";
                case SubTab.SettingBalloon: return "Alerts";
                case SubTab.SettingDatabaseLocation: return "Database Location";
                case SubTab.SettingUpdateType: return "Update Mode";
                case SubTab.SettingComputerUsage: return "Performance";
                case SubTab.SettingProgramStart: return "Program Start-up";
                case SubTab.SettingLogin: return "Log-in Details";
                case SubTab.SettingProxy: return "Connection";
            }
            return subTab.ToString();
        }

        private void ShowPage(SubTab subTab, PanelControl tab, TabPage page)
        {
            ShowSubTab(subTab, ThirdPartySources.None);
            SelectTab(tab);
            tabControlMain.SelectedTab = page;
        }

        private void ShowMainPage(PanelControl tab, TabPage page)
        {
            SelectMainTab();
            SelectTab(tab);
            tabControlMain.SelectedTab = page;
        }

        private void tabUpdate_Click(object sender, EventArgs e)
        {
            ShowMainPage(tabUpdate, pageUpdate);
        }

        private void lblUpdate_Click(object sender, EventArgs e)
        {
            ShowMainPage(tabUpdate, pageUpdate);
        }

        private void tabOther_Click(object sender, EventArgs e)
        {
            ShowMainPage(tabDatabase, pageDatabase);
        }

        private void lblInformation_Click(object sender, EventArgs e)
        {
            ShowMainPage(tabInformation, pageInformation);
        }

        private void lblSettMAIN_Click(object sender, EventArgs e)
        {
            ShowMainPage(tabSettings, pageSettingMain);
        }

        private void lblSettCompUsage_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.SettingComputerUsage, tabSettings, pageSettingCompUsage);
        }

        private void lblSettUpdateType_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.SettingUpdateType, tabSettings, pageSettingUpdate);
        }

        private void lblSettUserNamePass_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.SettingLogin, tabSettings, pageSettingsLogin);
        }

        private void lblSettProgStart_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.SettingProgramStart, tabSettings, pageSettingProgRun);
        }

        private void lblSettBalloonTips_Click(object sender, EventArgs e)
        {
            SelectBalloonSettingsTab();
        }

        private void picSettProxyConfig_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.SettingProxy, tabSettings, pageSettingManualProxy);
        }

        private void lblSubscriptions_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.InformationSubscription, tabInformation, pageSubs);
        }

        /// <summary>Exchanges.</summary>
        private void pictureBox18_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.InformationExchanges, tabInformation, pageExchanges);
        }

        /// <summary>Edition schedule.</summary>
        private void pictureBox19_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.InformationEditions, tabInformation, pageEditions);
        }

        /// <summary>Holidays.</summary>
        private void pictureBox20_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.InformationHolidays, tabInformation, pageHolidays);
        }

        /// <summary>World clock: the stock-market time zones.</summary>
        private void pictureBox26_Click(object sender, EventArgs e)
        {
            ShowPage(SubTab.InformationWorldClock, tabInformation, pageMktStkTZ);
        }

        /// <summary>
        /// Activity log: today's log of the user's actions (ConfigNDU.AddUserLogLine) in the text
        /// viewer; a message when there is none yet.
        /// </summary>
        private void pictureBox29_Click(object sender, EventArgs e)
        {
            string log = G.Cfg.LogPth + "NduUserLog." + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            if (System.IO.File.Exists(log))
            {
                try
                {
                    System.Diagnostics.Process.Start(log);
                    return;
                }
                catch (Exception ex)
                {
                    G.Cfg.AddLogLine("Could not open the activity log: " + ex.Message);
                }
            }
            Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "No activity has been logged today.", G.Cfg.Agent.nduProductName + " - Activity Log", MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Information);
        }

        /// <summary>An exchange's label or picture on the exchanges page opens its detail page.</summary>
        private void drillDownToExchangeDisplay(object sender, EventArgs e)
        {
            displayExchange = ((Control)sender).Name;
            ShowPage(SubTab.InformationExchanges, tabInformation, pageExchangeDetail);
        }

        private void labelSupportClick_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.feedupdater.example/support/");
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("Could not open the support page: " + ex.Message);
            }
        }

        /// <summary>
        /// The watch-list library page. The library control is made once, on the first visit,
        /// with its delete and rename events tied to the export-task checks in Main.GUI.cs.
        /// </summary>
        private void lblWatchlistsLib_Click(object sender, EventArgs e)
        {
            if (panelWatchListContainer.Controls.Count == 0)
            {
                var uc = new WatchlistLibraryUserControl();
                uc.OnClickWatchlistDelete += Uc_OnClickWatchlistDelete;
                uc.OnClickWatchlistRename += Uc_OnClickWatchlistRename;
                uc.Dock = DockStyle.Fill;
                panelWatchListContainer.Controls.Add(uc);
            }
            ShowMainPage(tabWatchlistLib, pageWatchlistLib);
        }

        private bool GetWatchlistLibVisibleState()
        {
            return true;
        }

        private bool GetToolsVisibleState()
        {
            return true;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            isFocused = true;
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            isFocused = false;
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            isFocused = this.ContainsFocus || Form.ActiveForm == this;
        }
    }
}
