// Stand-in for the LuaInterface library (Lua 5.1 bridge): the members the program calls (Lua, LuaFunction,
// the debug hook types), handing on to MoonSharp, a Lua interpreter in managed code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Debugging;

namespace LuaInterface
{
    [Flags]
    public enum EventMasks { LUA_MASKCALL = 1, LUA_MASKRET = 2, LUA_MASKLINE = 4, LUA_MASKCOUNT = 8, LUA_MASKALL = int.MaxValue }

    public enum EventCodes { LUA_HOOKCALL = 0, LUA_HOOKRET = 1, LUA_HOOKLINE = 2, LUA_HOOKCOUNT = 3, LUA_HOOKTAILRET = 4 }

    public struct LuaDebug
    {
        public EventCodes eventCode;
        public int currentline;
        /// <summary>Call depth of the running function: 1 for the chunk itself.</summary>
        public int i_ci;
    }

    public class DebugHookEventArgs : EventArgs
    {
        public DebugHookEventArgs(LuaDebug luaDebug) { LuaDebug = luaDebug; }
        public LuaDebug LuaDebug { get; }
    }

    public class LuaException : Exception
    {
        public LuaException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class LuaScriptException : LuaException
    {
        public LuaScriptException(string message, Exception inner) : base(message, inner) { }
    }

    public class LuaFunction
    {
        readonly Lua owner;
        internal readonly DynValue function;
        internal LuaFunction(Lua owner, DynValue function) { this.owner = owner; this.function = function; }

        /// <summary>Calls the function with the given arguments and returns its results.</summary>
        public object[] Call(params object[] args)
        {
            return owner.Run(() => owner.script.Call(function, (args ?? new object[0]).Select(a => owner.ToLua(a)).ToArray()));
        }
    }

    public class Lua : IDisposable
    {
        internal readonly Script script;
        EventMasks hookMask;
        LineHook lineHook;
        int depth;

        static Lua() { UserData.RegistrationPolicy = MoonSharp.Interpreter.Interop.InteropRegistrationPolicy.Automatic; }

        public Lua()
        {
            script = new Script(CoreModules.Preset_Complete);
            // A job thread may call a Lua function while the thread that started the job waits inside a script.
            script.Options.CheckThreadAccess = false;
        }

        public event EventHandler<DebugHookEventArgs> DebugHook;

        /// <summary>Turns hook events on: call and return around each chunk and function call, line events per statement.</summary>
        public int SetDebugHook(EventMasks mask, int count)
        {
            // The count argument is ignored and LUA_HOOKCOUNT events are never raised in this
            // stub, unlike LuaInterface, which passes the count to the Lua hook so that count
            // events fire every count instructions.
            hookMask = mask;
            if ((mask & EventMasks.LUA_MASKLINE) != 0 && lineHook == null)
                script.AttachDebugger(lineHook = new LineHook(this));
            return 0;
        }

        internal void Raise(EventCodes code, int line, int ci)
        {
            var handler = DebugHook;
            if (handler == null || ((int)hookMask & (1 << (int)(code == EventCodes.LUA_HOOKTAILRET ? EventCodes.LUA_HOOKRET : code))) == 0) return;
            handler(this, new DebugHookEventArgs(new LuaDebug { eventCode = code, currentline = line, i_ci = ci }));
        }

        internal object[] Run(Func<DynValue> call)
        {
            depth++;
            // Call and return events come only from here, once per DoString, DoFile or
            // LuaFunction.Call and with currentline -1; functions that the script calls inside
            // itself raise none, whereas a native Lua hook fires them for every call.
            Raise(EventCodes.LUA_HOOKCALL, -1, depth);
            try
            {
                var result = call();
                return result.Type == DataType.Tuple ? result.Tuple.Select(ToClr).ToArray()
                     : result.IsVoid() ? new object[0] : new[] { ToClr(result) };
            }
            catch (InterpreterException e)
            {
                throw new LuaScriptException(e.DecoratedMessage ?? e.Message, e);
            }
            finally
            {
                depth--;
                Raise(EventCodes.LUA_HOOKRET, -1, depth + 1);
            }
        }

        Coroutine running;

        /// <summary>Runs a chunk as a coroutine, so that the line hook can read the call depth from its stack.</summary>
        DynValue RunChunk(string code, string name)
        {
            var outer = running;
            var co = script.CreateCoroutine(script.LoadString(code, null, name)).Coroutine;
            running = co;
            try { return co.Resume(); }
            finally { running = outer; }
        }

        public object[] DoString(string chunk) { return Run(() => RunChunk(chunk, "chunk")); }

        public object[] DoFile(string fileName)
        {
            if (!System.IO.File.Exists(fileName)) throw new LuaException("cannot open " + fileName);
            return Run(() => RunChunk(System.IO.File.ReadAllText(fileName), fileName));
        }

        public object this[string fullPath]
        {
            // The whole fullPath is looked up as one global name here, whereas LuaInterface splits
            // it on dots and walks nested tables, so "a.b" means field b of table a there but a
            // global literally named "a.b" here; the same holds for the setter, GetString,
            // GetFunction and RegisterFunction.
            get { return ToClr(script.Globals.Get(fullPath)); }
            set { script.Globals.Set(fullPath, ToLua(value)); }
        }

        /// <summary>The global as a string, or null when it is nil or not a string or number.</summary>
        public string GetString(string fullPath)
        {
            var v = script.Globals.Get(fullPath);
            return v.Type == DataType.String || v.Type == DataType.Number ? v.CastToString() : null;
        }

