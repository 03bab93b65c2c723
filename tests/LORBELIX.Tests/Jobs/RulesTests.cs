/*
 * Checks through JobsFixture's scripting interface that jobs keep their rules. A locked group's
 * transform survives copying the last alignment. Jobs on the selection refuse an empty one. Calls
 * that name an unknown group, project or scanner answer false or nil. Each test starts a new
 * project of small meshes with fx.NewProject, drives it with script text through fx.Run, and reads
 * single results back as strings through fx.Query.
 */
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
            // g holds the project's group IDs, which the scripts below splice in as quoted
            // strings.
            string[] g = fx.NewProject(fx.Mesh("a.ply", 4, 2), fx.Mesh("b.ply", 4, 2), fx.Mesh("c.ply", 4, 2));
            // Element 3 of g[0]'s matrix is set to 5, and the asserts later read that same
            // element: 5 means the transform was copied, 0 means it was left alone.
            fx.Run("m = NewTransformationMatrix() m[3] = 5 SetTransformation('" + g[0] + "', m)");
            fx.Run("LockGroup('" + g[0] + "') DeselectAll() SelectGroup('" + g[0] + "')");
            Assert.True(fx.Query("Align()") == "false", fx.Last); // one group only: nothing to align, but it is the last aligned
            // Both g[1] and g[2] are selected but g[2] is locked, so the copy must reach g[1] and
            // pass over g[2].
            fx.Run("DeselectAll() SelectGroup('" + g[1] + "') SelectGroup('" + g[2] + "') LockGroup('" + g[2] + "')");
            // copyLastAlignSelected is reached on UI through the fixture's reflection helper and
            // must report success.
            Assert.True((bool)JobsFixture.Call("UI", "copyLastAlignSelected"));
            Assert.Equal("5", fx.Query("GetTransformation('" + g[1] + "')[3]"));
            Assert.Equal("0", fx.Query("GetTransformation('" + g[2] + "')[3]"));
        }

        [Fact]
        public void JobsOnTheSelectionRefuseAnEmptySelection()
        {
            fx.NewProject(fx.Mesh("a.ply", 4, 2));
            fx.Run("DeselectAll()");
            // With nothing selected, Align and FineAlign answer false and Export returns an empty
            // collection.
            Assert.Equal("false", fx.Query("Align()"));
            Assert.Equal("0", fx.Query("Export(" + fx.Lua(fx.Root) + ", '.ply').Count"));
            Assert.Equal("false", fx.Query("FineAlign({}, 3)"));
        }

        [Fact]
        public void UnknownGroupsProjectsAndSettingsAreRefused()
        {
            fx.NewProject(fx.Mesh("a.ply", 4, 2));
            // No group, project or scanner is named 'none' in this new project, so each call
            // answers false, and the alias lookup answers nil.
            Assert.Equal("false", fx.Query("LoadGroup('none')"));
            Assert.Equal("false", fx.Query("SetGroupAlias('none', 'x')"));
            Assert.Equal("nil", fx.Query("GetGroupIDFromAlias('none')"));
            Assert.Equal("false", fx.Query("Copy('none', 'x')"));
            Assert.Equal("false", fx.Query("Combine({'1', 'none'})"));
            Assert.Equal("false", fx.Query("Finalize({'none'})"));
            Assert.Equal("false", fx.Query("LoadProject('none')"));
            Assert.Equal("false", fx.Query("DeleteProject('none')"));
            Assert.Equal("false", fx.Query("ExportScanner('none', " + fx.Lua(fx.Root + "/x.7z") + ", false)"));
        }
    }
}
