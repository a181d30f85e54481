/*
 * Describes one export output folder: its format, subdivisions, exported assets and check state.
 * DoCompleteUpdate is not serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Alvolix.Exporter
{
	[Serializable]
	public class GenericExportFolderControl
	{
		public string FolderName;
		public GenericExportFormat Formatting;
		public string Path;
		public SubDivisionType Subdivisions;

		public FolderDataType DataType;
		public DateTime FolderPreviousExportDateTime;
		public List<GenericExportFileControl> ExportedAssets;
		[NonSerialized]
		public bool DoCompleteUpdate;
		public bool ValidFolder = true;
		public List<AssetIdSymbolPair> ExpectedSubfolderAssetidCodes;
		public FolderCheckState HasBeenChecked;
		/// <summary>
		/// Streams that lack this field load ParentSourceName as null.
		/// </summary>
		[OptionalField]
		public string ParentSourceName;
	}
}
