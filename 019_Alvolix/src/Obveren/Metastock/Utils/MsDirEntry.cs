namespace Obveren.Metastock.Utils
{
	/// <summary>
	/// One security of a MetaStock folder: its file number (F&lt;FileNr&gt;.DAT, or .MWD above
	/// 255), symbol, name, bar period and the first and last dates (YYYMMDD) of its data.
	/// </summary>
	public class MsDirEntry
	{
		public int FileNr;
		public string Sym01;
		public string Name;
		public char TimeFrame = 'D';
		public float FirstDate;
		public float LastDate;
	}
}
