/*
 * Resolves assemblies the runtime cannot find by probing a vendor bin folder, read from a per-user
 * registry BasePath value, and then the working directory. There are two variants with the same
 * logic. The static class reads the registry once in its type initializer. The instance class
 * reads it in its constructor, where a flavor argument chooses the key. Each one attaches its
 * OnResolveAssembly to the current AppDomain's AssemblyResolve event through
 * HandleUnresovledAssemblies, and caches every outcome by simple assembly name, null included, so
 * a name is probed only once. Some data assembly names get a 64 or 32 suffix matching the process
 * bitness before probing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace AssemblyResolver 
{
    static class StaticPluginAssemblyResolver
    {
        /// <summary>
        /// Never assigned elsewhere, so the alvolix registry key is always the one used.
        /// </summary>
        static int flavor = 0;
        /// <summary>
        /// Keyed by simple assembly name. It also holds null for names that were probed and not
        /// found, so later requests for them return null without touching the disk.
        /// </summary>
        static Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();
        public static string NduBinPath = "";
        static string currentFolder = "";
        static AppDomain currentDomain = AppDomain.CurrentDomain;

        static StaticPluginAssemblyResolver()
        {
            // Captured once when the type initializes, so later changes of the working directory
            // do not change where assemblies are probed.
            currentFolder = Directory.GetCurrentDirectory(); ;
            string KeyName;
            if (flavor == 1000)
            {
                KeyName = @"Software\Ndu\beyondcharts\";
            }
            else
            {
                KeyName = @"Software\Ndu\alvolix\";
            }
            NduBinPath = "";
            // OpenSubKey returns null when the key is absent, which leaves NduBinPath empty.
            RegistryKey StartPath = Registry.CurrentUser.OpenSubKey(KeyName);
            if (StartPath != null)
            {
                NduBinPath = (string)StartPath.GetValue("BasePath", "");
            }
            if (NduBinPath.Length > 0)
            {
                // For example, a BasePath of D:\Apps becomes D:\Apps\bin\ here.
                NduBinPath = Path.Combine(NduBinPath, @"bin\");
            }
        }

        public static void HandleUnresovledAssemblies()
        {
            // Removing first makes repeated calls harmless: removing a handler that is not
            // attached does nothing, so the handler ends up subscribed exactly once.
            AppDomain.CurrentDomain.AssemblyResolve -= OnResolveAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
        }

        public static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly dllInfo = null;
            AssemblyName asmName = new AssemblyName(args.Name);
            string finalAssemblyname = asmName.Name;
            string pluginPath = "";
            if (loadedAssemblies.ContainsKey(finalAssemblyname))
            {
                dllInfo = loadedAssemblies[finalAssemblyname];
                return dllInfo;
            }
            else
            {
                try
                {
                    string assemblyShortname = finalAssemblyname;
                    // Matched with Contains, so any longer name holding this text is suffixed too;
                    // the other two names must match exactly.
                    if (finalAssemblyname.Contains("nis.data.dotnet.helper.win"))
                    {
                        // Either test indicates a 64-bit process; in a 32-bit process the name
                        // gets 32 instead.
                        if (Environment.Is64BitProcess || IntPtr.Size == 8)
                        {
                            assemblyShortname = finalAssemblyname + "64";
                        }
                        else
                        {
                            assemblyShortname = finalAssemblyname + "32";
                        }
                        // so now e.g. nis.data.dotnet.helper.win64
                    }
                    else if (assemblyShortname == "nis.data.4.win")
                    {
                        if (Environment.Is64BitProcess || IntPtr.Size == 8)
                        {
                            assemblyShortname = finalAssemblyname + "64";
                        }
                        else
                        {
                            assemblyShortname = finalAssemblyname + "32";
                        }
                    }
                    else if (assemblyShortname == "alvolix.data.win")
                    {
                        if (Environment.Is64BitProcess || IntPtr.Size == 8)
                        {
                            assemblyShortname = finalAssemblyname + "64";
                        }
                        else
                        {
                            assemblyShortname = finalAssemblyname + "32";
                        }
                    }

                    // Every name, suffixed or not, is looked for in the vendor bin folder first, then
                    // in the working directory.
                    assemblyShortname += ".dll";
                    // When no BasePath was found, NduBinPath is empty and this is just the bare
                    // file name, which File.Exists resolves against the current directory.
                    pluginPath = Path.Combine(NduBinPath, assemblyShortname);
                    if (!File.Exists(pluginPath))
                    {
                        pluginPath = Path.Combine(currentFolder, assemblyShortname);
                    }

                    if (dllInfo == null)
                    {
                        if (File.Exists(pluginPath))
                        {
                            // LoadFrom loads from this exact path. If neither probe found the
                            // file, dllInfo stays null and the runtime reports the original load
                            // failure.
                            dllInfo = Assembly.LoadFrom(pluginPath);
                        }
                    }
                }
                catch
                {
                    // Any failure while probing or loading ends here and leaves dllInfo null.
                    Console.Beep();
                }
                // Successes and null outcomes are both stored; this Add is reached only for names
                // not yet in the cache.
                loadedAssemblies.Add(finalAssemblyname, dllInfo);
                return dllInfo;
            }
        }
    }

    /// <summary>
    /// Instance variant in which the cache, bin path and folder belong to each object rather than
    /// being shared.
    /// </summary>
    public class PluginAssemblyResolver
    {
        private Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>();
        public string NduBinPath = "";
        public string currentFolder = "";
        private AppDomain currentDomain = AppDomain.CurrentDomain;

        /// <summary>
        /// A flavor of 1000 selects the beyondcharts key; any other value selects the nis key.
        /// </summary>
        public PluginAssemblyResolver(int flavor)
        {
            currentFolder = Directory.GetCurrentDirectory(); ;
            string KeyName;
            if (flavor == 1000)
            {
                KeyName = @"Software\Ndu\beyondcharts\";
            }
            else
            {
                KeyName = @"Software\Ndu\nis\";
            }
            NduBinPath = "";
            RegistryKey StartPath = Registry.CurrentUser.OpenSubKey(KeyName);
            if (StartPath != null)
            {
                NduBinPath = (string)StartPath.GetValue("BasePath", "");
            }
            if (NduBinPath.Length > 0)
            {
                NduBinPath = Path.Combine(NduBinPath, @"bin\");
            }
        }

        public void HandleUnresovledAssemblies()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnResolveAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
        }

        public Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly dllInfo = null;
            AssemblyName asmName = new AssemblyName(args.Name);
            string finalAssemblyname = asmName.Name;
            string pluginPath = "";
            if (loadedAssemblies.ContainsKey(finalAssemblyname))
            {
                dllInfo = loadedAssemblies[finalAssemblyname];
                return dllInfo;
            }
            else
            {
                try
                {
                    string assemblyShortname = finalAssemblyname;
                    if (finalAssemblyname.Contains("nis.data.dotnet.helper.win"))
                    {
                        if (Environment.Is64BitProcess || IntPtr.Size == 8)
                        {
                            assemblyShortname = finalAssemblyname + "64";
                        }
                        else
                        {
                            assemblyShortname = finalAssemblyname + "32";
                        }
                        // so now e.g. nis.data.dotnet.helper.win64
                    }

                    // This is a separate if rather than an else-if, but a name already suffixed by
                    // the block above cannot equal this string, so at most one suffix is added.
                    if (assemblyShortname == "nis.data.4.win")
                    {
                        if (Environment.Is64BitProcess || IntPtr.Size == 8)
                        {
                            assemblyShortname = finalAssemblyname + "64";
                        }
                        else
                        {
                            assemblyShortname = finalAssemblyname + "32";
                        }
                    }

                    assemblyShortname += ".dll";

                    // Only nis. and alvolix. names try the vendor bin folder. All other names come
                    // from the working directory alone.
                    if (assemblyShortname.StartsWith("nis."))
                    {
                        pluginPath = Path.Combine(NduBinPath, assemblyShortname);
                        if (!File.Exists(pluginPath))
                        {
                            pluginPath = Path.Combine(currentFolder, assemblyShortname);
                        }
                    }
                    else if (assemblyShortname.StartsWith("alvolix."))
                    {
                        pluginPath = Path.Combine(NduBinPath, assemblyShortname);
                        if (!File.Exists(pluginPath))
                        {
                            pluginPath = Path.Combine(currentFolder, assemblyShortname);
                        }
                    }
                    else
                    {
                        // For example, a request for Foo probes only Foo.dll in currentFolder.
                        pluginPath = Path.Combine(currentFolder, assemblyShortname);
                    }

                    if (dllInfo == null)
                    {
                        if (File.Exists(pluginPath))
                        {
                            dllInfo = Assembly.LoadFrom(pluginPath);
                        }
                    }
                }
                catch
                {
                }
                loadedAssemblies.Add(finalAssemblyname, dllInfo);
                return dllInfo;
            }
        }
    }
}
