using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Alvolix.Tests
{
    // The trigger's Main, called in-process as its command line would: switches in, flag file and
    // SyncSetting out. Needs MONO_IOMAP=all (the trigger joins paths with backslashes).
    public class TriggerTests : IDisposable
    {
        readonly string flavor = "triggertest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string inst = Path.Combine(Path.GetTempPath(), "trigger-" + Guid.NewGuid().ToString("N"));
        string Bin => Path.Combine(inst, "bin");

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\NDU\" + flavor, false);
            if (Directory.Exists(inst)) Directory.Delete(inst, true);
        }

        RegistryKey Install(bool withUpdater, string flavor = null)
        {
            flavor = flavor ?? this.flavor;
            Directory.CreateDirectory(Bin);
            if (withUpdater)
            {
                // Stands for dataupdater.<flavor>.exe: marks that it was started.
                string exe = Path.Combine(Bin, "dataupdater." + flavor + ".exe");
                File.WriteAllText(exe, "#!/bin/sh\ntouch '" + Path.Combine(inst, "started") + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x '" + exe + "'").WaitForExit();
            }
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\NDU\" + flavor);
            key.SetValue("InstallPath", inst);
            return key;
        }

        // Runs Main; any dialog it opens is closed as soon as it shows, and its title reported.
        static int Run(out string dialog, params string[] args)
        {
            string shown = null;
            bool done = false;
            var closer = new Thread(() =>
            {
                while (!Volatile.Read(ref done))
                {
                    Thread.Sleep(200);
                    foreach (Form f in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<Form>(Application.OpenForms)))
                        if ((f is OBVEREN.Trigger.FormHelp || f is OBVEREN.Trigger.FormError) && f.IsHandleCreated && f.Visible)
                        { shown = f.GetType().Name; f.BeginInvoke(new Action(f.Close)); }
                }
            }) { IsBackground = true };
            closer.Start();
            Type program = typeof(OBVEREN.Trigger.LogProcs).Assembly.GetType("OBVEREN.Trigger.Program");
            int rc = (int)program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            Volatile.Write(ref done, true);
            closer.Join();
            dialog = shown;
            return rc;
        }

        string[] Flags() => File.ReadAllLines(Path.Combine(Bin, "obveren.flg"));

        [Fact]
        public void SyncWritesFlagFileSetsModeAndStartsUpdater()
        {
            RegistryKey key = Install(true);
            Assert.Equal(0, Run(out string dialog, "sync", "automode", "flavor=" + flavor));
            Assert.Null(dialog);
            Assert.Equal(new[] { "update=False", "sync=True", "close=False", "donotshow=False", "export=False",
                "pausefivemin=False", "pauseupdates=False", "resumeupdates=False" }, Flags());
            Assert.Equal(2, key.GetValue("SyncSetting"));
            Assert.True(File.Exists(Path.Combine(inst, "started")));
        }

        [Fact]
        public void SwitchesAreCaseFreeFlavourWinsLaterModeWinsAndCloseAloneStartsNothing()
        {
            RegistryKey key = Install(true);
            Assert.Equal(0, Run(out _, "Close", "EXPORT", "minimise", "pauseFiveMin", "flavor=other", "FLAVOUR=" + flavor.ToUpper(),
                "automode", "manualmode", "scheduledmode"));
            Assert.Equal(new[] { "update=False", "sync=False", "close=True", "donotshow=True", "export=True",
                "pausefivemin=True", "pauseupdates=False", "resumeupdates=False" }, Flags());
            Assert.Equal(1, key.GetValue("SyncSetting"));
            Assert.False(File.Exists(Path.Combine(inst, "started")));
        }

        [Fact]
        public void HelpReturnsOneAndMissingInstallPathReturnsTwo()
        {
            Assert.Equal(1, Run(out string help));
            Assert.Equal("FormHelp", help);
            Assert.Equal(1, Run(out _, "/?"));
            Assert.Equal(2, Run(out string error, "update", "flavor=" + flavor));
            Assert.Equal("FormError", error);
            Install(false);
            // The key is there but no updater file is: an error too, after the flag file is written.
            Assert.Equal(2, Run(out error, "update", "flavor=" + flavor));
            Assert.Equal("FormError", error);
            Assert.Equal("update=True", Flags()[0]);
            // With WAIT too the error comes at once: no update run is waited for.
            int rc = 0;
            var run = new Thread(() => rc = Run(out _, "update", "wait", "flavor=" + flavor)) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(30000));
            Assert.Equal(2, rc);
        }

        [Fact]
        public void ModeSwitchReachesTheUpdatersSettings()
        {
            // This process's flavour, whose key the updater's NduRegFuncs read.
            string own = Alvolix.Utils.GlobalProcs.NduFlavorName;
            RegistryKey key = Install(true, own);
            try
            {
                Assert.Equal(0, Run(out _, "manualmode", "flavor=" + own));
                Assert.Equal(0, Convert.ToInt32(NduRegFuncs.ReadNduTradApps("SyncSetting", 2)));
            }
            finally
            {
                key.DeleteValue("SyncSetting", false);
                key.DeleteValue("InstallPath", false);
            }
        }

        [Fact]
        public void WaitBranchesEndWhenNothingIsUpdating()
        {
            RegistryKey key = Install(true);
            key.SetValue("IsUpdating", "False");
            // WAIT PAUSEUPDATES: nothing is updating, so it ends at once.
            Assert.Equal(0, Run(out _, "wait", "pauseupdates", "flavor=" + flavor));
            Assert.Equal("pauseupdates=True", Flags()[6]);
            // UPDATE WAIT: waits for IsUpdating to go True and back.
            var updater = new Thread(() => { Thread.Sleep(9000); key.SetValue("IsUpdating", "True"); Thread.Sleep(500); key.SetValue("IsUpdating", "False"); });
            updater.Start();
            var sw = System.Diagnostics.Stopwatch.StartNew();
            Assert.Equal(0, Run(out _, "update", "wait", "flavor=" + flavor));
            Assert.True(sw.ElapsedMilliseconds >= 9400);
            updater.Join();
        }
    }
}
