using System;
using System.IO;
using CalriNex;
using Distribution;
using Microsoft.Win32;
using OBVEREN;
using Xunit;

namespace Alvolix.Tests
{
    // The plug-in hub (CalriNex) and the plug-in tools against a temporary data folder, bin folder
    // and host folders; PluginSetup.exe is copied from the test output folder. They share G.Cfg with
    // the core tests, so they run in the same collection.
    [Collection("Core")]
    public class IntegrationsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "integ-" + Guid.NewGuid().ToString("N"));
        readonly string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string oldProgramFiles = Environment.GetEnvironmentVariable("ProgramFiles");
        readonly string testBin = AppDomain.CurrentDomain.BaseDirectory;

        public IntegrationsTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "appdata"));
            NduRegFuncs.WriteNduTradApps("DataPath", Path.Combine(dir, "data"));
            G.Cfg = new ConfigNDU(null);
            G.Cfg.BinPth = Path.Combine(dir, "bin") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(G.Cfg.BinPth);
            File.WriteAllText(G.Cfg.DataPth + "core.ngdb", "");
            Integration.CreateIntegrationDatabase();
        }

        public void Dispose()
        {
            NduRegFuncs.DeleteNduTradApps("DataPath");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
            Environment.SetEnvironmentVariable("ProgramFiles", oldProgramFiles);
            G.Cfg = null;
            Directory.Delete(dir, true);
        }

        // A host stand-in: a folder with the program file (any bytes).
        string Host(string relative, string exe)
        {
            string folder = Path.Combine(dir, relative);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, exe), "");
            return folder;
        }

        [Fact]
        public void GalleryOffersThePluginsWhoseAssemblyIsInTheBinFolder()
        {
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.RightEdge));
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType((int)ThirdPartySources.XLQ));
            File.WriteAllText(G.Cfg.BinPth + "ndu.thirdparty.rightedge.4.dll", "");
            Assert.True(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.RightEdge));
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.Stator));

            Assert.True(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.Python));
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.NinjaTrader));
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.None));
            Assert.False(NDUThirdPartyControl.IsThirdPartyAvaliableByType(ThirdPartySources.CSI));
            Assert.Equal("Updata Analytics", NDUThirdPartyControl.ThirdPartyNameByType(ThirdPartySources.Updata));
            Assert.NotNull(NDUThirdPartyControl.ThirdPartyIconByType(ThirdPartySources.Stator, NDUImageSize._32));
        }

        [Fact]
        public void RightEdgeIsFoundUnderProgramFilesAndItsPluginInstalledAndUpgraded()
        {
            string programFiles = Path.Combine(dir, "Program Files");
            string re = Host(Path.Combine("Program Files", "Yye Software", "RightEdge"), "rightedge.exe");
            Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
            Assert.True(RightEdgeTools.FindInstallations());
            Assert.Contains(re, Integration.GetApplicationPaths("rightedge", false));

            // The plug-in files and PluginSetup.exe in BinPth (any versioned assemblies).
            Assert.True(RightEdgeTools.InstallPlugin(re) < 0);   // nothing in BinPth yet
            string older = typeof(IntegrationsTests).Assembly.Location, newer = typeof(FactAttribute).Assembly.Location;
            string api = typeof(EllaRel.DataAccess.Api).Assembly.Location;   // the data library the build makes
            File.Copy(api, G.Cfg.BinPth + "EllaRel.DataAccess.API.dll");
            File.Copy(newer, G.Cfg.BinPth + "EllaRel-RightEdge.dll");
            File.Copy(Path.Combine(testBin, "PluginSetup.exe"), G.Cfg.BinPth + "PluginSetup.exe");
            Directory.CreateDirectory(re + "/Plugins");
            File.Copy(older, re + "/Plugins/EllaRel-RightEdge.dll");

            Assert.Equal(1, RightEdgeTools.InstallPlugin(re));
            Assert.Equal(File.ReadAllBytes(newer), File.ReadAllBytes(re + "/Plugins/EllaRel-RightEdge.dll"));
            Assert.Equal(File.ReadAllBytes(api), File.ReadAllBytes(re + "/Plugins/EllaRel.DataAccess.API.dll"));
            Assert.True(Assert.Single(Integration.GetPluginStatus("rightedge")).Installed);

            // Versions are compared part by part: a bundled 13.0 is newer than the installed 2.9.
            string newest = Path.Combine(testBin, "Newtonsoft.Json.dll");
            File.Copy(newest, G.Cfg.BinPth + "EllaRel-RightEdge.dll", true);
            Assert.Equal(1, RightEdgeTools.InstallPlugin(re));
            Assert.Equal(File.ReadAllBytes(newest), File.ReadAllBytes(re + "/Plugins/EllaRel-RightEdge.dll"));
        }

        [Fact]
        public void PythonPluginSetupCopiesThePluginAndStoresTheInstall()
        {
            string python = Host("Python", "Python.exe");
            PythonTools.StoreREExePath(python, "3.11");
            PythonTools.StoreREExePath(python, "3.12");   // Python upgraded in place
            PythonTools.UpdateREStatus();
            Assert.Equal("3.12", Assert.Single(PythonTools.Status).REVersion);
            File.Copy(Path.Combine(testBin, "PluginSetup.exe"), G.Cfg.BinPth + "PluginSetup.exe");
            File.Copy(typeof(FactAttribute).Assembly.Location, G.Cfg.BinPth + "EllaRel-Python.dll");

            PythonTools.DoPluginSetup(python);
            Assert.True(File.Exists(python + "/Plugins/EllaRel-Python.dll"));
            Assert.Equal(ThirdPartyUsageState.Used, NDUThirdPartyControl.IsThirdPartyUsed(ThirdPartySources.Python));

            // An older plug-in in the folder is replaced by the bundled one at the upgrade pass.
            File.Copy(typeof(IntegrationsTests).Assembly.Location, python + "/Plugins/EllaRel-Python.dll", true);
            File.Copy(typeof(FactAttribute).Assembly.Location, python + "/Python.exe", true);   // a versioned Python.exe
            PythonTools.StoreREInstallState(python, true, "0.0.0.1");
            PythonTools.EnsureAllInstallsAreUpgraded();
            Assert.Equal(File.ReadAllBytes(G.Cfg.BinPth + "EllaRel-Python.dll"), File.ReadAllBytes(python + "/Plugins/EllaRel-Python.dll"));
        }

        [Fact]
        public void XlqIsFoundFromTheUsersRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\QMatix XLQ"))
                key.SetValue("XLQVERSION32", "5.0.12");
            try
            {
                XLQTools.FindXLQInstallations();
                XLQTools.XLQPluginStatus st = Assert.Single(XLQTools.Status);
                Assert.Equal("32", st.Folder);
                Assert.Equal("5.0.12", st.XLQVersion);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\QMatix XLQ");
            }
        }

        [Fact]
        public void UpDataLocationsAreStoredAsInstalled()
        {
            string updata = Host("UpData", "UpData.exe");
            UpDataTools.StoreUpDataExePath(updata, "UpData2 5.1", true);
            UpDataTools.FindUpDataInstallations();
            UpDataTools.UpDataPluginStatus st = Assert.Single(UpDataTools.Status);
            Assert.True(st.Installed);
            Assert.Equal(updata, st.Folder);
            Assert.Equal("UpData2 5.1", st.UpDataVersion);
        }
    }
}
