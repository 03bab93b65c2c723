using System.IO;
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
            fx.Run("QuietModeOn() QuietModeOn()");
            Assert.Equal("2", fx.Q("QuietModeStackSize()"));
            fx.Run("QuietModeOff() QuietModeOff()");
            Assert.Equal("0", fx.Q("QuietModeStackSize()"));

            Assert.True(fx.Q("SetHotKey('Hot', 'Ctrl-F5', 'hot = 1', 'sets hot')") == "true", fx.Last);
            Assert.Equal("true", fx.Q("UnsetHotKey('Ctrl-F5')"));
            Assert.Equal("false", fx.Q("UnsetHotKey('Ctrl-F5')"));
            Assert.Equal("false", fx.Q("SetHotKey('Hot', 'Ctrl-F5', '', '')"));
        }

        [Fact]
        public void RunStartsAProgramAndWaitsForIt()
        {
            string file = Path.Combine(fx.Root, "ran.txt");
            Assert.Equal("true", fx.Q("Run('/bin/sh', '-c \"echo x > " + file + "\"')"));
            Assert.True(File.Exists(file));
            Assert.Equal("false", fx.Q("Run(" + fx.Lua(Path.Combine(fx.Root, "none")) + ", '')"));
        }
    }
}
