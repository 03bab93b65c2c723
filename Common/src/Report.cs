/*
 * Formats error, warning, info and success messages and raises a matching static event for each,
 * delivering them one at a time under a shared lock. Every Error overload stores the formatted
 * text for GetLastError and returns false, while Success returns true, so a caller can return the
 * report call directly. A numeric message hook routes incoming messages to these methods.
 * Disposable Quiet scopes raise a shared counter that marks messages as quiet unless the caller
 * passes quiet explicitly.
 */
using System;
using System.Diagnostics;
using static Common.UIHook;

namespace Common
{
    public static class Report
    {
        public static event EventHandler<ReportArgs> OnErrorEvent;
        public static event EventHandler<ReportArgs> OnInfoEvent;
        public static event EventHandler<ReportArgs> OnWarningEvent;
        public static event EventHandler<ReportArgs> OnSuccessEvent;

        /// <summary>
        /// Each Error overload overwrites this; Error() stores null because ReportEvent returns
        /// null for a null description.
        /// </summary>
        private volatile static string _LastError = null;
        public static bool Error(bool quiet, string description, params object[] formatArgs)
        {
            _LastError = ReportEvent(quiet, OnErrorEvent, description, formatArgs);
            return false;
        }

        public static bool Error(string description, params object[] formatArgs)
        {
            _LastError = ReportEvent(OnErrorEvent, description, formatArgs);
            return false;
        }

        /// <summary>
        /// Raises no event but still clears the last error and returns false.
        /// </summary>
        public static bool Error()
        {
            return Error(null);
        }

        public static void Warning(bool quiet, string description, params object[] formatArgs)
        {
            ReportEvent(quiet, OnWarningEvent, description, formatArgs);
        }

        public static void Warning(string description, params object[] formatArgs)
        {
            ReportEvent(OnWarningEvent, description, formatArgs);
        }

        public static void Info(string description, params object[] formatArgs)
        {
            ReportEvent(OnInfoEvent, description, formatArgs);
        }

        public static bool Success(string description, params object[] formatArgs)
        {
            ReportEvent(OnSuccessEvent, description, formatArgs);
            return true;
        }

        /// <summary>
        /// Raises no event, since a null description stops ReportEvent early.
        /// </summary>
        public static bool Success()
        {
            return Success(null);
        }

        public static string GetLastError()
        {
            return _LastError;
        }

        /// <summary>
        /// Type 1 maps to Info, 2 to Error and 3 to Warning, and anything else goes to the log; the
        /// message is used as a format string, so text such as "{0}" fails formatting and is then
        /// passed on unchanged.
        /// </summary>
        static void MessageHandler(Int32 type, String message)
        {
            switch (type)
            {
                case 1: Info(message); break;
                case 2: Error(message); break;
                case 3: Warning(message); break;
                default: ApplicationTracker.Log(message); break;
            }
        }

        /// <summary>
        /// A static field keeps this delegate referenced for the lifetime of the type.
        /// </summary>
        public static HOOK_MessageHandler HookMessageHandler = MessageHandler;
        
        static object _Lock = new object();
        /// <summary>
        /// Waits up to 1000 ms for the lock; on timeout it raises no event and returns the
        /// unformatted description. Handlers run while the lock is held, so a handler on another
        /// thread that reports will wait, whereas the same thread can re-enter.
        /// </summary>
        private static string ReportEvent(bool quiet, EventHandler<ReportArgs> theEvent, string description, params object[] formatArgs)
        {
            if (description == null)
                return null;

            string msg = string.Empty;

            if (!System.Threading.Monitor.TryEnter(_Lock, 1000))
                return description;
            try
            {
                // A bad format string or too few arguments falls back to the raw description.
                try { msg = string.Format(description, formatArgs); }
                catch { msg = description; }
                if (theEvent != null)
                    theEvent(null, new ReportArgs(msg, quiet));
            }
            finally
            {
                System.Threading.Monitor.Exit(_Lock);
            }
            return msg;
        }
        /// <summary>
        /// Same as the overload above, except that quiet comes from the open Quiet scope count
        /// through ReportArgs(string).
        /// </summary>
        private static string ReportEvent(EventHandler<ReportArgs> theEvent, string description, params object[] formatArgs)
        {
            if (description == null)
                return null;

            string msg = string.Empty;

            if (!System.Threading.Monitor.TryEnter(_Lock, 1000))
                return description;
            try
            {
                try { msg = string.Format(description, formatArgs); }
                catch { msg = description; }
                if (theEvent != null)
                    theEvent(null, new ReportArgs(msg));
            }
            finally
            {
                System.Threading.Monitor.Exit(_Lock);
            }
            return msg;
        }

        /// <summary>
        /// On failure, breaks into an attached debugger, then logs the current stack trace between
        /// ASSERT markers and flushes the log.
        /// </summary>
        public static void Assert(bool condition)
        {
            if(!condition)
            {
                if(Debugger.IsAttached)
                    Debugger.Break();
                var n = Environment.NewLine;
                ApplicationTracker.Log(n+"<ASSERT>"+n+Environment.StackTrace+n+"<\\ASSERT>"+n, true);
                ApplicationTracker.FlushLog();
            }
        }

        public class ReportArgs : EventArgs
        {
            public readonly string Message;
            public readonly bool Quiet;

            public ReportArgs(string message, bool quiet)
            {
                this.Message = message;
                this.Quiet = quiet;
            }

            public ReportArgs(string message)
            {
                this.Message = message;
                // True while at least one Quiet scope is open.
                this.Quiet = _QuietStack > 0;
            }
        }

        static volatile int _QuietStack = 0;
        public class Quiet : IDisposable
        {
            protected bool _Disposed;
            public Quiet()
            {
                Report._QuietStack++;
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The _Disposed flag makes repeated disposal decrement the counter only once; a scope
            /// that is never disposed keeps messages quiet until its finalizer runs.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!_Disposed)
                {
                    _Disposed = true;
                    Report._QuietStack--;
                }
            }

            ~Quiet()
            {
                Dispose(false);
            }
        }
    }
}
