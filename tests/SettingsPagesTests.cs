using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alvolix.Utils;
using Xunit;

namespace Alvolix.Tests
{
    // The main window's settings pages: each setting changed through the window's own controls
    // (so through its handlers), then read back from the registry and by a new window.
    public class SettingsPagesTests
    {
        public SettingsPagesTests()
        {
            new G(null, false);
        }

        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }

        static object Reg(string item) { return NduRegFuncs.ReadNduTradApps(item, null); }

        [Fact]
        public void UpdateModeTimeAndServerAreSavedAndReadBack()
        {
            using (var f = new MainForm())
            {
                Find<RadioButton>(f, "radioButtonUpdateMan").Checked = true;
                Assert.Equal(0, Convert.ToInt32(Reg("SyncSetting")));
                Assert.True(Find<RadioButton>(f, "rdoServer2").Enabled);
                Find<RadioButton>(f, "rdoServer2").Checked = true;
                Assert.Equal(2, G.Cfg.UserSelectedServerNr);
                Assert.Equal(2, Convert.ToInt32(Reg("Server")));

                Find<RadioButton>(f, "radioButtonUpdateSched").Checked = true;
                Assert.Equal(1, Convert.ToInt32(Reg("SyncSetting")));
                Assert.False(Find<RadioButton>(f, "rdoServer2").Enabled);
                Assert.Equal(0, Convert.ToInt32(Reg("Server")));
                Find<DevExpress.XtraEditors.TimeEdit>(f, "timeEditSingleUpdateTime").Time = DateTime.Today.AddHours(7.5);
            }
            Assert.Equal(new TimeSpan(7, 30, 0), NduRegFuncs.ReadNduTradApps("UserDefinedSyncTime", DateTime.MinValue).TimeOfDay);
            using (var f = new MainForm())
            {
                Assert.True(Find<RadioButton>(f, "radioButtonUpdateSched").Checked);
                Assert.True(Find<DevExpress.XtraEditors.TimeEdit>(f, "timeEditSingleUpdateTime").Enabled);
                Assert.Equal(new TimeSpan(7, 30, 0), Find<DevExpress.XtraEditors.TimeEdit>(f, "timeEditSingleUpdateTime").Time.TimeOfDay);
            }
        }

        [Fact]
        public void DownloadTypeIsStoredInTheOldSegmentedTypeOrder()
        {
            using (var f = new MainForm())
            {
                var cbo = Find<ComboBox>(f, "cboSegmentedDownloadType");
                cbo.SelectedIndex = 1;
                Assert.Equal(2, Convert.ToInt32(Reg("SegmentedType")));
                cbo.SelectedIndex = 2;
                Assert.Equal(1, Convert.ToInt32(Reg("SegmentedType")));
            }
            using (var f = new MainForm())
                Assert.Equal(2, Find<ComboBox>(f, "cboSegmentedDownloadType").SelectedIndex);
        }

        [Fact]
        public void ManualProxyIsSavedAndABadPortRefused()
        {
            using (var f = new MainForm())
            {
                Find<RadioButton>(f, "radioButtonManProxy").Checked = true;
                Assert.True(Find<Control>(f, "txtManualProxyURI").Enabled);
                Find<Control>(f, "txtManualProxyURI").Text = "proxy.local";
                Find<NumericUpDown>(f, "edtManualProxyPort").Value = 3128;
                Find<NumericUpDown>(f, "edtManualProxyPort").Value = 70000;
                Assert.Equal(AccessTypes.ManualProxy, G.Http.AccessType);
            }
            var http = new NDUHttp();
            Assert.Equal(AccessTypes.ManualProxy, http.AccessType);
            Assert.Equal("proxy.local", http.ProxyServerURI);
            Assert.Equal(3128, http.ProxyPort);
            using (var f = new MainForm())
            {
                Assert.True(Find<RadioButton>(f, "radioButtonManProxy").Checked);
                Find<RadioButton>(f, "radioButtonNoProxy").Checked = true;
                Assert.False(Find<Control>(f, "txtManualProxyURI").Enabled);
            }
            Assert.Equal((int)AccessTypes.NoProxy, Convert.ToInt32(Reg("AccessType")));
        }

