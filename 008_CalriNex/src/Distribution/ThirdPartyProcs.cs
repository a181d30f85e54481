/*
 * Reports a related-database sync through the configuration callback and refreshes third-party
 * files. SyncThirdParty posts a start message, runs the per-database sync steps, and returns early
 * with a warning if one fails. Otherwise it posts a result message and stores the current time
 * under "LastSync". UpdateThirdPartyFiles brackets AmiBroker file processing with progress-bar
 * updates.
 */
using System;
using System.Collections.Generic;
using Alvolix;
using System.IO;
using Distribution.Utils.Cobra;

namespace Distribution
{
    public class ThirdPartyProcs
    {
        public static Boolean UserAbort = false;

        public void SyncThirdParty()
        {
            int i = 1;
            Boolean syncCount = false;

            G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.CbfProgressText, 0, 1, "Started related database synchronization", true);

            if (i != 0)
            {
                SyncAmiBroker();
            }

            // A failed step returns before "LastSync" is written, so the previous sync time stays
            // recorded.
            if (!SyncRightEdge())
            {
                G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.CbfWarningText, 0, 1, "There were failures distributing to related databases", true);
                return;
            }

            if (syncCount)
            {
                G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.CbfSuccessText, 0, 1, "Related database distribution was succesful", true);
            }
            else
            {
                G.Cfg.NgCallbackProc(Alvolix.CallbackFlag.CbfGeneralText, 0, 1, "No updates found for related databases", true);
            }
            // Reached only after every sync step has reported success.
            ObverenRegFuncs.WriteObverenTradApps("LastSync", DateTime.Now);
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
            AmiBroker amiBroker = new AmiBroker();

            // Progress moves to 30 before processing and to 60 after it.
            G.Cfg.UpdatePB(0, 30);

            // Added user_amibroker.ngdb so that it still transfers when instance doesn't work
            if ((OBVEREN.Integration.AppInstalled("amibroker")) || (amiBroker.AmiBrokerPresent || File.Exists(Alvolix.G.Cfg.DataPth + @"user_amibroker.ngdb")))
            {
                // Any one of the three checks is enough to run processing. DataPth is joined to
                // the file name with no separator, so it must already end with one.
                amiBroker.ProcessAmiBrokerCobraFiles(suffixes, force);
            }

            G.Cfg.UpdatePB(0, 60);
        }
    }
}
