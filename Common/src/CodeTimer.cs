using System;
using System.Diagnostics;


namespace Common
{
	/// <summary>
    /// CodeTimer allows for easy "using" wrapper around code
	/// </summary>
    public class CodeTimer : IDisposable
    {
        /// <summary>
        /// Allows for user declared timer and use stopwatch to help.
        /// </summary>
        /// <param name="aMessage">Message to be printed prior to actual time measurement</param>
        /// <param name="action">An Action that takes a stopwatch as input</param>
        public CodeTimer(string aMessage = null, Action<Stopwatch> action = null)
        {
            // The default action writes the message and the elapsed time through Trace, e.g. "Load
            // 42 Milliseconds".
            _action = action ?? (s => Trace.WriteLine(aMessage + " " + s.ElapsedMilliseconds + " Milliseconds"));
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        public void Dispose()
        {
            // The watch is stopped before the action, so the action's own time is not measured. A
            // second Dispose runs the action again.
            _stopwatch.Stop();
            _action(_stopwatch);
        }

        public Stopwatch Watch
        {
            get { return _stopwatch; }
        }

        private readonly Stopwatch _stopwatch;
        private readonly Action<Stopwatch> _action;
    }
}
