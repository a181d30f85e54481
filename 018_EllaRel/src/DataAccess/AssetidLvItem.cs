/*
 * Pairs an asset id with a ListViewItem and converts it to and from bytes. ToByteArray writes the
 * id as Int32 followed by the item's Name and Text as length-prefixed strings, and the byte-array
 * constructor reads those three values back in that order, so the two must change together. Other
 * ListViewItem properties are not carried.
 */
using System;
using System.IO;

namespace EllaRel.DataAccess
{
    [Serializable]
    internal class AssetidLvItem
    {
        public int AssetID;
        private System.Windows.Forms.ListViewItem LvItem;

        public AssetidLvItem(int assetID, System.Windows.Forms.ListViewItem lvi)
        {
            AssetID = assetID;
            LvItem = lvi;
        }

        public AssetidLvItem(byte[] ba)
        {
            using (var br = new BinaryReader(new MemoryStream(ba)))
            {
                AssetID = br.ReadInt32();
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.Name = br.ReadString();
                lvi.Text = br.ReadString();
                LvItem = lvi;
            }
        }

        public override string ToString()
        {
            return String.Format("{0} ({1})", LvItem.Name, LvItem.Text);
        }

        public byte[] ToByteArray()
        {
            MemoryStream ms = new MemoryStream();
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(AssetID);
                bw.Write(LvItem.Name);
                bw.Write(LvItem.Text);
                bw.Flush();

                return ms.ToArray();
            }
        }
    }
}
