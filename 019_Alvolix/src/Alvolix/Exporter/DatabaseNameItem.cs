/*
 * Two serializable pairs: a database name with its Database, and a package name with an integer
 * split. ToString on each returns just the name.
 */
using System;
using EllaRel.DataAccess;

namespace Alvolix.Exporter
{
	[Serializable]
	public class DatabaseNameItem
	{
		public string DatabaseName;
		public Database DB;

		public DatabaseNameItem(string name, Database db)
		{
			DatabaseName = name;
			DB = db;
		}
		public override string ToString()
		{
			return (DatabaseName);
		}
	}
	[Serializable]
	public class PackageItem
	{
		public string PackageName;
		public int Split;

		public PackageItem(string name, int split)
		{
			PackageName = name;
			Split = split;
		}
		public override string ToString()
		{
			return (PackageName);
		}
	}
}
