/*
 * Loads a test rotary plug-in, defined in this assembly, through the plug-in manager from
 * temporary folders. The tests check which folders load under which driver setting and licence,
 * how the static facade turns angles into motor steps, that a missing folder or a duplicate ID
 * makes Init fail, and how plug-in and device IDs are parsed. The manager and the settings are
 * static, so these tests share the CommonPlugins collection, which xUnit runs one test at a time,
 * and Dispose puts the driver setting back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using Common.Properties;
using PluginRotaryInterface;
using Xunit;

namespace LORBELIX.Tests.Common
{
    // A rotary plug-in as 002/005/014 write one: one motor, 400 steps a turn
    public class CommonTestRotaryPlugin : PluginRotary
    {
        /// <summary>
        /// The current position in steps: Move adds to it and GetCurrStep reads it, so a test can
        /// see what the manager asked for.
        /// </summary>
        public int step;
        /// <summary>
        /// The only device ID is the plug-in ID followed by "::COM9".
        /// </summary>
        public override List<string> rotaryIDs { get { return new List<string> { pluginID + "::COM9" }; } }
        public override bool IsConnected(string ID) { return ID == rotaryIDs[0]; }
        public override bool GetNumMotors(string ID, out int motors) { motors = 1; return true; }
        /// <summary>
        /// Only motor 1 exists, so any other motor number gives false.
        /// </summary>
        public override bool GetCurrStep(string ID, int motor, out int s) { s = step; return motor == 1; }
        public override bool GetStepsPerTurn(string ID, int motor, out int steps) { steps = 400; return motor == 1; }
        /// <summary>
        /// Steps per turn are fixed at 400, and setting them always fails.
        /// </summary>
        public override bool SetStepsPerTurn(string ID, int motor, int steps) { return false; }
        public override bool GetMaxSpeed(string ID, int motor, out double speed) { speed = 1; return true; }
        public override bool SetMaxSpeed(string ID, int motor, double speed) { return true; }
        public override bool Move(string ID, int motor, int steps) { if (motor != 1) return false; step += steps; return true; }
        public override void Stop() { }
    }

    /// <summary>
    /// An empty type whose name shows that pluginID drops a trailing UI.
    /// </summary>
    public class SamplePluginUI { }

    [Collection("CommonPlugins")]
    public class PluginTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "common-plugins-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The driver setting as it was before the test, put back in Dispose.
        /// </summary>
        readonly string driver = Settings.Default.Global_RotaryDriver;

        // A plug-in folder holding this assembly under a name Init loads
        string Folder(string name)
        {
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            // The plug-in folder gets a copy of this test assembly, so the manager finds
            // CommonTestRotaryPlugin in it.
            File.Copy(typeof(CommonTestRotaryPlugin).Assembly.Location, Path.Combine(dir, "CommonTestPlugin.dll"));
            return dir;
        }

        public void Dispose()
        {
            Settings.Default.Global_RotaryDriver = driver;
            PluginManagerRotary.Init(null);
            try { Directory.Delete(root, true); } catch { }
        }

        [Theory]
        [InlineData("RotaryTest", "Test", true)]
        [InlineData("RotaryTest", "Auto Detect", true)]
        [InlineData("RotaryTest", "None", false)]
        [InlineData("RotaryTest", "Moons", false)]
        [InlineData("TestAdvance", "None", false)]  // needs the Advance licence
        [InlineData("TestGocator", "None", false)]  // needs the HDI licence
        public void InitLoadsPluginFoldersByLicenceAndDriverSetting(string folder, string driverSetting, bool loads)
        {
            // Only a RotaryTest folder loads, and only with the driver setting Test or Auto
            // Detect. With None, with another driver, and for the licensed folders, GetPlugin
            // gives no test plug-in and the ID list is empty.
            Folder(folder);
            Settings.Default.Global_RotaryDriver = driverSetting;
            // Init still returns true when nothing is loaded.
            Assert.True(PluginManagerRotary.Init(root));
            var plugin = PluginManagerRotary.GetPlugin("CommonTestRotaryPlugin::COM9");
            Assert.Equal(loads, plugin is CommonTestRotaryPlugin);
            Assert.Equal(loads ? new List<string> { "CommonTestRotaryPlugin::COM9" } : new List<string>(), PluginManagerRotary.rotaryIDs);
        }

        [Fact]
        public void RotaryFacadeDrivesTheLoadedPlugin()
        {
            Folder("RotaryTest");
            Settings.Default.Global_RotaryDriver = "Test";
            Assert.True(PluginManagerRotary.Init(root));
            const string id = "CommonTestRotaryPlugin::COM9";
            var plugin = (CommonTestRotaryPlugin)PluginManagerRotary.GetPlugin(id);

            // At 400 steps a turn, 90 degrees is 90 / 360 × 400 = 100 steps.
            Assert.True(PluginManagerRotary.Rotate(id, 1, 90));
            Assert.Equal(100, plugin.step);
            double angle;
            // The angle is worked back from the step count: 100 / 400 × 360 = 90.
            Assert.True(PluginManagerRotary.GetCurrAngle(id, 1, out angle));
            Assert.Equal(90, angle);
            // Reset brings the motor back to step 0.
            Assert.True(PluginManagerRotary.Reset(id));
            Assert.Equal(0, plugin.step);

            Assert.False(PluginManagerRotary.Rotate(id, 2, 90));           // no such motor
            Assert.False(PluginManagerRotary.Move("OtherPlugin::COM1", 1, 5)); // no such plug-in
            // Reset called on the plug-in itself with a foreign device ID returns false.
            Assert.False(plugin.Reset("OtherPlugin::COM1"));
        }

        [Fact]
        public void InitFailsWithoutAModulesFolderAndOnDuplicateIDs()
        {
            // Init needs a modules folder: both null and a folder that does not exist fail.
            Assert.False(PluginManagerRotary.Init(null));
            Assert.False(PluginManagerRotary.Init(Path.Combine(root, "missing")));
            Folder("RotaryTest");
            // Both folders hold the same assembly, so the ID CommonTestRotaryPlugin::COM9 would
            // load twice, and Init fails.
            Folder("RotaryTest2");
            Settings.Default.Global_RotaryDriver = "Test";
            Assert.False(PluginManagerRotary.Init(root));
        }

        [Fact]
        public void PluginUtilsParsesIDs()
        {
            // The plug-in ID is the part before "::" and the device ID the part after it; with no
            // "::" the device ID is null, and a leading "::" gives an empty plug-in ID.
            Assert.Equal("GocatorPlugin", PluginUtils.parsePluginID("GocatorPlugin::18447"));
            Assert.Equal("18447", PluginUtils.parseDeviceID("GocatorPlugin::18447"));
            Assert.Equal("AdvancePlugin", PluginUtils.parsePluginID("AdvancePlugin"));
            Assert.Null(PluginUtils.parseDeviceID("AdvancePlugin"));
            Assert.Equal("", PluginUtils.parsePluginID("::COM3"));
            // A UI plug-in is keyed like its scanner plug-in; a rotary plug-in's own ID matches the host's key
            Assert.Equal("SamplePlugin", PluginUtils.pluginID(typeof(SamplePluginUI)));
            Assert.Equal(PluginUtils.pluginID(typeof(CommonTestRotaryPlugin)), new CommonTestRotaryPlugin().pluginID);
        }
    }
}
