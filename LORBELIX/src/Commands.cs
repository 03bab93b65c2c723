namespace LORBELIX
{
    /// <summary>
    /// The commands of the command line and of IPC clients (see CommandLineParser), run through the
    /// script engine.
    /// </summary>
    internal static class Commands
    {
        internal enum CommandResult { SUCCESS, FAILURE, UNKNOWN, QUERY }

        /// <summary>Runs a Lua script file.</summary>
        internal static CommandResult RunScript(string fileName)
        {
            return ScriptManager.RunScriptFile(fileName) ? CommandResult.SUCCESS : CommandResult.FAILURE;
        }

        /// <summary>Runs one line of Lua.</summary>
        internal static CommandResult RunScriptLine(string script)
        {
            return ScriptManager.RunScript(script) ? CommandResult.SUCCESS : CommandResult.FAILURE;
        }

        /// <summary>Evaluates a Lua expression; its value comes back in result.</summary>
        internal static CommandResult ScriptQuery(string query, out string result)
        {
            return ScriptManager.Query(query, out result) ? CommandResult.QUERY : CommandResult.FAILURE;
        }
    }
}
