/*
 * Wraps an Action as a job that reports no abort support, where any exception from the action
 * makes process return false.
 */
using System;

namespace ScanboxUI
{
    class UnabortableJob : Common.JobBase
    {
        internal Action  action;

        internal UnabortableJob(Action a)
        {
            action = a;
        }

        public override bool abortSupport()
        {
            return false;
        }

        public override bool process()
        {
            try
            {
                action();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
