/*
 * Tests projects and groups through the script functions. One test creates a project by name,
 * saves, closes, reloads and deletes it, checking the scan's type and mesh counts along the way.
 * Another steps groups through loading, selection, locking, aliases, copying and deletion. A third
 * shows a transformation set on a group surviving a save, unload and reload.
 */
using System.IO;
using Common;
using Xunit;

namespace LORBELIX.Tests.Jobs
{
    // Projects and groups through the script functions.
    [Collection("Jobs")]
    public class ProjectJobsTests
    {
        readonly JobsFixture fx;
        public ProjectJobsTests(JobsFixture fx) { this.fx = fx; }

        [Fact]
        public void NewSaveCloseListLoadAndDeleteAProjectByName()
        {
            string mesh = fx.Mesh("cube.ply", 8, 12);
            // A new project named "named" is created, and a cube of 8 vertices and 12 faces is
            // imported into it.
            Assert.Equal("true", fx.Query("NewProject('named')"));
            string gid = fx.Query("Import(" + fx.Lua(mesh) + ", false)");
            Assert.Equal("true", fx.Query("SaveProject()"));
            // After closing, no groups remain, and the name appears in Engine's project list.
            Assert.Equal("true", fx.Query("CloseProject()"));
            Assert.Equal("0", fx.Query("GetAllGroups().Count"));
            Assert.Contains("named", (System.Collections.Generic.List<string>)JobsFixture.Call("Engine", "GetProjectNames"));
            // The script's projects path must equal Paths.ProjectDataPath, the folder
            // DeleteProject later empties.
            Assert.Equal(Paths.ProjectDataPath, fx.Query("GetProjectsPath()"));

            Assert.Equal("true", fx.Query("LoadProject('named')"));
            Assert.Equal("1", fx.Query("GetAllGroups().Count"));
            // the imported scan keeps the type that the import set after its first save
            Assert.Equal(Utility.Type3D3Files.IFS, ((ScanGroup)JobsFixture.Call("Project", "getGroup", gid)).listScans[0].type3D3File);
            Assert.Equal("true", fx.Query("LoadGroup('" + gid + "')"));
            // The reloaded group still reports the cube's 8 vertices and 12 faces.
            Assert.Equal("8 12", fx.Query("select(2, GetMeshDetails('" + gid + "')) .. ' ' .. select(3, GetMeshDetails('" + gid + "'))"));

            Assert.Equal("true", fx.Query("CloseProject()"));
            Assert.Equal("true", fx.Query("DeleteProject('named')"));
            // Deleting removes the project folder, so loading by the same name then fails.
            Assert.False(Directory.Exists(Path.Combine(Paths.ProjectDataPath, "named")));
            Assert.Equal("false", fx.Query("LoadProject('named')"));
        }

        [Fact]
        public void GroupsAreLoadedSelectedLockedAliasedCopiedAndDeleted()
        {
            // Group a has 4 vertices and 2 faces; group b has 6 vertices and 3 faces.
            string[] g = fx.NewProject(fx.Mesh("a.ply", 4, 2), fx.Mesh("b.ply", 6, 3));
            fx.Run("UnloadAll()");
            Assert.Equal("false", fx.Query("IsGroupLoaded('" + g[0] + "')"));
            Assert.Equal("true", fx.Query("LoadGroup('" + g[0] + "')"));
            Assert.Equal("true", fx.Query("IsGroupLoaded('" + g[0] + "')"));
            fx.Run("LoadAll()");
            Assert.Equal("true", fx.Query("IsGroupLoaded('" + g[1] + "')"));

            fx.Run("DeselectAll() SelectGroup('" + g[1] + "')");
            Assert.Equal(g[1], fx.Query("GetSelectedGroups()[0]"));
            Assert.Equal("false", fx.Query("IsGroupSelected('" + g[0] + "')"));
            // UnloadSelected affects only g[1], the one selected group.
            fx.Run("UnloadSelected()");
            Assert.Equal("false", fx.Query("IsGroupLoaded('" + g[1] + "')"));
            Assert.Equal("true", fx.Query("LoadSelected()"));
            Assert.Equal("true", fx.Query("IsGroupLoaded('" + g[1] + "')"));

            fx.Run("LockGroup('" + g[0] + "')");
            Assert.Equal("true", fx.Query("IsGroupLocked('" + g[0] + "')"));
            fx.Run("UnlockGroup('" + g[0] + "')");
            Assert.Equal("false", fx.Query("IsGroupLocked('" + g[0] + "')"));

            Assert.Equal("true", fx.Query("SetGroupAlias('" + g[0] + "', 'front')"));
            // The alias maps both ways between "front" and g[0].
            Assert.Equal(g[0], fx.Query("GetGroupIDFromAlias('front')"));
            Assert.Equal("front", fx.Query("GetGroupAliasFromID('" + g[0] + "')"));

            // Copy returns a flag and the new ID; select(2, ...) keeps the ID, which comes back as
            // "nil" on failure.
            string copy = fx.Query("select(2, Copy('" + g[0] + "', 'copy'))");
            Assert.NotEqual("nil", copy);
            Assert.Equal("3", fx.Query("GetAllGroups().Count"));
            Assert.Equal("true", fx.Query("LoadGroup('" + copy + "')"));
            // The copy has a's 4 vertices.
            Assert.Equal("4", fx.Query("select(2, GetMeshDetails('" + copy + "'))"));
            Assert.Equal("true", fx.Query("SaveGroups({'" + g[0] + "', '" + copy + "'})"));

            fx.Run("DeleteGroup('" + copy + "')");
            Assert.Equal("2", fx.Query("GetAllGroups().Count"));
            // Selecting all and deleting leaves no groups.
            fx.Run("SelectAll() DeleteSelectedGroups()");
            Assert.Equal("0", fx.Query("GetAllGroups().Count"));
        }

        [Fact]
        public void TransformsAreSetReadAndKeptThroughSaveAndReload()
        {
            string[] g = fx.NewProject(fx.Mesh("t.ply", 4, 2));
            // Only element 3 of a new matrix is set to 5, so that one value can be read back after
            // the round trip.
            fx.Run("m = NewTransformationMatrix() m[3] = 5 ok = SetTransformation('" + g[0] + "', m)");
            Assert.Equal("true", fx.Query("ok"));
            Assert.Equal("5", fx.Query("GetTransformation('" + g[0] + "')[3]"));
            Assert.Equal("true", fx.Query("SaveGroup('" + g[0] + "')"));
            // Unloading and loading again makes the next read come from the saved group.
            fx.Run("UnloadGroup('" + g[0] + "') LoadGroup('" + g[0] + "')");
            Assert.Equal("5", fx.Query("GetTransformation('" + g[0] + "')[3]"));
        }
    }
}