        [Fact]
        public void LoginIsSavedEncodedAndABlankNameRefused()
        {
            using (var f = new MainForm())
            {
                Find<Control>(f, "txtUsername").Text = "member7";
                Find<Control>(f, "txtPassword1").Text = "s3cret";
                Find<Control>(f, "txtUsername").Text = " ";
                Assert.Equal("member7", G.Cfg.UserName);
            }
            Assert.Equal("member7", Reg("username"));
            Assert.Equal(NgUtils.EnDeCode("s3cret"), Reg("password"));
            Assert.NotEqual("s3cret", Reg("password"));
            using (var f = new MainForm())
                Assert.Equal("s3cret", Find<Control>(f, "txtPassword1").Text);
        }

        [Fact]
        public void ProgramStartAndAlertChoicesAreSavedAndReadBack()
        {
            using (var f = new MainForm())
            {
                Find<CheckBox>(f, "chkRunOnWindowsStart").Checked = true;
                Find<CheckBox>(f, "chkShowProgramAfterLoading").Checked = true;
                Find<CheckBox>(f, "chkRunOnWindowsStart").Checked = false;
                Assert.False(Find<CheckBox>(f, "chkShowProgramAfterLoading").Enabled);
                Find<CheckBox>(f, "chkShowAlertViaPopup").Checked = false;
                Find<NumericUpDown>(f, "numDiskSpaceLowLimit").Value = 12;
            }
            Assert.Equal(1, Convert.ToInt32(Reg("ShowWindowTypeOnStartup")));
            using (var f = new MainForm())
            {
                Assert.False(Find<CheckBox>(f, "chkRunOnWindowsStart").Checked);
                Assert.True(Find<CheckBox>(f, "chkShowProgramAfterLoading").Checked);
                Assert.False(Find<CheckBox>(f, "chkShowAlertViaPopup").Checked);
                Assert.Equal(12, Find<NumericUpDown>(f, "numDiskSpaceLowLimit").Value);
            }
        }

        // The database-location tab checks a typed folder when it is left: a refused one says why
        // and keeps the old path; a good one is saved once the user confirms it.
        [Fact]
        public void DatabaseLocationIsCheckedWhenTheTabIsLeft()
        {
            string old = G.Cfg.DataPth, good = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            object oldReg = Reg("DataPath");
            Directory.CreateDirectory(good + "google drive");
            try
            {
                using (var f = new MainForm())
                using (var boxes = new MessageBoxes(DialogResult.Cancel))
                {
                    Func<string, string> leave = path =>
                    {
                        boxes.Said.Clear();
                        Find<TextBox>(f, "txtDatabaseLocation").Text = path;
                        typeof(MainForm).GetMethod("tabDbLoc_Leave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
                        return string.Join("|", boxes.Said);
                    };
                    Assert.Contains("invalid", leave("relative/folder/"));
                    Assert.Contains("does not exist", leave(good + "missing/"));
                    Assert.Contains("Root drive", leave("/"));
                    Assert.Contains("cloud storage", leave(good + "google drive/"));
                    Assert.Equal(old, G.Cfg.DataPth);
                    boxes.Answer = DialogResult.Yes;
                    Assert.Contains("Do you wish to save", leave(good));
                    Assert.Equal(good, G.Cfg.DataPth);
                    Assert.Equal(good, Reg("DataPath"));
                }
            }
            finally
            {
                G.Cfg.DataPth = G.Cfg.SqlDbPth = old;
                if (oldReg == null)
                    NduRegFuncs.DeleteNduTradApps("DataPath");
                else
                    NduRegFuncs.WriteNduTradApps("DataPath", oldReg);
                Directory.Delete(good, true);
            }
        }
    }
}
