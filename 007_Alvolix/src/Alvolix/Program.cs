using System;
using System.Threading;
using System.Windows.Forms;
using Alvolix.Utils;
using ndu.Forms;
using OBVEREN;

namespace Alvolix
{
    /// <summary>
    /// The updater's start: the splash, the pending deletes and the check of the program's files
    /// (with the repair from the servers when files are missing), the hardware key, the globals,
    /// the integrations' start-up code, the notice after an upgrade, then the main window with its
    /// controller; after an upgrade that needs it, the program starts again when the window closes.
    /// </summary>
    public static class Program
    {
        /// <summary>The controller of the running window.</summary>
        public static UpdateController Controller { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Held from start to exit: the trigger takes the updater for running while it is held.
            var running = new Mutex(true, "Global\\obveren." + GlobalProcs.NduFlavorName);
            MainForm form = Start();
            if (form != null)
                Application.Run(form);
            // After an upgrade (or a database move) the program starts again, once this one has let go.
            bool restart = form != null && NduGlobals.RequireRestart > 0;
            if (restart)
                NduRegFuncs.WriteNduTradApps("AfterUpgrade", "True");
            running.ReleaseMutex();
            if (restart)
                System.Diagnostics.Process.Start(Application.ExecutablePath);
        }

        /// <summary>
        /// Everything before the message loop; returns the main window, or null when the user
        /// cancelled the repair.
        /// </summary>
        public static MainForm Start()
        {
            GlobalProcs.LogEXEMessage("Starting " + GlobalProcs.ProcessName + " (" + GlobalProcs.NduFlavorName + ")");
            NduRegFuncs.WriteNduTradApps("AfterUpgrade", "False");
            NDU_Splash_Screen.ShowSplashScreen();
            // The splash runs its own UI thread; it plays out before this thread does anything that
            // pumps messages (the checks call DoEvents), as Mono's X11 driver crashes when two
            // threads pump at once.
            CloseSplash();

            ExeUtils.DeleteInstallFiles();
            if (!ExeUtils.SimpleUpgradeCheck(NgUtils.IncludeTrailingPathDelimiter(AppDomain.CurrentDomain.BaseDirectory)))
            {
                bool cancelled = false;
                var repair = new OBVEREN.UpgradeProcs { Reason = UpgradeReason.DataCorrupt };
                repair.callback = (type, formId, msg) =>
                {
                    if (type == 3)
                        cancelled = true;
                    else if (msg != "")
                        GlobalProcs.LogEXEMessage("Repair: " + msg);
                };
                repair.RunupgradeCheck();
                if (cancelled)
                {
                    GlobalProcs.LogEXEMessage("Repair cancelled by the user; closing");
                    CloseSplash();
                    return null;
                }
            }

            HWKeys.StoreHwKeyAndCpuInfo();
            Controller = new UpdateController();
            new G(Controller.Callback, true);
            CalriNex.NDUThirdPartyControl.RunThirdPartyProgramStartupCode();

            if (LocalGlobals.UpgradeCount > 0)
            {
                using (var popup = new NduExePopupForm())
                    popup.ShowDialog();
            }

            var form = new MainForm();
            Controller.Attach(form);
            return form;
        }

        /// <summary>
        /// Lets the splash run through its messages until it hides itself, closes it and waits
        /// until it is gone (up to 5 s each; 15 s for its run).
        /// </summary>
        private static void CloseSplash()
        {
            NDU_Splash_Screen splash = NDU_Splash_Screen.splashForm;
            for (int i = 0; splash != null && !splash.IsHandleCreated && i < 50; i++)
                Thread.Sleep(100);
            for (int i = 0; splash != null && splash.Visible && i < 150; i++)
                Thread.Sleep(100);
            try
            {
                // Under Mono the splash thread's message loop outlives its closed form (and then
                // pumps beside the main window's); closing it ends that loop.
                splash?.Invoke(new Action(() => splash.FormClosed += (s, e) => Application.ExitThread()));
                NDU_Splash_Screen.CloseForm();
            }
            catch (InvalidOperationException)
            {
                // The splash's window is gone already.
            }
            for (int i = 0; splash != null && !splash.IsDisposed && i < 50; i++)
                Thread.Sleep(100);
        }
    }
}
