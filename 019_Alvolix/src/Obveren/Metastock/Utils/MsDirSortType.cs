/*
 * Sort key choice for directories: name (0) or symbol (1).
 */
namespace Obveren.Metastock.Utils
{
	public enum MsDirSortType{name, symbol};	
}
