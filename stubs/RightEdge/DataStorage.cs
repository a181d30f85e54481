// Stand-in for RightEdge.DataStorage, the RightEdge host's file store for bars and ticks, which no registry serves:
// only the members the EllaRel-RightEdge plug-in calls. Each symbol's bars live in one file in DataDirectory, named
// after SymbolFreq.ToUniqueId() (invalid file-name characters as '_') plus ".dat"; ticks in "<Symbol.ToUniqueId()>.ticks.dat".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RightEdge.Common;

namespace RightEdge.DataStorage
{
    /// <summary>Stores bars and ticks in binary files, one file a symbol, kept in time order.</summary>
    public class BinaryDataStore
    {
        public string DataDirectory { get; set; }

        public IDataAccessor<BarData> GetBarStorage(SymbolFreq symbol)
        {
            return new FileDataAccessor<BarData>(FilePath(symbol.ToUniqueId() + ".dat"), b => b.BarStartTime,
                (w, b) => { w.Write(b.BarStartTime.ToBinary()); w.Write(b.Open); w.Write(b.High); w.Write(b.Low); w.Write(b.Close); w.Write(b.Volume); w.Write(b.OpenInterest); },
                r => new BarData { BarStartTime = DateTime.FromBinary(r.ReadInt64()), Open = r.ReadDouble(), High = r.ReadDouble(), Low = r.ReadDouble(), Close = r.ReadDouble(), Volume = r.ReadUInt64(), OpenInterest = r.ReadInt32() });
        }

        public IDataAccessor<TickData> GetTickStorage(Symbol symbol)
        {
            return new FileDataAccessor<TickData>(FilePath(symbol.ToUniqueId() + ".ticks.dat"), t => t.Time,
                (w, t) => { w.Write(t.Time.ToBinary()); w.Write(t.Price); w.Write(t.Size); },
                r => new TickData { Time = DateTime.FromBinary(r.ReadInt64()), Price = r.ReadDouble(), Size = r.ReadUInt64() });
        }

        /// <summary>Every Save writes its file completely before it returns, so there is nothing left to write here.</summary>
        public void Flush()
        {
        }

        private string FilePath(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            Directory.CreateDirectory(DataDirectory);
            return Path.Combine(DataDirectory, name);
        }
    }

    /// <summary>Short forms for loading and saving a symbol's bars.</summary>
    public static class DataStorageUtil
    {
        public static List<BarData> LoadBars(BinaryDataStore store, SymbolFreq symbol, DateTime start, DateTime end, long maxItems, bool loadFromEnd)
        {
            using (IDataAccessor<BarData> storage = store.GetBarStorage(symbol))
            {
                return storage.Load(start, end, maxItems, loadFromEnd);
            }
        }

        public static long SaveBars(BinaryDataStore store, SymbolFreq symbol, List<BarData> bars)
        {
            using (IDataAccessor<BarData> storage = store.GetBarStorage(symbol))
            {
                return storage.Save(bars);
            }
        }
    }

    /// <summary>The items of one file: read whole, merged by time on Save (an item replaces the one at its time).</summary>
    internal class FileDataAccessor<T> : IDataAccessor<T>
    {
        private readonly string path;
        private readonly Func<T, DateTime> timeOf;
        private readonly Action<BinaryWriter, T> write;
        private readonly Func<BinaryReader, T> read;

        public FileDataAccessor(string path, Func<T, DateTime> timeOf, Action<BinaryWriter, T> write, Func<BinaryReader, T> read)
        {
            this.path = path;
            this.timeOf = timeOf;
            this.write = write;
            this.read = read;
        }

        public List<T> Load(DateTime start, DateTime end, long maxItems, bool loadFromEnd)
        {
            List<T> items = ReadAll().Where(i => timeOf(i) >= start && timeOf(i) <= end).ToList();
            if (maxItems > 0 && items.Count > maxItems)
            {
                items = loadFromEnd ? items.Skip(items.Count - (int)maxItems).ToList() : items.Take((int)maxItems).ToList();
            }
            return items;
        }

        public long GetCount(DateTime start, DateTime end)
        {
            return ReadAll().Count(i => timeOf(i) >= start && timeOf(i) <= end);
        }

        public DateTime GetDateTimeAtIndex(long index, out long numSameDatePreceding)
        {
            List<T> items = ReadAll();
            DateTime time = timeOf(items[(int)index]);
            numSameDatePreceding = items.Take((int)index).Count(i => timeOf(i) == time);
            return time;
        }

        public long Save(IList<T> newItems)
        {
            HashSet<DateTime> times = new HashSet<DateTime>(newItems.Select(timeOf));
            WriteAll(ReadAll().Where(i => !times.Contains(timeOf(i))).Concat(newItems));
            return newItems.Count;
        }

        public long Delete(DateTime start, DateTime end)
        {
            List<T> items = ReadAll();
            List<T> kept = items.Where(i => timeOf(i) < start || timeOf(i) > end).ToList();
            WriteAll(kept);
            return items.Count - kept.Count;
        }

        public void Dispose()
        {
        }

        private List<T> ReadAll()
        {
            List<T> items = new List<T>();
            if (!File.Exists(path))
            {
                return items;
            }
            using (BinaryReader r = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    items.Add(read(r));
                }
            }
            return items;
        }

        private void WriteAll(IEnumerable<T> items)
        {
            List<T> sorted = items.OrderBy(timeOf).ToList();
            using (BinaryWriter w = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None)))
            {
                foreach (T item in sorted)
                {
                    write(w, item);
                }
            }
        }
    }
}
