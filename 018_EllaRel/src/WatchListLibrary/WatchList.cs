using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using EllaRel.DataAccess;

namespace EllaRel.WatchListLibrary
{
    // This class contains info pertaining to the watchlists
    // The purpose of this class it to create new dynamic filters
    // The watchlists .wld identifies the
    // 1. The navtreeid | Saved in wld
    // 2. the filters that are chceked in the watchlist tab  |  Saved in wld
    // 3. the dbs selected for the validdbls  | Retrieved from dynayear/dyanvalue/economic in navtreetable in navtreedatabse  (casted as string)
    // 4. whether the filter can be used on delisted securities  | Retrieved from dynayear/dyanvalue/economic in navtreetable in navtreedatabse  (casted as bool)
    // We then create the filter groups out of :
    // order by fixed in navtreediagnostic, by recurring in navtreetable
    // From the groups and filters checked and available for the given navtree, we create the sql statement represented by the watchlist
    // and this is 'ReturnCandidateList()', which outputs SecurityList from DataAccess
    [Obsolete("Use Watchlist class instead of WatchList (recapitalized for consitency  - this class will be retired 2020-03-30")]
    public class WatchList
    {
        public DateTime CreationDate = new DateTime();
        internal SearchState SearchState;
        private void init()
        {
            Api.RefreshPlastupdate();

            NavTreeList = Api.GetNavtreeList();
            FilterList = Api.GetFilterList();
            FilterGrpList = Api.GetFilterGroupList();
        }
        internal int Navid { get; set; }
        public int ConstituentCount = 0;
        public bool Found = false;
        public string Name;
        public string FilterState = "";
        public HashSet<int> AssetIdList = new HashSet<int>();
        public WatchListType WatchListType;
        public string Author;
        internal NavtreeList NavTreeList;
        internal NavTreeFilterGroupList FilterGrpList;
        internal NavTreeFilterList FilterList;
        private string ext;
        private FileStream fs;
        public string SqlText;

        // The wld/wls schema has changed over iterations  - all schemas need to be supported
        // Schema iterations are :
        // 2019-09-20 - initial version  - = 1
        // 2019-10-22 - remove 'dynamic + static = auto check' -  change in logic
        //            - load/save uses filename instead of code
        //
        // Changes to the database -
        // None, except the word 'Code' is no longer saved in the savefile
        private ushort schemaID = (ushort)4;
        public WatchList(string name, bool isStatic)
        {
            init();

            this.Name = name;
            Author = "Me";
            if (isStatic == false)
            {
                WatchListType = WatchListType.Dynamic;
                this.ext = ".wld";
            }
            else
            {
                WatchListType = WatchListType.Static;
                this.ext = ".wls";
            }

            // A file is loaded only when the name is non-empty and the file already exists.
            // Otherwise the list starts empty.
            if (Name.Length > 0 && new System.IO.FileInfo(FullPathName).Exists)
            {
                this.load(true);
            }
        }
        public override string ToString()
        {
            return Name;
        }
        public WatchList(string fullPath)
        {
            init();

            System.IO.FileInfo fiFile = new System.IO.FileInfo(fullPath);
            // The extension is lower-cased before matching. Any extension other than .wld or .wls
            // leaves WatchListType at its default value.
            this.ext = fiFile.Extension.ToLower();
            switch (this.ext)
            {
                case ".wld":
                    this.WatchListType = WatchListType.Dynamic;
                    break;

                case ".wls":
                    this.WatchListType = WatchListType.Static;
                    break;
            }
            // Every occurrence of the extension text in the file name is removed, not only the
            // trailing one.
            Name = fiFile.Name.Replace(fiFile.Extension, "");
            if (fiFile.Exists)
            {
                this.load(true, fiFile.FullName);
            }
        }
        public string FullPathName
        {
            get
            {
                // Name and ext together determine the file, so changing either points Save and
                // a load by name at a different file.
                return Path.Combine(Api.WatchlistPath, Name + ext);
            }
        }
        internal bool Save()
        {
            return Save(FullPathName);
        }

