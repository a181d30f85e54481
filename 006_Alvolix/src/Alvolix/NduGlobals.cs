using System;

namespace Alvolix {
	/// <summary>
	/// Represents all globally accessible function.
	/// </summary>
	public static class NduGlobals {
		#region Members

		public static bool UpdateNow = false;
		public static int UpgradeCount = 0;


		public static int RequireRestart = 0;
		public static string ReStartPath = "";
		public static string ReStartParams = "";
		public static bool RunJailBreak = false;
		

		public static string CpuID = "";
		public static string HwKey = "";
		public static string DiskKey = "";
		public static string UUID = "";
		private static string _FastestMAC = "";
		private static string _CpuInfo = "";
		private static string _MachGUID = "";
		private static string _localip = "";
		private static int _numberoflogical = 0;
		private static int _numberofprocessors = 0;
		private static string _winDriveDetails = "";

		#endregion

		#region properties

		
		public static string WinDriveDetails {
			get {
				// Each cached value is fetched again while it is empty or "unavailable", so a
				// failed lookup is retried on the next read. The setter replaces the cache
				// directly.
				if (_winDriveDetails == string.Empty || _winDriveDetails == "unavailable" )  {
					_winDriveDetails =  Alvolix.Utils.Volid.WinDriveDetails;
				}
				return _winDriveDetails;
			}
			set {
				_winDriveDetails = value;
			}
		}

		/// <summary>
		/// Returns the number of logical processors
		/// </summary>
		public static int NumberOfLogicalProcessors {
			get {
				// Zero means not yet read, so a lookup that returns 0 is repeated on every read.
				if (_numberoflogical == 0) {
					_numberoflogical = Alvolix.Utils.Volid.GetNumberOfLogicalProcessors();
				}
				return _numberoflogical;
			}
			set {
				_numberoflogical = value;
			}
		}

		/// <summary>
		/// Returns the number of physical processors
		/// </summary>
		public static int NumberOfProcessors {
			get {
				if (_numberofprocessors == 0) {
					_numberofprocessors = Alvolix.Utils.Volid.GetNumberOfProcessors();
				}
				return _numberofprocessors;
			}
			set {
				_numberofprocessors = value;
			}
		}

		/// <summary>
		/// returns the local IP address
		/// </summary>
		public static string LocalIP {
			get {
				if (_localip == string.Empty || _localip == "unavailable") {
					_localip = Alvolix.Utils.Volid.getLocalIP;
				}
				return _localip;
			}
			set {
				_localip = value;
			}
		}

		/// <summary>
		/// returns the unique machine GUID
		/// </summary>
		public static string MachGUID {
			get {
				if (_MachGUID == string.Empty || _MachGUID == "unavailable") {
					_MachGUID = Alvolix.Utils.Volid.GetMachineGUID();
				}
				return _MachGUID;
			}
			set {
				_MachGUID = value;
			}
		}

		/// <summary>
		/// returns the Cpu information
		/// </summary>
		public static string CpuInfo {
			get {
				if (_CpuInfo == string.Empty || _CpuInfo == "unavailable") {
					_CpuInfo = Alvolix.Utils.Volid.CpuInfo;
				}
				return _CpuInfo;
			}
			set {
				_CpuInfo = value;
			}
		}

		/// <summary>
		/// Return the Fastest MAC address
		/// </summary>
		public static string FastestMAC {
			get {
				if (_FastestMAC == string.Empty || _FastestMAC == "unavailable") {
					_FastestMAC = Alvolix.Utils.Volid.GetFastestMacAddress();
				}
				return _FastestMAC;
			}
			set {
				_FastestMAC = value;
			}
		}

		#endregion


		#region funcs
		/// <summary>
		/// marks the current running application to restart once application once it has finished updating 
		/// (the update takes a while to download etc).
		/// </summary>
		/// <param name="path"></param>
		/// <param name="parameters"></param>
		public static void Restart(string path, string parameters) {
			// This only records the path and parameters. Nothing is started here.
			NduGlobals.ReStartPath = path;
			NduGlobals.ReStartParams = parameters;
		}

		/// <summary>
		/// Returns the last updated field name for a particular databases from the LUP file.
		/// </summary>
		/// <param name="dbname"></param>
		/// <returns></returns>
		public static string GetLastUpdatedFieldName(string dbname) {
			// "price_us" and "core_x" give "pricecurrent". "ich_us" gives "ich". "oraclefunda_us"
			// gives "oracledata". A name with no underscore also gives "pricecurrent".
			if (dbname.StartsWith("price")) {
				return "pricecurrent";
			}
			if (dbname.StartsWith("core")) {
				return "pricecurrent";
			}
			if (dbname.Contains("_")) {
				int _index = dbname.IndexOf("_");
				string _name = dbname.Substring(0, _index);
				// fix as these two are reversed
				if (_name == "oraclefunda") {
					return "oracledata";
				}
				return _name;
			}
			return "pricecurrent";
		}

		/// <summary>
		/// Determines if NDU should show elements from the registry. To try setting ShowTeamDebugPanels to 1
		/// </summary>
		public static bool ShowTeamDebugPanels { get { return Convert.ToBoolean(NduRegFuncs.ReadNduTradApps("ShowTeamDebugPanels", 0)); } }
		#endregion

	}//class globals
}
