namespace FrameEditingTool.UI
{
    internal static class ProjectUI
    {
        /// <summary>
        /// Called as the window closes. The viewer groups of this tool are previews and are never saved,
        /// so this only tells whether the viewer's project is left unmodified.
        /// </summary>
        internal static bool CheckProjectModified()
        {
            return !Project.isAnyEdited();
        }
    }
}
