using System;
using System.Collections.Generic;
using EllaRel;
using EllaRel.DataAccess;

namespace EllaRel.DataAccess
{
	/// <summary>Field mappings for the FieldDescriptionList of FieldNameControlClass</summary>
	/// <remarks> Replaced by FieldnameControlClass</remarks>
	[Obsolete("Minor naming change... use FieldnameControlClass instead")]
	public class FieldNameControlClass : FieldnameControlClass
	{
		/// <param name="isUsed">Sets the IsUsed property value</param>
		/// <param name="name">Sets the OriginalName property value</param>
		/// <param name="description">Sets the DescriptiveName property value</param>
		/// <param name="aspectFormat">Sets the AspectStringFormat property value</param>	
		public FieldNameControlClass(bool isUsed, string name, string description, string aspectFormat) : base (isUsed, name, description, aspectFormat) {}
	}

	/// <summary>Field mappings for the FieldDescriptionList</summary>
	public class FieldnameControlClass
	{
		/// <summary>To be used in descriptive name lists where key "item" description is left aligned and formatted description is right aligend</summary>
		/// <remarks>If the formatted descriptive name is not required, we still like to right align the description</remarks>
		/// <example>AssetID|1111111 or Open|10.00</example>
		public bool IsUsed;
		/// <summary>The name as named in the databse, csv file or object</summary>
		public string OriginalName = "";
		/// <summary>Descriptive name - nominally the key in an attribute field dictionary</summary>
		public string DescriptiveName = "";
        /// <summary>
        /// Used as a composite format string. The fallback in GetAuxFieldInfo uses "{0}", which
        /// prints the value as it stands.
        /// </summary>
        public string AspectStringFormat = "";

		/// <param name="isUsed">Sets the IsUsed property value</param>
		/// <param name="name">Sets the OriginalName property value</param>
		/// <param name="description">Sets the DescriptiveName property value</param>
		/// <param name="aspectFormat">Sets the AspectStringFormat property value</param>	
        public FieldnameControlClass(bool isUsed, string name, string description, string aspectFormat)
		{
			IsUsed = isUsed;
			OriginalName = name;
			DescriptiveName = description;
			AspectStringFormat = aspectFormat;
		}
	}

	/// <summary>FieldnameControlClass List</summary>
	/// <remarks> Use to manage reporting on attributes</remarks>
	public class FieldnameDescriptionList : List<FieldnameControlClass>
	{
        /// <param name="aux">(string) The attribute field name </param>
        public FieldnameControlClass GetAuxFieldInfo(string aux)
		{
			// Linear search, so with duplicate names the first one in list order wins.
			foreach (FieldnameControlClass v in this)
			{
				// The comparison ignores case and uses the current culture, so "open" matches
				// "Open".
				if (string.Compare(v.OriginalName, aux, true) == 0)
					return v;
			}
			// Never returns null. An unknown name gets a new entry with IsUsed false and "Unknown
			// Field" as its description, and that entry is not added to the list.
			return new FieldnameControlClass(false, aux, "Unknown Field", "{0}");
		}
    }

	/// <summary>
	/// Carries the same fields as FieldnameControlClass but does not derive from it, so it cannot
	/// be put in a FieldnameDescriptionList.
	/// </summary>
	class FuturesMarketClass
	{
		public bool IsUsed;
		public string OriginalName = "";
		public string DescriptiveName = "";
		public string AspectStringFormat = "";

		public FuturesMarketClass(bool isUsed,string name, string description, string aspectFormat)
		{
			IsUsed=isUsed;
			OriginalName=name;
			DescriptiveName=description;
			AspectStringFormat=aspectFormat;
		}

	}
}

namespace EllaRel.DataAccess
{
	/// <summary>Provides a standard mechanism for return succes and failure information with standard error codes.</summary>
	public class OperationResult
	{
		/// <summary>
		/// Only settable from inside this class, so callers get results solely through the static
		/// instances below.
		/// </summary>
		private bool isSuccess;
		private int errorCode;

		public bool IsSuccess()
		{
			return isSuccess;
		}

		public int GetErrorCode()
		{
			return errorCode;
		}

		/// <summary>
		/// The static results are shared instances, so setting ErrorMessage on one changes it for
		/// every later caller in this assembly.
		/// </summary>
		public string ErrorMessage { get; internal set; }

		public static readonly OperationResult Success = new OperationResult()
		{
			isSuccess = true,
			errorCode = 0,
			ErrorMessage = String.Empty
		};

        /// <summary>
        /// Field for field the same as Success, so only a reference comparison tells the two apart.
        /// </summary>
        public static readonly OperationResult Warning = new OperationResult()
		{
			isSuccess = true,
            errorCode = 0,
			ErrorMessage = String.Empty
		};

		/// <summary>
		/// Error codes are not contiguous: 4, 17 to 20 and 25 are used.
		/// </summary>
		public static readonly OperationResult AccessDenied = new OperationResult()
		{
			isSuccess = false,
			errorCode = 4,
            ErrorMessage = "Access is denied - perhaps the symbol does not exist or you do not have permissions to access it."
		};

		public static readonly OperationResult DatabaseNotAvailable = new OperationResult()
		{
			isSuccess = false,
			errorCode = 17,
            ErrorMessage = "Database is not available."
		};

		public static readonly OperationResult WatchlistDoesNotExist = new OperationResult()
		{
			isSuccess = false,
            errorCode = 18,
            ErrorMessage = "Watchlist does not exist."
		};

		public static readonly OperationResult ErrorAccessingItem = new OperationResult()
		{
			isSuccess = false,
            errorCode = 19,
            ErrorMessage = "There was a problem accessing this item - it should be considered unavailable or n/a"
		};

		public static readonly OperationResult IndexNotFound = new OperationResult()
		{
			isSuccess = false,
			errorCode = 20,
			ErrorMessage = "Index not found"
		};

		public static readonly OperationResult DatabaseCorruption = new OperationResult()
		{
			isSuccess = false,
            errorCode = 25,
            ErrorMessage = "Database is corrupted."
		};
	}
}
