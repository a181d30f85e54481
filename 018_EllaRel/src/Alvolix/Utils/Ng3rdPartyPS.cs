/*
 * Loads third-party settings from a fixed key=value text file when the object is built and exposes
 * them as properties. Keys are matched case-insensitively, and keys it does not know are ignored.
 * When the file is missing, every setting keeps the default set on its field.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Alvolix.Utils
{
    internal class Ng3rdPartyPS
    {
        private bool msDbEnabled = false;
        private int padType = 0;
        private int adjType = 1;
        private string ngdbBinPath = "";  // user defined path to the .ngdb files
        private List<string> validDbs = new List<string>();  // the valid database names 
        private int thirdPartyRegenID = 1;
        private string logFilePath = "";  // Ng3rdParty error Log file path
        private string mountPoint = "z:";

		public Ng3rdPartyPS()
        {
			// Each line is split on every '=', so only the text between the first and second '='
			// is used as the value.
			string[] linestop = null;
			string val = "";
            string m_path = @"c:\ProgramData\Alvolix Data\NduUSAsMasterService";

            string cfgfilename = m_path + @"\Ng3rdParty.PS.txt";
            if (File.Exists(cfgfilename))
            {
                StreamReader cfg = new StreamReader(cfgfilename);
                while (!cfg.EndOfStream)
                {
                    linestop = cfg.ReadLine().Split('=');
                    // A key matches only after lower-casing, and only when it has no surrounding
                    // spaces, so " PadType=0" is ignored.
                    switch (linestop[0].ToLower())
                    {
                        // Any value other than exactly 0 enables this, so "1" or "no" both give
                        // true.
                        case ("msdbenabled"): msDbEnabled = linestop[1] != "0"; break; // e.g. MSDbEnabled=0
                        // Convert.ToInt32 throws on text that is not a number, which stops the
                        // constructor.
                        case ("padtype"): padType = Convert.ToInt32(linestop[1]); break; // e.g. PadType=0
                        case ("adjtype"): adjType = Convert.ToInt32(linestop[1]); break; // e.g. AdjType=0
                        case ("ngdbbinpath"): ngdbBinPath = linestop[1]; break; // e.g. NGDBBinPath=d:\updater\\
                        // Only the last ValidDbs line counts, because val is overwritten on each
                        // match.
                        case ("validdbs"): val = linestop[1].ToLower(); break; // e.g. ValidDbs=Cash;Equities;Futures;
                        case ("regenid"): thirdPartyRegenID = Convert.ToInt32(linestop[1]); break; // e.g. RegenID=1
                        case ("logfilepath"): logFilePath = linestop[1]; break;
                        case ("cbfsmountpoint"): mountPoint = linestop[1]; break; // e.g. CbFsMountPoint=z:
                    }
                }
                cfg.Close();
                // Database names are split only after the file is closed. For example,
                // "Cash;Equities;Futures;" gives cash, equities and futures, with the empty piece
                // after the trailing ';' dropped.
                linestop = val.Split(';');
                foreach (string ns in linestop)
                    if (ns.Length > 0)
                        validDbs.Add(ns);
            }

		}

        public bool MetaStockDBEnabled
        {
            get { return msDbEnabled; }
            set { msDbEnabled = value; }
        }

        public int PadType
        {
            get { return padType; }
            set { padType = value; }
        }

        public int DataAdjustmentType
        {
            get { return adjType; }
            set { adjType = value; }
        }

        public string NgdbBinPath
        {
            get { return ngdbBinPath; }
            set { ngdbBinPath = value; }
        }

        /// <summary>
        /// The getter returns the live list, so changes made by a caller are seen by every other
        /// user of this instance.
        /// </summary>
        public List<string> ValidDbs
        {
            get { return validDbs; }
            set { validDbs = value; }
        }

        public int ThirdPartyRegenID
        {
            get { return thirdPartyRegenID; }
            set { thirdPartyRegenID = value; }
        }

        public string LogFilePath
        {
            get { return logFilePath; }
        }

        public string CbFsMountPoint
        {
            get { return mountPoint; }
        }

    }
}
