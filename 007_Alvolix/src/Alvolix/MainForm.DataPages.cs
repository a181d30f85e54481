using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Alvolix.UnixTzi;
using DevExpress.XtraGrid.Views.Grid;

namespace Alvolix
{
    /// <summary>
    /// The data pages of the main window: the databases grid, the editions and holidays pages,
    /// the exchange detail and the world clock.
    /// </summary>
    public partial class MainForm
    {
        #region Databases page

        /// <summary>
        /// Refills the databases grid: one row for each price database the subscription allows
        /// (G.Cfg.PS.ValidHistoryDBs), its state read from the files on disk, its last date and
        /// edition from the controller (GetLastUpdatedEditionEx); then one row for each database
        /// found on disk that is no longer allowed, which the cleanup button removes.
        /// </summary>
        public void UpdateDatabaseGrid()
        {
            if (this.gridControlDatabases.InvokeRequired)
            {
                UpdateSubscriptionGridHandler d = new UpdateSubscriptionGridHandler(UpdateDatabaseGrid);
                this.Invoke(d, new object[] { });
                return;
            }

            // Ticked rows stay ticked across a refresh.
            HashSet<string> selectedNames = new HashSet<string>(dataDB.Rows.Cast<DataRow>().Where(r => (bool)r["selected"]).Select(r => (string)r["originalname"]));
            bool inaccessibleFound = false;

            dataDB.BeginLoadData();
            gridViewDBInfo.BeginDataUpdate();
            try
            {
                dataDB.Clear();
                var rows = new List<KeyValuePair<int, object[]>>();
                foreach (ValidDBClass vdb in G.Cfg.PS.ValidHistoryDBs)
                {
                    if (!vdb.DBName.StartsWith("price_"))
                        continue;

                    string name = vdb.CommonDBName;
                    CobraExtraTools.CobraDBDiskState diskState = CobraExtraTools.IsValidCobraDatabase(name);
                    DateTime lastDate = DateTime.MinValue;
                    string lastEdition = "";
                    int dbOrder = int.MaxValue;
                    if (diskState != CobraExtraTools.CobraDBDiskState.Missing && GetLastUpdatedEditionEx != null)
                        GetLastUpdatedEditionEx(vdb.DBName, vdb.TypeOfDB, vdb.Active, out lastDate, out lastEdition, out dbOrder);

                    string state;
                    if (diskState == CobraExtraTools.CobraDBDiskState.Missing)
                        state = "Missing";
                    else if (diskState == CobraExtraTools.CobraDBDiskState.Corrupt)
                        state = "Corrupt";
                    else if (diskState == CobraExtraTools.CobraDBDiskState.CoreMissing)
                        state = "Core file inaccessible";
                    else if (Distribution.DownloadNewDBProcs.OutOfDateEdition(name))
                    {
                        state = "Out of Date";
                        inaccessibleFound = true;
                    }
                    else
                        state = vdb.Active ? "Active" : "Paused";

                    rows.Add(new KeyValuePair<int, object[]>(dbOrder, new object[] { selectedNames.Contains(vdb.DBName), false, state, FriendlyDBName(name),
                        lastDate == DateTime.MinValue ? "" : lastDate.ToShortDateString(), lastEdition ?? "", vdb.DBName, true, DatabaseExtent(name), vdb.Active }));
                }

                // Databases on disk that the subscription no longer names.
                if (Directory.Exists(G.Cfg.DataPth))
                {
                    foreach (FileInfo fi in new DirectoryInfo(G.Cfg.DataPth).GetFiles("*.databaseinfo.cobra"))
                    {
                        string name = fi.Name.ToLower().Replace(".databaseinfo.cobra", "");
                        if (G.Cfg.ValidDBInHistoryDBs("price_" + name))
                            continue;
                        inaccessibleFound = true;
                        rows.Add(new KeyValuePair<int, object[]>(int.MaxValue, new object[] { selectedNames.Contains("price_" + name), false, "Not Subscribed", FriendlyDBName(name),
                            "", "", "price_" + name, false, DatabaseExtent(name), false }));
                    }
                }

                foreach (var row in rows.OrderBy(r => r.Key))
                    dataDB.Rows.Add(row.Value);
            }
            catch (Exception ex)
            {
                G.Cfg.AddLogLine("UpdateDatabaseGrid: " + ex.Message);
            }
            finally
            {
                dataDB.EndLoadData();
                gridViewDBInfo.EndDataUpdate();
            }

            btnCleanupDatabase.Enabled = inaccessibleFound;
            refreshDatabaseButtons();
        }

