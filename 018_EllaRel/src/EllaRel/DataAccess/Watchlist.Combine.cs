using System.Collections.Generic;
using System.IO;
using EllaRel.WatchListLibrary;

namespace EllaRel.DataAccess
{
    /// <summary>
    /// Loading without the navigation tree, and combined (Set, ".wlc") watch lists: a union or an
    /// intersection of the ticked component lists, stored after the schema id as the method, the
    /// component count and each component's name and tick.
    /// </summary>
    public partial class Watchlist
    {
        /// <summary>Full also reads the navigation tree and filters (needed to edit or re-evaluate a list); Fast reads the file alone.</summary>
        public enum WLLoadType { Fast, Full }

        public List<WatchListCombineItem> CombinedWatchlists = new List<WatchListCombineItem>();
        public WatchListCombineType CombineMethod = WatchListCombineType.Union;

        public Watchlist(string fullPath, WLLoadType loadType)
        {
            if (loadType == WLLoadType.Full) init();
            FileInfo fi = new FileInfo(fullPath);
            ext = fi.Extension.ToLower();
            WatchListType = ext == ".wls" ? WatchListType.Static : ext == ".wlc" ? WatchListType.Set : WatchListType.Dynamic;
            Name = fi.Name.Replace(fi.Extension, "");
            if (fi.Exists)
            {
                load(true, fi.FullName);
            }
        }

        public Watchlist(string name, WatchListType watchListType, WLLoadType loadType)
        {
            if (loadType == WLLoadType.Full) init();
            Name = name;
            Author = "Me";
            WatchListType = watchListType;
            ext = watchListType == WatchListType.Static ? ".wls" : watchListType == WatchListType.Set ? ".wlc" : ".wld";
            if (Name.Length > 0 && File.Exists(FullPathName))
            {
                load(true);
            }
        }

        /// <summary>Sets the constituents to the union or intersection of the ticked components as their files hold them now.</summary>
        public void BuildAssetListFromCombined()
        {
            AssetIdList = combinedAssetIds();
            ConstituentCount = AssetIdList.Count;
        }

        /// <summary>The constituents that are securities of an open database.</summary>
        public int GetRealStaticWLCount()
        {
            return ValidConstituentCount;
        }

        /// <summary>The size of the combination re-read from the components' files (dynamic components change as they are re-evaluated).</summary>
        public int GetReadDynamicWLCount()
        {
            return combinedAssetIds().Count;
        }

        private HashSet<int> combinedAssetIds()
        {
            HashSet<int> result = null;
            foreach (WatchListCombineItem item in CombinedWatchlists)
            {
                if (!item.IsChecked) continue;
                HashSet<int> ids = new HashSet<int>();
                foreach (string e in new[] { ".wls", ".wld", ".wlc" })
                {
                    string fp = Path.Combine(Api.WatchlistPath, item.Name + e);
                    if (File.Exists(fp))
                    {
                        ids = new Watchlist(fp, WLLoadType.Fast).AssetIdList;
                        break;
                    }
                }
                if (result == null)
                    result = ids;
                else if (CombineMethod == WatchListCombineType.Intersection)
                    result.IntersectWith(ids);
                else
                    result.UnionWith(ids);
            }
            return result ?? new HashSet<int>();
        }

        private void writeCombined(BinaryWriter bw)
        {
            bw.Write((byte)CombineMethod);
            bw.Write(CombinedWatchlists.Count);
            foreach (WatchListCombineItem item in CombinedWatchlists)
            {
                bw.Write(item.Name);
                bw.Write(item.IsChecked);
            }
        }

        private void readCombined(BinaryReader br)
        {
            CombineMethod = (WatchListCombineType)br.ReadByte();
            int count = br.ReadInt32();
            CombinedWatchlists = new List<WatchListCombineItem>();
            for (int i = 0; i < count; i++)
            {
                CombinedWatchlists.Add(new WatchListCombineItem(br.ReadString(), br.ReadBoolean()));
            }
        }
    }
}
