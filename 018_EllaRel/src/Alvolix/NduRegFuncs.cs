using System;
using System.Linq;
using Nis.Tools;
using Nis.Data;
using System.Data;
using System.Globalization;
using Alvolix;
using Alvolix.Utils;

namespace Alvolix
{
    public static class NduRegFuncs
    {
        /// <summary>
        /// All read failures, including access errors, return defVal, so callers cannot tell a
        /// missing value from an error.
        /// </summary>
        public static object ReadNduTradApps(string item, object defVal)
        {
            try
            {
                return NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName, item, defVal);
            }
            catch
            {
                return defVal;
            }
        }

        public static DateTime ReadNduTradApps(string item, DateTime defVal)
        {
            try
            {
                // Dates are stored as OLE Automation day numbers in invariant text, for example
                // 1900-01-01 is "2". The invariant culture keeps the decimal point the same on
                // every machine locale.
                string sdefVal = Convert.ToString(defVal.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
                return DateTime.FromOADate(Convert.ToDouble(ReadNduTradApps(item, sdefVal), System.Globalization.CultureInfo.InvariantCulture));
            }
            catch
            {
                return defVal;
            }
        }

        public static object ReadNduTradApps(string key, string item, object defVal)
        {
            try
            {
                return NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName + "\\" + key, item, defVal);
            }
            catch
            {
                return defVal;
            }
        }

        public static DateTime ReadNduTradApps(string key, string item, DateTime defVal)
        {
            try
            {
                string sdefVal = Convert.ToString(defVal.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
                return DateTime.FromOADate(Convert.ToDouble(ReadNduTradApps(key, item, sdefVal), System.Globalization.CultureInfo.InvariantCulture));
            }
            catch
            {
                return defVal;
            }
        }

        public static bool WriteNduTradApps(string item, object value)
        {
            return NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName, item, value);
        }

        /// <summary>
        /// Must use the same OADate invariant-string form that the DateTime read overloads parse.
        /// </summary>
        public static bool WriteNduTradApps(string item, DateTime value)
        {
            string sValue = Convert.ToString(value.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
            return WriteNduTradApps(item, sValue);
        }

        public static bool WriteNduTradApps(string key, string item, object value)
        {
            return NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName + "\\" + key, item, value);
        }

        public static bool WriteNduTradApps(string key, string item, DateTime value)
        {
            string sValue = Convert.ToString(value.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
            return WriteNduTradApps(key, item, sValue);
        }

        public static void DeleteNduTradApps(string item)
        {
            NgRegUtils.deleteRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName, item);
        }

        public static bool ExistsNduTradApps(string item)
        {
            return NgRegUtils.existsRegValue(Microsoft.Win32.Registry.CurrentUser, "Software\\NDU\\" + GlobalProcs.NduFlavorName, item);
        }

        /// <summary>
        /// Any unrecognised root falls back to HKCU. Any bits value other than 32 opens the 64-bit
        /// view.
        /// </summary>
        public static string DumpRegistryTree(string root, string key, int bits, bool traverseSubKeys)
        {
            string output = "Dumping " + bits.ToString() + "bit registry key " + root +"\\" + key + "\r\n";
            Microsoft.Win32.RegistryKey rkey;
            Microsoft.Win32.RegistryHive rHive;
            switch (root)
            {
                case "HKLM":
                    rHive = Microsoft.Win32.RegistryHive.LocalMachine;
                    break;
                case "HKCU":
                    rHive = Microsoft.Win32.RegistryHive.CurrentUser;
                    break;
                case "HKCR":
                    rHive = Microsoft.Win32.RegistryHive.ClassesRoot;
                    break;
                default:
                    rHive = Microsoft.Win32.RegistryHive.CurrentUser;
                    break;
            }
            
            if(bits == 32)
            {
                rkey = Microsoft.Win32.RegistryKey.OpenBaseKey(rHive, Microsoft.Win32.RegistryView.Registry32);
            }
            else
            {
                rkey = Microsoft.Win32.RegistryKey.OpenBaseKey(rHive, Microsoft.Win32.RegistryView.Registry64);
            }
            
            Microsoft.Win32.RegistryKey regKey;

            try
            {
                // The subkey opens read-only. Only the open itself is guarded, so errors later in
                // the traversal are handled inside TraverseRegistry.
                regKey = rkey.OpenSubKey(key);
            }
            catch (Exception e)
            {
                output += "COULD NOT OPEN REGISTRY DUE TO " + e.Message + "\r\n";
                output += "----------------------------------------------------------\r\n";
                return output;
            }

            
            if(regKey == null)
            {
                output += "KEY DOES NOT EXIST\r\n";
                output += "----------------------------------------------------------\r\n";
                return output;
            }
            TraverseRegistry(regKey, 0, ref output, traverseSubKeys);
            return output;
        }

        static void TraverseRegistry(Microsoft.Win32.RegistryKey key, int indent, ref string result, bool travseSubkeys)
        {
            Console.WriteLine(key.Name);
            // Subkey names are read before the value loop. An exception here propagates to the
            // caller, because it is outside the try.
            string[] keyNames = key.GetSubKeyNames();
            try
            {
                foreach (string s in key.GetValueNames())
                {
                    // A value with no data makes GetValue return null, so ToString throws. The
                    // catch then ends the listing of this key's remaining values.
                    string q = key.GetValue(s).ToString();
                    // Escaping newlines keeps each value on one line of the dump.
                    q = q.Replace("\r", "\\r");
                    q = q.Replace("\n", "\\n");
                    result += returnIndentions(indent) + s + ":" + q + "\r\n";
                }
            }
            catch
            {

            }
            if(travseSubkeys)
            {
                foreach (string subKeyName in keyNames)
                {
                    try
                    {
                        // Subkeys that cannot be opened are skipped so the rest of the tree still
                        // dumps.
                        Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(subKeyName);
                        if (subkey != null)
                        {
                            result += subkey.ToString() + "-------------------------------\r\n";
                            TraverseRegistry(subkey, indent + 1, ref result, travseSubkeys);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        static string returnIndentions(int indent)
        {
            string ind = "";
            for (int i = 0; i < indent; ++i) ind += " ";
            return ind;
        }
    }
}
