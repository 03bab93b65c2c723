/*
 * Provides a progress sink that reports nothing: the setters discard their arguments, and every
 * perform overload calls the job's synchronousRun directly, so perform returns only once that call
 * returns.
 */
using System;
using System.Windows.Forms;

namespace Common
{
    // Empty implementation of IProcessingProgress
    // Uses when progress reporting is not needed,
    // for example, for console commands
    public class EmptyProcessingProgress : IProcessingProgress
    {
        // Progress bar
        public void setCaption(string a_Caption) { }
        public void setText(string a_Text) { }
        public void setProgressStyle(ProgressBarStyle a_Style) { }
        public void setProgressLimits(int a_Min, int a_Max) { }
        public void setProgressValue(int a_Value) { }
        public void perform(JobBase job) { job.synchronousRun(); }
        /// <summary>
        /// Each longer overload forwards to perform(job), so the caption, text and opacity are
        /// dropped.
        /// </summary>
        public void perform(JobBase job, String a_Caption) { perform(job); }
        public void perform(JobBase job, String a_Caption, String a_Text) { perform(job); }
        public void perform(JobBase job, String a_Caption, String a_Text, double opacity) { perform(job); }
        /// <summary>
        /// Always reads false; assigned values are discarded.
        /// </summary>
        public bool pauseUI
        {
            get
            {
                return false;
            }
            set {}
         }
        /// <summary>
        /// Reports false even while perform is running a job, because no state is kept.
        /// </summary>
        public bool isBusy
        {
            get
            {
                return false;
            }
            set { }
        }
    }
}
