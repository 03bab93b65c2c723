using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;

namespace LORBELIX.Tests
{
    // The test process set up as Program.Main sets up the program before its licence check, shared by every fixture:
    // an entry assembly (Paths and the log are named after it; xunit's domain has none), a running ApplicationTracker and
    // the script engine (ScriptManager.Init: once, as a second Init leaves the registered functions out of the new Lua).
    // The engine's UI thread (EngineHandler.SyncContext/MainThread) is per fixture or test: MainThread(...) sets it and
    // puts the previous one back on Dispose.
    public static class TestHost
    {
        public static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestHost).Assembly.Location), "..", "..", "..", "bin"));
        static readonly object gate = new object();
        static bool started;

        // Idempotent; every fixture that reaches Common calls it first.
        public static void Start()
        {
            lock (gate)
            {
                if (started) return;
                // this run's folder in the temp folder: the host and the main window's temp folder go there
                string run = "lorbelix-testhost-" + Guid.NewGuid().ToString("N");
                if (Assembly.GetEntryAssembly() == null)
                {
                    // a host with an empty Main, run once in this domain, becomes its entry assembly
                    string dir = Path.Combine(Path.GetTempPath(), run);
                    Directory.CreateDirectory(dir);
                    var options = new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "LORBELIX.Tests.Host.exe") };
                    new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, "static class Host { static void Main() { } }");
                    AppDomain.CurrentDomain.ExecuteAssembly(options.OutputAssembly);
                    string data = Paths.ApplicationDataPath();
                    AppDomain.CurrentDomain.DomainUnload += delegate
                    {
                        foreach (string d in new[] { dir, data })
                            try { Directory.Delete(d, true); } catch { }
                    };
                }
                ApplicationTracker.Start();
                // the program's context is never null once EngineHandler.Init has run: the job worker tells it of each job's
                // start and end (a job that ends after its test's scope has put the old context back must find one)
                if (EngineHandler.SyncContext == null)
                {
                    EngineHandler.SyncContext = new SynchronizationContext();
                    EngineHandler.MainThread = Thread.CurrentThread;
                }
                Assembly program = typeof(global::LORBELIX.CommandLineParser).Assembly;
                program.GetType("LORBELIX.ScriptManager").GetMethod("Init").Invoke(null, null);
                // Engine.init registers the settings (ApplicationSettings.Build) before any screen can save them: under Mono a save
                // that does not pass Common's KeepValues leaves the object's unread settings empty
                program.GetType("LORBELIX.Properties.ApplicationSettings").GetMethod("Build").Invoke(null, null);
                // the main window makes and, on closing, deletes the temp folder Path.GetTempPath() + Paths_GeomagicTempFolder
                object settings = program.GetType("LORBELIX.Properties.Settings").GetProperty("Default").GetValue(null);
                settings.GetType().GetProperty("Paths_GeomagicTempFolder").SetValue(settings, run + "/GeomagicTemp");
                started = true;
            }
        }

        // Makes the calling thread the engine's UI thread with the given context (default: a plain one, whose Send runs
        // inline) until the result is disposed, then puts the previous context and thread back.
        public static IDisposable MainThread(SynchronizationContext context = null)
        {
            Start();
            var scope = new Scope(EngineHandler.SyncContext, EngineHandler.MainThread);
            EngineHandler.SyncContext = context ?? new SynchronizationContext();
            EngineHandler.MainThread = Thread.CurrentThread;
            return scope;
        }

        // The calling thread as the program's UI thread for a test that shows controls: what is posted to it runs when it
        // pumps (Application.DoEvents), as WindowsFormsSynchronizationContext does on Windows; Mono's always posts to the
        // first thread that made a control, which in a full run is another test's.
        public static IDisposable UiThread()
        {
            var marshal = new Control();
            marshal.CreateControl();
            var scope = (Scope)MainThread(new ControlContext(marshal));
            scope.Then = marshal;
            return scope;
        }

        // The program's windows and screens subscribe to the engine's static events for the program's lifetime (the program
        // closes its main window only to exit); tests close them early, so the handlers of closed controls are dropped here
        // (UiThread's Dispose does this) before other tests raise those events, and the closed main window is no owner.
        public static void ForgetClosedWindows()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GlobalAssemblyCache))
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types.Where(t => !t.ContainsGenericParameters))
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!field.IsInitOnly && !field.IsLiteral && typeof(Delegate).IsAssignableFrom(field.FieldType) && field.GetValue(null) is Delegate handlers)
                            field.SetValue(null, handlers.GetInvocationList().Where(h => !(h.Target is Control c && c.IsDisposed)).Aggregate((Delegate)null, Delegate.Combine));
            }
            if (global::CommonUI.UIUtility.AppForm != null && global::CommonUI.UIUtility.AppForm.IsDisposed)
                global::CommonUI.UIUtility.AppForm = null;
        }

        sealed class ControlContext : SynchronizationContext
        {
            readonly Control control;
            public ControlContext(Control control) { this.control = control; }
            public override void Send(SendOrPostCallback d, object state) { control.Invoke(d, state); }
            public override void Post(SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        sealed class Scope : IDisposable
        {
            readonly SynchronizationContext context;
            readonly Thread thread;
            public IDisposable Then;
            public Scope(SynchronizationContext context, Thread thread) { this.context = context; this.thread = thread; }
            public void Dispose()
            {
                EngineHandler.SyncContext = context;
                EngineHandler.MainThread = thread;
                if (Then != null)
                {
                    Then.Dispose();
                    ForgetClosedWindows();
                }
            }
        }
    }
}
