/*
 * Holds a security identified by an integer asset ID, with a symbol and a name that notify
 * listeners through PropertyChanged when their values change. Symbol and the deprecated Code read
 * and write the same backing field but report different property names. Equality and hashing use
 * only AssetID, so instances with differing symbols or names still compare equal.
 */
using System;
using System.ComponentModel;

namespace EllaRel.WatchListLibrary
{
	public class Security : INotifyPropertyChanged
	{
		[Obsolete("IsActive field is only used for internal purposes and will be removed 2020-03-31")]
		public bool IsActive = false;

		public int AssetID = -1;

		private string symbol;
		private string name;


		public Security(int assetid, string symbol, string name)
		{
			AssetID = assetid;
			// Assigning through the properties raises PropertyChanged, but no handler can be
			// attached yet during construction, so nothing is notified.
			Symbol = symbol;
			Name = name;
		}


		/// <summary>
		/// Copies IsActive as well, but event subscribers stay with the source instance.
		/// </summary>
		internal Security(Security s)
		{
			int tempAssetID = s.AssetID;
			AssetID = tempAssetID;

			string tempCode = s.Symbol;
			Symbol = tempCode;

			string tempName = s.Name;
			Name = tempName;

			bool tempIsActive = s.IsActive;
			IsActive = tempIsActive;
		}


		public string Symbol
		{
			get
			{
				return symbol;
			}
			set
			{
				// Like Code and Name, this setter raises PropertyChanged; symbol changes
				// made here are reported as "Symbol".
				if (symbol != value)
				{
					symbol = value;
					OnPropertyChanged("Symbol");
				}
			}
		}

		[Obsolete("Code property is deprecated, please use Symbol instead")]
		public string Code
		{
			get
			{
				return symbol;
			}
			set
			{
				if (symbol != value)
				{
					symbol = value;
					// Listeners watching for "Symbol" get no event from writes made through this
					// setter.
					OnPropertyChanged("Code");
				}
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name != value)
				{
					name = value;
					OnPropertyChanged("Name");
				}
			}
		}


		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}


		public override bool Equals(Object obj)
		{
			var p = obj as Security;
			// Null or any non-Security object yields false.
			if (p != null )
			{
				return p.AssetID.Equals(this.AssetID);
				}
			return false;
		}

		public override int GetHashCode()
		{
			return this.AssetID.GetHashCode();
		}



	}
}
