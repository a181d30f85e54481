using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Alvolix.Utils
{
    /// <summary>
    /// Machine identity and description for the hardware key and the diagnostics logs. On Windows
    /// the values come from WMI and the registry; on Linux from /proc, /sys and /etc. A value that
    /// cannot be read gives "unavailable" (0 for numbers, "" for the IDs that the hardware key
    /// replaces when blank), which the callers treat as "read again later".
    /// </summary>
    public static class Volid
    {
        private const string Unavailable = "unavailable";

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>The processor ID (WMI ProcessorId); Linux offers none, so it is blank there.</summary>
        public static string CpuID
        {
            get { return IsWindows ? Wmi("Win32_Processor", "ProcessorId") : ""; }
        }

        /// <summary>The processor's name, e.g. "Intel(R) Core(TM) i7-8700 CPU @ 3.20GHz".</summary>
        public static string CpuInfo
        {
            get
            {
                string name = IsWindows ? Wmi("Win32_Processor", "Name") : CpuInfoField("model name").FirstOrDefault();
                return string.IsNullOrEmpty(name) ? Unavailable : name.Trim();
            }
        }

        /// <summary>The SMBIOS system UUID; blank when it cannot be read (Linux lets only root read it).</summary>
        public static string GetUUID()
        {
            if (IsWindows)
                return Wmi("Win32_ComputerSystemProduct", "UUID");
            return ReadFirstLine("/sys/class/dmi/id/product_uuid").ToUpperInvariant();
        }

        /// <summary>The installation's GUID: MachineGuid on Windows, /etc/machine-id on Linux.</summary>
        public static string GetMachineGUID()
        {
            string id;
            if (IsWindows)
                id = NgRegUtils.readRegValue(Registry.LocalMachine, @"SOFTWARE\Microsoft\Cryptography", "MachineGuid", "") as string;
            else
            {
                id = ReadFirstLine("/etc/machine-id");
                if (id.Length == 32)
                    id = new Guid(id).ToString();
            }
            return string.IsNullOrEmpty(id) ? Unavailable : id;
        }

        /// <summary>The MAC address of the fastest network interface that is up (not loopback).</summary>
        public static string GetFastestMacAddress()
        {
            try
            {
                var nic = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .OrderByDescending(n => n.Speed)
                    .FirstOrDefault();
                string mac = nic == null ? "" : nic.GetPhysicalAddress().ToString();
                return mac.Length == 0 ? Unavailable : mac;
            }
            catch
            {
                return Unavailable;
            }
        }

        public static int GetNumberOfLogicalProcessors()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>The number of physical processors (sockets); 0 when unknown.</summary>
        public static int GetNumberOfProcessors()
        {
            if (IsWindows)
            {
                int n;
                return int.TryParse(Wmi("Win32_ComputerSystem", "NumberOfProcessors"), out n) ? n : 0;
            }
            var ids = CpuInfoField("physical id").Distinct().Count();
            return ids > 0 ? ids : (CpuInfoField("processor").Any() ? 1 : 0);
        }

        /// <summary>The first IPv4 address of an interface that is up (not loopback).</summary>
        public static string getLocalIP
        {
            get
            {
                try
                {
                    foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                            continue;
                        foreach (var addr in nic.GetIPProperties().UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                                return addr.Address.ToString();
                        }
                    }
                }
                catch
                {
                }
                return Unavailable;
            }
        }

        /// <summary>The system drive: its name, file system, size and free space.</summary>
        public static string WinDriveDetails
        {
            get
            {
                try
                {
                    string root = IsWindows ? Path.GetPathRoot(Environment.SystemDirectory) : "/";
                    var d = new DriveInfo(root);
                    return string.Format("{0} {1} {2:F1} GB free of {3:F1} GB", d.Name, d.DriveFormat,
                        d.AvailableFreeSpace / 1073741824.0, d.TotalSize / 1073741824.0);
                }
                catch
                {
                    return Unavailable;
                }
            }
        }

        /// <summary>The serial number of the system volume (Windows); 0 where it cannot be read.</summary>
        public static uint GetVolID
        {
            get
            {
                try
                {
                    uint serial, maxLen, flags;
                    if (IsWindows && GetVolumeInformation(Path.GetPathRoot(Environment.SystemDirectory), null, 0, out serial, out maxLen, out flags, null, 0))
                        return serial;
                }
                catch
                {
                }
                return 0;
            }
        }

        /// <summary>The file version of an executable or library as "major.minor.build.revision".</summary>
        public static string VerStrLong(string fileName)
        {
            var v = FileVersionInfo.GetVersionInfo(fileName);
            return string.Format("{0}.{1}.{2}.{3}", v.FileMajorPart, v.FileMinorPart, v.FileBuildPart, v.FilePrivatePart);
        }

        /// <summary>The process's memory use, for the memory-status log.</summary>
        public static string RamUsageDetail
        {
            get
            {
                using (var p = Process.GetCurrentProcess())
                {
                    return string.Format("RAM: working set {0:N0} KB, private {1:N0} KB, managed heap {2:N0} KB",
                        p.WorkingSet64 / 1024, p.PrivateMemorySize64 / 1024, GC.GetTotalMemory(false) / 1024);
                }
            }
        }

        private static string Wmi(string wmiClass, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementBaseObject mo in searcher.Get())
                    {
                        object value = mo[property];
                        if (value != null)
                            return value.ToString().Trim();
                    }
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>The values of one field name in /proc/cpuinfo, one per processor.</summary>
        private static string[] CpuInfoField(string field)
        {
            try
            {
                return File.ReadAllLines("/proc/cpuinfo")
                    .Select(l => l.Split(new[] { ':' }, 2))
                    .Where(p => p.Length == 2 && p[0].Trim() == field)
                    .Select(p => p[1].Trim())
                    .ToArray();
            }
            catch
            {
                return new string[0];
            }
        }

        private static string ReadFirstLine(string fileName)
        {
            try
            {
                return File.ReadAllLines(fileName).FirstOrDefault()?.Trim() ?? "";
            }
            catch
            {
                return "";
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize,
            out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags,
            StringBuilder fileSystemNameBuffer, int nFileSystemNameSize);
    }
}
