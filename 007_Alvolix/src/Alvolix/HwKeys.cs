/*
 * Builds a hardware key and stores it, with the disk serial and CPU details, in NduGlobals fields.
 * StoreHwKeyAndCpuInfo uses the UUID with its dashes removed. It switches to a machine number kept
 * in the registry when the CurrentUser flag UsingWMC reads 0, or when the UUID is blank or one of
 * three listed fixed values. StoreHwKeyAndCpuInfoOldMethod joins the disk serial and the CPU ID
 * instead.
 */
using System;

namespace Alvolix
{
    public static class HWKeys
    {

        /// <summary>
        /// if win10 wmi service is stopped HwKey will change after shutdown and startup so we need to more secure HWKey
        /// </summary>
        public static void StoreHwKeyAndCpuInfo()
        {
            NduGlobals.DiskKey = diskKey;
            NduGlobals.CpuInfo = Utils.Volid.CpuInfo;
            NduGlobals.UUID = Utils.Volid.GetUUID();
            var hwKey = NduGlobals.UUID;
            hwKey = hwKey.Replace("-", "");
            // A missing UsingWMC reads as 1, so it does not force the fallback. Once the fallback
            // succeeds the flag is written as 0, so later runs keep the machine number even when
            // the UUID is valid.
            if ((int)Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser,
                                             "Software\\Alvolix\\HWKeys", "UsingWMC", 1) == 0 ||
                hwKey.Trim().Length == 0 || hwKey == "03000200040005000006000700080009" ||
                (hwKey == "00000000000000000000000000000000" || hwKey == "FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF"))
            {
                // If getMachID throws, hwKey stays the stripped UUID. If only the flag write
                // fails, the machine number is kept but the flag stays unset.
                try
                {
                    var machId = getMachID;
                    hwKey = machId.ToString();
                    Utils.NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser,
                        "Software\\Alvolix\\HWKeys", "UsingWMC", 0);
                }
                catch
                {
                }
            }

            NduGlobals.HwKey = hwKey;
        }

        public static void StoreHwKeyAndCpuInfoOldMethod()
        {
            NduGlobals.DiskKey = diskKey;
            NduGlobals.CpuID = Utils.Volid.CpuID;
            NduGlobals.CpuInfo = Utils.Volid.CpuInfo;
            var hwKey = NduGlobals.DiskKey + NduGlobals.CpuID;
            // Only when both parts are empty or whitespace is the machine number used.
            if (hwKey.Trim().Length == 0)
            {
                try
                {
                    hwKey = getMachID.ToString();
                }
                catch
                {
                }
            }

            NduGlobals.HwKey = hwKey;
        }

        /// <summary>
        /// Asks WMI for the HOMEDRIVE logical disk and returns its volume serial number, or an
        /// empty string on any failure.
        /// </summary>
        private static string diskKey
        {
            get
            {
                var result = "";
                try
                {
                    var drive = Environment.GetEnvironmentVariable("HOMEDRIVE");
                    System.Management.ManagementObject disk = new System.Management.ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @"""");
                    disk.Get();
                    result = disk["VolumeSerialNumber"].ToString();
                }
                catch
                {
                }
                return result;
            }
        }

        private static int getMachID
        {
            get
            {
                var machID = (int)Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.LocalMachine, "System\\Setup", "SystemLoaderNumber", 0);
                // The LocalMachine value serves as the default, so a nonzero value in either hive
                // is found, and CurrentUser wins.
                machID = (int)Utils.NgRegUtils.readRegValue(Microsoft.Win32.Registry.CurrentUser, "System\\Setup", "SystemLoaderNumber", machID);
                // With no stored number, one is derived from the user name and saved, to
                // LocalMachine first and then to CurrentUser if that throws. A failure of the
                // second write goes up to the caller.
                if (machID == 0)
                {
                    try
                    {
                        machID = convertStrToIntVal(System.Windows.Forms.SystemInformation.UserName);
                    }
                    catch
                    {
                        machID = 31337;
                    }
                    try
                    {
                        Utils.NgRegUtils.writeRegValue(Microsoft.Win32.Registry.LocalMachine, "System\\Setup",
                                                       "SystemLoaderNumber", machID);
                    }
                    catch
                    {
                        Utils.NgRegUtils.writeRegValue(Microsoft.Win32.Registry.CurrentUser, "System\\Setup",
                                                       "SystemLoaderNumber", machID);
                    }
                }
                return machID ^ 286331153;
            }
        }

        /// <summary>
        /// Sums the string's UTF-16 code units, so "ab" gives 97 + 98 = 195. Anagrams collide, and
        /// an empty name gives 0.
        /// </summary>
        private static int convertStrToIntVal(string u)
        {
            var result = 0;
            var h = u;
            foreach (var ch in h)
            {
                result = result + (int)ch;
            }
            return result;
        }
    }
}
