using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Alvolix.General;
using Alvolix.Utils;
using Nis.Data;
using Nis.Tools;
using SharpCompress.Compressors.LZMA;
using Xunit;

namespace Alvolix.Tests
{
    // AlvolixUtils: the stored-password encoding, the cipher, file digests, the SQLite wrapper,
    // LZMA decoding and the proxy-setting enum.
    public class UtilsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "utils-" + Guid.NewGuid().ToString("N"));

        public UtilsTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void EnDeCodeIsItsOwnInverseAndHidesTheText()
        {
            const string pw = "S3cret pass~!";
            string stored = NgUtils.EnDeCode(pw);
            Assert.NotEqual(pw, stored);
            Assert.Equal(pw, NgUtils.EnDeCode(stored));
        }

        [Fact]
        public void CryptoRoundTripsOnlyWithTheSameKey()
        {
            string sent = new Crypto("key one").Encrypt("username=ann&password=x");
            Assert.Equal("username=ann&password=x", new Crypto("key one").Decrypt(sent));
            Assert.ThrowsAny<Exception>(() => new Crypto("key two").Decrypt(sent));
            Assert.Equal("", new Crypto("key one").Decrypt(""));
        }

        [Fact]
        public void Md5OfAFileMatchesItsHexDigest()
        {
            string file = Path.Combine(dir, "fox.txt");
            File.WriteAllText(file, "The quick brown fox jumps over the lazy dog");
            byte[] digest = NgUtils.CalcMd5Digest(file);
            Assert.True(NgUtils.Md5Compare(NgUtils.HexToByteArray("9e107d9d372bb6826bd81d3542a419d6"), digest));
            Assert.False(NgUtils.Md5Compare(NgUtils.HexToByteArray("9e107d9d372bb6826bd81d3542a419d7"), digest));
            Assert.False(NgUtils.Md5Compare(null, digest));
        }

        [Fact]
        public void NgdbWritesAndNgTableReadsRowsWithNulls()
        {
            string file = Path.Combine(dir, "t.ngdb");
            var db = new NGDB(file);
            db.ExecSQL("CREATE TABLE apps (name TEXT, ver INTEGER, found REAL, msg TEXT)");
            var cmd = new NisDBCommand("INSERT INTO apps VALUES(?, ?, ?, ?)", db.dbCon);
            foreach (var t in new[] { DbType.String, DbType.Int32, DbType.Double, DbType.String })
                cmd.Parameters.Add(new NisDBParameter(t));
            cmd.Parameters[0].Value = "a";
            cmd.Parameters[1].Value = 7;
            cmd.Parameters[2].Value = new DateTime(2024, 3, 1).ToOADate();
            cmd.Parameters[3].Value = null;
            cmd.ExecuteNonQuery();
            // Named parameters, given out of order.
            cmd = new NisDBCommand("INSERT INTO apps (name, msg) VALUES(@name, @msg)", db.dbCon);
            cmd.Parameters.Add(new NisDBParameter("@msg", "hello"));
            cmd.Parameters.Add(new NisDBParameter("@name", "b"));
            cmd.ExecuteNonQuery();
            db.Close();
            db.Close();

            db = new NGDB(file);
            var tbl = new NGTable(db.dbCon, "SELECT name, ver, found, msg FROM apps ORDER BY name");
            Assert.False(tbl.EOF);
            Assert.Equal("a", tbl.FieldAsString(0));
            Assert.Equal(7, tbl.FieldNAsInteger(1));
            Assert.Equal(new DateTime(2024, 3, 1), tbl.FieldAsDateTime(2));
            Assert.Null(tbl.FieldNAsString(3));
            Assert.Equal("", tbl.FieldAsString(3));
            tbl.Next();
            Assert.Equal("hello", tbl.FieldAsString(3));
            Assert.Null(tbl.FieldNAsInteger(1));
            Assert.Equal(0, tbl.FieldAsInteger(1));
            Assert.Null(tbl.FieldNAsDouble(2));
            Assert.Null(tbl.FieldNAsDateTime(2));
            tbl.Next();
            Assert.True(tbl.EOF);
            tbl.Close();

            // As the integration tools do: walk a table while another NGDB writes the same file.
            tbl = new NGTable(db.dbCon, "SELECT name FROM apps");
            for (; !tbl.EOF; tbl.Next())
            {
                var writer = new NGDB(file);
                writer.ExecSQL("UPDATE apps SET ver = 9 WHERE name = '" + tbl.FieldAsString(0) + "'");
                writer.Close();
            }
            Assert.Equal(9, new NGTable(db.dbCon, "SELECT MIN(ver) FROM apps").FieldAsInteger(0));
            db.Close();
        }

        [Fact]
        public void LzmaDecodeRestoresEncodedDataAndReportsProgress()
        {
            byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 20000).Select(i => "row " + i + ";")));
            var packed = new MemoryStream();
            byte[] props;
            using (var body = new MemoryStream())
            {
                var enc = new LzmaStream(new LzmaEncoderProperties(), false, body);
                enc.Write(data, 0, data.Length);
                enc.Close();
                props = enc.Properties;
                packed.Write(props, 0, 5);
                packed.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
                byte[] b = body.ToArray();
                packed.Write(b, 0, b.Length);
            }
            packed.Position = 0;
            var output = new MemoryStream();
            long lastOut = -1;
            Compress.LzmaDecode(packed, output, (pin, pout) => lastOut = pout);
            Assert.Equal(data, output.ToArray());
            Assert.Equal(100, lastOut);

            packed.SetLength(packed.Length / 2);
            packed.Position = 0;
            Assert.ThrowsAny<Exception>(() => Compress.LzmaDecode(packed, new MemoryStream(), null));
        }

        [Fact]
        public void AccessTypesSpellingsMapToTheStoredNumbers()
        {
            foreach (var direct in new[] { AccessTypes.direct, AccessTypes.Direct, AccessTypes.DirectTraffic, AccessTypes.NoProxy, AccessTypes.windowsDefault })
                Assert.Equal(0, (int)direct);
            Assert.Equal(1, (int)AccessTypes.preConfig);
            foreach (var proxy in new[] { AccessTypes.Proxy, AccessTypes.ExplicitProxy, AccessTypes.ManualProxy })
                Assert.Equal(2, (int)proxy);
        }
    }
}
