using System;


namespace Alvolix
    {
    //*****************************************************
    //
    // OBVEREN-Registry methods
    //
    //-----------------------------------------------------


    /// <summary>
    /// The Class containing Registry functions for READING and WRITING to the Registry under HKCU
    /// KEYS must be formatted as null terminated strings
    /// </summary>
    public static class ObverenRegFuncs
        {

        //*****************************************************
        //
        // OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Read a value from the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">The key of the item to read</param>
        /// <param name="defVal">The default value to use if the key does not exist.</param>
        /// <returns>The item read OR the Default value</returns>
        public static object ReadObverenTradApps(string item, object defVal)
        {
            try
            {
                // Any exception from the lookup is swallowed and defVal is returned, so a read
                // failure looks the same as a missing value.
                return Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser, @"Software\OBVEREN\" + Utils.GlobalProcs.NduFlavorName, item, defVal);
            }
            catch
            {
                return defVal;
            }
        }


        /// <summary>
        /// <para>Read a DateTime value from the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">The key of the item to read</param>
        /// <param name="defVal">The default date value to use if the key does not exist.</param>
        /// <returns>The dateime item read OR the Default value</returns>
        public static DateTime ReadObverenTradApps(string item, DateTime defVal)
        {
            try
            {
                // Dates are stored as OA date strings in invariant culture, so the separator is
                // always '.' whatever the user's locale. Day number 36526 at 18:00 is stored as
                // "36526.75". The default is turned into the same form so one parse path handles
                // both found and missing values.
                string val = Convert.ToString(defVal.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
                // The cast to object picks the object overload explicitly. A stored text that does
                // not parse as a number, or an OA number outside the DateTime range, throws, and
                // the catch returns defVal.
                return (DateTime.FromOADate(Convert.ToDouble(ReadObverenTradApps(item, (object)val), System.Globalization.CultureInfo.InvariantCulture)));
            }
            catch
            {
                return defVal;
            }
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for subkeyed settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for subkeyed settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Read a value from a sub key of the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="key">The subkey under the OBVEREN flavor key</param>
        /// <param name="item">The key of the item to read</param>
        /// <param name="defVal">The default value to use if the key does not exist.</param>
        /// <returns>The item read OR the Default value</returns>
        public static object ReadObverenTradApps(string key, string item, object defVal)
        {
            try
            {
                // Reads come from Software\OBVEREN\<flavor>\<key> under HKCU. Any exception gives
                // defVal.
                return Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser, string.Format(@"Software\OBVEREN\{0}\{1}", Utils.GlobalProcs.NduFlavorName, key), item, defVal);
            }
            catch
            {
                return defVal;
            }
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for DATE subkeyed settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for DATE subkeyed settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Read a registry DATE value from a sub key of the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="key">The subkey under the OBVEREN flavor key</param>
        /// <param name="item">The key of the item to read</param>
        /// <param name="defVal">The default value to use if the key does not exist.</param>
        /// <returns>The dateime item read OR the Default value</returns>
        public static DateTime ReadObverenTradApps(string key, string item, DateTime defVal)
        {
            try
            {
                string val = Convert.ToString(defVal.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
                return DateTime.FromOADate(Convert.ToDouble(ReadObverenTradApps(key, item, (object)val), System.Globalization.CultureInfo.InvariantCulture));
            }
            catch
            {
                return defVal;
            }
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Write a value to the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">The Name of the Value to set</param>
        /// <param name="value">The Value to Write</param>
        /// <returns>true for success, false for failure to write value</returns>
        public static bool WriteObverenTradApps(string item, object value)
        {
            // Unlike the reads, writes have no catch here, so an exception from writeRegValue
            // reaches the caller.
            return Utils.NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser, @"Software\OBVEREN\" + Utils.GlobalProcs.NduFlavorName, item, value);
        }


        /// <summary>
        /// <para>Write a DateTime value to the OBVEREN HKCU state registry key.</para>
        /// <para>KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">name of the value to write.</param>
        /// <param name="value">date time value to write it as.</param>
        /// <returns>true for success, false for failure to write value</returns>
        public static bool WriteObverenTradApps(string item, DateTime value)
        {
            // The date is written as an invariant-culture OA date string, the form the DateTime
            // reads parse. The registry value itself is text, not a number.
            string val = Convert.ToString(value.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
            return WriteObverenTradApps(item, (object)val);
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for subkeyed settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for subkeyed settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Write a value to a sub key of the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="key">The subkey under the OBVEREN flavor key</param>
        /// <param name="item">The Name of the Value to set</param>
        /// <param name="value">The Value to Write</param>
        /// <returns>true for success, false for failure to write value</returns>
        public static bool WriteObverenTradApps(string key, string item, object value)
        {
            // Writes go to Software\OBVEREN\<flavor>\<key> under HKCU.
            return Utils.NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser, string.Format(@"Software\OBVEREN\{0}\{1}", Utils.GlobalProcs.NduFlavorName, key), item, value);
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for DATE subkeyed settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for DATE subkeyed settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Write a registry DATE value to a sub key of the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para> 
        /// </summary>
        /// <param name="key">The subkey under the OBVEREN flavor key</param>
        /// <param name="item">The Name of the Value to set</param>
        /// <param name="value">The Date value to Write as a Value to the specified registry key and value name</param>
        /// <returns>true for success, false for failure to write value</returns>
        public static bool WriteObverenTradApps(string key, string item, DateTime value)
        {
            string val = Convert.ToString(value.ToOADate(), System.Globalization.CultureInfo.InvariantCulture);
            return WriteObverenTradApps(key, item, (object)val);
        }
        #endregion

        //*****************************************************
        //
        // OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        //
        //-----------------------------------------------------


        #region OBVEREN-Registry methods for common settings for the OBVEREN SOFTWARE
        /// <summary>
        /// <para>Delete a value from the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">The Name of the Key to Delete</param>
        public static void DeleteObverenTradApps(string item)
        {
            // Deletes only from the flavor key itself, not from a subkey.
            Utils.NgRegUtils.deleteRegValue(Microsoft.Win32.Registry.CurrentUser, @"Software\OBVEREN\" + Utils.GlobalProcs.NduFlavorName, item);
        }
        /// <summary>
        /// <para>Exist the value from the OBVEREN HKCU state registry key
        /// KEYS must be formatted as null terminated strings.</para>
        /// </summary>
        /// <param name="item">The Name of the Key to Check Exist</param>
        public static bool ExistsObverenTradApps(string item)
        {
            // Checks only the flavor key itself, not subkeys.
            return Utils.NgRegUtils.existsRegValue(Microsoft.Win32.Registry.CurrentUser, @"Software\OBVEREN\" + Utils.GlobalProcs.NduFlavorName, item);
        }
        #endregion

        //*****************************************************
        //
        // Returns the Registry Tree for a RegistryKey Path in the specified hive
        //
        //-----------------------------------------------------


        #region  Returns the Registry Tree for a RegistryKey Path in the specified hive
        /// <summary>
        /// This function will return the entire registry tree for a key, including sub values and sub keys.
        /// </summary>
        /// <param name="root">The root key.  HKLM, HKCU, HKCR only</param>
        /// <param name="key">The Key, i.e. ALVOLIX\Data\CWD</param>
        /// <param name="bits">32/64 bit hive or WOW64</param>
        /// <param name="traverseSubKeys">true to traverse all subkeys otherwise false</param>
        /// <returns>a text listing with one name:value line per value found.</returns>
        public static string DumpRegistryTree(string root, string key, int bits, bool traverseSubKeys)
        {

            string result = "Dumping " + bits.ToString() + "bit registry key " + root + @"\" + key + Environment.NewLine;

            Microsoft.Win32.RegistryKey rootkey;

            Microsoft.Win32.RegistryHive hive;
            // The match is case-sensitive and any other root falls back to HKCU. "hklm" or "HKU"
            // therefore dumps HKCU while the header still shows the name passed in.
            switch (root)
                {
                case "HKLM":
                    hive = Microsoft.Win32.RegistryHive.LocalMachine;
                    break;
                case "HKCU":
                    hive = Microsoft.Win32.RegistryHive.CurrentUser;
                    break;
                case "HKCR":
                    hive = Microsoft.Win32.RegistryHive.ClassesRoot;
                    break;
                default:
                    hive = Microsoft.Win32.RegistryHive.CurrentUser;
                    break;
                }

            // Every bits value other than 32 opens the 64-bit view, although the header prints the
            // number as given.
            if (bits == 32)
                rootkey = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, Microsoft.Win32.RegistryView.Registry32); // open base key for 32bit
            else
                rootkey = Microsoft.Win32.RegistryKey.OpenBaseKey(hive, Microsoft.Win32.RegistryView.Registry64); // open base key for 64bit

            Microsoft.Win32.RegistryKey selectedKey;

            // OpenSubKey throws when access is denied. The message and a separator line are
            // returned in place of the tree.
            try
                {
                selectedKey = rootkey.OpenSubKey(key);
                }
            catch (Exception Exc)
                {
                result += "COULD NOT OPEN REGISTRY DUE TO " + Exc.Message + Environment.NewLine;
                result += "----------------------------------------------------------" + Environment.NewLine;
                return result;

                }
            // If it does not exist, report it.
            if (selectedKey == null)
                {
                result += "KEY DOES NOT EXIST" + Environment.NewLine;
                result += "----------------------------------------------------------" + Environment.NewLine;
                return result;

                }


            TraverseRegistry(selectedKey, 0, ref result, traverseSubKeys);


            return result;
            }


        /// <summary>
        /// Walks the tree depth first, listing a key's values before its subkeys. Each level of
        /// nesting adds one space of indent to value lines, and key names are also echoed to the
        /// console.
        /// </summary>
        static void TraverseRegistry(Microsoft.Win32.RegistryKey key, int indent, ref string result, bool travseSubkeys)
            {
            // get the name of the key
            Console.WriteLine(key.Name);
            // Subkey names are read outside the try, so a failure here reaches the caller of
            // DumpRegistryTree.
            string[] subkeys = key.GetSubKeyNames(); // <-- returns all of the keys at this level.
            try
                {
                // The catch sits outside the loop, so the first value that cannot be read ends the
                // listing of this key's remaining values. Subkeys below are still traversed.
                foreach (string val in key.GetValueNames()) // <-- this will die if it doesnt have permission to all keys
                    {
                    // REG_MULTI_SZ and binary values print only their .NET type name, such as
                    // "System.String[]" or "System.Byte[]". If a value is removed after
                    // GetValueNames, GetValue returns null and ToString throws into the catch.
                    string text = key.GetValue(val).ToString(); // <-- gets the value of the key.  Will fail if it doesnt have permission to the key.
                    // Line breaks are escaped so each value stays on one line. A value "a" CR LF
                    // "b" becomes the literal text a\r\nb.
                    text = text.Replace("\r", @"\r"); // <-- UI issue. Carriage returns into /r not Char 13
                    text = text.Replace("\n", @"\n");
                    result += returnIndentions(indent) + val + ":" + text + Environment.NewLine;
                    }

                }
            catch { }

            if (travseSubkeys)
                {
                foreach (string keyname in subkeys)
                    {
                    try
                        {
                        Microsoft.Win32.RegistryKey subkey = key.OpenSubKey(keyname); // <-- throws exception if it doesnt have access rights to get it from the OS
                        // OpenSubKey returns null if the subkey disappeared after it was listed,
                        // so it is skipped.
                        if (subkey == null)
                            continue;
                        // The header is the subkey's full path, written with no indent.
                        result += subkey.ToString() + "-------------------------------" + Environment.NewLine;
                        // Recursion depth follows key nesting. An exception in one subtree skips
                        // only that subtree and the loop moves on to the next sibling.
                        TraverseRegistry(subkey, (indent + 1), ref result, travseSubkeys);
                        } catch { }

                    }
                }
            }

        /// <summary>
        /// Returns a string of spaces in the length of INT
        /// </summary>
        /// <param name="indent"></param>
        /// <returns>Returns a string of spaces in the length of INT</returns>
        static string returnIndentions(int indent)
            {
            // An indent of zero or less gives an empty string, and 3 gives three spaces.
            string result = "";
            for (int i = 0; i < indent; i++)
                result += " ";
            return result;
            }
        #endregion
        }
    }