        /// <summary>The global as a function, or null when it is no function.</summary>
        public LuaFunction GetFunction(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath)) return null;
            var v = script.Globals.Get(fullPath);
            return v.Type == DataType.Function || v.Type == DataType.ClrFunction ? new LuaFunction(this, v) : null;
        }

        /// <summary>
        /// Makes a CLR method callable from Lua under the given global name. Arguments are converted to the
        /// parameter types (missing ones take their default); the results are the return value followed by
        /// the out and ref parameters.
        /// </summary>
        public LuaFunction RegisterFunction(string path, object target, MethodBase function)
        {
            var parameters = function.GetParameters();
            var callback = DynValue.NewCallback((ctx, args) =>
            {
                var values = new object[parameters.Length];
                int a = 0;
                for (int i = 0; i < parameters.Length; i++)
                {
                    var p = parameters[i];
                    var type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                    if (p.IsOut) { values[i] = type.IsValueType ? Activator.CreateInstance(type) : null; continue; }
                    if (a < args.Count && !args[a].IsNil()) values[i] = FromLua(args[a], type);
                    else values[i] = p.IsOptional && p.DefaultValue != DBNull.Value ? p.DefaultValue : (type.IsValueType ? Activator.CreateInstance(type) : null);
                    a++;
                }
                object ret;
                try { ret = function.Invoke(target, values); }
                catch (TargetInvocationException e) { throw new ScriptRuntimeException(e.InnerException.Message); }
                var results = new List<DynValue>();
                if (function is MethodInfo mi && mi.ReturnType != typeof(void)) results.Add(ToLua(ret));
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].ParameterType.IsByRef) results.Add(ToLua(values[i]));
                return results.Count == 0 ? DynValue.Void : results.Count == 1 ? results[0] : DynValue.NewTuple(results.ToArray());
            }, path);
            script.Globals.Set(path, callback);
            return new LuaFunction(this, callback);
        }

        internal DynValue ToLua(object o)
        {
            if (o == null) return DynValue.Nil;
            if (o is LuaFunction f) return f.function;
            return DynValue.FromObject(script, o);
        }

        static object ToClr(DynValue v)
        {
            switch (v.Type)
            {
                case DataType.Nil: case DataType.Void: return null;
                case DataType.Number: return v.Number;
                case DataType.String: return v.String;
                case DataType.Boolean: return v.Boolean;
                case DataType.UserData: return v.UserData.Object;
                default: return v.ToObject();
            }
        }

        static object FromLua(DynValue v, Type type)
        {
            if (type == typeof(string)) return v.CastToString();
            if (type == typeof(bool)) return v.CastToBool();
            if (type.IsEnum) return v.Type == DataType.String ? Enum.Parse(type, v.String, true) : Enum.ToObject(type, (long)v.CastToNumber().GetValueOrDefault());
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(v.CastToNumber() ?? throw new ScriptRuntimeException("number expected, got " + v.Type.ToLuaTypeString()), type);
            if (v.Type == DataType.UserData && type.IsInstanceOfType(v.UserData.Object)) return v.UserData.Object;
            if (v.Type == DataType.Table && (type.IsArray || (type.IsGenericType && typeof(IList).IsAssignableFrom(type))))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.Table.Values.Select(x => FromLua(x, element)).ToList();
                var list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++) if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            // A Lua function passed for a LuaFunction parameter arrives as null in this stub,
            // whereas LuaInterface hands the method a LuaFunction wrapping it.
            if (v.Type == DataType.Function && type == typeof(LuaFunction)) return null;
            return v.ToObject(type);
        }

        /// <summary>
        /// Does nothing here, whereas LuaInterface's Dispose closes the native Lua state.
        /// </summary>
        public void Dispose() { }

        /// <summary>Raises a line event each time the running code reaches a new statement.</summary>
        sealed class LineHook : IDebugger
        {
            readonly Lua lua;
            int lastLine = -1;
            bool started;
            public LineHook(Lua lua) { this.lua = lua; }
            public DebuggerAction GetAction(int ip, SourceRef sourceref)
            {
                started = true;
                if (sourceref != null && sourceref.FromLine != lastLine)
                    lua.Raise(EventCodes.LUA_HOOKLINE, lastLine = sourceref.FromLine,
                        lua.running == null ? 1 : lua.running.GetStackTrace(0, sourceref).Count(w => w.Address >= 0 || w.RetAddress >= 0));
                return new DebuggerAction { Action = DebuggerAction.ActionType.StepIn };
            }
            public DebuggerCaps GetDebuggerCaps() { return DebuggerCaps.CanDebugSourceCode; }
            public List<DynamicExpression> GetWatchItems() { return new List<DynamicExpression>(); }
            /// <summary>Pauses once at the start of a run; stepping in then stops at each new statement.</summary>
            public bool IsPauseRequested() { return !started; }
            public void RefreshBreakpoints(IEnumerable<SourceRef> refs) { }
            public void SetByteCode(string[] byteCode) { }
            public void SetDebugService(DebugService debugService) { }
            public void SetSourceCode(SourceCode sourceCode) { }
            public void SignalExecutionEnded() { started = false; lastLine = -1; }
            public bool SignalRuntimeException(ScriptRuntimeException ex) { return false; }
            public void Update(WatchType watchType, IEnumerable<WatchItem> items, int stackFrameIndex) { }
        }
    }
}
