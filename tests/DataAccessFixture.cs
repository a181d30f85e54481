using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using EllaRel.DataAccess;
using Microsoft.Win32;
using Nis.Data;
using static EllaRel.DataAccess.DBBase;

namespace Alvolix.Tests
{
    // A small "us" database: the Cobra files written through the library's own index Save code and
    // record layouts, core.ngdb / core_us.ngdb through SQL, the codemap, and HKCU datapath pointing
    // at the folder (under Mono HKCU lives in ~/.mono/registry). AAA (1001) has weekday bars from
    // 2 Jan to 29 Feb 2024 with a stored padding day (15 Jan, status 20) and a gap (22-24 Jan), a
    // 2-for-1 split on 1 Feb, a dividend on 15 Feb and S&P 500 membership from 10 Jan; BBB (1002)
    // has five bars.
    public class DataAccessFixture : IDisposable
    {
        public const int Aaa = 1001, Bbb = 1002, Spx = 392;
        public static readonly DateTime Split = new DateTime(2024, 2, 1), Holiday = new DateTime(2024, 1, 15);
        // One database for the whole run: the Api keeps the folder it opened first.
        static readonly string SharedDir = Path.Combine(Path.GetTempPath(), "ellarel-" + Guid.NewGuid().ToString("N")) + "/";
        static bool built;
        public readonly string Dir = SharedDir;
        const string Key = @"Software\Ndu\alvolix";
        readonly object oldPath;

        public static float CloseOn(DateTime d) { return 10f + (d - new DateTime(2024, 1, 1)).Days * 0.5f; }

        public DataAccessFixture()
        {
            lock (typeof(DataAccessFixture))
            {
                if (!built) Build();
                built = true;
            }
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                oldPath = k.GetValue("datapath");
                k.SetValue("datapath", Dir);
            }
        }

        void Build()
        {
            Directory.CreateDirectory(Dir + "Configuration/Watchlists");
            Sql("core.ngdb",
                "CREATE TABLE dividendtype(divtypeid INTEGER, divtypedesc TEXT, recordstatus INTEGER, specialdistribution INTEGER)",
                "CREATE TABLE assettype(assettypeid INTEGER, assettypename TEXT, assetgroup TEXT, recordstatus INTEGER)",
                "CREATE TABLE dilutiontype(diltypeid INTEGER, diltypedesc TEXT, recordstatus INTEGER)",
                "CREATE TABLE pricerecordstatus(pricerecordstatus INTEGER, description TEXT, recordstatus INTEGER)");
            Sql("core.ngdb", "INSERT INTO dividendtype VALUES (?,?,?,?)", 1, "Ordinary", 1, 0);
            Sql("core.ngdb", "INSERT INTO dilutiontype VALUES (?,?,?)", 1, "Share split", 1);
            Sql("core_us.ngdb",
                "CREATE TABLE issuer(issuerid INTEGER, issuername TEXT, gics INTEGER, icb TEXT)",
                "CREATE TABLE exchange(exchid INTEGER, institutionname TEXT, abbreviation TEXT)",
                "CREATE TABLE asset(assetid INTEGER, code TEXT, issuerid INTEGER, description TEXT, firstquoted REAL, assettypeid INTEGER, statuscodeid INTEGER, exchid INTEGER, recordstatus INTEGER, pcode INTEGER)",
                "CREATE TABLE dividend(assetid INTEGER, exdate REAL, paiddate REAL, divamt REAL, frankedpct REAL, divtypeid INTEGER, recordstatus INTEGER)",
                "CREATE TABLE assettrfundamentals(assetid INTEGER, field TEXT, value REAL, datadate REAL, recordstatus INTEGER)");
            Sql("core_us.ngdb", "INSERT INTO exchange VALUES (?,?,?)", 1, "New York Stock Exchange", "NYSE");
            foreach (int id in new[] { Aaa, Bbb })
            {
                Sql("core_us.ngdb", "INSERT INTO issuer VALUES (?,?,?,?)", id, "Issuer " + id, 0, "");
                Sql("core_us.ngdb", "INSERT INTO asset VALUES (?,?,?,?,?,?,?,?,?,?)", id, id == Aaa ? "AAA" : "BBB", id, "", 45292.0, 1, 1, 1, 1, 1);
            }
            Sql("core_us.ngdb", "INSERT INTO dividend VALUES (?,?,?,?,?,?,?)", Aaa, new DateTime(2024, 2, 15).ToOADate(), new DateTime(2024, 3, 1).ToOADate(), 0.25, 0.0, 1, 1);
            Sql("core_us.ngdb", "INSERT INTO assettrfundamentals VALUES (?,?,?,?,?)", Aaa, "pe", 12.5, 45292.0, 1);
            WriteCodemap();
            WriteCobra();
        }

