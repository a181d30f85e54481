using System;
using System.IO;
using Alvolix;
using Alvolix.Utils;
using onlyconnect;
using Control = System.Windows.Forms.Control;

namespace NduThirdPartyAmibroker.UserForms
{
    public class WebPageLoadClass
    {
        public delegate void SetHtmlPanelCallback(HtmlEditor panel, string data, int tag);
        public string URL = "";
        public string Filename = "";
        public HtmlEditor Panel;
        public SetHtmlPanelCallback CallbackToPanel;
        public int ServerNum = -1;

        public void Start()
        {
            var CountRetries = 0;
            string RetVal;
            // Get a page from the NDU Web Server with our preferred username
            // We are not validating the user here just alowing them to download the data

            do
            {
                var PageName = "pdu/" + URL;
                G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} AB SetHtmlPanelCallback)", G.Cfg.verStrLong,
                    G.Cfg.UserName, G.Cfg.AgentID);
                // ServerNum starts at -1 and is passed back in, so the chosen server carries over
                // between attempts.
                ServerNum = G.Http.GetBestUrlForPage(ref PageName, ServerNum);
                if (G.Http.rawGetString(PageName, out RetVal))
                {
                    // Certain Brosers don't like the tbody tag
                    RetVal = RetVal.Replace("<tbody>", "").Replace("</tbody>", "");
                    // Save a copy of the file to the local appdata directory for the NDU
                    // It is possible this could lead to a mix of data files if the user
                    // has AmiBroker open multiple times as it is using the data downloaded
                    // by the this application turning it off isn't too much of a big deal
                    try
                    {
                        var LocalFilename = URL;
                        // An empty Filename falls back to the URL as the local file name.
                        if (Filename != "")
                        {
                            LocalFilename = Filename;
                        }

                        var LocalPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                                        "\\NDU\\" + GlobalProcs.NduFlavorName + "\\temp\\" + LocalFilename;

                        if (File.Exists(LocalPath))
                        {
                            File.Delete(LocalPath);
                        }

                        // Any failure while writing the copy is swallowed, so the panel still
                        // receives the page.
                        var objStreamWriter = new StreamWriter(LocalPath);
                        objStreamWriter.Write(RetVal);
                        objStreamWriter.Close();
                    }
                    catch
                    {
                    }

                    if (CallbackToPanel != null)
                    {
                        // The server number is passed as the tag on success, while -1 marks the
                        // failure message below.
                        CallbackToPanel.Invoke(Panel, RetVal, ServerNum);
                    }

                    return;
                }

                // A failed download moves on to the next server index, so each retry asks
                // GetBestUrlForPage for a different server.
                ServerNum++;
                CountRetries++;
            } while (CountRetries <= 4);

            RetVal = "Unable to download Information";
            if (CallbackToPanel != null)
            {
                CallbackToPanel.Invoke(Panel, RetVal, -1);
            }
        }
    }
}
