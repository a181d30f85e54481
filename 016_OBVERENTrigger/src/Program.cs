/*
 * Command-line trigger for a separately installed updater. Main parses KEY or KEY=VALUE arguments
 * into flags, finds the install folder under the current user's Software\NDU\<flavor> registry
 * key, and writes the flags to a flag file in its bin folder. It then optionally stores a sync
 * mode in the same key and probes a global named mutex; if the mutex can be taken, no updater is
 * assumed to be running, and unless only CLOSE was asked, the updater executable is started.
 * Depending on WAIT with UPDATE, CLOSE or PAUSEUPDATES, it then polls the IsUpdating or
 * AfterUpgrade registry values and the mutex until the updater reaches the awaited state. Exit
 * codes are 1 after the help dialog, 2 after the error dialog and 0 otherwise, and LogProcs
 * appends each step to a per-day log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace OBVEREN.Trigger
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // The version comes from the file-version resource of this executable, read through
            // its location on disk, not from the assembly version attribute.
            string vers = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
            Console.WriteLine("Alvolix Data Updater Trigger v" + vers + " started");

            // er1 to er3 become the three lines of the error dialog; errbool records that any step
            // failed and switches the rest of Main onto the error path.
            bool errbool = false;
            string er1;
            string er2;
            string er3;
            bool upd = false;
            bool sync = false;
            bool close = false;
            bool wait = false;
            bool donotshow = false;
            bool export = false;
            bool pausefivemin = false;
            bool pauseupdates = false;
            bool resumeupdates = false;
            // Default flavor; it selects the registry subkey, the mutex name and the updater
            // executable name.
            string flavor = "alvolix";
            er1 = "An Error Occured";
            er2 = "";
            er3 = "";

            // -1 means no mode argument was given, so the SyncSetting registry value is left
            // alone.
            int sync_setting = -1;
            SortedList<string, string> parms = new SortedList<string, string>();
            // Each argument is split at its first '=' and both halves are upper-cased, so
            // flavor=Demo becomes key FLAVOR with value DEMO, and a=b=c becomes key A with value
            // B=C; an argument without '=' is stored with a null value. Add throws
            // ArgumentException on a repeated key, such as UPDATE given twice, and nothing here
            // catches it.
            foreach (string thearg in args)
            {
                if (thearg.Contains("="))
                    parms.Add(thearg.Substring(0, thearg.IndexOf("=")).ToUpper(), thearg.Substring(thearg.IndexOf("=") + 1, thearg.Length - thearg.IndexOf("=") - 1).ToUpper());                 
                else
                    parms.Add(thearg.ToUpper(), null);                
            }

            Console.WriteLine("  with params: " + string.Join(" ", args));
            // No arguments, /? or HELP shows only the help dialog and returns 1, before any
            // logging, registry access or file write.
            if (parms.Count <= 0 || parms.ContainsKey("/?") || parms.ContainsKey("help") || parms.ContainsKey("HELP"))
            {
                FormHelp f = new FormHelp();
                f.ShowDialog();
                return 1;
            }
            else
            {
                // Every later step is logged too; each call opens, appends to and closes the day's
                // log file.
                LogProcs.LogEXEMessage("OBVEREN.Trigger started");

                // Flag arguments are tested only for presence, and any value after '=' is ignored,
                // so UPDATE=NO still sets upd.
                if (parms.ContainsKey("UPDATE") || parms.ContainsKey("update"))
                    upd = true;
                if (parms.ContainsKey("SYNC") || parms.ContainsKey("sync"))
                    sync = true;
                if (parms.ContainsKey("CLOSE") || parms.ContainsKey("close"))
                    close = true;
                if (parms.ContainsKey("WAIT") || parms.ContainsKey("wait"))
                    wait = true;
                if (parms.ContainsKey("EXPORT") || parms.ContainsKey("export"))
                    export = true;
                // Three spellings all set the same flag.
                if (parms.ContainsKey("DONOTSHOW") || parms.ContainsKey("donotshow") ||
                    parms.ContainsKey("MINIMISE") || parms.ContainsKey("minimise") ||
                    parms.ContainsKey("MINIMIZE") || parms.ContainsKey("minimize"))
                    donotshow = true;
                // A FLAVOR given without "=" has a null value, so ToString throws and the catch
                // keeps the current flavor. Values arrive upper-cased, so ToLower turns
                // "FLAVOR=Alvolix" into "alvolix".
                if (parms.ContainsKey("FLAVOR"))
                {
                    try
                    {
                        flavor = parms["FLAVOR"].ToString().ToLower();
                    }
                    catch
                    {
                        // Nothing
                    }
                }
                // FLAVOUR is read after FLAVOR, so when both are given the FLAVOUR value wins.
                if (parms.ContainsKey("FLAVOUR"))
                {
                    try
                    {
                        flavor = parms["FLAVOUR"].ToString().ToLower();
                    }
                    catch
                    {
                        // Nothing
                    }
                }
                if (parms.ContainsKey("flavour"))
                {
                    try
                    {
                        flavor = parms["flavour"].ToString().ToLower();
                    }
                    catch
                    {
                        // Nothing
                    }
                }
                if (parms.ContainsKey("flavor"))
                {
                    try
                    {
                        flavor = parms["flavor"].ToString().ToLower();
                    }
                    catch
                    {
                        // Nothing
                    }
                }

                // When several modes are given, the last test wins: AUTOMODE with MANUALMODE gives
                // 0, and SCHEDULEDMODE overrides both to 1.
                if (parms.ContainsKey("AUTOMODE") || parms.ContainsKey("automode"))
                    sync_setting = 2;
                if (parms.ContainsKey("MANUALMODE") || parms.ContainsKey("manualmode"))
                    sync_setting = 0;
                if (parms.ContainsKey("SCHEDULEDMODE") || parms.ContainsKey("scheduledmode"))
                    sync_setting = 1;

                // These three flags are only passed on in the flag file; PAUSEUPDATES also selects
                // one of the wait branches below.
                if (parms.ContainsKey("PAUSEFIVEMIN") || parms.ContainsKey("pausefivemin"))
                    pausefivemin = true;
                if (parms.ContainsKey("PAUSEUPDATES") || parms.ContainsKey("pauseupdates"))
                    pauseupdates = true;
                if (parms.ContainsKey("RESUMEUPDATES") || parms.ContainsKey("resumeupdates"))
                    resumeupdates = true;

                // The mutex name is built from the lower-cased flavor, so FLAVOR=Demo gives
                // Global\obveren.demo; the Global\ prefix makes the name visible across all
                // sessions on the machine.
                string MutexName = "Global\\obveren." + flavor;
                LogProcs.LogEXEMessage("Parms: " + parseArglist(args));

                // If the OBVEREN is not already in process we need to find it in the registry and try to start it up
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + flavor);
                string instPath = "";
              

                // A missing flavor key stops everything gated on errbool: no flag file, no mutex
                // probe, and the error dialog at the end.
                if (key == null)
                {
                    er1 = "Unable to find OBVEREN registry entries";
                    er2 = "";
                    Console.WriteLine(er1);
                    LogProcs.LogEXEMessage(er1);
                    errbool = true;
                }
                else
                {
                    // InstallPath is preferred; BasePath is read only when InstallPath is absent.
                    object o = key.GetValue(@"InstallPath");
                    if (o == null)
                        o = key.GetValue(@"BasePath");      // For v1 compatability
                    if (o == null)
                    {
                        er1 = "Unable to find OBVEREN registry entries";
                        er2 = "";
                        Console.WriteLine(er1);
                        LogProcs.LogEXEMessage(er1);
                        errbool = true;
                    }
                    else
                    {
                        try
                        {
                            // The cast throws InvalidCastException when the value is not a string,
                            // for example a DWORD, and the catch turns that into the error path.
                            // An InstallPath of C:\Prog\Upd stays as it is, while a BasePath of
                            // C:\Prog\Upd\compat\bin is cut back to C:\Prog\Upd.
                            instPath = (string)o;
                            instPath = instPath.Replace("\\compat\\bin", "");  // For v1 compatability
                        }
                        catch
                        {
                            LogProcs.LogEXEMessage("Failed to parse registry key");
                            errbool = true;
                        }
                    }
                }
                // This is appended even on the error path, where the result goes unused. Both
                // examples above become C:\Prog\Upd\bin\, ending in the backslash that
                // writeSemaphoreFile and the executable path rely on.
                instPath = instPath + "\\bin\\";

                // The flag file is written before the mutex probe, so it is in place whether the
                // updater is already running, is started below, or is not started at all.
                if (errbool == false)
                {
                    LogProcs.LogEXEMessage("OBVEREN.TRigger: Writing Semaphore file");
                    writeSemaphoreFile(upd, sync, close, donotshow, instPath, export, pausefivemin, pauseupdates, resumeupdates);
                }

                if (errbool == false)
                {
                    // Only a mode argument writes SyncSetting; AUTOMODE, SCHEDULEDMODE and
                    // MANUALMODE store 2, 1 and 0.
                    if (sync_setting >= 0)
                    {
                        try // Try to set the registry key; it doesn't matter if it fails.
                        {
                            // CreateSubKey opens the key for writing, creating it if absent, and
                            // SetValue with an int stores a DWORD.
                            RegistryKey keyTld = Registry.CurrentUser.CreateSubKey("Software\\NDU\\" + flavor);
                            if (keyTld != null)
                            {
                                keyTld.SetValue("SyncSetting", sync_setting);
                                // Flushed at once: under Mono a written key reaches the disk, where a
                                // running updater reads it, only seconds later.
                                keyTld.Flush();
                            }
                        }
                        catch
                        {
                            // Nothing
                        }
                    }
                    bool createdNew;
                    // Granting full control to the Everyone SID lets processes under other
                    // accounts open and wait on the same named mutex.
                    MutexAccessRule allowEveryoneRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                    MutexSecurity securitySettings = new MutexSecurity();
                    securitySettings.AddAccessRule(allowEveryoneRule);
                    // initiallyOwned is false, so creating or opening the mutex takes no
                    // ownership; only WaitOne below can.
                    Mutex m = new Mutex(false, MutexName, out createdNew, securitySettings);
                    bool grabMutex = false;
                    try
                    {
                        // A 50 ms wait succeeds only if no other thread or process holds the
                        // mutex, which is taken to mean the updater is not running.
                        grabMutex = m.WaitOne(50);
                    }
                    catch (AbandonedMutexException)
                    {
                        // AbandonedMutexException means the last owner ended without releasing the
                        // mutex; ownership still passes to this thread, so it counts as taken.
                        grabMutex = true;
                    }

                    if (grabMutex)
                    {
                        // Ownership is given back at once so a freshly started updater can take
                        // the mutex itself.
                        m.ReleaseMutex();
                        m.Close();
                        // With CLOSE alone and no running updater there is nothing to close, so
                        // Main returns 0 without starting it; the flag file already written stays
                        // on disk.
                        if (close == true && upd == false && sync == false)
                        {
                            return 0;
                        }

                        // If the name of the exe changes you will need to recompile the update manager and check the registry key part
                       string updtrName = instPath + "dataupdater." + flavor + ".exe";
                        // The executable is instPath plus dataupdater.<flavor>.exe, so flavor demo
                        // gives C:\Prog\Upd\bin\dataupdater.demo.exe.
                        if (File.Exists(updtrName))
                        {
                            LogProcs.LogEXEMessage("Starting Alvolix Data Updater...");
                            Console.WriteLine("  Starting Alvolix Data Updater...");
                            // The separators are the system's own (under Mono a path with backslashes does not load).
                            System.Diagnostics.Process.Start(updtrName.Replace('\\', Path.DirectorySeparatorChar));
                            // Wait a bit for the EXE to start up, create the Mutex then signal it has done
                            Thread.Sleep(8000);
                        }
                        else
                        {
                            // er2 carries the missing path so the error dialog shows it on its
                            // second line.
                            er1 = "Unable to find Alvolix Data Updater File to run!";
                            er2 = updtrName;
                            Console.WriteLine(er1 + " " + er2);
                            LogProcs.LogEXEMessage(er1 + " " + er2);
                            errbool = true;
                        }
                    }
                    else
                    {
                        // The mutex is held elsewhere, so nothing is started here.
                        LogProcs.LogEXEMessage("Alvolix Data Updater is already running...");
                        Console.WriteLine("  Alvolix Data Updater is already running...");
                    }

                    // This is printed on every path through this block, including after the
                    // missing-executable error.
                    Console.WriteLine("  Commands sent to OBVEREN");

                    // Only one wait branch runs: UPDATE WAIT CLOSE takes the first, WAIT with
                    // PAUSEUPDATES the second, and UPDATE WAIT without CLOSE the third, so UPDATE
                    // WAIT PAUSEUPDATES waits in the second. Without WAIT, no branch runs.
                    if (errbool)
                    {
                        // Nothing to wait for; the error is reported below
                    }
                    else if (upd && wait && close)
                    {
                        // Lets wait for the lock to clear then close
                        bool createdNewWait;
                        // The mutex is opened again by name for this wait; its handle refers to
                        // the same system mutex as m.
                        MutexAccessRule waitRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                        MutexSecurity waitSecurity = new MutexSecurity();
                        securitySettings.AddAccessRule(waitRule);
                        Mutex waitMutex = new Mutex(false, MutexName, out createdNewWait, waitSecurity);

                        // Reading BufferWidth throws where no console buffer is available; the
                        // spinner is then skipped and a single static line is printed instead.
                        bool extConsole = true;
                        try
                        {
                            int dummy = Console.BufferWidth;
                        }
                        catch
                        {
                            extConsole = false;
                            LogProcs.LogEXEMessage("Extended console commands not supported");
                        }
                        if (!extConsole)
                        {
                            Console.Write("  Waiting for Alvolix Data Updater to exit (s) ");
                        }
                        LogProcs.LogEXEMessage("Waiting for Alvolix Data Updater to exit");

                        // The stopwatch only feeds the progress text; there is no time limit.
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        
                        double waited = 0.0;
                        int animcounter = 0;
                        bool go = false;
                        while (go == false)
                        {
                            animcounter++;
                            Application.DoEvents();
                            // ElapsedMilliseconds / 1000 is integer division, so waited holds
                            // whole seconds: 2750 ms gives 2, and rounding to one decimal leaves
                            // 2.
                            waited = Math.Round((double)(sw.ElapsedMilliseconds / 1000), 1);

                            // Each pass sleeps 100 ms, so the registry and the mutex are polled
                            // about ten times a second.
                            System.Threading.Thread.Sleep(100);
                            if (extConsole)
                            {
                                Console.Write("  Waiting for Alvolix Data Updater to exit (waited " + waited.ToString() + "s) ");
                                // animcounter modulo 4 cycles through / - \ | so the line looks
                                // like a spinning bar.
                                switch (animcounter % 4)
                                {
                                    case 0:
                                        Console.Write("/");
                                        break;
                                    case 1:
                                        Console.Write("-");
                                        break;
                                    case 2:
                                        Console.Write("\\");
                                        break;
                                    case 3:
                                        Console.Write("|");
                                        break;
                                }
                                // Moving to column 0 of the same row makes the next pass overwrite
                                // this line instead of adding a new one.
                                Console.SetCursorPosition(0, Console.CursorTop);
                            }

                            // The mutex is tried only once AfterUpgrade no longer reads True; a
                            // missing AfterUpgrade value keeps the loop waiting.
                            if (!upgradeInProgress(flavor))
                            {
                                bool waitGrab;
                                try
                                {
                                    // Taking the mutex here means no process holds it any more,
                                    // which ends the wait.
                                    waitGrab = waitMutex.WaitOne(50);
                                }
                                catch (AbandonedMutexException)
                                {
                                    waitGrab = true;
                                }

                                if (waitGrab == true)
                                {
                                    go = true;
                                    // The mutex is released right after being taken so this
                                    // process does not keep it.
                                    waitMutex.ReleaseMutex();
                                    m.Close();
                                }
                            }
                        }
                        Console.WriteLine();
                        // The trailing spaces blank out what remains of the longer spinner line.
                        Console.WriteLine("  Wait complete: " + waited.ToString() + "s                       ");
                    }
                    else if (wait && pauseupdates)
                    {
                        // The same mutex is reopened by name, as in the branch above.
                        bool createdNewWait;
                        MutexAccessRule waitRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                        MutexSecurity waitSecurity = new MutexSecurity();
                        securitySettings.AddAccessRule(waitRule);
                        Mutex waitMutex = new Mutex(false, MutexName, out createdNewWait, waitSecurity);

                        bool extConsole = true;
                        try
                        {
                            int dummy = Console.BufferWidth;
                        }
                        catch
                        {
                            extConsole = false;
                            LogProcs.LogEXEMessage("Extended console commands not supported");
                        }

                        if (!extConsole)
                        {
                            Console.Write("Waiting for Alvolix Data Updater to finish (s) ");
                        }

                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Start();

                        double waited = 0.0;
                        int animcounter = 0;
                        bool go = false;
                        while (go == false)
                        {
                            animcounter++;
                            Application.DoEvents();
                            waited = Math.Round((double)(sw.ElapsedMilliseconds / 1000), 1);

                            // This loop polls every 300 ms.
                            System.Threading.Thread.Sleep(300);
                            if (extConsole)
                            {
                                // A full BufferWidth of spaces blanks a row and wraps the cursor
                                // onto the next row, where the message is written; moving back up
                                // one row at the end puts the next pass over the same two rows.
                                Console.Write(new string(' ', Console.BufferWidth));
                                Console.Write("Waiting for Alvolix Data Updater to finish (waited " + waited.ToString() + "s) ");
                                switch (animcounter % 4)
                                {
                                    case 0:
                                        Console.Write("/");
                                        break;
                                    case 1:
                                        Console.Write("-");
                                        break;
                                    case 2:
                                        Console.Write("\\");
                                        break;
                                    case 3:
                                        Console.Write("|");
                                        break;

                                }
                                Console.SetCursorPosition(0, Console.CursorTop - 1);
                            }
                            // While IsUpdating reads True or is missing, the loop ends only when
                            // the mutex can be taken; as soon as it reads anything else, or the
                            // key is gone, the loop ends at once.
                            if (currentlyUpdating(flavor))
                            {
                                bool waitGrab;
                                try
                                {
                                    waitGrab = waitMutex.WaitOne(50);
                                }
                                catch (AbandonedMutexException)
                                {
                                    waitGrab = true;
                                }

                                if (waitGrab == true)
                                {
                                    go = true;
                                    waitMutex.ReleaseMutex();
                                    m.Close();
                                }
                            }
                            else
                            {
                                go = true;
                            }
                        }
                        Console.WriteLine("");
                    }
                    else if ((upd && wait && !close))
                    {
                        bool createdNewWait;
                        MutexAccessRule waitRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
                        MutexSecurity waitSecurity = new MutexSecurity();
                        securitySettings.AddAccessRule(waitRule);
                        Mutex waitMutex = new Mutex(false, MutexName, out createdNewWait, waitSecurity);
                        // startedupdating records that IsUpdating has been seen True at least
                        // once, so the wait covers a whole update rather than ending before it
                        // begins.
                        bool startedupdating = false;
                        bool extConsole = true;
                        // Test if we are in an extended console - need for Windows Service User
                        try
                        {
                            int dummy = Console.BufferWidth;
                        }
                        catch
                        {
                            extConsole = false;
                            LogProcs.LogEXEMessage("Extended console commands not supported");
                        }

                        if (!extConsole)
                        {
                            Console.Write("  Waiting for Alvolix Data Updater to finish updating (s) ");
                        }
                        LogProcs.LogEXEMessage("Waiting for Alvolix Data Updater to finish updating");

                        // No time out at this stage
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        double waited = 0.0;
                        int animcounter = 0;
                        bool go = false;

                        while (go == false)
                        {
                            animcounter++;
                            Application.DoEvents();
                            waited = Math.Round((double)(sw.ElapsedMilliseconds / 1000), 1);

                            System.Threading.Thread.Sleep(100);     // Wait a bit so as not to slow the main thread
                            if (extConsole)
                            {
                                Console.Write("  Waiting for Alvolix Data Updater to finish updating (waited " + waited.ToString() + "s) ");
                                switch (animcounter % 4)
                                {
                                    case 0:
                                        Console.Write("/");
                                        break;
                                    case 1:
                                        Console.Write("-");
                                        break;
                                    case 2:
                                        Console.Write("\\");
                                        break;
                                    case 3:
                                        Console.Write("|");
                                        break;
                                }
                                Console.SetCursorPosition(0, Console.CursorTop);
                            }
                            // Tracing IsUpdating readings False, True, True, False: the first pass
                            // changes nothing, the second sets startedupdating, and the fourth
                            // ends the loop. Readings that stay False never end it, and a missing
                            // value counts as True.
                            if (!currentlyUpdating(flavor))
                            {
                                if (startedupdating)
                                    go = true;
                            }
                            else if (startedupdating == false)
                                startedupdating = true;

                        }
                        Console.WriteLine();
                        Console.WriteLine("  Wait complete: " + waited.ToString() + "s                       ");

                    }
                }

                // If this is an error state, split the error message out
                if (errbool)
                {
                    // Every failure reaches here: a missing registry key or path value, an
                    // unreadable path value, or a missing executable. The modal error dialog
                    // blocks until it is closed, then Main returns 2.
                    er3 = "Error: Failed to trigger the Alvolix Data Updater - returning 2";
                    LogProcs.LogEXEMessage(er3);
                    Console.WriteLine(er3);
                    FormError f = new FormError(er1, er2, er3);
                    f.ShowDialog();
                    return (2);
                }
                else
                {
                    // This is the success path, including when no wait branch ran; Main returns 0.
                    LogProcs.LogEXEMessage("Closing OBVEREN.Trigger");
                    Console.WriteLine("  Done.");
                    return (0);
                }
            }
        }

        /// <summary>
        /// Reads IsUpdating from the flavor's key and returns true only when it is the exact string
        /// True, or when the value is missing; lower-case true counts as false. A missing key
        /// returns false after printing and logging a message, and a non-string value makes the
        /// cast throw, which also returns false.
        /// </summary>
        static bool currentlyUpdating(string flavor)
        {
            bool retVal = false;

            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + flavor);

            if (key == null)
            {
                string er1;
                er1 = "Unable to find OBVEREN registry entries";
                Console.WriteLine(er1);
                LogProcs.LogEXEMessage(er1);
                retVal = false;
            }
            else
            {
                object o = key.GetValue(@"IsUpdating");

                if (o == null)
                {
                    retVal = true;      // The OBVEREN has probably never been started so must wait
                }
                else
                {
                    try
                    {
                        if ((string)o == "True")
                            retVal = true;
                        else
                            retVal = false;
                    }
                    catch
                    {
                        LogProcs.LogEXEMessage("Failed to parse registry key");
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same rules as currentlyUpdating, applied to the AfterUpgrade value: an exact True or a
        /// missing value gives true, and a missing key or a non-string value gives false.
        /// </summary>
        static bool upgradeInProgress(string flavor)
        {
            bool retVal = false;

            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\NDU\\" + flavor);

            if (key == null)
            {
                string er1;
                er1 = "Unable to find OBVEREN registry entries";
                Console.WriteLine(er1);
                LogProcs.LogEXEMessage(er1);
                retVal = false;
            }
            else
            {
                object o = key.GetValue(@"AfterUpgrade");

                if (o == null)
                {
                    retVal = true;      // The OBVEREN has probably never been started so must wait
                }
                else
                {
                    try
                    {
                        if ((string)o == "True")
                            retVal = true;
                        else
                            retVal = false;
                    }
                    catch
                    {
                        LogProcs.LogEXEMessage("Failed to parse registry key");
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Joins the arguments upper-cased with ", ", so update flavor=Demo gives UPDATE,
        /// FLAVOR=DEMO; an empty array gives an empty string.
        /// </summary>
        static string parseArglist(string[] args)
        {
            string retVal = "";
            string spacer = "";

            foreach (string vv in args)
            {
                try
                {
                    retVal = retVal + spacer + vv.ToUpper();
                    spacer = ", ";
                }
                catch
                {
                    retVal = retVal + spacer + "EXCEPTION PARSING PARAMETER";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Writes obveren.flg into path, replacing any earlier file. path must end in a backslash.
        /// </summary>
        static void writeSemaphoreFile(bool update, bool sync, bool close, bool donotshow, string path, bool export, bool pasusefivemin, bool pauseupdates, bool resumeupdates)
        {
            // Write the flag file
            string semaphorePath = path + "obveren.flg";
            // Eight name=value lines in a fixed order, each value from bool.ToString, so UPDATE
            // alone gives update=True followed by seven lines ending in =False.
            string[] lines = { "update=" + update.ToString(), "sync=" + sync.ToString(), "close=" + close.ToString(), "donotshow=" + donotshow.ToString(), "export=" + export.ToString(),
                "pausefivemin="+ pasusefivemin.ToString(), "pauseupdates="+pauseupdates.ToString(), "resumeupdates="+resumeupdates.ToString()};
            // WriteAllLines ends each line with Environment.NewLine, including the last.
            File.WriteAllLines(semaphorePath, lines);
            // The same eight pairs joined by spaces make a single log line.
            string L = String.Join(" ", lines).Replace("\n", "");
            LogProcs.LogEXEMessage("OBVEREN.Trigger: Wrote to " + semaphorePath + ": " + L);
        }
    }

    /// <summary>
    /// Appends to a per-day text log under LocalApplicationData\OBVEREN\&lt;flavor&gt;\.
    /// </summary>
    public static class LogProcs
    {
        /// <summary>
        /// The flavor comes from this process name with ".vshost", "dataupdater" and dots removed,
        /// so "dataupdater.alvolix" gives "alvolix". The removals are case-sensitive, but the
        /// comparisons below ignore case. The listed names map to "alvolix" or to an empty flavor,
        /// which drops the flavor folder from the log path.
        /// </summary>
        public static string ObverenFlavorName
        {
            // The value is worked out afresh on every access, since the current process name is
            // queried each time.
            get
            {
                string retVal;
                // Determine which flavor of OBVEREN runs the app
                string ourflavor = System.Diagnostics.Process.GetCurrentProcess().ProcessName.Replace(".vshost", "").Replace("dataupdater", "").Replace(".", "");
                retVal = ourflavor;
                // Each test runs on the stripped name, and later matches overwrite earlier ones;
                // any name not listed is used unchanged as the flavor.
                if (ourflavor.ToLower().Equals("pk2trayapp"))
                    retVal = "";
                if (ourflavor.ToLower().Equals("pdupubchkr"))
                    retVal = "";
                if (ourflavor.ToLower().Equals("cctester"))
                    retVal = "alvolix";
                if (ourflavor.ToLower().Equals("ndutrigger"))
                    retVal = "alvolix";
                if (ourflavor.ToLower().Equals("rightedge"))
                    retVal = "alvolix";
                // StartsWith makes every name beginning with watchlist match, not just one exact
                // name.
                if (ourflavor.ToLower().StartsWith("watchlist"))
                    retVal = "alvolix";

                return retVal;
            }
        }

        /// <summary>
        /// The current process name with only .vshost removed, unlike ObverenFlavorName, which
        /// strips more.
        /// </summary>
        public static string ProcessName
        {
            get
            {
                return System.Diagnostics.Process.GetCurrentProcess().ProcessName.Replace(".vshost", "");
            }
        }

        /// <summary>
        /// GetCallingAssembly reports the assembly of the code that reads this property, not
        /// necessarily the one holding LogProcs.
        /// </summary>
        public static string AssemblyName
        {
            get
            {
                return System.Reflection.Assembly.GetCallingAssembly().FullName;
            }
        }

        /// <summary>
        /// The log folder's flavor comes from the process name, not from the FLAVOR argument that
        /// Main reads, so FLAVOR=demo does not move the log.
        /// </summary>
        public static void LogEXEMessage(string msg)
        {
            // Build the filename        

            string pathName = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\OBVEREN\\" + ObverenFlavorName + "\\";
            // CreateDirectory does nothing when the folder exists and otherwise creates it along
            // with any missing parents.
            Directory.CreateDirectory(pathName);

            // The file name uses the UTC date while each line is stamped with local time, so near
            // midnight a line's date can differ from the date in its file name. AppendText creates
            // the file when it is absent.
            StreamWriter sw = System.IO.File.AppendText(pathName + "ObverenTrigger." + DateTime.UtcNow.ToString("yyyyMMdd") + ".txt");
            try
            {
                // Format G gives the current culture's short date and long time, and a period is
                // added after every message.
                string logLine = System.String.Format("{0:G}: {1}.", System.DateTime.Now, msg);
                sw.WriteLine(logLine);
            }
            finally
            {
                // The finally block closes the writer even when WriteLine throws, so no handle
                // stays open between calls.
                sw.Close();
            }
        }
    }
}
