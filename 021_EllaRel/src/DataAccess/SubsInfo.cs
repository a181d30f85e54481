using System;
using System.Runtime.InteropServices;


namespace EllaRel.DataAccess
{
	/// <summary>For internal settings of startup configurations</summary>
	[ComVisible(false)]
	class SubsInfo
	{
		/// <summary>
		/// Both dates come from the local clock when the object is built, giving by default a trial
		/// window of the six months up to now.
		/// </summary>
		public DateTime StartSubs = DateTime.Now.AddMonths(-6);
		public DateTime EndSubs = DateTime.Now;
		public bool Trial = true;
	}
}
