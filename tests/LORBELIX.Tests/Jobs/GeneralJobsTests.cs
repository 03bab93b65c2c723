/*
 * Drives the general script functions through the shared JobsFixture. Run executes script text,
 * Query returns a value as a string, and Last is passed as the assertion message. The tests cover
 * nested quiet mode, setting and removing hot keys, a simulated key press that runs a hot key's
 * script, and starting an external program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;
using Xunit;

namespace LORBELIX.Tests.Jobs
{
    // The general script functions: quiet mode, hot keys, running a program.
    [Collection("Jobs")]
    public class GeneralJobsTests
    {
        readonly JobsFixture fx;
        public GeneralJobsTests(JobsFixture fx) { this.fx = fx; }

        [Fact]
        public void QuietModeNestsAndHotKeysAreSetAndUnset()
        {
            // Two On calls must raise the stack to 2, and the two Off calls bring it back to 0, so
            // the test leaves quiet mode as it found it.
            fx.Run("QuietModeOn() QuietModeOn()");
            Assert.Equal("2", fx.Query("QuietModeStackSize()"));
            fx.Run("QuietModeOff() QuietModeOff()");
            Assert.Equal("0", fx.Query("QuietModeStackSize()"));

            Assert.True(fx.Query("SetHotKey('Hot', 'Ctrl-F5', 'hot = 1', 'sets hot')") == "true", fx.Last);
            Assert.Equal("true", fx.Query("UnsetHotKey('Ctrl-F5')"));
            // A second unset of the same key returns false because the key is already gone.
            Assert.Equal("false", fx.Query("UnsetHotKey('Ctrl-F5')"));
            // A hot key with an empty script is refused.
            Assert.Equal("false", fx.Query("SetHotKey('Hot', 'Ctrl-F5', '', '')"));
        }

        [Fact]
        public void AHotKeyPressRunsItsScript()
        {
            Assert.True(fx.Query("SetHotKey('Hot', 'F6', 'hotPressed = 1', 'sets hotPressed')") == "true", fx.Last);
            try
            {
                // The key list is read through its property getter; the entry named "Hot" supplies
                // the HotKey filter to call directly.
                var hotKey = ((List<Tuple<string, HotKey, string>>)JobsFixture.Call("HotKeyManager", "get_keyList")).Single(t => t.Item1 == "Hot").Item2;
                // a first key-down as Mono's X11 driver sends it: bit 30 of lParam is set on every key-down there
                var press = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)Keys.F6, (IntPtr)0x40000001);
                // True from PreFilterMessage means the filter took the key press, and the script
                // has set hotPressed to 1 by the next query.
                Assert.True(hotKey.PreFilterMessage(ref press));
                Assert.Equal("1", fx.Query("hotPressed"));
            }
            finally { fx.Query("UnsetHotKey('F6')"); }
        }

        [Fact]
        public void RunStartsAProgramAndWaitsForIt()
        {
            string file = Path.Combine(fx.Root, "ran.txt");
            // Needs /bin/sh and a path without quotes, because the file name is spliced into the
            // shell command.
            Assert.Equal("true", fx.Query("Run('/bin/sh', '-c \"echo x > " + file + "\"')"));
            Assert.True(File.Exists(file));
            // A program path that does not exist makes Run return false.
            Assert.Equal("false", fx.Query("Run(" + fx.Lua(Path.Combine(fx.Root, "none")) + ", '')"));
        }
    }
}
