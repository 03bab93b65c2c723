using Xunit;

namespace LORBELIX.Tests.Jobs
{
    // The rules the jobs rest on: locked groups, nothing selected, unknown names.
    [Collection("Jobs")]
    public class RulesTests
    {
        readonly JobsFixture fx;
        public RulesTests(JobsFixture fx) { this.fx = fx; }

        [Fact]
        public void LockedGroupsKeepTheirTransformWhenTheLastAlignmentIsCopied()
        {
            string[] g = fx.NewProject(fx.Mesh("a.ply", 4, 2), fx.Mesh("b.ply", 4, 2), fx.Mesh("c.ply", 4, 2));
            fx.Run("m = NewTransformationMatrix() m[3] = 5 SetTransformation('" + g[0] + "', m)");
            fx.Run("LockGroup('" + g[0] + "') DeselectAll() SelectGroup('" + g[0] + "')");
            Assert.True(fx.Q("Align()") == "false", fx.Last); // one group only: nothing to align, but it is the last aligned
            fx.Run("DeselectAll() SelectGroup('" + g[1] + "') SelectGroup('" + g[2] + "') LockGroup('" + g[2] + "')");
            Assert.True((bool)JobsFixture.Call("UI", "copyLastAlignSelected"));
            Assert.Equal("5", fx.Q("GetTransformation('" + g[1] + "')[3]"));
            Assert.Equal("0", fx.Q("GetTransformation('" + g[2] + "')[3]"));
        }

        [Fact]
        public void JobsOnTheSelectionRefuseAnEmptySelection()
        {
            fx.NewProject(fx.Mesh("a.ply", 4, 2));
            fx.Run("DeselectAll()");
            Assert.Equal("false", fx.Q("Align()"));
            Assert.Equal("0", fx.Q("Export(" + fx.Lua(fx.Root) + ", '.ply').Count"));
            Assert.Equal("false", fx.Q("FineAlign({}, 3)"));
        }

        [Fact]
        public void UnknownGroupsProjectsAndSettingsAreRefused()
        {
            fx.NewProject(fx.Mesh("a.ply", 4, 2));
            Assert.Equal("false", fx.Q("LoadGroup('none')"));
            Assert.Equal("false", fx.Q("SetGroupAlias('none', 'x')"));
            Assert.Equal("nil", fx.Q("GetGroupIDFromAlias('none')"));
            Assert.Equal("false", fx.Q("Copy('none', 'x')"));
            Assert.Equal("false", fx.Q("Combine({'1', 'none'})"));
            Assert.Equal("false", fx.Q("Finalize({'none'})"));
            Assert.Equal("false", fx.Q("LoadProject('none')"));
            Assert.Equal("false", fx.Q("DeleteProject('none')"));
            Assert.Equal("false", fx.Q("ExportScanner('none', " + fx.Lua(fx.Root + "/x.7z") + ", false)"));
        }
    }
}