        private static string FriendlyDBName(string name)
        {
            string friendly;
            return G.Cfg.DbFriendlyNames.TryGetValue(name, out friendly) ? friendly : name;
        }

        /// <summary>The download size the server gave for the database (UpdateDatabaseSizes).</summary>
        private static string DatabaseExtent(string name)
        {
            var size = G.Cfg.DatabaseSizes.Databases.Find(s => s.Filename != null && s.Filename.ToLower().Replace("price_", "").StartsWith(name + "."));
            return size == null ? "" : (size.CompressedSize / (1024.0 * 1024.0)).ToString("0.0") + " MB";
        }

        /// <summary>Delete, pause, re-download and view act on ticked rows: enabled while one is ticked.</summary>
        private void refreshDatabaseButtons()
        {
            bool any = dataDB.Rows.Cast<DataRow>().Any(r => (bool)r["selected"]);
            btnDBDelete.Enabled = any;
            btnDBPause.Enabled = any;
            btnDBDownload.Enabled = any;
        }

        private void pageDatabase_Enter(object sender, EventArgs e)
        {
            lblDatabasePath.Text = G.Cfg.DataPth;
            UpdateDatabaseGrid();
        }

        /// <summary>Rows of databases that are not allowed show their tick boxes greyed.</summary>
        private void gridViewDBInfo_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != "finalonly")
                return;
            DataRow row = gridViewDBInfo.GetDataRow(e.RowHandle);
            if (row != null && !(bool)row["isvaliddb"])
                e.RepositoryItem = repCheckBoxDisabled;
        }

        private void repCheckBoxActive_EditValueChanged(object sender, EventArgs e)
        {
            gridViewDBInfo.PostEditor();
            refreshDatabaseButtons();
        }

        /// <summary>No tick changes while an update runs: the buttons they enable are off then.</summary>
        private void repCheckBoxActive_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            e.Cancel = IsUpdating;
        }

        /// <summary>The database grid's state cell explains itself as a tooltip.</summary>
        private void defaultToolTipController1_DefaultController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControlDatabases)
                return;
            DataRow row = gridViewDBInfo.GetDataRow(gridViewDBInfo.FocusedRowHandle);
            if (row == null)
                return;
            string text;
            switch ((string)row["dbstate"])
            {
                case "Missing": text = "The database is not on this computer. It is downloaded with the next update."; break;
                case "Corrupt": text = "Some of the database's files are missing or damaged. Re-download it."; break;
                case "Core file inaccessible": text = "The database's core file is missing. The next update replaces it."; break;
                case "Out of Date": text = "The database has not been updated for more than six months."; break;
                case "Not Subscribed": text = "The database is no longer part of your subscription. Cleanup removes it."; break;
                case "Paused": text = "Updates for this database are paused."; break;
                default: text = "The database is updated with each edition."; break;
            }
            e.Info = new DevExpress.Utils.ToolTipControlInfo(row, text);
        }

        #endregion

        #region Editions and holidays

        private void pageEditions_Enter(object sender, EventArgs e)
        {
            UpdateEditionsGrid();
        }

        /// <summary>An edition that is not scheduled (its database is not installed) shows no time.</summary>
        private void repTimeTextEdit_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            if (e.Value is DateTime)
            {
                DateTime t = (DateTime)e.Value;
                e.Value = t == DateTime.MaxValue ? "Not scheduled" : t.ToShortDateString() + " " + t.ToLongTimeString();
                e.Handled = true;
            }
        }

        /// <summary>The days each edition of the schedule is not published, under its database's name.</summary>
        private void pageHolidays_Enter(object sender, EventArgs e)
        {
            dataHolidays.BeginLoadData();
            try
            {
                dataHolidays.Clear();
                foreach (EditionClass ec in G.Cfg.PS.Editions)
                {
                    string exchange = ec.PrimaryDB.Replace("price_", "").Replace("core_", "");
                    string friendlyName;
                    if (G.Cfg.DbFriendlyNames.TryGetValue(exchange, out friendlyName))
                        exchange = friendlyName;
                    // As the page says: six months into the past and six into the future.
                    foreach (DateTime day in ec.HolidayList.Where(d => d >= DateTime.Today.AddMonths(-6) && d <= DateTime.Today.AddMonths(6)))
                        dataHolidays.Rows.Add(day, ec.EditionText, exchange);
                }
            }
            finally
            {
                dataHolidays.EndLoadData();
            }
        }

        #endregion

        #region Exchanges and world clock

        /// <summary>The exchanges on the exchanges page, by the names of their labels and pictures.</summary>
        private static readonly string[][] exchangeNames =
        {
            new[] { "jhb", "Johannesburg Stock Exchange" },
            new[] { "sgx", "Singapore Exchange (SGX)" },
            new[] { "nasdaq", "NASDAQ" },
            new[] { "asx", "Australian Securities Exchange (ASX)" },
            new[] { "", "New York Stock Exchange (NYSE)" }
        };

        private static TZI ExchangeTZ(string controlName)
        {
            string n = controlName.ToLower();
            if (n.Contains("jhb")) return TZI.RSA;
            if (n.Contains("sgx")) return TZI.SIN;
            if (n.Contains("asx")) return TZI.AUD;
            return TZI.USA;
        }

        /// <summary>
        /// The exchange detail: the time at the exchange, whether it is a trading day there, and
        /// the last and next editions of the databases published in the exchange's time zone.
        /// </summary>
        private void ShowExchangeDetail()
        {
            TZI tz = ExchangeTZ(displayExchange);
            DateTime exchangeNow = G.Cfg.Tzi.AdjustedExchangeTimeNow(tz);
            labelExchDetTitle.Text = exchangeNames.First(x => displayExchange.ToLower().Contains(x[0])).Last();
            labelExhDetLocalTime.Text = exchangeNow.ToString("dddd dd MMM yyyy HH:mm:ss");
            bool weekend = exchangeNow.DayOfWeek == DayOfWeek.Saturday || exchangeNow.DayOfWeek == DayOfWeek.Sunday;
            labelExhDetStatus.Text = weekend ? "Closed (weekend)" : "Trading day";

            var editions = G.Cfg.PS.Editions.Where(ec => ec.ExchangeTZ == tz).OrderBy(ec => ec.ExchangeUpdateDateTime.TimeOfDay).ToList();
            EditionClass current = weekend ? null : editions.LastOrDefault(ec => ec.ExchangeUpdateDateTime.TimeOfDay <= exchangeNow.TimeOfDay);
            EditionClass next = editions.OrderBy(ec => ec.CalcNextDateBasedOnExchangeDate()).FirstOrDefault();
            labelExchDetCurrentName.Text = current == null ? "None today" : current.EditionText;
            labelExchDetCurrentDesc.Text = current == null ? "" : current.EditionDescription;
            labelExchDetCurrentStatus.Text = current == null ? "" : "Published " + current.ExchangeUpdateDateTime.ToString("HH:mm") + " exchange time";
            labelExchDetNextName.Text = next == null ? "None scheduled" : next.EditionText;
            labelExchDetNextDesc.Text = next == null ? "" : next.EditionDescription;
            labelExchDetNextStatus.Text = next == null ? "" : "Expected " + next.CalcNextDateBasedOnExchangeDate().ToString("ddd dd MMM HH:mm") + " your time";
        }

        private void pageMktFutTZ_Enter(object sender, EventArgs e)
        {
            ShowExchangeDetail();
            timerExchangeDetTZTick.Start();
        }

        private void pageMktFutTZ_Leave(object sender, EventArgs e)
        {
            timerExchangeDetTZTick.Stop();
        }

        private void timerFuturesTZTick_Tick(object sender, EventArgs e)
        {
            ShowExchangeDetail();
        }

        /// <summary>The world clock's cities: the label, then the zone's IANA and Windows names.</summary>
        private string[][] WorldClockZones
        {
            get
            {
                return new[]
                {
                    new[] { "Sydney", "Australia/Sydney", "AUS Eastern Standard Time" }, new[] { "Wellington", "Pacific/Auckland", "New Zealand Standard Time" },
                    new[] { "Tokyo", "Asia/Tokyo", "Tokyo Standard Time" }, new[] { "Seoul", "Asia/Seoul", "Korea Standard Time" },
                    new[] { "HongKong", "Asia/Hong_Kong", "China Standard Time" }, new[] { "Shanghai", "Asia/Shanghai", "China Standard Time" },
                    new[] { "Taipei", "Asia/Taipei", "Taipei Standard Time" }, new[] { "Singapore", "Asia/Singapore", "Singapore Standard Time" },
                    new[] { "Bombay", "Asia/Kolkata", "India Standard Time" }, new[] { "Dubai", "Asia/Dubai", "Arabian Standard Time" },
                    new[] { "fJhb", "Africa/Johannesburg", "South Africa Standard Time" }, new[] { "Frankfurt", "Europe/Berlin", "W. Europe Standard Time" },
                    new[] { "Paris", "Europe/Paris", "Romance Standard Time" }, new[] { "London", "Europe/London", "GMT Standard Time" },
                    new[] { "Rio", "America/Sao_Paulo", "E. South America Standard Time" }, new[] { "NewYork", "America/New_York", "Eastern Standard Time" },
                    new[] { "Toronto", "America/Toronto", "Eastern Standard Time" }, new[] { "fMontreal", "America/Toronto", "Eastern Standard Time" },
                    new[] { "fChicago", "America/Chicago", "Central Standard Time" }, new[] { "fKansas", "America/Chicago", "Central Standard Time" }
                };
            }
        }

        /// <summary>A city's time now, on the corrected clock (Tzi.TimeError).</summary>
        internal static DateTime CityTime(string ianaZone, string windowsZone, DateTime utcNow)
        {
            TimeZoneInfo zone;
            try
            {
                zone = TimeZoneInfo.FindSystemTimeZoneById(ianaZone);
            }
            catch (Exception)
            {
                zone = TimeZoneInfo.FindSystemTimeZoneById(windowsZone);
            }
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utcNow, DateTimeKind.Utc), zone);
        }

        private void timerStockTZTick_Tick(object sender, EventArgs e)
        {
            DateTime utcNow = G.Cfg.Tzi.AdjustedUtcTimeNow;
            foreach (string[] city in WorldClockZones)
            {
                var label = panelControl21.Controls["lblTZ_" + city[0]];
                try
                {
                    label.Text = CityTime(city[1], city[2], utcNow).ToString("dd/MM HH:mm");
                }
                catch (Exception)
                {
                    label.Text = "n/a";
                }
            }
        }

        private void mktStkTZ_Enter(object sender, EventArgs e)
        {
            timerStockTZTick_Tick(sender, e);
            timerStockTZTick.Start();
        }

        private void mktStkTZ_Leave(object sender, EventArgs e)
        {
            timerStockTZTick.Stop();
        }

        #endregion

        /// <summary>The next and last update lines of the update page.</summary>
        internal void UpdateStatusLabels()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(UpdateStatusLabels));
                return;
            }
            int sync = Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2));
            if (sync == 0)
                lblUpdateNextUpdateList.Text = "Manual";
            else if (sync == 1)
                lblUpdateNextUpdateList.Text = "Daily at " + timeEditSingleUpdateTime.Time.ToString("HH:mm");
            else
                lblUpdateNextUpdateList.Text = "Automatic on Server Schedule";

            DateTime lu = lastUpdate;
            lblUpdateLastUpdateList.Text = (lu.ToOADate() == 0) ? "Never" : lu.ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