        /// <summary>
        /// Writes nothing and returns false when Name is empty. FileMode.Create overwrites an
        /// existing file. CreationDate is reset to now on every save.
        /// </summary>
        internal bool Save(string fullPath)
        {
            bool success = false;

            this.CreationDate = DateTime.Now;
            if (Name.Length > 0)
            {
                using (fs = new System.IO.FileStream(fullPath, System.IO.FileMode.Create))
                {
                    using (System.IO.BinaryWriter fWrite = new System.IO.BinaryWriter(fs))
                    {
                        fWrite.Write(this.Navid);
                        fWrite.Write(CreationDate.ToOADate());
                        fWrite.Write(this.FilterState);

                        // ConstituentCount is refreshed here and in load, and the Get methods
                        // below return items only when it is greater than zero.
                        ConstituentCount = AssetIdList.Count;
                        fWrite.Write(AssetIdList.Count);
                        foreach (int item in AssetIdList)
                        {
                            fWrite.Write(item);
                        }

                        fWrite.Write(Author ?? "Me");

                        if (SearchState == null)
                        {
                            fWrite.Write((byte)0);
                        }
                        else
                        {
                            fWrite.Write((byte)3);
                            fWrite.Write(SearchState.LvNr);
                            fWrite.Write(SearchState.ColNr);
                            fWrite.Write(SearchState.Mask);
                        }
                        // The version is written last so that load can find it after all the
                        // optional fields.
                        fWrite.Write(this.schemaID);

                        fWrite.Close();
                    }
                    fs.Close();
                }
                success = true;
            }
            return success;
        }

        [Obsolete("Use GetSecurityList instead - this method was badly named and will be retired 2020-03-31")]
        public void GetAssetList(out SecurityList items)
        {
            items = new SecurityList();
            try
            {
                if (this.ConstituentCount > 0)
                {
                    items = new SecurityList();
                    foreach (int item in AssetIdList)
                    {
                        string sym;
                        string name;
                        Api.GetSymbolAndName(item, out sym, out name);
                        // Ids with no symbol are left out, so the result can be shorter than
                        // AssetIdList.
                        if (sym != null)
                        {
                            items.Add(new Security(item, sym, name));
                        }
                    }
                }
            }
            catch
            {

            }
        }
        public OperationResult GetSecurityList(out SecurityList items)
        {
            items = new SecurityList();
            try
            {
                if (this.ConstituentCount > 0)
                {
                    items = new SecurityList();
                    foreach (int item in AssetIdList)
                    {
                        string sym;
                        string name;
                        Api.GetSymbolAndName(item, out sym, out name);
                        if (sym != null)
                        {
                            items.Add(new Security(item, sym, name));
                        }
                    }
                }
            }
            catch
            {
                // Any exception during the lookup is reported as ErrorAccessingItem. Items added
                // before the failure stay in the list.
                return OperationResult.ErrorAccessingItem;
            }

            return OperationResult.Success;
        }

