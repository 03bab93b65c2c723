/*
 * Captures the UI thread's SynchronizationContext and uses it to run delegates on that thread, and
 * hosts static application-wide events. Init has to run on the UI thread before any Invoke
 * variant, because they all call through SyncContext and InvokeRequired compares against
 * MainThread. CallProjectUpdate then delivers ProjectUpdate through InvokeIfRequired, so its
 * handlers run on the captured thread.
 */
using System;
using System.Threading;

namespace FrameEditingTool
{
    public static class AppEventHandler
    {
        public static SynchronizationContext SyncContext;
        public static Thread MainThread;

        public static bool InvokeRequired
        {
            get { return Thread.CurrentThread != MainThread; }
        }

        public static void Init()
        {
            // Creating a Form on this thread makes WinForms install its SynchronizationContext, so
            // Current is non-null on the next line; the form is needed only for that and is
            // disposed afterwards.
            var dummy = new System.Windows.Forms.Form();
            SyncContext = SynchronizationContext.Current;
            MainThread = Thread.CurrentThread;
            dummy.Dispose();
        }
        public static void Invoke(Action a)
        {
            // Send blocks the caller until the delegate has run on the UI thread, whereas
            // BeginInvoke below uses Post and returns at once.
            SyncContext.Send((d) =>
            {
                a();
            }, null);
        }
        public static void BeginInvoke(Action a)
        {
            SyncContext.Post((d) =>
            {
                a();
            }, null);
        }

        public static T Invoke<T>(Func<T> f)
        {
            T ret = default(T);
            SyncContext.Send((d) =>
            {
                ret = f();
            }, null);
            return ret;
        }

        public static void InvokeIfRequired(Action action)
        {
            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static event EventHandler AppInit;
        public static event EventHandler AppShutdown;

        public static void CallAppInit()
        {
            if (AppInit != null)
                AppInit(null, new EventArgs());
        }
        public static void CallAppShutDown()
        {
            if (AppShutdown != null)
                AppShutdown(null, new EventArgs());
        }

        [Flags]
        public enum ProjectEventFlags
        {
            /// <summary>
            /// The values are single bits so they can be OR-ed together; no member uses 0x1.
            /// </summary>
            SelectionChanged = 0x2,
            MeshListUpdated = 0x4,
            MeshModified = 0x8,
            MeshLoaded = 0x10,
            NewScanAligned = 0x20,
        }

        public delegate void ProjectEventHandler(ProjectEventFlags flag);
        public static event ProjectEventHandler ProjectUpdate;

        public static void CallProjectUpdate(ProjectEventFlags flag)
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            var tmp = ProjectUpdate;
            if (tmp != null)
            {
                InvokeIfRequired(() =>
                {
                    tmp(flag);
                });
            }
        }
    }
}
