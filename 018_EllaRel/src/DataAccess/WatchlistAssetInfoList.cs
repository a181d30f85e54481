/*
 * Converts a list of AssetidLvItem to and from a length-prefixed byte array: an Int32 item count,
 * then for each item an Int32 byte length followed by that item's own bytes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using Nis.Data;

namespace EllaRel.DataAccess
{
    [Serializable()]
    internal class WatchlistAssetInfoList : List<AssetidLvItem>
    {
        public WatchlistAssetInfoList()
            : base()
        {
        }

        public WatchlistAssetInfoList(Byte[] ba)
            : base()
        {
            using (MemoryStream m = new MemoryStream(ba)) {
                using (BinaryReader br = new BinaryReader(m)) {
                    int itemCount = br.ReadInt32();
                    // Each item's length is read before its bytes, so two items of 5 and 3 bytes
                    // take 4 + (4+5) + (4+3) = 20 bytes.
                    for (int i = 0; i < itemCount; i++) {
                        int b = br.ReadInt32();
                        this.Add(new AssetidLvItem(br.ReadBytes(b)));
                    }
                }
            }
        }

        public byte[] ToByteArray()
        {
            MemoryStream m = new MemoryStream();
            using (BinaryWriter bw = new BinaryWriter(m)) {
                bw.Write(this.Count);
                foreach (AssetidLvItem a in this) {
                    Byte[] arr = a.ToByteArray();
                    bw.Write(arr.Length);
                    bw.Write(arr);
                }
            }
            // ToArray still works after the writer has closed the stream.
            return m.ToArray();
        }
    }
}
