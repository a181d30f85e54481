using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Alvolix
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void pictureBoxExport_Click(object sender, EventArgs e)
        {
            if (this.btnUpdate.Text == "Cancel Update" || this.btnUpdate.Text == "Cancel Export")
            {
                return;
            }
            ShowSubTab(MainForm.SubTab.ToolsExportManager, CalriNex.ThirdPartySources.CSI);
            SelectTab(this.tabTools);
            this.tabControlMain.SelectedTab = this.pageSubToolsExportTasks;
        }

        private void pageSubToolsExportTasks_Enter(object sender, EventArgs e)
        {
            try
            {
                string exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
                if (!System.IO.Directory.Exists(exportTaskConfigFolderName))
                {
                    System.IO.Directory.CreateDirectory(exportTaskConfigFolderName);
                }
            }
            catch(Exception ex)
            {
                G.Cfg.AddLogLine("*** Could not create ExportTasks folder inside " + System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks"));
                G.Cfg.AddLogLine(ex.ToString());
                return;
            }

            RefreshExportTaskList();
        }

        public void RefreshExportTaskList()
        {
            if (this.gridControlExportTasks.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(this.RefreshExportTaskList);
                this.Invoke(d);
                return;
            }
            selectedTaskCount = 0;

            string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks"),"*.ntf",System.IO.SearchOption.TopDirectoryOnly);
            Alvolix.Exporter.AlvolixTaskExporter task = new Alvolix.Exporter.AlvolixTaskExporter(G.Cfg.DataPth);
            this.dataExportTasks.BeginLoadData();
            this.gridViewExportTasks.BeginDataUpdate();
            try
            {
                this.dataExportTasks.Clear();
                foreach (var f in files)
                {
                    if (task.LoadTaskFromFile(f, out Alvolix.Exporter.AlvolixTaskClass tk) == Alvolix.Exporter.ExportOperationResult.Success)
                    {
                        string state = "Paused";
                        if (tk.IsEnabled)
                        {
                            state = "Active";
                        }
                        this.dataExportTasks.Rows.Add(false, System.IO.Path.GetFileNameWithoutExtension(f), state, cleanLastRun(tk.LastRun));
                    }
                }
            }
            catch
            {

            }
            finally
            {
                this.dataExportTasks.EndLoadData();
                this.gridViewExportTasks.EndDataUpdate();
            }
            refreshButtonStatusExportTaskManager();

        }

        private object cleanLastRun(DateTime lastRun)
        {
            if (lastRun == DateTime.MinValue)
            {
                return "Never";
            }
            return lastRun;
        }

        private void chkRunExportTasksAfterManualUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.inStartup)
            {
                return;
            }
            NduRegFuncs.WriteNduTradApps("RunExportTasksAfterManualUpdate", this.chkRunExportTasksAfterManualUpdate2.Checked);
        }

  
        private void chkRunExportTasksAfterScheduledUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.inStartup)
            {
                return;
            }
            NduRegFuncs.WriteNduTradApps("RunExportTasksAfterScheduledUpdate", this.chkRunExportTasksAfterScheduledUpdate2.Checked);
        }

        private void btnExportTaskRename_Click(object sender, EventArgs e)
        {
            string task = "";
            bool anythingSelectedToRename = false;
            foreach (DataRow dr in this.dataExportTasks.Rows)
            {
                if ((bool)(dr["selected"]) == true)
                {
                    task = (string)(dr["taskname"]);
                    anythingSelectedToRename = true;
                    break;
                }
            }
            if (!anythingSelectedToRename)
            {
                return;
            }
            var exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            string[] files = System.IO.Directory.GetFiles(exportTaskConfigFolderName, "*.ntf", System.IO.SearchOption.TopDirectoryOnly);
            var taskNames = new List<string>();
            foreach (var f in files)
            {
                taskNames.Add(System.IO.Path.GetFileNameWithoutExtension(f));
            }

            Alvolix.ExportTaskTools.FormExportTaskNameEdit frm = new ExportTaskTools.FormExportTaskNameEdit(task, taskNames);
            frm.IsRename = true;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Move aka Rename the task to the new name using the selected name
                var oldFileName = System.IO.Path.Combine(exportTaskConfigFolderName, task + ".ntf");
                var newFileName = System.IO.Path.Combine(exportTaskConfigFolderName, frm.SelectedName + ".ntf");
                try
                {
                    System.IO.File.Move(oldFileName, newFileName);

                    // Now change the internal name so it matches
                    Alvolix.Exporter.AlvolixTaskExporter task2 = new Alvolix.Exporter.AlvolixTaskExporter(G.Cfg.DataPth);
                    if (task2.LoadTaskFromFile(newFileName, out Alvolix.Exporter.AlvolixTaskClass tk2) == Alvolix.Exporter.ExportOperationResult.Success)
                    {
                        task2.Task.Name = frm.SelectedName;
                        task2.SaveCurrentTaskToFile();
                    }
                }
                catch(Exception ex)
                {
                    G.Cfg.AddLogLine("*** Could not Rename a task from " + oldFileName + " to " + newFileName);
                    Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "Could not Rename a task file from " + oldFileName + " to " + newFileName,
                    "Failed to Rename Task", MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error);
                    G.Cfg.AddLogLine(ex.ToString());
                    return;
                }
                RefreshExportTaskList();
            }
        }

        private void repositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
        {
            if (this.inStartup)
            {
                return;
            }
            this.gridViewExportTasks.PostEditor();
            refreshButtonStatusExportTaskManager();
        }

        private void refreshButtonStatusExportTaskManager()
        {
            if (this.selectedTaskCount == 1)
            {
                this.btnExportTaskRun.Enabled = this.btnExportTaskPauseUnpause.Enabled = this.btnExportTaskDelete.Enabled =
                    this.btnExportTaskClone.Enabled = this.btnExportTaskEdit.Enabled = this.btnExportTaskRename.Enabled = true;
            }
            else if (this.selectedTaskCount > 0)
            {
                this.btnExportTaskRun.Enabled = this.btnExportTaskPauseUnpause.Enabled = this.btnExportTaskDelete.Enabled = true;
                this.btnExportTaskClone.Enabled = this.btnExportTaskEdit.Enabled = this.btnExportTaskRename.Enabled = false;
            }
            else
            {
                this.btnExportTaskRun.Enabled = this.btnExportTaskPauseUnpause.Enabled = 
                    this.btnExportTaskDelete.Enabled = this.btnExportTaskClone.Enabled = this.btnExportTaskEdit.Enabled = this.btnExportTaskRename.Enabled = false;
            }
        }


        private void repositoryItemCheckEdit1_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                this.selectedTaskCount++;
            }
            else
            {
                this.selectedTaskCount--;
            }
        }

        private void btnExportTaskPauseUnpause_Click(object sender, EventArgs e)
        {
            string task = "";
            var exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            Alvolix.Exporter.AlvolixTaskExporter task2 = new Alvolix.Exporter.AlvolixTaskExporter(G.Cfg.DataPth);

            foreach (DataRow dr in this.dataExportTasks.Rows)
            {
                if ((bool)(dr["selected"]) == true)
                {
                    task = (string) (dr["taskname"]);
                    if (task2.LoadTaskFromName(task, out Alvolix.Exporter.AlvolixTaskClass tk2) == Alvolix.Exporter.ExportOperationResult.Success)
                    {
                        task2.Task.IsEnabled = !task2.Task.IsEnabled;
                        task2.SaveCurrentTaskToFile();
                    }
                }
            }
            RefreshExportTaskList();
        }


        private void btnExportTaskClone_Click(object sender, EventArgs e)
        {
            string task = "";
            bool anythingSelectedToClone = false;
            foreach (DataRow dr in this.dataExportTasks.Rows)
            {
                if ((bool)(dr["selected"]) == true)
                {
                    task = (string)(dr["taskname"]);
                    anythingSelectedToClone = true;
                    break;
                }
            }
            if (!anythingSelectedToClone)
            {
                return;
            }
            var exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            string[] files = System.IO.Directory.GetFiles(exportTaskConfigFolderName, "*.ntf", System.IO.SearchOption.TopDirectoryOnly);
            var taskNames = new List<string>();
            foreach (var f in files)
            {
                taskNames.Add(System.IO.Path.GetFileNameWithoutExtension(f));
            }

            Alvolix.ExportTaskTools.FormExportTaskNameEdit frm = new ExportTaskTools.FormExportTaskNameEdit(task, taskNames);
            frm.IsClone = true;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                // Copy the task to the new name using the selected name
  
                
                var oldFileName = System.IO.Path.Combine(exportTaskConfigFolderName, task + ".ntf");
                var newFileName = System.IO.Path.Combine(exportTaskConfigFolderName, frm.SelectedName + ".ntf");
                try
                {
                    System.IO.File.Copy(oldFileName, newFileName);

                    // Now change the internal name so it matches
                    Alvolix.Exporter.AlvolixTaskExporter task2 = new Alvolix.Exporter.AlvolixTaskExporter(G.Cfg.DataPth);
                    if (task2.LoadTaskFromFile(newFileName, out Alvolix.Exporter.AlvolixTaskClass tk2) == Alvolix.Exporter.ExportOperationResult.Success)
                    {
                        task2.Task.LastRun = DateTime.MinValue;
                        task2.Task.Name = frm.SelectedName;
                        task2.SaveCurrentTaskToFile();
                    }
                }
                catch(Exception ex)
                {
                    G.Cfg.AddLogLine("*** Could not Clone a task from " + oldFileName + " to " + newFileName);
                    Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "Could not Clone a task file from " + oldFileName + " to " + newFileName,
                    "Failed to Clone Task", MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error);
                    G.Cfg.AddLogLine(ex.ToString());
                    return;
                }
                RefreshExportTaskList();
            }
        }

        private void btnExportTaskDelete_Click(object sender, EventArgs e)
        {
   
            List<string> taskstoDel = new List<string>();
            string task = "";
            bool anythingSelectedToDel = false;
            foreach (DataRow dr in this.dataExportTasks.Rows)
            {
                if ((bool)(dr["selected"]) == true)
                {
                    task = (string)(dr["taskname"]);
                    anythingSelectedToDel = true;
                    taskstoDel.Add(task);
                }
            }
            if (!anythingSelectedToDel)
            {
                return;
            }
            var result = Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "Are you sure you wish to delete the selected task(s)?",
            " Confirm Delete Task(s)", MessageBoxButtons.YesNo, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Question);
            if (result == DialogResult.Yes)
            {

                var exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
                foreach (var tsk in taskstoDel)
                {
                    var filename = "";
                    try
                    {
                        filename = System.IO.Path.Combine(exportTaskConfigFolderName, tsk + ".ntf");
                  
                        System.IO.File.Delete(filename);
   
                    }
                    catch (Exception ex)
                    {
                        G.Cfg.AddLogLine("*** Could not Delete task " + filename);
                        Alvolix.Utils.MessageBoxExLib.NorMsgBoxEx.Show(this, "Could not Delete task file " + filename,
                            "Failed to Delete Task", MessageBoxButtons.OK, Alvolix.Utils.MessageBoxExLib.MessageBoxExIcon.Error);
                        G.Cfg.AddLogLine(ex.ToString());
                    }
                }
                RefreshExportTaskList();
            }
        }

        private void btnExportTaskEdit_Click(object sender, EventArgs e)
        {
            string task = "";
            bool anythingSelectedToEdit = false;
            foreach (DataRow dr in this.dataExportTasks.Rows)
            {
                if ((bool)(dr["selected"]) == true)
                {
                    task = (string)(dr["taskname"]);
                    anythingSelectedToEdit = true;
                    break;
                }
            }
            if (!anythingSelectedToEdit)
            {
                return;
            }
            
            Alvolix.Exporter.FormTaskEditor frm = new Alvolix.Exporter.FormTaskEditor(task);
            Alvolix.Utils.GenUtils.OnFormLoadPersistSizeHeight(new FormDetails() {Height = (int) NduRegFuncs.ReadNduTradApps("EditExportFormHeight", 790)}, frm);
            frm.FormClosing += Frm_FormClosing;
            var exportTaskConfigFolderName = System.IO.Path.Combine(G.Cfg.DataPth, "Configuration", "Export Tasks");
            frm.DataFolder = exportTaskConfigFolderName;
            if (frm.ShowDialog(this) != DialogResult.Cancel)
            {
                RefreshExportTaskList();
            }
        }

        private void Frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormDetails formDetails = new FormDetails();
            Alvolix.Utils.GenUtils.OnFormSavePersistSizePos(ref formDetails, (sender as Alvolix.Exporter.FormTaskEditor));
            NduRegFuncs.WriteNduTradApps("EditExportFormHeight", formDetails.Height);
        }


        public void StartExportSetupVisuals()
        {
            if (this.InvokeRequired || this.btnUpdate.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(this.StartExportSetupVisuals);
                this.Invoke(d);
                return;
            }

            this.btnUpdate.ToolTip = "Export is currently in progress";
            this.pbCurrent.ToolTip = "Export is currently in progress";
            this.pbTotal.ToolTip = "Export is currently in progress";
            this.btnUpdate.Enabled =true;
            this.groupUpdateProgress.Show();
            this.groupUpdateProgress.Left = this.groupStatusInfo.Left;
            this.groupUpdateProgress.Top = this.groupStatusInfo.Top;
            this.groupStatusInfo.Hide();

            // Disable all buttons
            this.setControlsEnableState(false);

            this.btnUpdate.Text = "Cancel Export";
            this.btnSynchronize.Enabled = false;

            // makes third party buttons visible or not, depending if user has activated them.
            ToggleThirdPartyItems(false);
            SelectMainTab();
            SelectTab(this.tabUpdate);
            this.tabControlMain.SelectedTab = this.pageUpdate;
        }


        public void StartPostProcessSetupVisuals()
        {
            if (this.InvokeRequired || this.btnUpdate.InvokeRequired)
            {
                GenericEmptyHandler d = new GenericEmptyHandler(this.StartPostProcessSetupVisuals);
                this.Invoke(d);
                return;
            }

            this.btnUpdate.ToolTip = "Post Processing is currently in progress";
            this.pbCurrent.ToolTip = "Post Processing is currently in progress";
            this.pbTotal.ToolTip = "Post Processing is currently in progress";
            this.btnUpdate.Enabled = true;
            this.groupUpdateProgress.Show();
            this.groupUpdateProgress.Left = this.groupStatusInfo.Left;
            this.groupUpdateProgress.Top = this.groupStatusInfo.Top;
            this.groupStatusInfo.Hide();

            // Disable all buttons
            this.setControlsEnableState(false);

            this.btnUpdate.Text = "Cancel";
            this.btnSynchronize.Enabled = false;

            // makes third party buttons visible or not, depending if user has activated them.
            ToggleThirdPartyItems(false);
            SelectMainTab();
            SelectTab(this.tabUpdate);
            this.tabControlMain.SelectedTab = this.pageUpdate;
        }

        private void PictureBox37_Click(object sender, System.EventArgs e)
        {
        }

        private void ComboBoxDatabaseSuffix_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void BtnFakeUnhandledException_Click(object sender, System.EventArgs e)
        {
            throw new Exception("This is a fake unhandled exception");
        }

        private void ButtonApplySuffix_Click(object sender, System.EventArgs e)
        {

        }

        private void labelControl68_Click(object sender, EventArgs e)
        {
            ShowSubTab(MainForm.SubTab.SettingUpdateType, CalriNex.ThirdPartySources.CSI);
            SelectTab(this.tabSettings);
            this.tabControlMain.SelectedTab = this.pageSettingUpdate;
        }

        private void labelControl78_Click(object sender, EventArgs e)
        {
            ShowSubTab(MainForm.SubTab.InformationEditions, CalriNex.ThirdPartySources.CSI);
            SelectTab(this.tabInformation);
            this.tabControlMain.SelectedTab = this.pageEditions;
        }

        private void labelHtmlEditionsReport_Click(object sender, EventArgs e)
        {
            if (G.Cfg.AgentID == 33 || G.Cfg.AgentID == 41)
            {
                System.Diagnostics.Process.Start("https://www.feedupdater.example/support/swseditionsreport.php?w=" + G.Cfg.UserName);

            }
            else
            {
                System.Diagnostics.Process.Start("https://www.feedupdater.example/support/editionsreport.php?w=" + G.Cfg.UserName);
            }
        }

        private void labelHtmlBulletinsArchive_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.feedupdater.example/support/bulletinarchive.php?w=" + G.Cfg.UserName);
        }

        private void labelHtmlVersionChangeLog_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://feedupdater.example/beta-testing-program/changelog.php");
        }

        private void MainForm_Load(
    object sender,
    System.EventArgs e)
        {

        }

        private void alertControl1_AlertClick(object sender, DevExpress.XtraBars.Alerter.AlertClickEventArgs e)
        {
            makeMainFormVisible();
        }

        private void makeMainFormVisible()
        {
            showMainTab();
            if (this.WindowState != FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Minimized;
            }
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void alertControl1_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
        {
            makeMainFormVisible();
        }
            
      private void alertControl1_HtmlElementMouseClick(object sender, DevExpress.XtraBars.Alerter.AlertHtmlElementMouseEventArgs e)
        {
            makeMainFormVisible();
        }

        private void PageSettSuffix_Enter(object sender, EventArgs e)
        {

        }

        private void btnAutomaticNetworkDiagnostics_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(G.Cfg.BinPth + "NDUAutomatedDiagnostics.exe"))
            {
                System.Diagnostics.Process.Start(G.Cfg.BinPth + "NDUAutomatedDiagnostics.exe");
            }
        }

        private void radioButtonUpdateAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (this.inStartup)
            {
                return;
            }
            UpdateSettingsGUI();
            UpdateStatusLabels();
        }

        private void timerSubscriptionFlasher_Tick(object sender, EventArgs e)
        {

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
