/*
 * Downloads a page through G.Http, trying up to five times and moving to the next server number
 * after each failure. A successful download has its tbody tags removed and is saved to a temp file
 * under the local application data folder. It is then handed, with Panel and the server number, to
 * CallbackToPanel. After five failures the callback gets a fixed message and -1 instead. URL, and
 * optionally Filename, Panel and CallbackToPanel, are set before Start is called.
 */
using System;
using System.IO;

using Alvolix;

namespace NduThirdPartyWealthLab.UserForms
{
    public class WebPageLoadClass
    {
        public delegate void SetHtmlPanelCallback(onlyconnect.HtmlEditor panel, string data, int tag);
        public onlyconnect.HtmlEditor Panel;
        public SetHtmlPanelCallback CallbackToPanel;

        public string URL = "";
        public string Filename = "";

        /// <summary>
        /// Starting server number for each attempt: -1 before the first download, then replaced by
        /// the value GetBestUrlForPage returns.
        /// </summary>
        public int ServerNum = -1;

        public void Start()
        {
            int downloadtries;

            //Get the URL
            string Data;

            downloadtries = 0;


            // downloadtries runs from 0 to 4, so the loop makes five attempts. dlURL is rebuilt on
            // each pass because GetBestUrlForPage can rewrite it through ref.
            do
            {
                string dlURL;
                dlURL = "pdu/" + URL;
                //Fetch the address at the location ServerNum
                Alvolix.G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} Wealth-Lab SetHtmlPanelCallback)",
                    Alvolix.G.Cfg.verStrLong, Alvolix.G.Cfg.UserName, Alvolix.G.Cfg.AgentID);
                ServerNum = Alvolix.G.Http.GetBestUrlForPage(ref dlURL, ServerNum);
                if (Alvolix.G.Http.rawGetString(dlURL, out Data))
                {

                    //clean up the tbody
                    Data = Data.Replace("<tbody>", "");
                    Data = Data.Replace("</tbody>", "");

                    //Store this in the temp folder
                    try
                    {
                        string fname = URL;
                        // Filename, when set, names the saved copy; otherwise URL is used as the
                        // file name.
                        if (Filename != "")
                        {
                            fname = Filename;
                        }
                        string filepath = System.Environment.GetFolderPath(
                            System.Environment.SpecialFolder.LocalApplicationData
                            ) + "\\NDU\\" + Alvolix.Utils.GlobalProcs.NduFlavorName + "\\temp\\" + fname;
                        if (File.Exists(filepath))
                        {
                            File.Delete(filepath);
                        }
                        // Any I/O error, such as a missing temp folder, is swallowed and the
                        // callback still runs.
                        StreamWriter sw = new StreamWriter(filepath);
                        sw.Write(Data);
                        sw.Close();
                    }
                    catch
                    {
                    }

                    if (CallbackToPanel != null)
                    {
                        CallbackToPanel(Panel, Data, ServerNum);
                    }
                    return;
                }
                ServerNum++;
                downloadtries++;
            } while (downloadtries <= 4);

            Data = "Unable to download Information";
            if (CallbackToPanel != null)
            {
                CallbackToPanel(Panel, Data, -1);
            }
        }


    }//end class
}//end namespace
