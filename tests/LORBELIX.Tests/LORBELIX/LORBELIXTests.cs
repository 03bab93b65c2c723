using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common;
using Xunit;
using CommandLineParser = global::LORBELIX.CommandLineParser;
using FS3DMainW = global::LORBELIX.FS3DMainW;

namespace LORBELIX.Tests.LORBELIX
{
    // The main program behind its licence check: the licence stand-in refuses, so the tests begin where Engine.init goes on
    // after a granted licence. The script engine is set up as Program.Main does (ScriptManager.Init) and the Engine's
    // script functions are registered as Engine.init registers them (Engine.RegisterScripts).
    public sealed class MainFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "lorbelix-tests-" + Guid.NewGuid().ToString("N"));
        readonly IDisposable mainThread = TestHost.MainThread();

        public MainFixture()
        {
            Directory.CreateDirectory(Root);
            Assembly program = typeof(CommandLineParser).Assembly;
            TestHost.Start(); // ScriptManager.Init
            program.GetType("LORBELIX.Engine").GetMethod("RegisterScripts", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        // A command as the command line and IPC clients hand it in
        public string Command(string command)
        {
            return (string)typeof(CommandLineParser).GetMethod("HandleCommand", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { command });
        }

        public void Dispose()
        {
            mainThread.Dispose();
            try { Directory.Delete(Root, true); } catch { }
        }
    }

    public class LORBELIXTests : IClassFixture<MainFixture>
    {
        readonly MainFixture fx;
        public LORBELIXTests(MainFixture fx) { this.fx = fx; }

        [Fact]
        public void ScriptLineScriptFileAndQueryRunThroughTheCommandLine()
        {
            Assert.Equal(":done scriptline x = 1 + 2", fx.Command("scriptline \"x = 1 + 2\""));
            string file = Path.Combine(fx.Root, "double.lua");
            File.WriteAllText(file, "y = x * 2");
            Assert.Equal(":done script " + file, fx.Command("script " + file));
            Assert.Equal(":result=\"6\"", fx.Command("scriptquery y"));
            // an Engine function, registered under its own name
            Assert.Equal(":result=\"0\"", fx.Command("scriptquery \"NewListString().Count\""));
        }

        [Fact]
        public void FailingScriptsAndUnknownCommandsAreAnsweredAsSuch()
        {
            Assert.Equal(":error scriptline x = = 1", fx.Command("scriptline \"x = = 1\""));
            // single quotes stay in the argument: Lua gets a bare string, which is no statement
            Assert.Equal(":error scriptline 'x = 1'", fx.Command("scriptline 'x = 1'"));
            // an unclosed quote runs to the end of the line
            Assert.Equal(":done scriptline x = 1", fx.Command("scriptline \"x = 1"));
            Assert.Equal(":error scriptline 'x = 1", fx.Command("scriptline 'x = 1"));
            Assert.Equal(":error scriptquery NoSuchFunction()", fx.Command("scriptquery NoSuchFunction()"));
            Assert.Equal(":error script " + Path.Combine(fx.Root, "none.lua"), fx.Command("script " + Path.Combine(fx.Root, "none.lua")));
            Assert.Equal(":unknown scan now", fx.Command("scan now"));
            // arguments that start with '#' are skipped on the way to the parameter
            Assert.Equal(":result=\"3\"", fx.Command("scriptquery #tag 1+2"));
        }

        [Fact]
        public void ProjectIsMadeSavedClosedAndLoadedAgainThroughScriptFunctions()
        {
            string dir = Path.Combine(fx.Root, "project");
            Assert.Equal(":result=\"true\"", fx.Command("scriptquery \"NewProjectPath([[" + dir + "]])\""));
            Assert.Equal(":result=\"true\"", fx.Command("scriptquery SaveProject()"));
            Assert.True(Directory.Exists(dir));
            Assert.Equal(":result=\"true\"", fx.Command("scriptquery CloseProject()"));
            Assert.Equal(":result=\"true\"", fx.Command("scriptquery \"LoadProjectPath([[" + dir + "]])\""));
            Assert.Equal(":result=\"false\"", fx.Command("scriptquery \"LoadProjectPath([[" + Path.Combine(fx.Root, "none") + "]])\""));
        }

        [Fact]
        public void MainWindowIsCreatedShownAndClosed()
        {
            // the window's context and monitor, as Program.Main makes them before it creates the window: its jobs hand UI
            // work back to it, and its screens set themselves up only while the UI exists
            ApplicationMonitor monitor = Utility.AppMonitor;
            IDisposable uiThread = TestHost.UiThread(); // EngineHandler.Init on this thread
            Utility.AppMonitor = (ApplicationMonitor)Activator.CreateInstance(typeof(FS3DMainW).Assembly.GetType("LORBELIX.LORBELIXMonitor"), true);
            var window = (FS3DMainW)Activator.CreateInstance(typeof(FS3DMainW), true);
            window.Show();
            Application.DoEvents();
            Assert.True(window.Visible);
            Assert.True(Utility.AppMonitor.UIExists());
            window.Close();
            Application.DoEvents();
            Assert.True(window.IsDisposed);
            Assert.False(Utility.AppMonitor.UIExists());
            // The window subscribes to the engine's static events for the program's lifetime; other tests raise them later.
            uiThread.Dispose(); // TestHost.ForgetClosedWindows
            Utility.AppMonitor = monitor;
        }

        [Fact]
        public void SettingsReadAndNotAssignedKeepTheirValuesAfterTheProgramsSaves()
        {
            Assembly program = typeof(CommandLineParser).Assembly;
            // LORBELIX's settings, saved as the program saves them all (ApplicationSettings.Save over what Build registered);
            // a setting that nothing assigns reads its default before and after
            Type applicationSettings = program.GetType("LORBELIX.Properties.ApplicationSettings");
            applicationSettings.GetMethod("Build").Invoke(null, null);
            Type type = program.GetType("LORBELIX.Properties.Settings");
            var settings = (System.Configuration.ApplicationSettingsBase)type.GetProperty("Default").GetValue(null);
            object ext = settings.Properties["Global_DefaultMeshExt"].DefaultValue;
            Assert.Equal(ext, settings["Global_DefaultMeshExt"]);
            applicationSettings.GetMethod("Save").Invoke(null, null);
            Assert.Equal(ext, ((System.Configuration.ApplicationSettingsBase)Activator.CreateInstance(type, true))["Global_DefaultMeshExt"]);

            // Common's, saved by the culture set-up of the program's start when no culture is stored
            var common = global::Common.Properties.Settings.Default;
            object formats = common.Properties["Global_ImageFormats"].DefaultValue;
            Assert.Equal(formats, common.Global_ImageFormats);
            common._Global_Culture = "";
            program.GetType("LORBELIX.Program").GetMethod("SetDefaultCulture", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Assert.Equal(formats, new global::Common.Properties.Settings().Global_ImageFormats);
        }
    }
}
