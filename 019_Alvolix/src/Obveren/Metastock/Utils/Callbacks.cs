/*
 * Delegate and kind enum for callbacks carrying two objects, a message and a log flag.
 */
namespace Obveren.Metastock.Utils
{
	public enum CallbackType
	{
		AddTbLine,
		PbProg
	}
	public delegate void CallbackHandler(CallbackType cbt, object o1, object o2, string msg, bool log);
}
