using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Common
{
	/// <summary>
	/// Basic Tracker implementation. This is a helper class for tracing method call execution time. Use with 'using' statement.
	/// </summary>
	public abstract class TrackerBase : IDisposable
	{
		protected bool _Disposed;
		protected MethodBase _CurrentMethod;
		protected object[] _ParameterList;

		/// <summary>
		/// Constructor that looks up the tracked method and calls OnEnter.
		/// </summary>
		/// <param name="parameterList">method parameter list</param>
		protected TrackerBase(params object[] parameterList)
		{
			// Stored before the stack walk because OnEnter, called at the end of this constructor,
			// reads it.
			_ParameterList = parameterList;
			int index = 0;

			// Frame 0 is this constructor. Starting at 1 and skipping frames whose method belongs
			// to TrackerBase or a subclass passes over the derived constructor chain and stops at
			// the method that created the tracker. A null method also keeps the walk going.
			do
			{
				++index;
				try
				{
					//search outer method (because of this constructor is always called from inner class)
					_CurrentMethod = new StackFrame(index).GetMethod();
				}
				catch
				{
					// When the frames run out, _CurrentMethod keeps whatever the last lookup gave.
					break;
				}
            } while (_CurrentMethod == null || _CurrentMethod.DeclaringType == typeof(TrackerBase) || _CurrentMethod.DeclaringType.IsSubclassOf(typeof(TrackerBase)));

			// This virtual call runs before the body of any derived constructor, so an override
			// can rely only on fields set here or by field initializers.
			OnEnter();
		}

		/// <summary>
		/// Virtual method that is called from the constructor
		/// </summary>
		protected virtual void OnEnter()
		{
		}

		/// <summary>
		/// Virtual method that is called from the destructor
		/// </summary>
		protected virtual void OnExit()
		{
		}

		/// <summary>
		/// Frees the tracker resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// After an explicit Dispose the finalizer is skipped. Without Dispose, the finalizer
			// still calls OnExit later, on the finalizer thread.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Frees the tracker resources
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
				// Set before OnExit so a second Dispose, or the finalizer, never fires OnExit
				// twice.
				_Disposed = true;
				OnExit();
			}
		}

		/// <summary>
		/// Frees the tracker resources
		/// </summary>
		~TrackerBase()
		{
			// OnExit runs even here, so exit events can be raised from the finalizer thread.
			Dispose(false);
		}

    }

    /// <summary>
    /// Base tracker implementation that fires global events
    /// </summary>
    public class Tracker : TrackerBase
    {
        /// <summary>
        /// Argument for Enter event
        /// </summary>
        public class TrackerEnterArgs : EventArgs
        {
            /// <summary>
            /// Method information
            /// </summary>
            public MethodBase Method;
            /// <summary>
            /// The generated message
            /// </summary>
            public string Message;

            /// <summary>
            /// Constructs the arguments
            /// </summary>
            /// <param name="method">method info</param>
            /// <param name="message">formatted message</param>
            public TrackerEnterArgs(MethodBase method, string message)
            {
                Message = message;
                Method = method;
            }
        }

        /// <summary>
        /// Argument for Exit event
        /// </summary>
        public class TrackerExitArgs : EventArgs
        {
            /// <summary>
            /// Method information
            /// </summary>
            public MethodBase Method;
            /// <summary>
            /// The generated message
            /// </summary>
            public string Message;
            /// <summary>
            /// Method execution time
            /// </summary>
            public TimeSpan Time;
            /// <summary>
            /// Constructs the arguments
            /// </summary>
            /// <param name="method">method info</param>
            /// <param name="message">formatted message</param>
            /// <param name="time">time span</param>
            public TrackerExitArgs(MethodBase method, string message, TimeSpan time)
            {
                Message = message;
                Method = method;
                Time = time;
            }
        }

        private DateTime _StartTime;

        /// <summary>
        /// Starts tracking and calls OnEnter event
        /// </summary>
        /// <param name="parameterList">Tracked method parameters</param>
        public Tracker(params object[] parameterList)
            : base(parameterList)
        {
        }

        /// <summary>
        /// Fires the OnEnter event
        /// </summary>
        protected override void OnEnter()
        {
            string trace = _CurrentMethod.Name + "(";
            var parameters = _CurrentMethod.GetParameters();
            int nonOutParameterCnt = 0;
            for (int i = 0; i < parameters.Length; ++i)
            {
                if (!parameters[i].IsOut)
                    ++nonOutParameterCnt;
            }
            // Values are listed only when the count passed matches the method's non-out
            // parameters. Otherwise the trace is just "Name()".
            if (_ParameterList != null && _ParameterList.Length == nonOutParameterCnt)
            {
                bool first = true;
                int valueIndex = 0;
                for (int i = 0; i < parameters.Length; ++i)
                {
                    if (!parameters[i].IsOut)
                    {
                        if (!first)
                            trace += ", ";
                        string valstr = string.Empty;
                        // Collections are flattened, e.g. an int[] {1, 2} becomes "1,2". Strings
                        // are not ICollection, so they take the ToString path.
                        if (_ParameterList[valueIndex] is System.Collections.ICollection)
                        {
                            bool isFirst = true;
                            foreach (object o in _ParameterList[valueIndex] as System.Collections.ICollection)
                            {
                                if (!isFirst)
                                    valstr += ",";
                                valstr += o != null ? o.ToString() : "null";
                                isFirst = false;
                            }
                        }
                        else if (_ParameterList[valueIndex] == null)
                        {
                            valstr = "null";
                        }
                        else
                        {
                            valstr = _ParameterList[valueIndex].ToString();

                        }
                        trace += parameters[i].Name + "=\"" + valstr + "\"";
                        first = false;
                        ++valueIndex;
                    }
                }
            }
            trace += ")";
            {
                // The static event is copied first so that a handler removed on another thread
                // between the check and the call cannot leave a null.
                var fEnter = OnEnterEvent;
                if (fEnter != null)
                    fEnter(this, new TrackerEnterArgs(_CurrentMethod, trace));
                // The start time is taken after the Enter handlers run, so their cost is not
                // counted in the exit time.
                _StartTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Fires OnExit event 
        /// </summary>
        protected override void OnExit()
        {
            // This is wall-clock time, so a system clock change during the call skews the result.
            var time = DateTime.Now-_StartTime;
            string trace = string.Format(Resources.Messages.XCompletedInYMS, _CurrentMethod.Name, time.TotalMilliseconds.ToString());
            var fExit = OnExitEvent;
            if (fExit != null)
                fExit(this, new TrackerExitArgs(_CurrentMethod, trace, time));
        }

        /// <summary>
        /// These events are static: handlers receive every tracker in the process and stay
        /// referenced until they are removed.
        /// </summary>
        public static event EventHandler<TrackerEnterArgs> OnEnterEvent;
        public static event EventHandler<TrackerExitArgs> OnExitEvent;
	}

}
