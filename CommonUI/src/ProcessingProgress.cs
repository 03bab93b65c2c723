using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using Common.Resources;
using CommonUI.Properties;

namespace CommonUI
{
    public partial class ProcessingProgress : Form, IProcessingProgress
    {
        #region Member Variables
        /// <summary>
        /// Opacity added on each timer tick. Starting from 0, the form is fully opaque after 5
        /// ticks.
        /// </summary>
        private const double _FadeIncrement = 0.20;
        /// <summary>
        /// The Display_ProgressLocation value that places the dialog near the main window. Any
        /// other value centres it on screen.
        /// </summary>
        private const int _ProgressLocationApp = 1;

        public JobBase job = null;
        #endregion Member Variables

        #region IProcessingProgress Members

        public bool pauseUI { get; set; }

        public bool isBusy { get; set; }

        #endregion IProcessingProgress Members

        #region Constructor

        public ProcessingProgress()
        {
            InitializeComponent();

            // 5284
            labelProcess.Font = UIUtility.ScaleFontToDPI(labelProcess.Font);

            setDefaults();
        }
        #endregion Constructor

        #region Properties
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs given job going to modal dialog.
        /// </summary>
        /// <param name="a_Job">Job to perform in background.</param>
        public void perform(JobBase a_Job)
        {
            ShowDialog(a_Job);
        }

        /// <summary>
        /// Runs given job going to modal dialog.
        /// </summary>
        /// <param name="a_Job">Job to perform in background.</param>
        /// <param name="a_Caption">Text to display on header.</param>
        public void perform(JobBase a_Job, string a_Caption)
        {
            ShowDialog(UIUtility.AppForm, a_Job, a_Caption);
        }

        /// <summary>
        /// Runs given job going to modal dialog.
        /// </summary>
        /// <param name="a_Job">Job to perform in background.</param>
        /// <param name="a_Caption">Text to display on header.</param>
        /// <param name="a_Text">Text to display on body.</param>
        public void perform(JobBase a_Job, string a_Caption, string a_Text)
        {
            ShowDialog(UIUtility.AppForm, a_Job, a_Caption, a_Text);
        }

        /// <summary>
        /// Runs given job going to modal dialog.
        /// </summary>
        /// <param name="a_Job">Job to perform in background.</param>
        /// <param name="a_Caption">Text to display on header.</param>
        /// <param name="a_Text">Text to display on body.</param>
        public void perform(JobBase a_Job, string a_Caption, string a_Text, double opacity)
        {
            ShowDialog(UIUtility.AppForm, a_Job, a_Caption, a_Text, opacity);
        }

        /// <summary>
        /// Just serves to detail what is the purpose of the DialogResult.
        /// </summary>
        /// <param name="a_Job"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(JobBase a_Job)
        {
            return ShowDialog(UIUtility.AppForm, a_Job);
        }

        /// <summary>
        /// Just serves to detail what is the purpose of the DialogResult.
        /// </summary>
        /// <param name="a_Job"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(Form owner, JobBase a_Job)
        {
            return ShowDialog(owner, a_Job, String.Format(Messages.UI_IsProcessing, Application.ProductName));
        }

        /// <summary>
        /// Just serves to detail what is the purpose of the DialogResult.
        /// </summary>
        /// <param name="a_Job"></param>
        /// <param name="a_Caption"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(Form owner, JobBase a_Job, string a_Caption)
        {
            return ShowDialog(owner, a_Job, a_Caption, "...");
        }

        /// <summary>
        /// Just serves to detail what is the purpose of the DialogResult.
        /// </summary>
        /// <param name="a_Job"></param>
        /// <param name="a_Caption"></param>
        /// <param name="a_Text"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(Form owner, JobBase a_Job, string a_Caption, string a_Text)
        {
            return ShowDialog(owner, a_Job, a_Caption, a_Text, 0.0);
        }

