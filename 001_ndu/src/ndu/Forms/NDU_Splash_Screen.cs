/*
 * Shows a borderless splash form on its own background STA thread with its own message loop, and
 * keeps it in the static splashForm so only one exists at a time. The main thread calls
 * ShowSplashScreen, then later MakeInvisible or CloseForm. Both wait until the window handle
 * exists, then marshal the work onto the splash thread through Invoke. A 450 ms timer steps
 * through status texts and hides the form after its last step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Security.Principal;

namespace ndu.Forms
{
    public partial class NDU_Splash_Screen : Form
    {


        /// <summary>
        /// Marshalled through Invoke so the form is only changed on the thread that created it.
        /// </summary>
        delegate void CloseDelegate();
        delegate void MakeInvisibleDelegate();
        /// <summary>
        /// Non-null from ShowSplashScreen until CloseFormInternal clears it; this is what stops a
        /// second splash from starting.
        /// </summary>
        public static NDU_Splash_Screen splashForm;
        /// <summary>
        /// Set in OnHandleCreated and reset on each show, because Invoke needs a window handle
        /// before it can run anything.
        /// </summary>
        private static readonly ManualResetEvent handleCreated = new ManualResetEvent(false);
        /// <summary>
        /// Timer step counter that selects the status text, and the point at which the form hides.
        /// </summary>
        private int splashInteration;

        /// <summary>
        /// InitializeComponent is not called here; ShowForm calls it on the splash thread so the
        /// controls belong to that thread.
        /// </summary>
        public NDU_Splash_Screen()
        {
            ShowInTaskbar = false;
        }



        // Called by the main thread to launch this splash screen.
        // Ensures only one splash screen is shown at a time
        public static void ShowSplashScreen()
        {
            if (splashForm != null)
                return;

            handleCreated.Reset();
            splashForm = new NDU_Splash_Screen();
            // WinForms needs an STA thread. Marking it background means it won't keep the process
            // alive.
            Thread t = new Thread(new ThreadStart(ShowForm));
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Application.DoEvents();
        }

        private static void ShowForm()
        {
            if (splashForm != null)
            {
                splashForm.InitializeComponent();
                splashForm.UpdateTimer.Tick += new System.EventHandler(splashForm.UpdateTimer_Tick);
                splashForm.UpdateTimer.Start();
                // Blocks this thread until the form closes.
                Application.Run(splashForm);
                Application.DoEvents();
            }
        }

        // Called by main thread to make this splash-screen invisible

        public static void MakeInvisible()
        {
            Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: Make Invisible delegate called");

            // Waits at most 5 seconds; if no handle appeared, the Invoke below throws.
            if (splashForm != null)
                handleCreated.WaitOne(5000);
            splashForm?.Invoke(new MakeInvisibleDelegate(MakeInvisibleInternal));
        }

        /// <summary>
        /// Runs on the splash thread, either through Invoke or from the timer's last step. Any
        /// exception is swallowed, so hiding never fails loudly.
        /// </summary>
        public static void MakeInvisibleInternal()
        {
            Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: MakeInvisibleInternal called");

            if (splashForm != null)
            {
                try
                {
                    // Stopping the timer first prevents a later tick from changing a hidden form.
                    splashForm.UpdateTimer.Stop();
                    splashForm.TopMost = false;
                    splashForm.Visible = false;
                    splashForm.Update();
                    Application.DoEvents();

                    Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: MakeInvisibleInternal done");
                }
                catch
                {

                }
                
            }
        }

        /// <summary>
        /// Draws a black frame, since the form has no border style. base.OnPaint is not called, so
        /// handlers on the form's Paint event don't run.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Add border
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                                            Color.Black, ButtonBorderStyle.Solid);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Releases any MakeInvisible or CloseForm call waiting for the handle.
            handleCreated.Set();
        }
        // called by the main thread to close this splah-screen
        // could be done directly; however, is done through the form's thread
        // so can solve cross-thread issues
        public static void CloseForm()
        {
            Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: Close Form delegate called");

            // Bounded: a splash whose window never came up leaves Invoke to throw, as the caller expects
            if (splashForm != null)
                handleCreated.WaitOne(5000);
            splashForm?.Invoke(new CloseDelegate(CloseFormInternal));
        }

        // thsi is called by the splash thread to close down this form, and end the
        // thread

         private static void CloseFormInternal()
        {
            Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: Close Form Internal called");
            
            // Closing ends Application.Run and with it the splash thread. Clearing splashForm lets
            // ShowSplashScreen start a new splash later.
            if (splashForm != null)
            {
                splashForm.UpdateTimer.Stop();
                splashForm.Close();
                splashForm = null;
                Application.DoEvents();

                Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: Close Form Internal done");
            }
         }

         /// <summary>
         /// Tick k comes about (k+1) × 450 ms after start. Steps 0 to 5 show fixed texts, step 6 a
         /// random entry, step 7 the finalizing text, and step 8 holds it. Step 9, about 4.5
         /// seconds in, hides the form.
         /// </summary>
         private void UpdateTimer_Tick(Object sender, EventArgs e)
         {
             string[] splashMessage = {"Solved Collatz Conjecture", 
                                              "Solved Golbach Conjecture", 
                                              "Solved Birch and Swinnerton-Dyer Conjecture", 
                                              "Solved Twin Prime Conjecture", 
                                              "Solved Riemann Hypothesis", 
                                              "Solved Golbach Conjecture", 
                                              "Solved Navier-Stocks existence", 
                                              "Solved Yang-Mills mass gap", 
                                              "Determined Largest Cardinal", 
                                              "Created Grand Unified Theory", 
                                              "Teleported Schrödinger's cat", 
                                              "Enabled Cold Fusion", 
                                              "Untangled String Theory", 
                                              "Located all dark matter", 
                                              "Found Planet X", 
                                              "Generalizing 4D Poincaré conjecture", 
                                              "Modelled pricing on calls with stochastic volatility"};
             switch (splashInteration)
             {
                case 0:
                    {
                        LoadingStatus.Text = "Loading databases...";
                        break;
                    }

                case 1:
                    {
                        LoadingStatus.Text = "Loading permissions...";
                        break;
                    }

                case 2:
                    {
                        LoadingStatus.Text = "Loading indexes...";
                        break;
                    }

                case 3:
                    {
                        LoadingStatus.Text = "Loading integrations...";
                        break;
                    }

                case 4:
                    {
                        LoadingStatus.Text = "Loading exports...";
                        break;
                    }

                case 5:
                    {
                        LoadingStatus.Text = "Loading watchlists...";
                        break;
                    }

                case 6:
                    {
                        Random rand = new Random();
                        int idx = rand.Next(0, splashMessage.Length - 1);
                        LoadingStatus.Text = splashMessage[idx];
                        break;
                    }

                case 7:
                    {
                        LoadingStatus.Text = "Finalizing systems...";
                        break;
                    }

                case 8:
                    {
                        break;
                    }

                default:
                    {

                        // when over, make this form invisible and stop the timer
                        Alvolix.Utils.GlobalProcs.LogEXEMessage("Splash Screen: Timer completed - making invisible and stopping timer");

                        MakeInvisibleInternal();
                        UpdateTimer.Stop();
                        break;
                    }
             }

             // Forces an immediate repaint so each text is seen even when the thread is busy.
             LoadingStatus.Update();
             Application.DoEvents();
             splashInteration++;
         }

    }
}