        internal void GetAssetList(out List<AssetInfo> items)
        {
            items = new List<AssetInfo>();
            try
            {
                if (this.ConstituentCount > 0)
                {
                    foreach (int item in AssetIdList)
                    {
                        AssetInfo ai = Api.GetAssetInfo(item);
                        if (ai != null)
                        {
                            items.Add(ai);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the fields in exactly the order Save writes them: Navid, creation date as an OLE
        /// Automation double, FilterState, the asset count and ids, Author, a search-state type
        /// byte with its payload, then schemaID. Later fields are read only if bytes remain, so
        /// shorter files from earlier schemas still load.
        /// </summary>
        private void load(bool setAllFiltersAsUncheckedIfNotExplicitlyChecked = false, string fullPath = null)
        {
            Api.RefreshPlastupdate();
            fullPath = fullPath ?? FullPathName;
            if (File.Exists(fullPath))
            {
                Found = true;
                using (fs = new FileStream(fullPath, FileMode.Open))
                {
                    using (System.IO.BinaryReader fReader = new System.IO.BinaryReader(fs))
                    {
                        Navid = fReader.ReadInt32();
                        CreationDate = DateTime.FromOADate(fReader.ReadDouble());

                        //Schema version 1:
                        FilterState = fReader.ReadString();
                        ConstituentCount = fReader.ReadInt32();
                        AssetIdList = new HashSet<int>();
                        for (int i = 0; i < ConstituentCount; i++)
                        {
                            AssetIdList.Add(fReader.ReadInt32());
                        }

                        // Author is read only when more than one byte remains after the asset ids.
                        // Files that end before it get the "Me" default that the constructor also
                        // uses.
                        if (fReader.BaseStream.Length > (fReader.BaseStream.Position + 1))
                        {
                            Author = fReader.ReadString();
                        }
                        else
                        {
                            Author = "Me";
                        }

                        // Schema version 2
                        try
                        {
                            if ((fReader.BaseStream.Length - 1) > fReader.BaseStream.Position)
                            {
                                // The type byte written by Save is 0 for no search state or 3 for
                                // two bytes and a string. Value 1 is an older layout of two
                                // strings, whose first string must parse as a byte. Any other
                                // value leaves SearchState unset.
                                byte type = fReader.ReadByte();   // =0/1/3

                                switch (type)
                                {
                                    // how it was saved from within XP
                                    case 1:
                                        {
                                            string[] t = new string[2] { fReader.ReadString(), fReader.ReadString() };
                                            byte lv = 1;
                                            // The older layout did not store the list type, so it
                                            // is inferred from the list itself: 2 for dynamic, 1
                                            // for static.
                                            if (this.WatchListType == WatchListType.Dynamic)
                                            {
                                                lv = 2;
                                            }
                                            SearchState = new SearchState(lv, Convert.ToByte(t[0]), t[1]);
                                        }
                                        break;

                                    // ok to use this save method
                                    case 3:
                                        SearchState = new SearchState(fReader.ReadByte(), fReader.ReadByte(), fReader.ReadString());
                                        break;
                                }
                            }

                            // Schema version 3
                            if ((fReader.BaseStream.Length - 1) > fReader.BaseStream.Position)
                            {
                                // When no version field is present, schemaID keeps its field
                                // initializer of 4, so no upgrade step below runs for such a file.
                                this.schemaID = fReader.ReadUInt16();
                            }

                            fReader.Close();
                        }
                        catch { }
                    }
                    fs.Close();
                }

                // 27-Jan-2018 - Modified per Alvolix instruction
                if (IsDelistedNavid(Navid))
                {
                    FilterList[18].DefaultCheck = true; // Except that Include Delisted filter Checked by default if filterid is Delisted Stocks
                }

                // The upgrade blocks run in sequence, each raising schemaID by one, so a version 1
                // file passes through every later step in one load. Each step rebuilds FilterState
                // from the current check marks and saves, and Save writes the raised schemaID, so
                // the file records how far it got.
                if (schemaID == 1)
                {
                    // Moving from schema typefileversion from 1.0 to 1.1
                    // Up to schema typefileversion 1.0, the wld/wls had a default check of 'true' saved in the file.
                    // This was wrong
                    // So we fix this here, we then have to save the filter state, and refresh the Watchlist
                    // Schema1 is V1 and V2 (includes bug for dynamic + static auto checking filters)
                    filterCheckedStateLoad(false);    // Default Checked of Filters are not considered, and all checks are set to false
                    schemaID = 2;

                    FilterCheckedStateSave();
                    this.Save();
                }

                if (schemaID == 2)
                {
                    // Moving from schema typefileversion from 1.1 to 1.2
                    // Up to schema typefileversion 1.1, auto-checking dynamic/static would confuse users
                    // The fix for this has been to not auto-check these filters if they are available
                    // unless the screen being loaded is not a dynamic/static screen anyway

                    schemaID = 3;
                    filterCheckedStateLoad(true);
                    // Moving from schema typefile version from 1.1 to 1.2
                    // Added another default navtree filter that needs to be autocross checked again
                    // "Trading > Filter Universe By > Dynamic and Static"
                    foreach (NavTreeFilter ifilter in FilterList.Values)
                    {
                        // Every filter in group 46 is checked before the state is saved back.
                        if (ifilter.FilterGroupID == 46)
                        {
                            ifilter.Checked = true;
                        }
                    }

                    FilterCheckedStateSave();
                    this.Save();
                }

                if (schemaID == 3)
                {
                    schemaID = 4;
                    filterCheckedStateLoad(true);
                    // 03-May-2018 - Modified for WB3.5.29
                    // Unchecks the following filters unless the list was authored by Alvolix
                    // HHG Delisted
                    // Randomization
                    // Base Currency
                    // Reorder table by Price
                    // Reorder table by Price for indices
                    // Bond Filters

                    if (Author != "Alvolix")
                    {
                        foreach (NavTreeFilter currentfilter in FilterList.Values)
                        {
                            // These filter ids are unchecked for all other authors before the
                            // state is saved back.
                            if (currentfilter.FilterID == 2 || currentfilter.FilterID == 5 || currentfilter.FilterID == 6 || currentfilter.FilterID == 7 || currentfilter.FilterID == 228 || currentfilter.FilterID == 137)
                            {
                                currentfilter.Checked = false;
                            }
                        }
                    }


                    FilterCheckedStateSave();
                    this.Save();
                }

                // The final load uses true, which checks exactly the filter ids listed in
                // FilterState and unchecks the rest. It ignores defaults, so once the file is
                // upgraded it holds the full checked set.
                filterCheckedStateLoad(true);
            }
        }

        /// <summary>
        /// Builds SqlText as a single SELECT over asset a1 joined with the navtree's tables and the
        /// tables of the checked filters. Both outputs stay null when Navid is not a known navtree,
        /// and callers pass them on unchanged.
        /// </summary>
        private void buildQuery(out List<Database> validDbList)
        {
            SqlText = null;
            validDbList = null;
            if (!NavTreeList.ContainsKey(Navid))
            {
                return;
            }

            SqlText = "";
            validDbList = new List<Database>();

            NavTreeItem NavTreeItem = NavTreeList[Navid];

            List<string> tablesList = new List<string> { "asset a1" };

            // The first condition keeps only assets whose pcode shares a bit with Api.LastUpdate.
            // Because tablesList and wheresList each start with one entry, the trims at the end
            // never run on an empty builder.
            List<string> wheresList = new List<string> { string.Format("(a1.pcode&{0}>0)", Api.LastUpdate) };

            if (NavTreeItem.Tables.Length > 0)
            {
                foreach (string s in NavTreeItem.Tables.Split(','))
                {
                    // Table names are de-duplicated by exact string, so "asset a1" and " asset a1"
                    // count as different entries.
                    if (!tablesList.Contains(s))
                    {
                        tablesList.Add(s);
                    }
                }
            }

            if (NavTreeItem.TablesWhere.Length > 0)
            {
                wheresList.Add(string.Format("({0})", NavTreeItem.TablesWhere));
            }

            foreach (NavTreeFilterGroup ifiltergrp in FilterGrpList.Values)
            {
                if (ifiltergrp.IsActiveFilterGroup)
                {
                    List<string> filterWheresList = new List<string>();
                    // In a radio-button group, the WHERE clauses of the checked, active filters
                    // are ORed together. Their tables and join conditions are added to the query
                    // once each.
                    if (ifiltergrp.FilterGroupType == FilterGroupType.RadioButton)
                    {
                        foreach (int filterid in ifiltergrp.FilterIDs)
                        {
                            NavTreeFilter iFilter = FilterList[filterid];
                            if (iFilter.IsActiveFilter && iFilter.Checked)
                            {
                                if (iFilter.Tables.Length > 0)
                                {
                                    foreach (string s in iFilter.Tables.Split(','))
                                    {
                                        if (s.Length > 0 && !tablesList.Contains(s))
                                        {
                                            tablesList.Add(s);
                                        }
                                    }
                                }

                                if (iFilter.JoinWhere.Length > 0)
                                {
                                    foreach (string s in iFilter.Tables.Split(','))
                                    {
                                        if (s.Length > 0 && !wheresList.Contains(iFilter.JoinWhere))
                                        {
                                            wheresList.Add(string.Format("{0}", iFilter.JoinWhere));
                                        }
                                    }
                                }

                                if (iFilter.FilterWhere.Length > 0)
                                {
                                    filterWheresList.Add(string.Format("{0}", iFilter.FilterWhere));
                                }
                            }
                        }
                    }
                    else
                    {
                        // 02-May-2017 To turn off checkbox filtergroup if all filters are off 
                        // other wise it just turns off the idspcific filter
                        // but we need to change this for filtergroup(checkbox) to radiobutton
                        // because checkbox was not ment to be 'toggled off'
                        // Hardly used - 35.XN - 04-May-2017
                        bool OFFFlag = true;
                        foreach (int filterid in ifiltergrp.FilterIDs)
                        {
                            if (FilterList[filterid].IsActiveFilter && FilterList[filterid].Checked)
                            {
                                OFFFlag = false;
                            }
                        }

                        // 02-May-2017
                        if (OFFFlag)
                        {
                            // "1=0" is false for every row, so a checkbox group with nothing
                            // checked makes the whole query return no securities.
                            filterWheresList.Add("1=0");
                        }
                        else
                        {
                            foreach (int filterid in ifiltergrp.FilterIDs)
                            {
                                NavTreeFilter iFilter = FilterList[filterid];
                                if (iFilter.IsActiveFilter && iFilter.Checked)
                                {
                                    if (iFilter.Tables.Length > 0)
                                    {
                                        foreach (string s in iFilter.Tables.Split(','))
                                        {
                                            if (s.Length > 0 && !tablesList.Contains(s))
                                            {
                                                tablesList.Add(s);
                                            }
                                        }
                                    }

                                    if (iFilter.JoinWhere.Length > 0)
                                    {
                                        foreach (string s in iFilter.Tables.Split(','))
                                        {
                                            if (s.Length > 0 && !wheresList.Contains(iFilter.JoinWhere))
                                            {
                                                wheresList.Add(string.Format("{0}", iFilter.JoinWhere));
                                            }
                                        }
                                    }

                                    if (iFilter.FilterWhere.Length > 0)
                                    {
                                        filterWheresList.Add(string.Format("{0}", iFilter.FilterWhere));
                                    }
                                }
                            }
                        }
                    }

                    if (filterWheresList.Count > 0)
                    {
                        StringBuilder sbtemp = new StringBuilder();
                        foreach (string s in filterWheresList)
                        {
                            sbtemp.Append(string.Format("({0}) OR ", s));
                        }
                        // Removes the trailing " OR ". For example, clauses x and y become "((x)
                        // OR (y))".
                        sbtemp.Length -= 4;
                        wheresList.Add(string.Format("({0})", sbtemp.ToString()));
                    }
                }
            }

            StringBuilder sb1 = new StringBuilder();
            foreach (string s in tablesList)
            {
                sb1.Append(s + ",");
            }
            // Drops the last comma. For example, "asset a1,price p," becomes "asset a1,price p".
            sb1.Length -= 1;

            StringBuilder sb2 = new StringBuilder();
            foreach (string s in wheresList)
            {
                sb2.Append(string.Format("{0}\r\nAND ", s));
            }
            // Removes the trailing "\r\nAND ", which is six characters counting CR and LF, leaving
            // the conditions joined by AND on separate lines.
            sb2.Length -= 6;

            string sb3 = "SELECT a1.assetid \r\nFROM {0} \r\nWHERE {1};";
            SqlText = string.Format(sb3, sb1.ToString(), sb2.ToString());

            validDbList = new List<Database>();
            // Only names in Dbs that exactly match a Database enum member and for which
            // Api.DBAvailable returns true are kept. Other names are skipped silently.
            foreach (string s in NavTreeItem.Dbs.Split(','))
            {
                if (Enum.IsDefined(typeof(Database), s))
                {
                    Database db = (Database)Enum.Parse(typeof(Database), s);
                    if (Api.DBAvailable(db))
                    {
                        validDbList.Add(db);
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. All filters are activated first, then switched off by navtree, by
        /// dependency and by group state. ActiveFilterIDs is rebuilt last because it copies the
        /// final IsActiveFilter values.
        /// </summary>
        internal void RefreshFilterGroupsAndLists(bool resetDelisted)
        {
            foreach (NavTreeFilter filter in FilterList.Values)
            {
                filter.IsActiveFilter = true;
            }
            if (FilterList.ContainsKey(18))
            {
                FilterList[18].DefaultCheck = IsDelistedNavid(Navid);
                if (resetDelisted)
                {
                    // Only when resetDelisted is true does the checked state of filter 18 follow
                    // its new default. Otherwise the user's choice is kept.
                    FilterList[18].Checked = FilterList[18].DefaultCheck;
                }
            }

            FilterGrpList.ResetFilterGroups();
            turnoffFilterGroupsThatDoNotContainCurrentNavid();
            turnoffFiltersThatDoNotContainCurrentNavid();
            processFilterDependencies();
            turnoffFilterGroupsWhereAllFiltersInTheGroupAreOn();
            setActiveFilterIDs();
        }

        public void ReturnSecList(out HashSet<int> items)
        {
            items = new HashSet<int>();
            // wld currently loaded
            // this must be a list of securitly built from the filters

            SecurityList temp;
            // The candidate list comes from running the query built from the current filters, not
            // from the stored AssetIdList.
            ReturnCandidateList(out temp);

            foreach (Security itemitem in temp)
            {
                items.Add(itemitem.AssetID);
            }
        }

        public void RefreshAssetidList()
        {
            ReturnSecList(out AssetIdList);
        }

        public void ReturnContentsList(out SecurityList items)
        {
            Api.GetSecList2(this.AssetIdList, out items);
        }

        internal void ReturnCandidateList(out SecurityList items)
        {
            // items stays null when building or running the query throws. The exception is only
            // written to the console.
            items = null;
            try
            {
                List<Database> validDbList;
                buildQuery(out validDbList);
                Api.GetSecList2(validDbList, SqlText, this.SearchState, out items);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void turnoffFilterGroupsThatDoNotContainCurrentNavid()
        {
            foreach (int filtergrpid in FilterGrpList.Keys)
            {
                NavTreeFilterGroup filtergrp = FilterGrpList[filtergrpid];
                if (filtergrp.IncludedNavids.Contains(Navid))
                {
                    filtergrp.IsActiveFilterGroup = true;
                }
                else
                {
                    filtergrp.IsActiveFilterGroup = false;
                }
            }
        }

        private void turnoffFiltersThatDoNotContainCurrentNavid()
        {
            foreach (int filterid in FilterList.Keys)
            {
                NavTreeFilter filter = FilterList[filterid];
                // A filter with no IncludedNavids applies to every navtree. A group, by contrast,
                // must list Navid explicitly to stay active.
                if (filter.IncludedNavids.Count > 0 && !filter.IncludedNavids.Contains(Navid))
                {
                    filter.IsActiveFilter = false;
                }
            }
        }

        /// <summary>
        /// Returns true when every required state in FiltDependency holds. Dependencies on filters
        /// that are absent from FilterList or inactive are ignored, and a dependency that has its
        /// own dependencies is checked recursively first.
        /// </summary>
        internal bool ChkFilterDependency(int filterID)
        {
            // Dependency - Filter level dependency(between two filters) - only checks outgoing dependencies
            // (this filter may be dependent on another, but the reverse is not being checked)
            // also Group-to-Filter Dep is irrelevant/incorrect here cos this chkFilterDependency() is meant to be used inside chkFilterGroupDependency() 
            var v = FilterList[filterID].FiltDependency;
            if (v.Count == 0)
            {
                return true;   // not dependent on anything else
            }
            else
            {   // is dependent on another filter (usually but not always, general filter)
                bool dependencyFlag = true;
                foreach (int otherfilterID in v.Keys)  // chk dependency from other filters only
                {
                    // beware of Dependency to a filter that is NOT Active
                    if (FilterList.ContainsKey(otherfilterID))
                    {
                        NavTreeFilter otherfilter = FilterList[otherfilterID];
                        if (otherfilter.FiltDependency.Count > 0 && !this.ChkFilterDependency(otherfilterID))
                        {
                            dependencyFlag = false;
                        }
                        else
                        {
                            // the reason why the other filter must be ACTIVE, is that 
                            // dependncy can only be computed when the filter is acive
                            // if the filter is not active, then the dependency is irrelevant
                            if (otherfilter.IsActiveFilter == true && FilterList[otherfilterID].Checked != v[otherfilterID])
                            {
                                dependencyFlag = false;
                            }
                        }
                    }
                }
                return dependencyFlag;
            }
        }

        /// <summary>
        /// Checks the group's Dependency map against filter check states. A dependency on a filter
        /// that is absent from FilterList passes only when the required state is false.
        /// </summary>
        internal bool ChkFilterGroupDependency(int filterGroupID)
        {
            // Dependency - Group or Filter level dependency(between groups or filters) - one check for each level
            // always Group first, then Filter level dependency!
            // Group-to-Filter Dependency, Filter-to-Filter Dependency
            bool dependencyFlag = true; // assume no dependency until found

            var Dep = FilterGrpList[filterGroupID].Dependency;
            if (Dep.Count > 0)
            {
                // there is a dependency on another Filter or FilterGroup
                foreach (int otherfilterID in Dep.Keys)
                {
                    // filter dependency is TRUMED by filters usage in other NAVTREES
                    // so that if a filter is not available in watchlist, then dependency is removed
                    // beware of Dependency to a filter that is NOT Active

                    if (FilterList.ContainsKey(otherfilterID))
                    {
                        // exit point for recrusvie calls  - return dependencyFlag for this filter

                        // if the dependent filter (OTHER FILTER) is gen, boo1 val1 based
                        // it will have Dependencys(dependent on other filters)
                        // they are resolved here.
                        if (FilterList[otherfilterID].FiltDependency.Count > 0 && !this.ChkFilterDependency(otherfilterID))
                        {
                            dependencyFlag = false;
                        }

                        // the reason why the other filter must be ACTIVE, is that 
                        // dependncy can only be computed when the filter is acive
                        // if the filter is not active, then the dependency is irrelevant
                        if (FilterList[otherfilterID].IsActiveFilter)
                        {
                            if (FilterList[otherfilterID].Checked != Dep[otherfilterID])
                            {
                                dependencyFlag = false;
                            }
                        }
                    }
                    else
                    {
                        if (Dep[otherfilterID] == false)
                        {
                            // FilterGroup dependency maybe on a filter that is not there in this watch list: passes, an earlier failure stays
                        }
                        else
                        {
                            dependencyFlag = false;
                        }
                    }
                }
            }
            return dependencyFlag;
        }

        private void processFilterDependencies()
        {
            // Filter to Group dependencies should be processed besides add or remove a filter, becuase - groups may
            // need to remvoe or restore - Filter to filter dependency has to be also evaluated
            foreach (int iFilterID in FilterList.Keys)
            {
                // This runs after the navtree pass, so a dependency on a filter already turned off
                // for this navtree is ignored.
                if (!ChkFilterDependency(iFilterID))
                {
                    FilterList[iFilterID].IsActiveFilter = false;
                }
            }

            // Outcome of Filter to Group and Group to group, we turn off the group here.
            foreach (int fgroup in FilterGrpList.Keys)
            {
                if (ChkFilterGroupDependency(fgroup) == false)
                {
                    FilterGrpList[fgroup].IsActiveFilterGroup = false;
                }
            }
        }

        private void turnoffFilterGroupsWhereAllFiltersInTheGroupAreOn()
        {
            foreach (NavTreeFilterGroup ngrp in FilterGrpList.Values)
            {
                if (ngrp.IsActiveFilterGroup) // not relavnt for InActive filter groups, they are already set to ShowGroupTab = false;
                {
                    if (ngrp.FilterGroupType == FilterGroupType.RadioButton)
                    {
                        // find how many active filters are there in this group
                        int noOfActiveFilters = 0;
                        foreach (int item in ngrp.FilterIDs)
                        {
                            if (FilterList[item].IsActiveFilter)
                            {
                                noOfActiveFilters += 1;
                            }
                        }

                        // if there is only one active filter in a group, then no need to show that group on the screen.
                        ngrp.ShowGroupOnThisTabPage = (noOfActiveFilters > 1);
                    }
                    else
                    {
                        // proceed if the filter is a ACTIVE filter 
                        // Troubleshoot - Group = Incude only Prices
                        //                Filter = Keep only Prices
                        //                Help - Examples - includes prices
                        // Begining of issue vV1.2.22.0 is showing default checked filters that are against the parent navtreeid.
                        int numberOfActiveFiltersInAGroup = 0;
                        bool flag = true;
                        foreach (var filterID in ngrp.FilterIDs)
                        {
                            // a filter is havtive if a diaganostic or some Internal Query Logic deems it inactive
                            // by way of turning off in filtersTobeIncludedOrExcludedFromNavTreeDiagnostics or
                            // by turning off in filterDependencyCheck()
                            var filter = FilterList[filterID];
                            if (!filter.Checked)
                            {   // if atleast one of the filters are unchecked
                                flag = false;   // dont remove this group from active groups
                            }
                            // Counting the active filtersin a filtergroup
                            if (filter.IsActiveFilter)
                            {
                                numberOfActiveFiltersInAGroup += 1;
                            }
                        }
                        // A checkbox group whose filters are all checked is deactivated, which
                        // also removes its OR clause from buildQuery.
                        if (flag)   // if all filters are checked in this group, this filtergroup loses its utility, but only if the filter is a ACTIVE filter (a filter is an active
                        {
                            ngrp.IsActiveFilterGroup = false; // false could also mean irelevant to current navtreeids
                        }

                        // if there is only one active filter in a group, then no need to show that group on the screen.
                        ngrp.ShowGroupOnThisTabPage = (numberOfActiveFiltersInAGroup > 1);
                    }
                }
                else
                {
                    ngrp.ShowGroupOnThisTabPage = false;
                    // That means all filters in this group are not actively relavnt to the given navtreeids
                }
            }
        }

        /// <summary>
        /// Rebuilds each group's ActiveFilterIDs from IsActiveFilter. Inactive groups are included,
        /// so every group gets a list, which may be empty.
        /// </summary>
        private void setActiveFilterIDs() // Performance Issue
        {
            foreach (NavTreeFilterGroup ngrp in FilterGrpList.Values)
            {
                ngrp.ActiveFilterIDs = new List<int>();
                foreach (int item in ngrp.FilterIDs)
                {
                    if (FilterList[item].IsActiveFilter)
                    {
                        ngrp.ActiveFilterIDs.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// With true, checked is exactly membership in FilterState. With false, membership flips
        /// the default. An empty FilterState leaves filters as ResetFilters set them. A non-numeric
        /// entry throws, and the exception is only written to the console, so any filters not yet
        /// set keep their reset state.
        /// </summary>
        internal void filterCheckedStateLoad(bool setAllFiltersAsUncheckedIfNotExplicitlyChecked = false)
        {
            try
            {
                FilterList.ResetFilters();
                string dcs = FilterState;
                if (dcs.Length > 0)
                {
                    string[] st = dcs.Split(new char[] { ',' });
                    List<int> filterids = new List<int>();
                    foreach (var item in st)
                    {
                        filterids.Add(Convert.ToInt32(item));
                    }

                    foreach (NavTreeFilter item in FilterList.Values)
                    {
                        if (setAllFiltersAsUncheckedIfNotExplicitlyChecked)
                        {
                            if (filterids.Contains(item.FilterID))
                            {
                                item.Checked = true;
                            }
                            else
                            {
                                item.Checked = false;
                            }
                        }
                        else
                        {
                            item.Checked = item.DefaultCheck;   // Reset filter state based on default state
                            if (filterids.Contains(item.FilterID))
                            {    // is in the wld and not default
                                item.Checked = !item.DefaultCheck;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        internal void FilterCheckedStateSave()
        {
            StringBuilder sb = new StringBuilder();

            foreach (NavTreeFilter f in FilterList.Values)
            {
                // Only filters whose group is in FilterGrpList are written. The ids are
                // comma-joined, and Math.Max keeps the trim at zero when nothing is checked,
                // giving an empty FilterState.
                if (FilterGrpList.ContainsKey(f.FilterGroupID) == true)
                {
                    NavTreeFilterGroup filgrp = FilterGrpList[f.FilterGroupID];

                    if (f.Checked)
                    {
                        sb.Append(string.Format("{0},", f.FilterID));
                    }
                }
            }
            sb.Length = Math.Max(0, sb.Length - 1);
            FilterState = sb.ToString();
        }

        internal bool IsDelistedNavid(int navid)
        {
            // Bounds are inclusive: navtree ids 1650 through 1699.
            return (navid >= 1650) && (navid <= 1699);
        }


        public int ValidConstituentCount
        {
            get
            {
                // Each access calls Api.IsValidTicker once per stored asset id.
                int count = 0;
                foreach (int assetid in AssetIdList)
                {
                    if (Api.IsValidTicker(assetid))
                    {
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
