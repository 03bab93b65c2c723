/*
 * Tests that drive the rotary plug-in manager against fake serial devices. Each test sets the
 * driver setting, initialises PluginManagerRotary from the built plug-in folder, and selects a
 * device with a "plugin::port" ID. It then calls the manager and checks which commands the fake
 * received, or what the manager reports back. The manager and the settings are static and shared,
 * so every test runs in the "Rotary" collection, which xunit does not run in parallel. Dispose
 * puts back the selection and the driver setting after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common;
using Common.Resources;
using PluginRotaryInterface;
using Xunit;
using Reply = System.Nullable<System.ValueTuple<string, int>>;

namespace LORBELIX.Tests.Rotary
{
    // The rotary plug-ins as the program drives them: PluginManagerRotary.Init on the plug-in folders that the build
    // writes (bin/Rotary Modules, which is Paths.RotaryPluginPath for bin/LORBELIX.exe), a rotary chosen as the
    // RotarySet script does, and each device a fake on a pseudo-terminal answering the plug-in's serial protocol.
    [Collection("Rotary")]
    public class RotaryTests : IDisposable
    {
        /// <summary>
        /// xunit makes a new instance for each test, so this captures the driver setting as it was
        /// before that test, and Dispose restores it.
        /// </summary>
        readonly string driverSetting = global::Common.Properties.Settings.Default.Global_RotaryDriver;

        // Leaves no rotary selected or loaded for the tests that follow.
        public void Dispose()
        {
            PluginManagerRotary.rotaryIDSet = null;
            PluginManagerRotary.Init(null);
            // Restored last, so the next test's Select or Init reads the same driver setting this
            // test started from.
            global::Common.Properties.Settings.Default.Global_RotaryDriver = driverSetting;
        }

        /// <summary>
        /// Three folders above the test assembly's folder, then bin/Rotary Modules, made absolute
        /// by GetFullPath.
        /// </summary>
        static readonly string PluginPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(RotaryTests).Assembly.Location), "..", "..", "..", "bin", "Rotary Modules"));

        /// <summary>
        /// The order matters: Init reads the driver setting to decide which plug-in folders to
        /// load. Only once a plug-in is loaded does an ID naming it and the fake's port select a
        /// device.
        /// </summary>
        static void Select(string driver, FakeDevice device, string plugin)
        {
            global::Common.Properties.Settings.Default.Global_RotaryDriver = driver;
            Assert.True(PluginManagerRotary.Init(PluginPath));
            PluginManagerRotary.rotaryIDSet = plugin + "::" + device.Port;
        }

        /// <summary>
        /// Polls every 20 ms for up to ms (5000 ms means at most 250 sleeps). It checks done once
        /// more at the end, so a condition met during the last sleep still counts.
        /// </summary>
        static bool Wait(Func<bool> done, int ms = 5000)
        {
            for (int t = 0; t < ms && !done(); t += 20)
                Thread.Sleep(20);
            return done();
        }

        // CX: replies to CT(); and ends a move with TB_END after 300 ms, unless it stalls; Stop's GETFWV is answered.
        static FakeDevice CX(bool answers = true, bool stalls = false) => new FakeDevice('\n', c =>
            !answers ? null
            : c == "CT();" ? ("CR+OK;\r", 0)
            : c.StartsWith("CT+START(") && !c.Contains(",0,0,") && !stalls ? ("CR+EVENT=TB_END;\r", 300)
            : c == "CT+GETFWV();" ? ("FWV=1.0;\r", 0) : (Reply)null);

        // AA: answers its header, the licence query (123 when licensed; nothing while moving), its motion profile
        // and the error code.
        static FakeDevice AA(string licence)
        {
            // Shared by the callback's calls: G1 sets it, and VT2 reads it. The licence query
            // therefore goes unanswered for 700 ms after a move starts.
            DateTime movingUntil = DateTime.MinValue;
            // AA commands and replies end in a carriage return, not a newline as for CX.
            return new FakeDevice('\r', c =>
            {
                switch (c)
                {
                    // The header reply is two lines in a single answer.
                    case "@0$": return ("SMS fake\rV1\r", 0);
                    case "@0VT2": return DateTime.Now < movingUntil ? (Reply)null : (licence + "\r", 0);
                    case "@0VA2": return ("250\r", 0);
                    case "@0VB2": return ("100\r", 0);
                    case "@0VM2": return ("500\r", 0);
                    case "@0VN2": return ("1600\r", 0);
                    case "@0!": return ("0\r", 0);
                    // Starting a move gets no reply; it only opens the 700 ms window in which the
                    // licence query stays silent.
                    case "@0G1": movingUntil = DateTime.Now.AddMilliseconds(700); return null;
                }
                // Any other command, such as the motion settings or H, gets no reply.
                return null;
            });
        }

        [Fact]
        public void Init_LoadsTheRotaryFoldersThatTheDriverSettingSelects()
        {
            // Each driver's folder must hold exactly one DLL, named after the driver.
            foreach (string driver in new[] { "CX", "Moons", "AA" })
                Assert.Equal(new[] { "PluginRotary" + driver + ".dll" }, Directory.GetFiles(Path.Combine(PluginPath, "Rotary" + driver), "*.dll").Select(Path.GetFileName));

            global::Common.Properties.Settings.Default.Global_RotaryDriver = Messages.RotaryDriver_None;
            Assert.True(PluginManagerRotary.Init(PluginPath));
            // With no driver chosen, Init still succeeds but loads nothing.
            Assert.Empty(PluginManagerRotary.GetPluginList());

            global::Common.Properties.Settings.Default.Global_RotaryDriver = Messages.RotaryDriver_CX;
            Assert.True(PluginManagerRotary.Init(PluginPath));
            Assert.Equal(new[] { "PluginRotaryCX" }, PluginManagerRotary.GetPluginList().Select(p => p.pluginID));

            global::Common.Properties.Settings.Default.Global_RotaryDriver = Messages.RotaryDriver_AutoDetect;
            Assert.True(PluginManagerRotary.Init(PluginPath));
            // Sorted because the test does not depend on the order in which Init loads the
            // folders.
            Assert.Equal(new[] { "PluginRotaryAA", "PluginRotaryCX", "PluginRotaryMoons" }, PluginManagerRotary.GetPluginList().Select(p => p.pluginID).OrderBy(n => n));
        }

        [Fact]
        public void CX_Connects_ReportsItsMotor_RotatesByAnAngle_AndStops()
        {
            using (FakeDevice cx = CX())
            {
                Select(Messages.RotaryDriver_CX, cx, "PluginRotaryCX");
                Assert.True(PluginManagerRotary.IsConnected());
                Assert.True(PluginManagerRotary.GetNumMotors(out int motors));
                Assert.Equal(1, motors);
                Assert.True(PluginManagerRotary.GetStepsPerTurn(1, out int steps));
                Assert.Equal(360, steps);

                // At 360 steps per turn, one degree is one step. So -30° goes out as 30 steps with
                // the first field 1, and the fake ends the move with TB_END 300 ms later.
                Assert.True(PluginManagerRotary.Rotate(1, -30));
                Assert.True(cx.Received("CT+START(1,1,0,30,1,1);"));
                Assert.True(PluginManagerRotary.GetCurrStep(1, out int step));
                // The position is kept signed: the negative move leaves it at -30, not wrapped to
                // 330.
                Assert.Equal(-30, step);
                Assert.True(PluginManagerRotary.GetCurrAngle(1, out double angle));
                Assert.Equal(-30, angle);

                // With the reset setting on, probing a port that holds no turntable keeps the connected one's position
                using (FakeDevice none = CX(answers: false))
                {
                    PluginManagerRotary.rotaryIDSet = "PluginRotaryCX::" + none.Port;
                    Assert.False(PluginManagerRotary.IsConnected());
                }
                PluginManagerRotary.rotaryIDSet = "PluginRotaryCX::" + cx.Port;
                Assert.True(PluginManagerRotary.GetCurrStep(1, out step));
                Assert.Equal(-30, step);

                PluginManagerRotary.Stop();
                // Polled, because the Stop commands may arrive at the fake after Stop returns.
                Assert.True(Wait(() => cx.Received("CT+SETSTOP();") && cx.Received("CT+GETFWV();")));
            }
        }

        [Fact]
        public void CX_ResetTurnsBackToZero_AndStepsPerTurnSetComeFromTheSettingOnTheNextConnection()
        {
            using (FakeDevice cx = CX())
            {
                Select(Messages.RotaryDriver_CX, cx, "PluginRotaryCX");
                Assert.True(PluginManagerRotary.Rotate(1, 90));
                // Reset turns back the 90° just moved: the same START with the first field 1 and
                // 90 steps, after which the angle reads 0.
                Assert.True(PluginManagerRotary.Reset());
                Assert.True(cx.Received("CT+START(1,1,0,90,1,1);"));
                Assert.True(PluginManagerRotary.GetCurrAngle(1, out double angle));
                Assert.Equal(0, angle);

                // Saved to the setting, which takes effect only when the plug-in connects again;
                // hence the second Select.
                Assert.True(PluginManagerRotary.SetStepsPerTurn(1, 720));
                try
                {
                    Select(Messages.RotaryDriver_CX, cx, "PluginRotaryCX");
                    Assert.True(PluginManagerRotary.GetStepsPerTurn(1, out int steps));
                    Assert.Equal(720, steps);
                    Assert.True(PluginManagerRotary.Rotate(1, 90));
                    // 90° at 720 steps per turn is 90 × 720 / 360 = 180 steps, and a positive move
                    // sends 0 in the first field.
                    Assert.True(cx.Received("CT+START(0,1,0,180,1,1);"));
                }
                finally
                {
                    // Puts back 360 so that later tests see one step per degree.
                    PluginManagerRotary.SetStepsPerTurn(1, 360);
                }
            }
        }

        [Fact]
        public void CX_StopEndsAMoveThatTheDeviceNeverFinishes()
        {
            using (FakeDevice cx = CX(stalls: true))
            {
                Select(Messages.RotaryDriver_CX, cx, "PluginRotaryCX");
                bool moved = false;
                // Move blocks until the table reports the end, which this fake never does, so Move
                // runs on its own thread.
                Thread move = new Thread(() => moved = PluginManagerRotary.Move(1, 45));
                move.Start();
                Assert.True(Wait(() => cx.Received("CT+START(0,1,0,45,1,1);")));
                // longer than the port's read timeout: the move waits for the table, however long
                Thread.Sleep(1500);
                // Still blocked well after the read timeout, so Move is not ending on a timed-out
                // read.
                Assert.True(move.IsAlive);

                PluginManagerRotary.Stop();
                Assert.True(move.Join(5000));
                // A move ended by Stop still reports success.
                Assert.True(moved);
            }
        }

        [Fact]
        public void CX_DeviceThatDoesNotAnswerIsNotConnected_EvenWhileAnotherThreadAllocates()
        {
            // The garbage collector interrupts a waiting serial read on each collection
            bool allocating = true;
            // Not a background thread: the finally block clears allocating so that the loop ends.
            new Thread(() => { while (allocating) GC.KeepAlive(new byte[100000]); }).Start();
            try
            {
                using (FakeDevice cx = CX(answers: false))
                {
                    Select(Messages.RotaryDriver_CX, cx, "PluginRotaryCX");
                    // Run as a task so that a read that never times out fails the test after 10 s
                    // instead of hanging it.
                    Task<bool> connected = Task.Run(() => PluginManagerRotary.IsConnected());
                    Assert.True(connected.Wait(10000), "the read never timed out");
                    Assert.False(connected.Result);
                    // Without a connection, motion and position queries fail too.
                    Assert.False(PluginManagerRotary.Rotate(1, 10));
                    Assert.False(PluginManagerRotary.GetCurrAngle(1, out _));
                }
            }
            finally { allocating = false; }
        }

        [Fact]
        public void AA_LicensedDevice_UsesItsOwnMotionProfile_Rotates_AndStops()
        {
            using (FakeDevice aa = AA("123"))
            {
                Select(Messages.RotaryDriver_AA, aa, "PluginRotaryAA");
                Assert.True(PluginManagerRotary.IsConnected());
                Assert.True(PluginManagerRotary.GetStepsPerTurn(1, out int steps));
                // Taken from the device's VN2 reply (1600), not from a setting.
                Assert.Equal(1600, steps);

                // -6.75° at 1600 steps per turn is 6.75 × 1600 / 360 = 30 steps, hence N1_30. A, B
                // and M repeat the device's VA2, VB2 and VM2 replies (250, 100, 500).
                Assert.True(PluginManagerRotary.Rotate(1, -6.75));
                // Received checks only that each command was sent, not their order.
                foreach (string c in new[] { "@0A1_250", "@0B1_100", "@0M1_500", "@0N1_30", "@0R8", "@0-", "@0G1", "@0!" })
                    Assert.True(aa.Received(c), c);
                Assert.True(PluginManagerRotary.GetCurrAngle(1, out double angle));
                Assert.Equal(-6.75, angle);
                // A fake that answers nothing, standing for a port with no turntable.
                using (FakeDevice none = new FakeDevice('\r', c => null))
                {
                    PluginManagerRotary.rotaryIDSet = "PluginRotaryAA::" + none.Port;
                    Assert.False(PluginManagerRotary.IsConnected());
                }
                PluginManagerRotary.rotaryIDSet = "PluginRotaryAA::" + aa.Port;
                Assert.True(PluginManagerRotary.GetCurrAngle(1, out angle));
                Assert.Equal(-6.75, angle);

                PluginManagerRotary.Stop();
                // Stop sends H to the device, possibly after Stop has returned.
                Assert.True(Wait(() => aa.Received("@0H")));
            }
        }

        [Fact]
        public void AA_DeviceFailingTheLicenceQueryIsNotListed()
        {
            // Any reply other than 123 counts as unlicensed.
            using (FakeDevice aa = AA("000"))
            {
                Select(Messages.RotaryDriver_AA, aa, "PluginRotaryAA");
                // The plug-in tells the user in a message box at each try; nobody is there to close it, so the test does.
                int boxes = 0;
                bool done = false;
                Thread closer = new Thread(() =>
                {
                    while (!done)
                    {
                        try
                        {
                            // Found by type name, and closed through Invoke on the form's own
                            // thread.
                            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                            // Counted only when the close actually ran.
                            if (box != null && (bool)box.Invoke((Func<bool>)(() => { box.Close(); return true; })))
                                boxes++;
                        }
                        catch (Exception) { } // the box went away meanwhile
                        Thread.Sleep(50);
                    }
                }) { IsBackground = true };
                closer.Start();
                try
                {
                    Assert.False(PluginManagerRotary.IsConnected());
                    Assert.False(PluginManagerRotary.GetCurrStep(1, out _));
                }
                finally
                {
                    done = true;
                    // Joined before the count is read, so boxes no longer changes.
                    closer.Join();
                }
                // One box for each connection try: IsConnected makes one, and GetCurrStep makes
                // another.
                Assert.Equal(2, boxes);
                // Each try sends the header and the licence query and then stops. No motion
                // command ever reaches an unlicensed device.
                Assert.Equal(new[] { "@0$", "@0VT2", "@0$", "@0VT2" }, aa.Commands);
            }
        }

        // Moons (see README: on Mono the plug-in polls the port for the DataReceived handler): answers the connect
        // with a 049A line, RS with M while moving and then R (unless it stalls), ID with the steps done.
        static FakeDevice Moons(Func<int, int> stepsDone, bool stalls = false)
        {
            // fl is the distance of the last FL command, and polls counts RS queries since then.
            // Both are shared across the callback's calls.
            int fl = 0, polls = 0;
            return new FakeDevice('\r', c =>
                c == "MV" ? ("MV=100049A\r", 0)
                : c.StartsWith("FL") ? Set(ref fl, int.Parse(c.Substring(2)), ref polls)
                : c == "RS" ? (++polls < 3 || stalls ? "RS=M\r" : "RS=R\r", 0)
                : c == "ID" ? ("ID=" + stepsDone(fl) + "\r", 0) : (Reply)null);
        }

        /// <summary>
        /// Assigns and returns null, so an FL command can be handled inside the conditional
        /// expression. Resetting polls makes each move answer RS with M twice and then R (polls 1
        /// and 2 give M, 3 gives R).
        /// </summary>
        static Reply Set(ref int fl, int value, ref int polls)
        {
            fl = value;
            polls = 0;
            return null;
        }

        [Fact]
        public void Moons_Connects_RotatesUntilReady_AndStops()
        {
            using (FakeDevice moons = Moons(fl => fl))
            {
                Select(Messages.RotaryDriver_Moons, moons, "PluginRotaryMoons");
                Assert.True(PluginManagerRotary.IsConnected());
                Assert.True(PluginManagerRotary.GetNumMotors(out int motors));
                // The Moons plug-in reports four motors.
                Assert.Equal(4, motors);
                Assert.True(PluginManagerRotary.GetCurrStep(1, out int start));

                // numbers go out with a decimal point whatever the culture
                var culture = Thread.CurrentThread.CurrentCulture;
                // de-DE writes a decimal comma, so a culture-dependent format would show up in the
                // commands sent.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try { Assert.True(PluginManagerRotary.Rotate(1, 90)); }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
                // 90° as 450000 steps means a full turn is 1800000 steps.
                Assert.True(moons.Received("FL-450000"));
                Assert.True(moons.Received("CI0.2"));
                // Three polls: two M replies while moving, then R.
                Assert.Equal(3, moons.Commands.Count(c => c == "RS"));
                Assert.True(PluginManagerRotary.GetCurrStep(1, out int step));
                // The position wraps at one turn (1800000 steps), unlike the signed CX position.
                Assert.Equal((start + 450000) % 1800000, step);

                PluginManagerRotary.Stop();
                Assert.True(Wait(() => moons.Received("STD")));
            }
            // a stage that never gets ready: the move gives up after the timeout setting (seconds)
            using (FakeDevice moons = Moons(fl => fl, stalls: true))
            {
                Select(Messages.RotaryDriver_Moons, moons, "PluginRotaryMoons");
                // Single: the Moons driver setting loads just the one plug-in.
                var settings = PluginManagerRotary.GetPluginList().Single().settings;
                object timeout = settings["Rotary_Moons_Timeout"];
                settings["Rotary_Moons_Timeout"] = 1;
                try
                {
                    Task<bool> move = Task.Run(() => PluginManagerRotary.Move(1, 1000));
                    Assert.True(move.Wait(10000), "the move never gave up");
                    // With RS always answering M, the move fails once the 1 s timeout runs out.
                    Assert.False(move.Result);
                }
                finally { settings["Rotary_Moons_Timeout"] = timeout; }
            }
        }

        [Fact]
        public void Moons_CountsTheStepsTheDeviceReportsWhenItFallsShort()
        {
            // The fake reports only half of each requested distance as done.
            using (FakeDevice moons = Moons(fl => fl / 2))
            {
                Select(Messages.RotaryDriver_Moons, moons, "PluginRotaryMoons");
                Assert.True(PluginManagerRotary.GetCurrStep(1, out int start));
                Assert.True(PluginManagerRotary.Move(1, 1000));
                Assert.True(PluginManagerRotary.GetCurrStep(1, out int step));
                // For a 1000-step move the device reports 500 (1000 / 2), and the position
                // advances by what the device reports.
                Assert.Equal(start + 500, step);
            }
        }
    }
}
