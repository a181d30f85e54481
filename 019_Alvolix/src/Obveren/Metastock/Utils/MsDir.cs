using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Obveren.Metastock.Utils.Extensions;

namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// The index of a MetaStock folder: MASTER and EMASTER list files F1 to F255 (53 and 192
	/// byte records after a header record of the same size), XMASTER the files from 256 on (150
	/// byte records). The constructor reads the index that is there; Save writes it back.
	/// OpenOK is false when the folder or an index file cannot be opened (locked, no access).
	/// </summary>
	public class MsDir
	{
		const string MasterName = "MASTER", EMasterName = "EMASTER", XMasterName = "XMASTER";
		const int MasterLen = 53, EMasterLen = 192, XMasterLen = 150, MaxMaster = 255;

		readonly List<MsDirEntry> entries = new List<MsDirEntry>();
		readonly bool readOnly;

		public string DirPath { get; private set; }
		public bool OpenOK { get; private set; }
		public MsDirEntry Entry { get; private set; }

		public MsDir(string path, bool readOnly)
		{
			DirPath = path;
			this.readOnly = readOnly;
			try
			{
				if (!readOnly)
					Directory.CreateDirectory(path);
				byte[] master = readIndex(MasterName);
				for (int pos = MasterLen; master != null && pos + MasterLen <= master.Length; pos += MasterLen)
					entries.Add(new MsDirEntry { FileNr = master[pos], Name = text(master, pos + 7, 16), Sym01 = text(master, pos + 36, 14), TimeFrame = (char)master[pos + 33] });
				byte[] xmaster = readIndex(XMasterName);
				for (int pos = XMasterLen; xmaster != null && pos + XMasterLen <= xmaster.Length; pos += XMasterLen)
					entries.Add(new MsDirEntry { FileNr = BitConverter.ToUInt16(xmaster, pos + 65), Sym01 = text(xmaster, pos + 1, 15), Name = text(xmaster, pos + 16, 46), TimeFrame = (char)xmaster[pos + 62] });
				readIndex(EMasterName);
				OpenOK = true;
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// The whole file, or null when it is not there; opening it for writing (unless read-only)
		/// fails while another program holds it.
		/// </summary>
		byte[] readIndex(string name)
		{
			string file = Path.Combine(DirPath, name);
			if (!File.Exists(file))
				return null;
			using (FileStream fs = new FileStream(file, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite, FileShare.Read))
			{
				byte[] data = new byte[fs.Length];
				fs.Read(data, 0, data.Length);
				return data;
			}
		}

		static string text(byte[] data, int offset, int length)
		{
			return Encoding.ASCII.GetString(data, offset, length).TrimEnd(' ', '\0');
		}

		static void put(byte[] data, int offset, int length, string value, char pad)
		{
			for (int i = 0; i < length; i++)
				data[offset + i] = (byte)(value != null && i < value.Length ? value[i] : pad);
		}

		static void put(byte[] data, int offset, uint value)
		{
			BitConverter.GetBytes(value).CopyTo(data, offset);
		}

		/// <summary>
		/// Adds a security under the lowest free file number and makes it the current Entry.
		/// </summary>
		public void Add(string symbol, string name)
		{
			int nr = 1;
			while (entries.Exists(e => e.FileNr == nr))
				nr++;
			Entry = new MsDirEntry { FileNr = nr, Sym01 = symbol, Name = name ?? "" };
			entries.Add(Entry);
		}

		public bool GotoStart()
		{
			Entry = entries.Count > 0 ? entries[0] : null;
			return Entry != null;
		}

		public bool FindFileNr(int fileNr)
		{
			MsDirEntry found = entries.Find(e => e.FileNr == fileNr);
			if (found != null)
				Entry = found;
			return found != null;
		}

		/// <summary>
		/// Writes MASTER and EMASTER, and XMASTER when a file number is above 255.
		/// </summary>
		public void Save()
		{
			if (readOnly)
				return;
			List<MsDirEntry> low = entries.FindAll(e => e.FileNr <= MaxMaster);
			List<MsDirEntry> high = entries.FindAll(e => e.FileNr > MaxMaster);
			low.Sort((a, b) => a.FileNr.CompareTo(b.FileNr));
			high.Sort((a, b) => a.FileNr.CompareTo(b.FileNr));
			int lastLow = low.Count > 0 ? low[low.Count - 1].FileNr : 0;

			byte[] master = new byte[MasterLen * (low.Count + 1)];
			byte[] emaster = new byte[EMasterLen * (low.Count + 1)];
			BitConverter.GetBytes((ushort)low.Count).CopyTo(master, 0);
			BitConverter.GetBytes((ushort)lastLow).CopyTo(master, 2);
			BitConverter.GetBytes((ushort)low.Count).CopyTo(emaster, 0);
			BitConverter.GetBytes((ushort)lastLow).CopyTo(emaster, 2);
			for (int i = 0; i < low.Count; i++)
			{
				MsDirEntry e = low[i];
				int m = MasterLen * (i + 1);
				master[m] = (byte)e.FileNr;
				master[m + 1] = 0x65;
				master[m + 3] = MetastockOhlcRecord.FieldCount * 4;
				master[m + 4] = MetastockOhlcRecord.FieldCount;
				put(master, m + 7, 16, e.Name, ' ');
				put(master, m + 25, e.FirstDate.ToMbf());
				put(master, m + 29, e.LastDate.ToMbf());
				master[m + 33] = (byte)e.TimeFrame;
				put(master, m + 36, 14, e.Sym01, ' ');
				master[m + 51] = (byte)' ';

				int x = EMasterLen * (i + 1);
				emaster[x] = emaster[x + 1] = (byte)'6';
				emaster[x + 2] = (byte)e.FileNr;
				emaster[x + 6] = MetastockOhlcRecord.FieldCount;
				emaster[x + 9] = (byte)' ';
				put(emaster, x + 11, 14, e.Sym01, '\0');
				put(emaster, x + 32, 16, e.Name, '\0');
				emaster[x + 60] = (byte)e.TimeFrame;
				BitConverter.GetBytes(e.FirstDate).CopyTo(emaster, x + 64);
				BitConverter.GetBytes(e.LastDate).CopyTo(emaster, x + 72);
				put(emaster, x + 139, 53, e.Name, '\0');
			}
			File.WriteAllBytes(Path.Combine(DirPath, MasterName), master);
			File.WriteAllBytes(Path.Combine(DirPath, EMasterName), emaster);

			string xmasterFile = Path.Combine(DirPath, XMasterName);
			if (high.Count == 0)
			{
				if (File.Exists(xmasterFile))
					File.Delete(xmasterFile);
				return;
			}
			byte[] xmaster = new byte[XMasterLen * (high.Count + 1)];
			xmaster[0] = 0x5D; xmaster[1] = 0xFE; xmaster[2] = (byte)'X'; xmaster[3] = (byte)'M';
			BitConverter.GetBytes((ushort)high.Count).CopyTo(xmaster, 10);
			BitConverter.GetBytes((ushort)high.Count).CopyTo(xmaster, 12);
			BitConverter.GetBytes((ushort)(high[high.Count - 1].FileNr + 1)).CopyTo(xmaster, 14);
			for (int i = 0; i < high.Count; i++)
			{
				MsDirEntry e = high[i];
				int r = XMasterLen * (i + 1);
				xmaster[r] = 1;
				put(xmaster, r + 1, 15, e.Sym01, '\0');
				put(xmaster, r + 16, 46, e.Name, '\0');
				xmaster[r + 62] = (byte)e.TimeFrame;
				BitConverter.GetBytes((ushort)e.FileNr).CopyTo(xmaster, r + 65);
				xmaster[r + 70] = 0x7F;
				put(xmaster, r + 80, (uint)(e.FirstDate + 19000000));
				put(xmaster, r + 104, (uint)(e.FirstDate + 19000000));
				put(xmaster, r + 108, (uint)(e.LastDate + 19000000));
			}
			File.WriteAllBytes(xmasterFile, xmaster);
		}

		public void Close()
		{
			Entry = null;
		}
	}
}
