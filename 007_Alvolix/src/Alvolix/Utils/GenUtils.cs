/*
 * Saves and restores a form's position, size and window state through a FormDetails record, and
 * centres forms on the primary screen. The load methods act on the saved values only when the
 * saved point PT lies in some monitor's working area. OnFormSavePersistSizePos fills the record
 * that they later read.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Drawing;

namespace Alvolix.Utils
{
    public class GenUtils
    {

        /// <summary>
        /// Restores only the saved height, and only when it is above zero and the saved point PT lies
        /// inside a monitor's working area; otherwise the current height stays.
        /// </summary>
        public static void OnFormLoadPersistSizeHeight(Alvolix.FormDetails loadFrom, Form formToLoad)
        {
            //first check to see if it would be onscreen
            Screen[] screens = Screen.AllScreens;
            Screen screen = null;
            foreach (var s in screens)
            {
                if (s.WorkingArea.Contains(loadFrom.PT))
                {
                    screen = s;
                    break;
                }
            }
            if (screen != null && loadFrom.Height > 0)
            {
                formToLoad.Height = loadFrom.Height;
            }
            //else leave it, use default
        }



        /// <summary>
        /// PT decides whether the saved values are on screen, but Left and Top are what get
        /// applied.
        /// </summary>
        public static void OnFormLoadPersistSizePos(Alvolix.FormDetails loadFrom, Form formToLoad)
        {
            //first check to see if it would be onscreen
            Screen[] screens = Screen.AllScreens;
            Screen screen = null;
            foreach (var s in screens)
            {
                if (s.WorkingArea.Contains(loadFrom.PT))
                {
                    screen = s;
                    break;
                }
            }
            if (screen != null)
            {
                formToLoad.Left = loadFrom.Left;
                formToLoad.Top = loadFrom.Top;
                if (loadFrom.Width > 0 && loadFrom.Height > 0)
                {
                    formToLoad.Height = loadFrom.Height;
                    formToLoad.Width = loadFrom.Width;
                }

                // A saved width or height of zero or less counts as no saved size. The form is
                // then centred at its current size, or at 950 by 750 when that size is not
                // positive.
                if (loadFrom.Width <= 0 || loadFrom.Height <= 0)
                {
                    if (formToLoad.Width > 0 && formToLoad.Height > 0)
                        GenUtils.CenterForm(formToLoad, formToLoad.Width, formToLoad.Height);
                    else
                        GenUtils.CenterForm(formToLoad);
                }
                else if (loadFrom.State == FormWindowState.Maximized)
                {
                    // The form is first fitted to the working area of the screen holding PT so
                    // that it maximises there. The saved bounds are then assigned again after the
                    // state change.
                    formToLoad.Left = screen.WorkingArea.Left;
                    formToLoad.Top = screen.WorkingArea.Top;
                    formToLoad.Height = screen.WorkingArea.Height;
                    formToLoad.Width = screen.WorkingArea.Width;
                    formToLoad.WindowState = FormWindowState.Maximized;
                    formToLoad.Left = loadFrom.Left;
                    formToLoad.Top = loadFrom.Top;
                    formToLoad.Height = loadFrom.Height;
                    formToLoad.Width = loadFrom.Width;
                }
                else
                    formToLoad.WindowState = loadFrom.State;
            }
            else
            {
                // When PT is off every screen, the saved position is dropped, but the saved window
                // state is still applied.
                if (formToLoad.Width > 0 && formToLoad.Height > 0)
                    GenUtils.CenterForm(formToLoad, formToLoad.Width, formToLoad.Height);
                else
                    GenUtils.CenterForm(formToLoad);
                formToLoad.WindowState = loadFrom.State;
            }
        }

        /// <summary>
        /// Bounds are recorded only in the Normal state, so a maximised form keeps its earlier
        /// normal bounds. ref lets the caller see the changes even if FormDetails is a value type.
        /// </summary>
        public static void OnFormSavePersistSizePos(ref Alvolix.FormDetails persistTo, Form formToPersist)
        {
            if (formToPersist.WindowState == FormWindowState.Normal)
            {
                persistTo.Left = formToPersist.Left;
                persistTo.Top = formToPersist.Top;
                persistTo.Width = formToPersist.Width;
                persistTo.Height = formToPersist.Height;
            }
            persistTo.State = formToPersist.WindowState;
        }


        public static void CenterForm(Form form)
        {
            CenterForm(form, 950, 750);
        }

        public static void CenterForm(Form form, int atWidth, int atHeight)
        {
            Rectangle survey = Screen.PrimaryScreen.WorkingArea;
            // A primary working area under 1024 pixels wide maximises the form, ignoring the
            // requested size.
            if (survey.Width < 1024)
                form.WindowState = FormWindowState.Maximized;
            else
            {
                form.Width = Math.Min(atWidth, survey.Width);
                form.Height = Math.Min(atHeight, survey.Height);
                // Take a 1920 by 1040 area at 0,0 with 950 by 750: Top is (1040-750)/2 = 145 and
                // Left is (1920-950)/2 = 485.
                form.Top = Math.Max(0, survey.Top + ((survey.Height - form.Height) / 2));
                form.Left = Math.Max(0, survey.Left + ((survey.Width - form.Width) / 2));
                form.WindowState = FormWindowState.Normal;
            }
        }
    }
}
