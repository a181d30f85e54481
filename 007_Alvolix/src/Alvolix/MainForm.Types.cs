/*
 * Holds helper types for the main form. It has a reflection helper that turns an enum value into
 * its Description text, and many delegate signatures. It also has Win32-style structs for window
 * flashing and min/max tracking sizes, plus a taskbar overlay enum. WebPageLoadClass fetches a
 * page under the "pdu/" path, trying up to five servers in turn. It keeps a copy in a temp folder
 * and passes the HTML and the server used to a callback. EditionWarningState is a plain record of
 * an edition id, its date and an integer state.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Web;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using Microsoft.Win32;
using Alvolix.Forms;
using Alvolix.Utils;
using onlyconnect;
#endregion

namespace Alvolix
{
    public partial class MainForm : Form
    {
     

        
        /// <summary>
        /// Gets the public field whose name is the value's ToString() text, then reads its
        /// DescriptionAttribute without looking at inherited attributes; with no attribute the name
        /// itself is returned. The value must be a single named member, because a combined or
        /// undefined value has no field of that name.
        /// </summary>
        internal static string GetEnumDescription(Enum e)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])e.GetType().GetField(e.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : e.ToString();
        }

        private class DXMessage
        {
            /// <summary>
            /// Placeholder caption and text are set up front, while Image stays null until a caller
            /// assigns one.
            /// </summary>
            public DXMessage()
            {
                Caption = "Title";
                Text = "Text";
            }

            public string Caption { get; set; }

            public string Text { get; set; }

            public Image Image { get; set; }
        }

        public delegate void SetProgressBarLabelCallback(int param1, string msg);

        #region Fields
        #region Delegates

        public delegate void DetermineNextUpdateEvent();

        private delegate bool EmptyBoolReturnCallback();

        /// <summary>
        /// The field order follows the Win32 FLASHWINFO layout, and cbSize is meant to hold the
        /// struct's size in bytes.
        /// </summary>
        public struct FLASHWINFO
        {
            public uint cbSize;

            public IntPtr hwnd;

            public uint dwFlags;

            public uint uCount;

            public uint dwTimeout;
        }

        public delegate void GenericBoolHandler(bool boolValue);

        public delegate void GenericDualBoolHandler(bool boolValue, bool boolValue2);

        public delegate void GenericEmptyHandler();

        public delegate void GenericImageHandler(Image onImage);

        public delegate void GenericIntHandler(int intValue);

        public delegate void GenericStringHandler(string p);

        public delegate string GetLastUpdatedEditionExHandler(string dbname, DBType typeofdb, bool active, out DateTime lastDate, out string lastEditionName, out int dbOrder);

        public delegate string GetLastUpdatedEditionHandler(string dbname, DBType typeofdb, bool active, out DateTime lastDate, out string lastEditionName);

        /// <summary>
        /// The fields follow the Win32 MINMAXINFO layout, and each point uses POINTAPI, a pair of
        /// 32-bit ints like the Win32 POINT.
        /// </summary>
        public struct MINMAXINFO
        {
            public POINTAPI ptReserved;

            public POINTAPI ptMaxSize;

            public POINTAPI ptMaxPosition;

            public POINTAPI ptMinTrackSize;

            public POINTAPI ptMaxTrackSize;
        }

        /// <summary>
        /// An overlay icon for the taskbar button.
        /// </summary>
        public enum OverlayIcon
        {
            /// <summary>
            /// No overlay. Set this value to remove the overlay icon.
            /// </summary>
            None = 0,

            Warning,

            Error
        }

        public struct POINTAPI
        {
            public int x;

            public int y;
        }

        public delegate DialogResult PasswordFormHandler();

        private delegate void SetColorItemCallback(Color color);

        private delegate void SetFlashItemCallback(LabelControl item, Color colour1, Color colour2, int currentTimeFlashed, int timestoflash);

        private delegate void SetItemCallback(string text);

        private delegate bool SetItemCallbackPopupDatabaseWindow(distribute.Forms.CurrentDatabaseState state);

        private delegate void SetItemCallbackShowToastNotification(string msg, string header, bool error);

        private delegate void SetItemCallbackState(Flags.UpdateStateType CurrentState, string CurrentStateOverrideMessage);

        private delegate void SetItemCallbackStringInt(string text, int level);

        private delegate void SetItemCallbackWithColor(string text, Color col);

        private delegate void SetItemCallback_NoParams();

        private delegate void SetTaskbarErrorStateCallback(OverlayIcon icon);

        public delegate DialogResult ShowDBFormHandler(formChooseDB frm);

        public delegate void ShowPUDHandler(bool restartProgram);

        public delegate void ToggleUpdateEvent();

        public delegate void UpdateInfoMessageHandler(string msg);

        public delegate void UpdateSubscriptionGridHandler();

        public delegate void UserExitProgram();
        #endregion
        #endregion
    }

    public class WebPageLoadClass
    {

        // declaring the callback method we want to invoke
        public delegate void SetHtmlPanelCallback(HtmlEditor panel, string data, int tag);

        ///url and filename to retrieve and server number to load it from. if serverNum = -1 NDU will choose server
        public string URL = "";
        public string Filename = "";
        /// <summary>
        /// After each attempt this holds the server that GetBestUrlForPage picked, and on success
        /// that number goes to the callback as its tag.
        /// </summary>
        public int ServerNum = -1;
        public HtmlEditor Panel;
        public SetHtmlPanelCallback CallbackToPanel;

        public void Start()
        {
            // retries runs from 0 to 4, so there are five attempts in all. For example, a start of
            // -1 that resolves to server 2 and fails makes the next pass ask for server 3.
            int retries = 0;
            string result;
            do
            {
                // The path is rebuilt on every pass because GetBestUrlForPage takes it by ref and
                // may rewrite it for the chosen server.
                var cutePage = "pdu/" + URL;
                ServerNum = G.Http.GetBestUrlForPage(ref cutePage, ServerNum);
                // The user agent is set again on every attempt and carries the version, user name
                // and agent id.
                G.Http.UserAgent = string.Format("NDU ({0}  {1} {2} NDU Main SetHtmlPanelCallback)", G.Cfg.verStrLong, G.Cfg.UserName,G.Cfg.AgentID); 
                if (G.Http.rawGetString(cutePage, out result))
                {
                    // strip tbody tags if they exist
                    result = result.Replace("<tbody>", "");
                    result = result.Replace("</tbody>", "");

                    // stage in temp file for final access
                    try
                    {
                        // The temp file uses Filename when it is not empty, and falls back to the
                        // URL text otherwise.
                        string fname = URL;
                        if (Filename != "") fname = Filename;

                        // Files are staged under LocalApplicationData\NDU\<flavor>\temp. Any IO
                        // error here is swallowed, so the callback still gets the downloaded text.
                        string src =
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\NDU\\" +
                            GlobalProcs.NduFlavorName + "\\temp\\" + fname;
                        if (File.Exists(src))
                            File.Delete(src);
                        StreamWriter sw = new StreamWriter(src);
                        sw.Write(result);
                        sw.Close();
                    }
                    catch
                    {
                    }

                    // The callback is optional, and without one the result only ends up in the
                    // temp file.
                    if (CallbackToPanel != null)
                        CallbackToPanel(Panel, result, ServerNum);

                    // The method stops at the first successful download, so no further servers are
                    // tried.
                    return;
                }

                // Moving to the next server number makes the next GetBestUrlForPage call ask for a
                // different server.
                ServerNum++;
                retries++;
            } while (retries <= 4);

            // Once all five attempts fail, the panel gets this fixed message and a tag of -1 in
            // place of a server number.
            result = "Unable to download Information";

            if (CallbackToPanel != null)
                CallbackToPanel(Panel, result, -1);
        }
    }

    /// <summary>
    /// Holds one edition's warning data as set by the constructor. State is a bare int whose
    /// meaning depends on the code that creates it.
    /// </summary>
    public class EditionWarningState
    {
        public DateTime EditionDate;
        public int EditionID;
        public int State;

        public EditionWarningState(int id, int state, DateTime ediDate)
        {
            EditionDate = ediDate;
            EditionID = id;
            State = state;
        }
    }
}