        public void Dispose()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                if (oldPath == null) k.DeleteValue("datapath", false); else k.SetValue("datapath", oldPath);
            }
        }

        void Sql(string file, string sql, params object[] values)
        {
            using (NisDBConnection con = new NisDBConnection("Data Source=" + Dir + file + ";version=3"))
            {
                con.Open();
                NisDBCommand cmd = new NisDBCommand(sql, con);
                foreach (object v in values)
                    cmd.Parameters.Add(new NisDBParameter("", v));
                cmd.ExecuteNonQuery();
            }
        }

        void Sql(string file, params string[] statements)
        {
            foreach (string s in statements) Sql(file, s, new object[0]);
        }

        void WriteCodemap()
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(Dir + "codemap.cobra"), Encoding.ASCII))
            {
                w.Write(2u);
                foreach (var (symbol, id, name) in new[] { ("AAA", Aaa, "Alpha Corp"), ("BBB", Bbb, "Beta Ltd") })
                {
                    Str(w, symbol); w.Write(id); w.Write(0L); Str(w, "us"); Str(w, name); Str(w, name.Split(' ')[0]);
                }
            }
        }

        static void Str(BinaryWriter w, string s) { w.Write((ushort)s.Length); w.Write(Encoding.ASCII.GetBytes(s)); }

        static CobraDateTimeRecordstatus Jd(DateTime d, int status) { return new CobraDateTimeRecordstatus(d, status); }

        static RecPrice Bar(DateTime d, int status)
        {
            float c = CloseOn(d);
            return new RecPrice { Jd = Jd(d, status), Op = c - 0.1f, Hi = c + 0.2f, Lo = c - 0.3f, Cl = c, Vo = 1000, A1 = c * 1000, A2 = c };
        }

        void WriteCobra()
        {
            string db = Dir + "us";
            using (FileStream f = File.Create(db + ".databaseinfo.cobra"))
                new XmlSerializer(typeof(CobraDatabaseInfo)).Serialize(f, new CobraDatabaseInfo { DbName = "us", SchemaVersion = 13 });

            List<RecPrice> aaa = new List<RecPrice>();
            for (DateTime d = new DateTime(2024, 1, 2); d <= new DateTime(2024, 2, 29); d = d.AddDays(1))
            {
                if (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday) continue;
                if (d >= new DateTime(2024, 1, 22) && d <= new DateTime(2024, 1, 24)) continue;
                aaa.Add(Bar(d, d == Holiday ? 20 : 1));
            }
            List<RecPrice> bbb = new List<RecPrice>();
            for (int i = 0; i < 5; i++) bbb.Add(Bar(new DateTime(2024, 2, 5).AddDays(i), 1));

            ListAssetIndex assets = new ListAssetIndex();
            ListBlockIndex priceBlocks = new ListBlockIndex(DbNameList.Price);
            using (FileStream data = File.Create(db + ".price.data.cobra"))
            {
                int nr = 0;
                foreach (var (id, bars) in new[] { (Aaa, aaa), (Bbb, bbb) })
                {
                    RecBlockIndex b = Block(nr, id, bars[0].Jd, bars[bars.Count - 1].Jd, bars.Count);
                    WriteRecords(data, nr++ * 65536L, bars);
                    RecAssetIndex ai = new RecAssetIndex(id) { RexPopulated = bars.Count, RexNoPadding = bars.Count, LastUpdated = DateTime.UtcNow };
                    ai.Blox.Add(b);
                    assets.Add(ai);
                    priceBlocks.Add(b);
                }
                data.SetLength(nr * 65536L);
            }
            assets.Save(db);
            priceBlocks.Save(db);

            RecDilution split = new RecDilution { DilId = 1, DilType = 1, Exdate = Jd(Split, 1), DilFact = 0.5, TrDilFact = 0.5, Entitledate = Jd(Split, 1) };
            RecBlockIndex dilBlock = Block(0, Aaa, split.Exdate, split.Exdate, 1);
            using (FileStream data = File.Create(db + ".dilutions.data.cobra"))
                WriteRecords(data, 0, new List<RecDilution> { split }, 1024);
            RecDilutionIndex di = new RecDilutionIndex(Aaa) { DilutionsPopulated = 1 };
            di.Blox.Add(dilBlock);
            new ListDilutionIndex { di }.Save(db);
            new ListBlockIndex(DbNameList.Dilutions) { dilBlock }.Save(db);

            RecICH member = new RecICH { IchId = 1, IndexAssetId = Spx, StartDate = Jd(new DateTime(2024, 1, 10), 1), EndDate = new CobraDateTimeRecordstatus(ulong.MaxValue) };
            RecBlockIndex ichBlock = Block(0, Aaa, member.StartDate, member.StartDate, 1);
            using (FileStream data = File.Create(db + ".ich.data.cobra"))
                WriteRecords(data, 0, new List<RecICH> { member }, 256);
            RecICHIndex ii = new RecICHIndex(Aaa) { IchPopulated = 1 };
            ii.Blox.Add(ichBlock);
            new ListICHIndex { ii }.Save(db);
            new ListBlockIndex(DbNameList.ICH) { ichBlock }.Save(db);
        }

        static RecBlockIndex Block(int nr, int assetId, CobraDateTimeRecordstatus first, CobraDateTimeRecordstatus last, int count)
        {
            return new RecBlockIndex(nr, assetId)
            {
                Fjd = new CobraDateTimeRecordstatus((first.raw >> 6) << 6),
                Ljd = new CobraDateTimeRecordstatus((last.raw >> 6) << 6),
                RecCount = count,
                LastUpdated = DateTime.UtcNow.ToOADate()
            };
        }

        static void WriteRecords<T>(FileStream f, long offset, List<T> recs, int blockSize = 0) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] buf = new byte[Math.Max(blockSize, size * recs.Count)];
            GCHandle h = GCHandle.Alloc(buf, GCHandleType.Pinned);
            for (int i = 0; i < recs.Count; i++)
                Marshal.StructureToPtr(recs[i], h.AddrOfPinnedObject() + i * size, false);
            h.Free();
            f.Position = offset;
            f.Write(buf, 0, buf.Length);
        }
    }
}
