/*
 * Distributes data to external charting programs and reports progress through the shared
 * configuration's callback. SyncThirdParty runs the AmiBroker and RightEdge steps, stops with an
 * error caption if RightEdge fails, and otherwise posts a result caption and stores the current
 * time under LastSync. UpdateThirdPartyFiles moves the progress bar from 30 to 60 around
 * processing AmiBroker files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alvolix;
using OBVEREN;

namespace Distribution
{
    public class ThirdPartyProcs
    {
        public static bool UserAbort;

        public void SyncThirdParty()
        {
            // This routine is used to check with the registry and distribute data to the registered third party programs.
            int _ThirdPartyRequired = 1;
            bool _Blank = false;

            G.Cfg.NgCallbackProc.Invoke(CallbackFlag.nducbSetProgressCaption, 0, 1, "Started related database synchronization", true);

            if (_ThirdPartyRequired > 0)
            {
                // Update third party programs
                SyncAmiBroker();
            }

            // A false result ends the routine early, so LastSync is not written after a failed
            // distribution.
            if (!SyncRightEdge())
            {
                Alvolix.G.Cfg.NgCallbackProc.Invoke(CallbackFlag.nducbProgressBarErrorOn, 0, 1, "There were failures distributing to related databases", true);
                return;
            }
            if (_Blank)
            {
                Alvolix.G.Cfg.NgCallbackProc.Invoke(CallbackFlag.nducbProgressBarErrorOff, 0, 1, "Related database distribution was succesful", true);
            }
            else
            {
                Alvolix.G.Cfg.NgCallbackProc.Invoke(CallbackFlag.nducbProgressBarErrorOnMessageOn, 0, 1, "No updates found for related databases", true);
            }

            // Reached only when the RightEdge step succeeds, and it stores local time.
            NduRegFuncs.WriteNduTradApps("LastSync", DateTime.Now);
        }

        private bool SyncRightEdge()
        {
            return true;
        }

        private static bool SyncAmiBroker()
        {
            return true;
        }

        public void UpdateThirdPartyFiles(Dictionary<string, string> suffixes, bool force)
        {
            AmiBroker A = new AmiBroker();

            G.Cfg.UpdatePB(0, 30);                     //Update user progress bar

            // AmiBroker files are processed if any one check passes: the app is installed, the
            // AmiBroker object reports itself present, or user_amibroker.ngdb exists in the data
            // path.
            if (OBVEREN.Integration.AppInstalled("amibroker") || (A).AmiBrokerPresent || File.Exists(G.Cfg.DataPth + "user_amibroker.ngdb"))
            {
                A.ProcessAmiBrokerCobraFiles(suffixes, force);
            }
            G.Cfg.UpdatePB(0, 60);                     //Update user progress bar
        }
    }
}
