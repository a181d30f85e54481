/*
 * Names one export field and whether it is enabled.
 */
using System;
using EllaRel.DataAccess;

namespace Alvolix.Exporter
{
	[Serializable]
	public class AlvolixFields
	{
		public string Fieldname;
		public bool Enabled;
	}
}