        /// <summary>
        /// isBusy is true from entry until the dialog closes. If the form is already visible, this
        /// returns Abort without showing it.
        /// </summary>
        public DialogResult ShowDialog(Form owner, JobBase a_Job, string a_Caption, string a_Text, double opacity)
        {
            isBusy = true;

            //527418 - StartPoition property set to 'default reset' when a job is called. Show status
            //based on App position.
            if ((Utility.AppMonitor.UIExists()) && (Properties.Settings.Default.Display_ProgressLocation == _ProgressLocationApp))
            {
                StartPosition = FormStartPosition.Manual;

                //Size
                int heightOffset = 30;
                int widthOffset = 60;

                //Preserve the client size
                System.Drawing.Size tempSize = ClientSize;

                // The left edge is 30 px right of the main window, and the bottom sits 60 px above
                // its bottom. For example, with the app at Y=200 and height 800 and this form 150
                // high: Y = 200 + 800 - 150 - 60 = 790.
                Location = new System.Drawing.Point(UIUtility.AppForm.Location.X + heightOffset,
                                                    UIUtility.AppForm.Location.Y + UIUtility.AppForm.Size.Height - this.Height - widthOffset);
                // The client size captured before the move is applied again.
                ClientSize = tempSize;
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            // a_Job must not be null: abortSupport is called on it just below.
            job = a_Job;

            setCaption(a_Caption);
            setText(a_Text);
            Abort.Visible = job.abortSupport();
            // The overloads pass 0.0, so the form starts invisible and timer_Tick fades it in.
            Opacity = opacity;

            
            // if the form is already visible, the following progress dialog cannot be shown.  Report an error so the
            //  developer can see what happened.
            if (Visible)
            {
                using (new Report.Quiet())
                {
                    Report.Error(string.Format(Errors.MultipleTasksFail));
                    ApplicationTracker.Log(string.Format("(Critical Error)  Failed to run job type: {0}.  Caption: {1}, Text:  {2}", ((object)job).GetType(), a_Caption, a_Text));
                    ApplicationTracker.Log("Stack trace:\n" + Environment.StackTrace);
                }

                return DialogResult.Abort;
            }

            Control currentFocus = null;
            // The owner's focused control is cleared before the modal dialog and focused again
            // afterwards.
            if (owner != null)
            {
                currentFocus = owner.ActiveControl;
                owner.ActiveControl = null;
            }

            //return value of base.Showdialog supersedes job.Error. It is being used by other areas of the code. Please handle this
            //with care.
            DialogResult result = base.ShowDialog(owner);

            if (currentFocus != null)
            {
                currentFocus.Focus();
            }

            isBusy = false;
            return result;
        }

        public void setDefaults()
        {
            setCaption("...");
            setText("...");
            setProgressLimits(0, 100);
            setProgressValue(0);
            // Must follow setProgressValue, which switches the style to Blocks. Otherwise a reset
            // dialog would not start in Marquee.
            setProgressStyle(System.Windows.Forms.ProgressBarStyle.Marquee);
            pauseUI = true;
            isBusy = false;
        }

        public void setCaption(string a_Caption)
        {
            // Null or empty captions become a single space.
            if (String.IsNullOrEmpty(a_Caption))
            {
                a_Caption = " ";
            }

            EngineHandler.InvokeIfRequired(delegate
            {
                Text = a_Caption;
            });
        }

        public void setText(string a_Text)
        {
            if (String.IsNullOrEmpty(a_Text))
            {
                a_Text = " ";
            }
            EngineHandler.InvokeIfRequired(delegate
            {
                UIHook.HOOK_GetProgressMessage();
                labelProcess.Text = a_Text;
            });
        }

        public void setProgressStyle(ProgressBarStyle a_Style)
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                progressProcess.Style = a_Style;
            });
        }

        public void setProgressLimits(int a_Min, int a_Max)
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                progressProcess.Minimum = a_Min;
                progressProcess.Maximum = a_Max;
            });
        }

        /// <summary>
        /// The value must lie within Minimum..Maximum, or ProgressBar throws. Any value switches
        /// the bar to Blocks.
        /// </summary>
        public void setProgressValue(int a_Value)
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                progressProcess.Value = a_Value;
                setProgressStyle(System.Windows.Forms.ProgressBarStyle.Blocks);
                Refresh();
            });
        }

        private void ProcessingProgress_Shown(object sender, EventArgs e)
        {
            if (job == null)
                return;

            timer.Start();
            // Detaching first keeps jobDone attached once when the same job is run again.
            job.finishedRun -= jobDone;
            job.finishedRun += jobDone;
            job.asynchronousRun(this);
        }

        public void jobDone(object o, EventArgs e)
        {
            // finishedRun may be raised off the UI thread, so the call is marshalled before
            // touching controls.
            if (EngineHandler.InvokeRequired)
            {
                EngineHandler.Invoke(delegate
                {
                    jobDone(o, e);
                });
                return;
            }

            timer.Stop();

            // Hiding a modal form ends its modal loop, so base.ShowDialog returns. Mono enables the
            // forms it disabled for the dialog only when a result closes it, so there it is given
            // the Cancel that Mono's ShowDialog returns for a hidden dialog anyway.
            if (Type.GetType("Mono.Runtime") != null) DialogResult = DialogResult.Cancel;
            this.Hide();

            Abort.Text = Messages.UI_Abort;
            Abort.Enabled = true;

            UIHook.HOOK_ResetProgress();
            // The dialog is reused, so everything is reset for the next job.
            setDefaults();
        }

        private void Abort_Click(object sender, EventArgs e)
        {
            JobBase.abort();
            Abort.Text = Messages.UI_Aborting;
            // Disabled until jobDone re-enables it, so abort is requested only once per run.
            Abort.Enabled = false;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Fade in form
            Opacity = Math.Min(1, Opacity + _FadeIncrement);

            // Get data from hook
            int current = UIHook.HOOK_GetProgressCurrent();
            int max = UIHook.HOOK_GetProgressMax();

            // Update UI
            // skipped for cases when we don't know the progress
            if (current >= 0 && current <= max)
            {
                // A known count with max 0, such as 0 of 0, shows a marquee instead of a bar.
                if (max == 0)
                {
                    setProgressStyle(System.Windows.Forms.ProgressBarStyle.Marquee);
                }
                else
                {
                    setProgressStyle(System.Windows.Forms.ProgressBarStyle.Blocks);
                    // The limits are set before the value so that current fits the new range. For
                    // example, 40 of 200 would throw against the old 0..100 only if it exceeded
                    // 100.
                    setProgressLimits(0, max);
                    setProgressValue(current);
                }
            }
            string msg = UIHook.HOOK_GetProgressMessage();
            // An empty message keeps the previous text.
            if (!String.IsNullOrEmpty(msg))
            {
                setText(msg);
            }
        }
        #endregion Methods
    }
}
