/*
 * Wraps an Action as a job whose process runs it once and always reports success.
 */
using System;

namespace Common
{
    public class GenericJob : JobBase
    {
        private Action myAction;

        public GenericJob(Action action)
        {
            myAction = action;
        }
        public override bool process()
        {
            myAction();
            return true;
        }
    }
}
