/*
 * Wraps a Func<T> as a job: process stores the result in returnValue and reports success unless
 * that result is a bool with value false.
 */
using System;

namespace Common
{
    public class GenericJob<T> : JobBase
    {
        private Func<T> myFunc; 
        private T myFuncReturn;
        public T returnValue { get { return myFuncReturn; } }

        public GenericJob(Func<T> func)
        {
            myFunc = func;
        }

        public override bool process()
        {
            myFuncReturn = myFunc();
            bool asBool = !(myFuncReturn is bool) || (bool)(object)myFuncReturn;
            return asBool;
        }
    }
}
