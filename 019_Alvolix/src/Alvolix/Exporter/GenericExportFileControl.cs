/*
 * Records one exported asset file; DoCompleteUpdate is not serialized and reads false after
 * loading.
 */
using System;

namespace Alvolix.Exporter
{
	[Serializable]
	public class GenericExportFileControl
	{
		public string Filename;
		public string Symbol;
		public string SecurityName;
		public int AssetId;
		public DateTime LastUpdateTime;
		[NonSerialized]
		public bool DoCompleteUpdate;
	}
}
