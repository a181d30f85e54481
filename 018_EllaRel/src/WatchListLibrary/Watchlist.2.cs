/*
 * Stores a watchlist as a binary file and rebuilds its list of assets by turning the selected
 * navigation node and its checked filters into a SQL query. Both constructors take the shared
 * navigation tree, filter and filter-group tables from Api. load then reads the file and moves
 * older schema ids up one step at a time, rewriting the file after each step.
 * RefreshFilterGroupsAndLists must run before a query is built, because buildQuery reads the
 * active and checked flags it sets. RefreshAssetidList then replaces AssetIdList, and Save writes
 * it back. The static updater runs this load, refresh and save path for each .wld and .wlp file
 * and writes sorted symbol text files, while the tree view, dependency parser and sorter support
 * the UI and the filter tables.
 */
using EllaRel.DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EllaRel.WatchListLibrary;
using System.Collections;
using static Alvolix.NduGlobals;
using Nis.Data;
using Alvolix;
using Alvolix.Utils;
using System.Data.Odbc;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace EllaRel.DataAccess
{
    public partial class Watchlist
    {
        /// <summary>
        /// Set to the current time by each Save and stored as an OLE Automation date, so after a
        /// save it holds the save time rather than the first creation.
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// Null means no stored search state. Save then writes marker byte 0; otherwise it writes
        /// marker 3 followed by LvNr, ColNr and Mask.
        /// </summary>
        internal SearchState SearchState;
        /// <summary>
        /// Holds the count read from the file or set from AssetIdList by Save. The asset list
        /// getters test this value rather than AssetIdList.Count, so after RefreshAssetidList it
        /// keeps its old value until the next Save.
        /// </summary>
        public int ConstituentCount;
        /// <summary>
        /// Set to true once the file exists and loading starts, and back to false if loading
        /// throws. It stays false when no file was found.
        /// </summary>
        public bool Found;
        public string Name;
        public WatchListType WatchListType;
        public string Author;

        internal NavtreeList NavTreeList;
        internal NavTreeFilterGroupList FilterGrpList;
        internal NavTreeFilterList FilterList;
        /// <summary>
        /// Lowercase file extension including the dot. Together with Name it forms FullPathName,
        /// which decides where Save() writes.
        /// </summary>
        private string ext;

        private FileStream fs;
        /// <summary>
        /// Comma-separated filter ids such as "4,9". FilterCheckedStateSave writes the checked ids,
        /// and filterCheckedStateLoad reads them back into the Checked flags.
        /// </summary>
        public string FilterState = "";
        public HashSet<int> AssetIdList = new HashSet<int>();
        /// <summary>
        /// Query text produced by buildQuery. It is null when the selected navid is not in
        /// NavTreeList.
        /// </summary>
        public string SqlText;
        internal int NavidSelected { get; set; }
        /// <summary>
        /// Layout version of the saved filter state. load raises lower values to 4 one step at a
        /// time, so a file with no stored id keeps 4 and is not migrated.
        /// </summary>
        private ushort schemaID = 4;

        /// <summary>
        /// Refreshes Api's last-update value and takes the navigation tree, filter and filter-group
        /// tables from Api. Both constructors call this before loading, because load and the filter
        /// steps read these tables.
        /// </summary>
        private void init()
        {
            Api.RefreshPlastupdate();
            NavTreeList = Api.GetNavtreeList();
            FilterList = Api.GetFilterList();
            FilterGrpList = Api.GetFilterGroupList();
        }

        /// <summary>
        /// Builds a watchlist by name inside Api.WatchlistPath. isStatic selects the .wls extension
        /// and the Static type; otherwise the list gets .wld and Dynamic. An empty name or a
        /// missing file leaves a new, unsaved list with default fields.
        /// </summary>
        public Watchlist(string name, bool isStatic)
        {
            init();
            Name = name;
            // Default author, replaced when the file stores one.
            Author = "Me";
            if (!isStatic)
            {
                WatchListType = WatchListType.Dynamic;
                ext = ".wld";
            }
            else
            {
                WatchListType = WatchListType.Static;
                ext = ".wls";
            }
            // The short-circuit stops FullPathName from being built for an empty name.
            if (Name.Length > 0 && new FileInfo(FullPathName).Exists)
            {
                load(true);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Opens a watchlist from a full path. The type follows the lowercased extension, so
        /// "Tech.WLD" gives Dynamic. Any extension outside the three cases leaves WatchListType at
        /// its default, while ext still keeps that extension.
        /// </summary>
        public Watchlist(string fullPath)
        {
            init();
            FileInfo fi = new FileInfo(fullPath);
            ext = fi.Extension.ToLower();
            switch (ext)
            {
                case ".wld":
                    WatchListType = WatchListType.Dynamic;
                    break;

                case ".wls":
                    WatchListType = WatchListType.Static;
                    break;

                case ".wlc":
                    WatchListType = WatchListType.Set;
                    break;
            }
            // Removes every occurrence of the extension text as written in the path, so "Tech.WLD"
            // gives the name "Tech". Later calls to Save() go to FullPathName, which is built from
            // Api.WatchlistPath, Name and the lowercased ext, and this can differ from the path
            // loaded here.
            Name = fi.Name.Replace(fi.Extension, "");
            if (fi.Exists)
            {
                // Passes the real path so that a file outside Api.WatchlistPath is still read.
                load(true, fi.FullName);
            }
        }

        /// <summary>
        /// Example: Name "Tech" with ext ".wld" gives Api.WatchlistPath combined with "Tech.wld".
        /// </summary>
        public string FullPathName
        {
            get
            {
                return Path.Combine(Api.WatchlistPath, Name + ext);
            }
        }

        internal bool Save()
        {
            return this.Save(FullPathName);
        }

        /// <summary>
        /// Writes the whole file in the order load expects: navid, creation date, FilterState, id
        /// count and ids, Author, search-state marker and fields, schema id, then the combined part
        /// for Set lists. It returns false and writes nothing when Name is empty. IO errors are not
        /// caught and reach the caller.
        /// </summary>
        internal bool Save(string fullPath)
        {
            bool ret = false;

            CreationDate = DateTime.Now;

            if (Name.Length > 0)
            {
                // FileMode.Create truncates an existing file, so every save rewrites it
                // completely.
                using (fs = new FileStream(fullPath, FileMode.Create))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        bw.Write(NavidSelected);

                        bw.Write(CreationDate.ToOADate());
                        bw.Write(FilterState);

                        // Keeps ConstituentCount in step with the ids actually written.
                        ConstituentCount = AssetIdList.Count;
                        bw.Write(AssetIdList.Count);
                        foreach (int item in AssetIdList)
                        {
                            bw.Write(item);
                        }

                        bw.Write(Author);

                        if (SearchState == null)
                        {
                            bw.Write((byte)0);
                        }
                        else
                        {
                            // Always writes marker 3. load also accepts the marker 1 layout, but
                            // Save never writes it.
                            bw.Write((byte)3);
                            bw.Write(SearchState.LvNr);
                            bw.Write(SearchState.ColNr);
                            bw.Write(SearchState.Mask);
                        }

                        // Written after the search state. load reads each field after the ids only
                        // when enough bytes remain, so files that end earlier still load.
                        bw.Write(schemaID);
                        if (WatchListType == WatchListType.Set) writeCombined(bw);

                        bw.Close();
                    }
                    fs.Close();
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Resolves each stored asset id to a ticker and name and skips ids whose ticker comes back
        /// null. Any exception is swallowed, leaving whatever was added so far.
        /// </summary>
        [Obsolete("Use OperationResult/GetSecurityList instead")]
        public void GetAssetList(out SecurityList items)
        {
            items = new SecurityList();
            try
            {
                if (ConstituentCount > 0)
                {
                    items = new SecurityList();

                    foreach (int assetID in AssetIdList)
                    {
                        Api.GetSymbolAndName(assetID, out string ticker, out string name);
                        if (ticker != null)
                            items.Add(new Security(assetID, ticker, name));
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same resolution as the obsolete overload, but it reports the outcome. It returns Success
        /// even when some ids were skipped for a null ticker, and ErrorAccessingItem if a lookup
        /// throws, with items holding the entries added before the throw.
        /// </summary>
        public OperationResult GetSecurityList(out SecurityList items)
        {
            items = new SecurityList();

            try
            {
                // Tests ConstituentCount rather than AssetIdList, so a list whose count is zero
                // returns empty even if ids were added since the last load or save.
                if (ConstituentCount > 0)
                {
                    items = new SecurityList();

                    foreach (int assetID in AssetIdList)
                    {
                        Api.GetSymbolAndName(assetID, out string ticker, out string name);
                        if (ticker != null)
                            items.Add(new Security(assetID, ticker, name));
                    }
                }
                return OperationResult.Success;
            }
            catch
            {
                return OperationResult.ErrorAccessingItem;
            }
        }
        /// <summary>
        /// Collects the AssetInfo records for the stored ids and skips null records. An exception
        /// ends the loop silently and leaves a partial list.
        /// </summary>
        internal void GetAssetList(out List<AssetInfo> items)
        {
            items = new List<AssetInfo>();
            try
            {
                if (ConstituentCount > 0)
                {
                    foreach (int assetID in AssetIdList)
                    {
                        var rec = Api.GetAssetInfo(assetID);
                        if (rec != null)
                        {
                            items.Add(rec);
                        }
                    }
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Reads the binary file written by Save, then applies the filter state. The fixed part
        /// (navid, date, FilterState, ids) must read cleanly. Each later field is read only if
        /// bytes remain, so shorter files keep the defaults. An exception in the fixed part clears
        /// Found; one in the later fields is swallowed, and the fields read so far stay.
        /// </summary>
        void load(bool setAllFiltersAsUncheckedIfNotExplicitlyChecked = false, string fullPath = null)
        {
            EllaRel.DataAccess.Api.RefreshPlastupdate();
            // Without a path, the name-based FullPathName is used.
            fullPath = fullPath ?? FullPathName;
            if (File.Exists(fullPath))
            {
                Found = true;
                try
                {
                    using (fs = new FileStream(fullPath, FileMode.Open))
                    {
                        using (BinaryReader br = new BinaryReader(fs))
                        {
                            //read in the Navid
                            NavidSelected = br.ReadInt32();

                            //internal dynamic watchlist part
                            CreationDate = DateTime.FromOADate(br.ReadDouble());
                            FilterState = br.ReadString();
                            ConstituentCount = br.ReadInt32();
                            // A fresh set replaces the one from the field initializer. Duplicate
                            // ids in the file collapse into one entry, while ConstituentCount
                            // keeps the stored count.
                            AssetIdList = new HashSet<int>();
                            for (int i = 0; i < ConstituentCount; i++)
                            {
                                AssetIdList.Add(br.ReadInt32());
                            }
                            // Length > Position + 1 means at least two bytes remain. With fewer,
                            // the file is treated as ending before the author, and the default
                            // author is used.
                            if (br.BaseStream.Length > br.BaseStream.Position + 1)
                            {
                                Author = br.ReadString();
                            }
                            else
                            {
                                Author = "Me";
                            }
                            try
                            {
                                if (br.BaseStream.Length > br.BaseStream.Position + 1)
                                {
                                    // Marker 1 is followed by two strings, the column number and
                                    // then the mask, with no level. Marker 3 is followed by a
                                    // level byte, a column byte and the mask. Marker 0 or any
                                    // other value leaves SearchState null.
                                    var BasedOn = br.ReadByte();
                                    if (BasedOn == 1)
                                    {
                                        String[] xx = new string[2];
                                        xx[0] = br.ReadString();
                                        xx[1] = br.ReadString();
                                        // The marker 1 layout stores no level, so the level comes
                                        // from the list type: 2 for Static, 1 otherwise.
                                        byte lvnr = 1;
                                        if (WatchListType == WatchListType.Static)
                                        {
                                            lvnr = 2;
                                        }

                                        // Convert.ToByte throws on a column string that is not a
                                        // number from 0 to 255. The catch below then skips the
                                        // remaining fields, including the schema id.
                                        SearchState = new SearchState(lvnr, Convert.ToByte(xx[0]), xx[1]);
                                    }
                                    else if (BasedOn == 3)
                                    {
                                        SearchState = new SearchState(br.ReadByte(), br.ReadByte(), br.ReadString());
                                    }
                                }
                                if (br.BaseStream.Length > br.BaseStream.Position + 1)
                                {
                                    // A ushort takes exactly two bytes, which matches the
                                    // remaining-length test. When the id is absent, the field
                                    // keeps its initial 4 and no migration runs.
                                    schemaID = br.ReadUInt16();
                                }
                                // Set lists carry an extra combined section after the schema id,
                                // which readCombined reads.
                                if (WatchListType == WatchListType.Set) readCombined(br);
                                br.Close();
                            }
                            catch
                            { }
                        }
                        fs.Close();
                    }

                    // A fast load (no navigation tree or filters read) stops at the file's contents.
                    if (FilterList == null) return;

                    // For navids in the IsDelistedNavid range, filter 18's default becomes checked
                    // before any migration reads defaults. The schema 1 step reads FilterState
                    // relative to these defaults.
                    if (IsDelistedNavid(NavidSelected))
                        if (FilterList.ContainsKey(18)) FilterList[18].DefaultCheck = true;

                    // At schema 1, FilterState is read as toggles from each filter's default.
                    // Saving it with FilterCheckedStateSave turns it into a plain list of checked
                    // ids. Each step rewrites the file, so a load that fails partway resumes from
                    // the last saved id next time.
                    if (schemaID == 1)
                    {
                        this.filterCheckedStateLoad(setAllFiltersAsUncheckedIfNotExplicitlyChecked: false);
                        schemaID = 2;
                        this.FilterCheckedStateSave();
                        // Save() writes to FullPathName, which for a list opened by path is built
                        // from Api.WatchlistPath, Name and ext.
                        Save();
                    }
                    // These ifs are not else-branches, so a schema 1 file passes through every
                    // step in one load and ends at 4.
                    if (schemaID == 2)
                    {
                        schemaID = 3;
                        this.filterCheckedStateLoad(true);
                        foreach (NavTreeFilter nt in FilterList.Values)
                        {
                            // Every filter in group 46 becomes checked during this step.
                            if (nt.FilterGroupID == 46)
                            {
                                nt.Checked = true;
                            }
                        }
                        this.FilterCheckedStateSave();
                        Save();
                    }
                    if (schemaID == 3)
                    {
                        schemaID = 4;
                        this.filterCheckedStateLoad(true);
                        //uncheck some filters
                        if (Author != "Alvolix")
                        {
                            foreach (NavTreeFilter nt in FilterList.Values)
                            {
                                if (nt.FilterID == 2 || nt.FilterID == 5 || nt.FilterID == 6 || nt.FilterID == 7 || nt.FilterID == 228 || nt.FilterID == 137)
                                {
                                    nt.Checked = false;
                                }
                            }
                        }
                        this.FilterCheckedStateSave();
                        Save();
                    }

                    // This final read treats FilterState as the full list of checked ids, so any
                    // filter not listed ends unchecked.
                    this.filterCheckedStateLoad(true);
                }
                catch (Exception e)
                {
                    // Any failure, including one from the migration saves, is written to the
                    // console and marks the list as not found.
                    Console.Write(e.ToString());
                    Found = false;
                }
            }
        }

        /// <summary>
        /// Builds SqlText as SELECT a1.assetid over the joined tables, with every condition ANDed
        /// together. It also returns the databases named by the navigation node that are defined in
        /// Database and available. Both outputs are null when NavidSelected is not in NavTreeList.
        /// It reads the flags set by RefreshFilterGroupsAndLists and filterCheckedStateLoad, so
        /// those must run first.
        /// </summary>
        private void buildQuery(out List<Database> validDbList)
        {
            SqlText = null;
            validDbList = null;

            if (!NavTreeList.ContainsKey(NavidSelected))
                return;

            SqlText = "";
            validDbList = new List<Database>();

            NavTreeItem ni = NavTreeList[NavidSelected];
            List<string> tablesList = new List<string>(); //tablesList
            tablesList.Add("asset a1");

            List<string> whereList = new List<string>(); //whereList
            // Base condition: the pcode bits of asset a1 must overlap Api.LastUpdate. The asset
            // table and this clause are always present, so the trims at the end never cut below
            // zero.
            whereList.Add(String.Format("(a1.pcode&{0}>0)", Api.LastUpdate));

            if (ni.Tables.Length > 0)//tables from navid add to tablesList
            {
                // Node tables are split on commas and deduplicated by exact text, so "asset a1"
                // listed again is not repeated.
                foreach (string table in ni.Tables.Split(','))
                {
                    if (!tablesList.Contains(table))
                        tablesList.Add(table);
                }
            }


            if (ni.TablesWhere.Length > 0) //whereList from where for nav cat add to whereList
            {
                whereList.Add(String.Format("({0})", ni.TablesWhere));
            }

            //filter groups
            foreach (NavTreeFilterGroup nfg in FilterGrpList.Values)
            {
                // Inactive groups add nothing, neither tables nor conditions.
                if (nfg.IsActiveFilterGroup)
                {
                    List<string> grpWhereList = new List<string>(); //grpWhereList
                    // A radio-button group adds only what its checked, active filters give. With
                    // none checked, the group adds no condition at all.
                    if (nfg.FilterGroupType == FilterGroupType.RadioButton)
                    {
                        foreach (int fid in nfg.FilterIDs)
                        {
                            NavTreeFilter nf = FilterList[fid];

                            if (nf.IsActiveFilter && nf.Checked)
                            {
                                if (nf.Tables.Length > 0)//tables from filter group values add to tablesList
                                {
                                    foreach (string table in nf.Tables.Split(','))
                                    {
                                        if (table.Length > 0)
                                        {
                                            if (!tablesList.Contains(table))
                                                tablesList.Add(table);
                                        }
                                    }
                                }
                                if (nf.JoinWhere.Length > 0)//where from filter group add to whereList
                                {
                                    // The join clause is added only when the filter lists at least
                                    // one nonempty table, and only once. The Contains test stops
                                    // repeats across tables and filters.
                                    foreach (string unused in nf.Tables.Split(','))
                                    {
                                        if (unused.Length > 0)
                                        {
                                            if (!whereList.Contains(nf.JoinWhere))
                                                whereList.Add(String.Format("{0}", nf.JoinWhere));
                                        }
                                    }
                                }

                                if (nf.FilterWhere.Length > 0)//wherelist for selected filters add to whereList
                                {
                                    grpWhereList.Add(string.Format("{0}", nf.FilterWhere));
                                }
                            }
                        }
                    }
                    else
                    {
                        // A checkbox group with no active filter checked adds 1=0, so the whole
                        // query returns no rows.
                        bool noboxesChecked = true;
                        foreach (int fid in nfg.FilterIDs)
                        {
                            if (FilterList[fid].IsActiveFilter && FilterList[fid].Checked)
                                noboxesChecked = false;
                        }
                        if (noboxesChecked)
                        {
                            grpWhereList.Add("1=0");
                        }
                        else
                        {
                            foreach (int fid in nfg.FilterIDs)
                            {
                                NavTreeFilter nf = FilterList[fid];

                                if (nf.IsActiveFilter && nf.Checked)
                                {
                                    if (nf.Tables.Length > 0)//tables from filter group values add to tablesList
                                    {
                                        foreach (string table in nf.Tables.Split(','))
                                        {
                                            if (table.Length > 0)
                                            {
                                                if (!tablesList.Contains(table))
                                                    tablesList.Add(table);
                                            }
                                        }
                                    }
                                    if (nf.JoinWhere.Length > 0)//where from filter group add to whereList
                                    {
                                        foreach (string unused in nf.Tables.Split(','))
                                        {
                                            if (unused.Length > 0)
                                            {
                                                if (!whereList.Contains(nf.JoinWhere))
                                                    whereList.Add(String.Format("{0}", nf.JoinWhere));
                                            }
                                        }
                                    }

                                    if (nf.FilterWhere.Length > 0)//wherelist for selected filters add to whereList
                                    {
                                        grpWhereList.Add(string.Format("{0}", nf.FilterWhere));
                                    }
                                }

                            }
                        }
                    }

                    // Conditions within one group are ORed, and the group is wrapped as a single
                    // AND term. Example: conditions a and b give "((a) OR (b))". The trim removes
                    // the last " OR ", which is four characters.
                    if (grpWhereList.Count > 0)
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (string s in grpWhereList)
                        {
                            sb.Append(String.Format("({0}) OR ", s));
                        }
                        sb.Length -= 4;

                        whereList.Add(String.Format("({0})", sb.ToString()));
                    }
                }
            }

            StringBuilder tables = new StringBuilder();
            foreach (string t in tablesList)
            {
                tables.Append(t + ",");
            }

            // Drops the trailing comma. Example: "asset a1,t2," becomes "asset a1,t2".
            tables.Length -= 1;

            // Each condition is followed by CR LF and "AND ", six characters in all. The trim
            // after the loop removes them from the last condition.
            StringBuilder where = new StringBuilder();
            foreach (string s in whereList)
            {
                where.Append(String.Format("{0}\r\nAND ", s));
            }

            where.Length -= 6;

            // Example: tables "asset a1,t2" and conditions c1 and c2 give SELECT a1.assetid FROM
            // asset a1,t2 WHERE c1 AND c2;, with line breaks before FROM, WHERE and each AND.
            string format = "SELECT a1.assetid \r\nFROM {0} \r\nWHERE {1};";

            SqlText = String.Format(format, tables.ToString(), where.ToString());

            validDbList = new List<Database>();
            // Node database names are matched to Database members by exact name. Unknown names and
            // databases that Api reports as unavailable are skipped, so the list can be empty.
            foreach (string db in ni.Dbs.Split(','))
            {
                if (Database.IsDefined(typeof(Database), db))
                {
                    Database oNewDB = (Database)Database.Parse(typeof(Database), db);
                    if (Api.DBAvailable(oNewDB))
                        validDbList.Add(oNewDB);
                }
            }
        }

        /// <summary>
        /// Recomputes which filters and groups apply to NavidSelected. Order matters, because each
        /// step reads the flags set by the steps before it. All filters start active and groups are
        /// reset. Groups and filters are then switched off by navid, then by dependencies. Next,
        /// checkbox groups with every filter checked are switched off. Finally, each group's
        /// active-filter list is captured.
        /// </summary>
        internal void RefreshFilterGroupsAndLists(bool resetDelisted)
        {
            // reset all
            foreach (NavTreeFilter oNavTreeFilter in FilterList.Values)
            {
                oNavTreeFilter.IsActiveFilter = true;
            }


            if (FilterList.ContainsKey(18))
            {
                // Filter 18's default follows the navid range. Its Checked flag is reset to that
                // default only when resetDelisted is true, so ProcessWatchlist, which passes
                // false, keeps the saved choice.
                FilterList[18].DefaultCheck = this.IsDelistedNavid(NavidSelected);
                if (resetDelisted)
                {
                    FilterList[18].Checked = FilterList[18].DefaultCheck;
                }
            }

            //resetFilterGroups
            FilterGrpList.ResetFilterGroups();
            //Filter Group and Filter deps
            turnoffFilterGroupsThatDoNotContainCurrentNavid();
            // Filters with an empty IncludedNavids apply to every navid; others are switched off
            // unless they list NavidSelected. No filter is switched back on here, which is why all
            // were set active above.
            turnoffFiltersThatDoNotContainCurrentNavid();

            // Runs after the navid steps because the dependency checks read IsActiveFilter.
            processFilterDependencies();

            turnoffFilterGroupsWhereAllFiltersInTheGroupAreOn();

            // Init our active-filter list within each filtergroup
            setActiveFilterIDs();
        }

        /// <summary>
        /// Runs the candidate query and keeps only the asset ids; the set drops duplicates.
        /// </summary>
        public void ReturnSecList(out HashSet<int> items)
        {
            items = new HashSet<int>();

            SecurityList secList;
            ReturnCandidateList(out secList);

            foreach (var item in secList)
            {
                items.Add(item.AssetID);
            }
        }
        /// <summary>
        /// Replaces the stored ids with the current query result. ConstituentCount keeps its old
        /// value until Save.
        /// </summary>
        public void RefreshAssetidList()
        {
            ReturnSecList(out AssetIdList);
        }

        /// <summary>
        /// Resolves the stored ids, unlike ReturnCandidateList, which runs the query.
        /// </summary>
        public void ReturnContentsList(out SecurityList items)
        {
            Api.GetSecList2(AssetIdList, out items);
        }

        /// <summary>
        /// Builds the query, then has Api run it on the valid databases with the search state. An
        /// exception is written to the console, and items is left null.
        /// </summary>
        internal void ReturnCandidateList(out SecurityList items)
        {
            items = null;
            try
            {
                List<Database> validDbList;
                this.buildQuery(out validDbList);

                Api.GetSecList2(validDbList, SqlText, SearchState, out items);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// A group is active exactly when its IncludedNavids contains NavidSelected. Unlike
        /// filters, a group with an empty list is switched off.
        /// </summary>
        void turnoffFilterGroupsThatDoNotContainCurrentNavid()
        {
            foreach (int fnt in FilterGrpList.Keys)
            {
                NavTreeFilterGroup nft = FilterGrpList[fnt];
                if (nft.IncludedNavids.Contains(NavidSelected))
                {
                    nft.IsActiveFilterGroup = true;
                }
                else
                {
                    nft.IsActiveFilterGroup = false;
                }
            }
        }

        void turnoffFiltersThatDoNotContainCurrentNavid()
        {
            foreach (int fid in FilterList.Keys)
            {
                NavTreeFilter nf = FilterList[fid];
                if (nf.IncludedNavids.Count > 0)
                {
                    if (!nf.IncludedNavids.Contains(NavidSelected))
                    {
                        nf.IsActiveFilter = false;
                    }
                }
            }
        }

        /// <summary>
        /// The dependency list maps filter ids to the Checked value each one requires. A filter
        /// passes when it has no dependencies. Otherwise each listed filter that exists must pass
        /// its own dependencies and, if active, have the required Checked value. Inactive
        /// dependencies and ids missing from FilterList never fail. Example: {12: true, 15: false}
        /// passes when 12 is active and checked and 15 is inactive.
        /// </summary>
        internal bool ChkFilterDependency(int filterID)
        {
            FilterDependencyList dependency = FilterList[filterID].FiltDependency;

            if (dependency.Count == 0)
            {
                return true;
            }
            else
            {
                bool ret = true;
                foreach (int oDepFilterID in dependency.Keys)
                {
                    if (FilterList.ContainsKey(oDepFilterID))
                    {
                        NavTreeFilter oDepFilter = FilterList[oDepFilterID];
                        // A dependency whose own dependencies fail makes this filter fail
                        // regardless of its Checked state. Because of the else, its Checked value
                        // is then not compared.
                        if (oDepFilter.FiltDependency.Count > 0 && !this.ChkFilterDependency(oDepFilterID)) //recursive
                        {
                            ret = false;
                        }
                        else if (oDepFilter.IsActiveFilter)
                        {
                            if (FilterList[oDepFilterID].Checked != dependency[oDepFilterID])
                                ret = false;
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Same rules as ChkFilterDependency, applied to a group's dependency list, with two
        /// differences. Ids missing from FilterList pass only when the required value is false. The
        /// Checked comparison runs even after a recursive failure.
        /// </summary>
        internal bool ChkFilterGroupDependency(int filterGroupID)
        {
            bool ret = true;

            FilterDependencyList dependency = FilterGrpList[filterGroupID].Dependency;
            if (dependency.Count > 0)
            {
                foreach (int oDepFilterID in dependency.Keys)
                {
                    if (FilterList.ContainsKey(oDepFilterID))
                    {
                        // Any failing dependency keeps ret false. Missing ids resolve by the
                        // required value: false passes, true fails.
                        if (FilterList[oDepFilterID].FiltDependency.Count > 0 && !this.ChkFilterDependency(oDepFilterID))
                            ret = false;
                        if (FilterList[oDepFilterID].IsActiveFilter)
                        {
                            if (FilterList[oDepFilterID].Checked != dependency[oDepFilterID])
                                ret = false;
                        }
                    }
                    else if (dependency[oDepFilterID] == false)
                    {
                        // passes; ret keeps any earlier failure
                    }
                    else     // login filters dont exist on un-logged-in nduaq
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// One pass over the filters, then one over the groups. Each filter's check reads the
        /// IsActiveFilter flags of its dependencies as set so far, so switching a filter off later
        /// in the pass does not re-run checks already done. Groups are checked after all filters so
        /// that they see these changes.
        /// </summary>
        void processFilterDependencies()
        {
            foreach (int oFilterID in FilterList.Keys)
            {
                if (!this.ChkFilterDependency(oFilterID))
                    FilterList[oFilterID].IsActiveFilter = false;
            }

            foreach (int oFilterGroupID in FilterGrpList.Keys)
            {
                if (!this.ChkFilterGroupDependency(oFilterGroupID))
                    FilterGrpList[oFilterGroupID].IsActiveFilterGroup = false;
            }
        }

        /// <summary>
        /// Decides each group's visibility and whether a checkbox group still filters. Inactive
        /// groups are hidden. Radio groups are shown only with more than one active filter. A
        /// checkbox group with every filter checked, active or not, becomes inactive so buildQuery
        /// adds no condition for it. It is still shown when more than one filter is active; for
        /// example, three filters all checked with two active gives inactive and shown.
        /// </summary>
        void turnoffFilterGroupsWhereAllFiltersInTheGroupAreOn()
        {
            foreach (NavTreeFilterGroup nfg in FilterGrpList.Values)
            {
                if (nfg.IsActiveFilterGroup)
                {
                    if (nfg.FilterGroupType == FilterGroupType.RadioButton)
                    {
                        int checkCount = 0;
                        foreach (int fid in nfg.FilterIDs)
                        {
                            if (FilterList[fid].IsActiveFilter)
                                checkCount++;
                        }
                        nfg.ShowGroupOnThisTabPage = (checkCount > 1);
                    }
                    else
                    {
                        bool allFltrsChecked = true;
                        int activeFltrCount = 0;

                        foreach (int fid in nfg.FilterIDs)
                        {
                            NavTreeFilter nf = FilterList[fid];
                            if (!nf.Checked)
                                allFltrsChecked = false;

                            if (nf.IsActiveFilter)
                                activeFltrCount++;
                        }

                        if (allFltrsChecked)
                        {
                            nfg.IsActiveFilterGroup = false;
                        }

                        nfg.ShowGroupOnThisTabPage = (activeFltrCount > 1);
                    }
                }
                else
                {
                    nfg.ShowGroupOnThisTabPage = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds each group's ActiveFilterIDs from scratch, inactive groups included, in
        /// FilterIDs order.
        /// </summary>
        void setActiveFilterIDs()
        {
            foreach (NavTreeFilterGroup nfg in FilterGrpList.Values)
            {
                nfg.ActiveFilterIDs = new List<int>();
                foreach (int fid in nfg.FilterIDs)
                {
                    if (FilterList[fid].IsActiveFilter)
                        nfg.ActiveFilterIDs.Add(fid);
                }
            }
        }

        /// <summary>
        /// Reads FilterState in one of two ways. With the flag set, the listed ids are checked and
        /// all others unchecked. Without it, each filter starts at DefaultCheck and listed ids are
        /// flipped: with "3" and filter 3 defaulting to checked, filter 3 ends unchecked. An empty
        /// FilterState leaves the values that ResetFilters set.
        /// </summary>
        internal void filterCheckedStateLoad(bool setAllFiltersAsUncheckedIfNotExplicitlyChecked = false)
        {
            try
            {
                FilterList.ResetFilters();

                // the titem.Checked property will be set for the items which are listed here
                string fl = FilterState;
                if (fl.Length > 0)
                {
                    // All ids are parsed before any flag changes. A non-numeric entry therefore
                    // throws, is logged, and leaves every filter as ResetFilters set it.
                    string[] temp = fl.Split(',');
                    List<int> checkedIds = new List<int>();
                    foreach (string s in temp)
                    {
                        checkedIds.Add(Convert.ToInt32(s));                       // cannot just save os.Checked as filters "change" their Checked property based on changes
                    }
                    foreach (NavTreeFilter nf in FilterList.Values)
                    {
                        if (setAllFiltersAsUncheckedIfNotExplicitlyChecked)
                        {
                            if (checkedIds.Contains(nf.FilterID))
                                nf.Checked = true;
                            else
                                nf.Checked = false;
                        }
                        else
                        {
                            nf.Checked = nf.DefaultCheck;
                            if (checkedIds.Contains(nf.FilterID))
                                nf.Checked = !nf.DefaultCheck;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes the ids of checked filters whose group is in FilterGrpList, in FilterList's
        /// order. Filters of unknown groups are left out.
        /// </summary>
        internal void FilterCheckedStateSave()
        {
            StringBuilder fltr = new StringBuilder();

            // need to string together a list of all the checked filters,
            foreach (NavTreeFilter nt in FilterList.Values)
            {
                if (FilterGrpList.ContainsKey(nt.FilterGroupID))
                {
                    if (nt.Checked)
                    {
                        fltr.Append(String.Format("{0},", nt.FilterID));
                    }
                }
            }
            // Trims the trailing comma; Math.Max keeps an empty builder at length 0, which gives
            // an empty FilterState. Example: filters 4 and 9 checked give "4,9".
            fltr.Length = Math.Max(0, fltr.Length - 1);
            FilterState = fltr.ToString();
        }
        /// <summary>
        /// True for navids 1650 through 1699 inclusive; 1649 and 1700 give false.
        /// </summary>
        internal bool IsDelistedNavid(int navid)
        {
            if (navid < 1650)
                return false;
            if (navid > 1699)
                return false;

            return true;
        }

        /// <summary>
        /// Asks Api about each stored id on every read, so the cost grows with the list size and
        /// nothing is cached.
        /// </summary>
        public int ValidConstituentCount
        {
            get
            {
                int ret = 0;
                foreach (var assetId in AssetIdList)
                {
                    if (Api.IsValidTicker(assetId))
                        ret += 1;
                }
                return ret;
            }
        }
    }

}

namespace EllaRel.WatchListLibrary
{
    /// <summary>
    /// Holds UI settings and shared state for the navigation tree screens: the selected navid, the
    /// current watchlist, item lists and button colors.
    /// </summary>
    class GlobalsForNavtreeStuff
    {
        public ToolTip TT;

        public int FilterPanelWidth;

        public List<AssetidLvItem> waiList = new List<AssetidLvItem>();
        public List<Api.RecWatchlist> wlList = new List<Api.RecWatchlist>();
        public int NavIdSelected;
        public Watchlist WatchList;
        public ClassificationList trbcList;
        public int NduFlavor = 1;
        /// <summary>
        /// Text color for the selected node in NgTreeView when its g field is set.
        /// </summary>
        public Color BtnForeColor = Color.FromArgb(0x01, 0x77, 0xD4);
        public Color CheckBackColorMouseOver = Color.DodgerBlue;
        public Color BtnBackColor = Color.White;

        public Stopwatch MyStopwatch = new Stopwatch();

        /// <summary>
        /// Refreshes Api's last-update value and reads ShowTeamDebugPanels only when
        /// Api.DatabasesOpenedOK is true.
        /// </summary>
        public GlobalsForNavtreeStuff()
        {
            Api.RefreshPlastupdate();
            if (Api.DatabasesOpenedOK)
            {
                var debug = ShowTeamDebugPanels;
            }
        }

        void api_OnError(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Tree view that draws node text itself so the selected node can use a custom text color.
        /// </summary>
        public class NgTreeView : TreeView
        {
            GlobalsForNavtreeStuff g;

            public NgTreeView() : base()
            {
                // OwnerDrawText leaves lines, icons and expanders to the control and calls
                // OnDrawNode for the text only.
                DrawMode = TreeViewDrawMode.OwnerDrawText;
            }

            /// <summary>
            /// Picks a font and color, falling back to the tree's own when the node sets none. It
            /// then paints either the highlighted selection with a focus rectangle or a plain
            /// window background. NoPrefix draws an ampersand as a literal character.
            /// </summary>
            protected override void OnDrawNode(DrawTreeNodeEventArgs e)
            {
                TreeNodeStates TNodeState = e.State;
                Font TNodeFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
                Color TNodeFColor = e.Node.ForeColor;

                if (TNodeFColor == Color.Empty)
                    TNodeFColor = e.Node.TreeView.ForeColor;

                TextFormatFlags txFlags = TextFormatFlags.NoPrefix;

                var txSpot = e.Bounds;

                if (e.Node == e.Node.TreeView.SelectedNode)
                {
                    if (g != null)
                        TNodeFColor = g.BtnForeColor;

                    e.Graphics.FillRectangle(SystemBrushes.Highlight, txSpot);
                    ControlPaint.DrawFocusRectangle(e.Graphics, txSpot, TNodeFColor, SystemColors.Highlight);
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, TNodeFont, txSpot, TNodeFColor, txFlags);
                }
                else
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                    TextRenderer.DrawText(e.Graphics, e.Node.Text, TNodeFont, e.Bounds, TNodeFColor, txFlags);
                }
            }
        }
    }
    /// <summary>
    /// Parses dependency text into pairs of filter id and required state, sorted by id. Example:
    /// "12,!15" gives 12 requiring true and 15 requiring false. An empty string gives an empty
    /// list; a repeated id or a non-numeric entry throws from Add or Convert.ToInt32.
    /// </summary>
    class FilterDependencyList : SortedList<int, bool>
    {
        public FilterDependencyList(string ds)
        {
            if (ds.Length > 0)
            {
                foreach (string s in ds.Split(','))
                {
                    string key = s;
                    bool val = true;
                    if (s.Contains('!'))
                    {
                        val = false;
                        key = s.Replace("!", "");
                    }
                    this.Add(Convert.ToInt32(key), val);
                }
            }
        }
    }
    /// <summary>
    /// Batch jobs over the watchlist folder. They re-run the queries of dynamic lists and write
    /// each list's symbols to text files, with a flag file recording that a text file changed.
    /// </summary>
    public static class UpdateDynamicWatchlistConstituents
    {
        /// <summary>
        /// Lock object around writing lastupdated.flg, so callers in this process write it one at a
        /// time.
        /// </summary>
        static readonly Object LastUpdatedFlagFile = new Object();
        static NisDBConnection con;
        static uint lu;
        /// <summary>
        /// Shared across calls; ProcessWatchlist replaces it each time.
        /// </summary>
        static Watchlist wl;

        public static void RefreshAllWatchlists()
        {
            Api.AppendToAPILog("RefreshAllWatchlists called with lastupdate " + Api.LastUpdate, true);
            Api.RefreshPlastupdate();

            if (!Directory.Exists(Api.WatchlistPath))
            {
                Api.AppendToAPILog("RefreshAllWatchlists cannot continue because " + Api.WatchlistPath + " does not exist", true);
                return;
            }
            DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
            // The pattern *.wl? matches any .wl extension with one more letter; only .wlp and .wld
            // files are processed. Api's database cache is cleared after the loop.
            foreach (FileInfo fi in di.GetFiles("*.wl?", SearchOption.TopDirectoryOnly))
            {
                if ((fi.Extension.ToLower().Equals(".wlp")) ||
                   (fi.Extension.ToLower().Equals(".wld")))
                {
                    Api.AppendToAPILog("RefreshAllWatchlists: Processing " + fi.FullName, true);
                    UpdateDynamicWatchlistConstituents.ProcessWatchlist(fi.FullName);
                }
            }
            Api.ClearDBCache();
        }

        static HashSet<int> getFilteredAssetIdList()
        {
            return null;
        }

        /// <summary>
        /// Loads the list from its file and recomputes the filters without resetting the saved
        /// state of filter 18. It then reruns the query into AssetIdList and saves, which also
        /// updates ConstituentCount and CreationDate. Any exception is written to the console.
        /// </summary>
        public static void ProcessWatchlist(string fullWlPath)
        {
            Api.RefreshPlastupdate();
            try
            {
                // The path constructor has no type case for .wlp, so for those files WatchListType
                // stays at its default while ext remains .wlp.
                wl = new Watchlist(fullWlPath);

                wl.RefreshFilterGroupsAndLists(false);
                wl.RefreshAssetidList();

                wl.Save();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes a symbol text file under the txt subfolder for each matching list, skipping .wlh
        /// files. watchlistname narrows the file pattern, and "*" covers all lists. The flag file
        /// gets a timestamp only when at least one text file was replaced.
        /// </summary>
        public static void RefreshTextfiles(string watchlistname = "*")
        {
            Api.AppendToAPILog("RefreshTextfiles called on " + watchlistname, true);
            Api.RefreshPlastupdate();

            if (!Directory.Exists(Api.WatchlistPath))
            {
                return;
            }

            bool changes = false;
            string txtPath = Path.Combine(Api.WatchlistPath, "txt");
            Directory.CreateDirectory(txtPath);

            DirectoryInfo di = new DirectoryInfo(Api.WatchlistPath);
            foreach (FileInfo fi in di.GetFiles(watchlistname + ".wl?", SearchOption.TopDirectoryOnly))
            {
                if (fi.FullName.EndsWith("wlh")) continue;
                // The helper returns its changes argument unless it replaced a file, so once the
                // flag is true it stays true.
                changes |= RefreshTextFileOnWatchlist(changes, txtPath, fi);
            }

            //write the flag file
            if (changes)
            {
                lock (LastUpdatedFlagFile)
                {
                    Api.AppendToAPILog("RefreshTexfile: Changes detected... updating lastupdated.flg", true);
                    using (TextWriter tw = File.CreateText(Path.Combine(txtPath, "lastupdated.flg")))
                    {
                        tw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the sorted symbols to a .new file and compares its MD5 digest with the existing
        /// .txt. The .txt is replaced only when the digests differ or the file is missing, and the
        /// new file is marked read-only. Returns true on replacement; otherwise it returns the
        /// incoming changes value, including when an exception is logged.
        /// </summary>
        private static bool RefreshTextFileOnWatchlist(bool changes, string txtPath, FileInfo fi)
        {
            try
            {
                if (fi.Extension.ToLower().EndsWith(".wlh")) return false; //watchlist differences files are not to be processed

                // create the file and convert to list to use
                StringBuilder s = new StringBuilder(fi.Name);
                // Removes the four-character extension, so "Tech.wld" gives "Tech".
                s.Length -= 4;
                string f = s.ToString();
                string tfile = Path.Combine(txtPath, f) + ".txt";
                string temp = Path.Combine(txtPath, f) + ".new";

                Watchlist wl = new Watchlist(fi.FullName);
                SecurityList wllist;
                // Uses the obsolete getter, which swallows lookup errors, so a failing list gives
                // a shorter file rather than an exception.
                wl.GetAssetList(out wllist);
                // Sorting by symbol makes the text independent of set order, so equal contents
                // give equal digests.
                wllist.Sort(delegate (Security a, Security b)
                {
                    return a.Symbol.CompareTo(b.Symbol);
                });

                using (TextWriter tw = File.CreateText(temp))
                {
                    foreach (Security es in wllist)
                    {
                        tw.WriteLine(es.Symbol);
                    }
                }
                bool replaceFile = true;

                //check if the file needs replacing.
                if (File.Exists(tfile))
                {
                    byte[] tfileMd5 = NgUtils.CalcMd5Digest(tfile);
                    byte[] tempMd5 = NgUtils.CalcMd5Digest(temp);
                    if (NgUtils.Md5Compare(tfileMd5, tempMd5))
                    {
                        replaceFile = false;
                    }
                    else
                    {
                        try
                        {
                            FileAttributes attributes = File.GetAttributes(tfile);

                            // Files written by this method are set read-only below. Clearing that
                            // flag lets File.Delete succeed. Errors while changing attributes are
                            // ignored, and any real problem surfaces at the delete.
                            attributes = attributes & ~FileAttributes.ReadOnly;
                            File.SetAttributes(tfile, attributes);
                        }
                        catch
                        {
                        }
                        File.Delete(tfile);
                    }
                }

                if (replaceFile)
                {
                    Api.AppendToAPILog("RefreshTextFileOnWatchlist: Changes detected in " + tfile, true);
                    // The old file has already been deleted, so File.Move does not collide with
                    // it.
                    File.Move(temp, tfile);
                    try
                    {
                        FileAttributes attributes = File.GetAttributes(tfile);

                        attributes = attributes | FileAttributes.ReadOnly;
                        File.SetAttributes(tfile, attributes);
                    }
                    catch
                    {
                    }
                    changes = true;
                }
                else
                {
                    // The digests match, so the new copy is discarded and the .txt keeps its
                    // timestamp.
                    File.Delete(temp);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return changes;
        }
    }
    /// <summary>
    /// Orders Security items by the value a list-view column reports for each one, in the given
    /// direction.
    /// </summary>
    class MasterListSorter : Comparer<Security>
    {
        readonly BrightIdeasSoftware.OLVColumn column;
        readonly SortOrder sortOrder;

        public MasterListSorter(BrightIdeasSoftware.OLVColumn col, SortOrder order)
        {
            this.column = col;
            this.sortOrder = order;
        }

        /// <summary>
        /// Values that are not IComparable count as null. In ascending order nulls sort first: x
        /// null and y a value gives -1, the reverse gives 1, and both null gives 0. Descending
        /// order negates the result, which moves nulls last.
        /// </summary>
        public override int Compare(Security x, Security y)
        {
            // Get the values of the relevant cell, and make sure they are comparable.
            var ix = this.column.GetValue(x) as IComparable;
            var iy = this.column.GetValue(y) as IComparable;

            int result;
            if (ix == null || iy == null)
            {
                if (ix == null && iy == null)
                    result = 0;
                else if (ix != null)
                    result = 1;
                else
                    result = -1;
            }
            else
                result = ix.CompareTo(iy);

            if (this.sortOrder == SortOrder.Ascending)
                return result;
            else
                return -result;
        }
    }
}
