/*
 * Runs jobs one at a time on a single worker thread shared by all subclasses. The first JobBase
 * constructed starts the thread. asynchronousRun waits until the shared currentRunningJob slot is
 * free and puts the job there; doThread then runs process between the EngineHandler start and end
 * calls, fires finishedRun and frees the slot. synchronousRun instead runs process on the caller's
 * thread. The static UIHook.abort flag set by abort turns the current result into false and is
 * cleared after each run, and cleanup ends the loop and joins the thread.
 */
using System;
using System.Linq;
using System.Threading;
using Common.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Common
{
    public abstract class JobBase 
    {
        private bool jobResult = false;

        public bool result { get { return jobResult; } }
        public JobBase()
        {
            if (thread != null)
            {
                return;
            }
            // This is a foreground thread unless MakeBackground is called, so it keeps the process
            // alive until cleanup runs.
            thread = new System.Threading.Thread(doThread);
            thread.Name = "Internal Job";
            thread.Start();
        }

        /// <summary>
        /// Changes the shared worker thread, so the setting also applies to every later job.
        /// </summary>
        public void MakePriority()
        {
            thread.Priority = ThreadPriority.Highest;
        }

        public void MakeBackground()
        {
            thread.IsBackground = true;
        }
        protected IProcessingProgress ui = new EmptyProcessingProgress();

        public abstract bool process();
        private static bool shutDown = false;
        private static Thread thread = null;
        public static JobBase currentRunningJob = null;

        /// <summary>
        /// Lets the current job finish, then ends the loop; shutDown is never reset and the thread
        /// is not restarted, so no later asynchronous job is run.
        /// </summary>
        public static void cleanup()
        {
            if (thread == null)
            {
                return;
            }
            shutDown = true;
            thread.Join();
        }

        /// <summary>
        /// Whether the user may interrupt processing.
        /// In this class it always returns true. In derived classes, this 
        /// may be overridden so that it returns false in situations where 
        /// the user is not permitted to interrupt processing.
        /// </summary>
        public virtual bool abortSupport()
        {
            return true;
        }

        public static void abort()
        {
            UIHook.abort = true;
            PluginManagerRotary.Stop();
        }

        public void asynchronousRun()
        {
            asynchronousRun(new EmptyProcessingProgress());
        }

        /// <summary>
        /// Blocks the caller, pumping messages every 250 ms, while another job holds the slot, then
        /// returns at once; the outcome arrives later through finishedRun and result.
        /// </summary>
        public void asynchronousRun(IProcessingProgress context)
        {
            ui = context;
            while (currentRunningJob != null)
            {
                System.Threading.Thread.Sleep(250);
                System.Windows.Forms.Application.DoEvents();
            }

            currentRunningJob = this;
        }

        /// <summary>
        /// Takes no slot and fires no finishedRun, so it can run alongside the worker's job while
        /// HotKey still responds.
        /// </summary>
        public bool synchronousRun()
        {
            EngineHandler.CallJobStarted();
            jobResult = process();
            EngineHandler.CallJobEnded();
            if (UIHook.abort)
            {
                jobResult = false;
            }
            UIHook.abort = false;
            return jobResult;
        }

        public event EventHandler finishedRun = null;

        /// <summary>
        /// Polls every 250 ms. finishedRun fires after an abort has set the result to false, so
        /// handlers see the aborted result.
        /// </summary>
        protected static void doThread()
        {
            // finishedRun is raised on the worker thread, and the slot is cleared only after the
            // handlers return, so a waiting asynchronousRun is released only then.
            while (!shutDown)
            {
                if (currentRunningJob == null)
                {
                    System.Threading.Thread.Sleep(250);
                }
                else
                {
                    EngineHandler.CallJobStarted();
                    currentRunningJob.jobResult = currentRunningJob.process();
                    EngineHandler.CallJobEnded();
                    if (UIHook.abort)
                    {
                        currentRunningJob.jobResult = false;
                    }
                    if (currentRunningJob.finishedRun != null)
                    {
                        currentRunningJob.finishedRun(currentRunningJob, new EventArgs());
                    }
                    UIHook.abort = false;
                    currentRunningJob = null;
                }
            }
        }
    }
}
