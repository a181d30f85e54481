using Microsoft.Win32;

namespace Alvolix.Utils
{
    /// <summary>
    /// Reads and writes single registry values below a root key (HKCU or HKLM). Under Mono the
    /// registry is kept in ~/.mono/registry.
    /// </summary>
    public static class NgRegUtils
    {
        /// <summary>The value, or defaultValue when the key or the value is absent.</summary>
        public static object readRegValue(RegistryKey root, string key, string name, object defaultValue)
        {
            using (RegistryKey k = root.OpenSubKey(key, false))
            {
                if (k == null)
                    return defaultValue;
                return k.GetValue(name, defaultValue);
            }
        }

        /// <summary>
        /// Writes the value, creating the key when needed; the value's type picks the registry kind
        /// (int: DWORD, string: string, string[]: multi-string). Fails with an exception when the
        /// key cannot be written.
        /// </summary>
        public static bool writeRegValue(RegistryKey root, string key, string name, object value)
        {
            using (RegistryKey k = root.CreateSubKey(key))
            {
                if (k == null)
                    return false;
                k.SetValue(name, value);
                return true;
            }
        }

        /// <summary>Deletes the value if it is there.</summary>
        public static void deleteRegValue(RegistryKey root, string key, string name)
        {
            using (RegistryKey k = root.OpenSubKey(key, true))
            {
                if (k != null)
                    k.DeleteValue(name, false);
            }
        }

        public static bool existsRegValue(RegistryKey root, string key, string name)
        {
            using (RegistryKey k = root.OpenSubKey(key, false))
            {
                return k != null && k.GetValue(name) != null;
            }
        }
    }
}
