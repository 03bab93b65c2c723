/*
 * Members fall into two groups: setters for the caption, text, bar style, limits and value shown,
 * and perform overloads that run a JobBase with an optional caption, text and opacity. pauseUI and
 * isBusy are flags that callers can both read and write.
 */
using System;
using System.Windows.Forms;

namespace Common
{
    // Progress sink that runs jobs: a dialog in the program, EmptyProcessingProgress without UI
    public interface IProcessingProgress
    {
        void setCaption(string a_Caption);
        void setText(string a_Text);
        void setProgressStyle(ProgressBarStyle a_Style);
        void setProgressLimits(int a_Min, int a_Max);
        void setProgressValue(int a_Value);
        void perform(JobBase job);
        void perform(JobBase job, String a_Caption);
        void perform(JobBase job, String a_Caption, String a_Text);
        void perform(JobBase job, String a_Caption, String a_Text, double opacity);
        bool pauseUI { get; set; }
        bool isBusy { get; set; }
    }
}
