using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;

namespace LORBELIX
{
    /// <summary>
    /// Interactive StepLock commands
    /// </summary>
    [Localizable(false)]
    public static class CommandLineParser
    {
        #region kernel32.dll

        private static bool ShowingConsole = false;

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool AttachConsole(int dwProcessId);

        private const int ATTACH_PARENT_PROCESS = -1;

        #endregion

        /// <summary>
        /// Open a console Window, Attach the process's output stream to the new console
        /// </summary>
        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FreeConsole();

        /// <summary>
        /// Run the commands
        /// </summary>
        /// <param name="args"></param>
        public static void Run(string[] args)
        {
            // args must hold at least one element; a missing args[0] throws.
            string mode = args[0].ToLower();
            // show the cmd line attached:

            switch (mode)
            {
                case "interactive":

                    // first set from where the thread will take its commands
                    if (args.Length > 1)
                    {
                        if (args[1].ToLower() == "console")
                        {
                            // With "console" the process drops any console it is attached to and
                            // opens its own window; otherwise it attaches to the parent's console.
                            ShowingConsole = true;

                            // otherwise bind the process to the console that launched it (also windows console)
                            FreeConsole();
                            AllocConsole();
                        }
                    }

                    // attach our console (input via stdin and output via stdout
                    if (!ShowingConsole)
                    {
                        AttachConsole(ATTACH_PARENT_PROCESS);
                    }

                    Console.WriteLine(":interactive");

                    // create a new command thread to handle communication
                    Thread commandThread = new Thread(
                        delegate()
                        {
                            ConsoleThreadHandler();
                        }
                    );

                    commandThread.Start();

                    // Commands run on this main thread, not the reader thread, so the engine and
                    // UI are used from the thread that pumps Windows messages.
                    while (commandThread.IsAlive)
                    {
                        Application.DoEvents();       // Needed for the main thread to listen for events

                        // check if new command has to be processed
                        bool gotLock = false;
                        try
                        {
                            Monitor.Enter(_ThreadLockObject, ref gotLock);

                            if (_ThreadedProcessArgs != null)
                            {
                                ProcessArguments(_ThreadedProcessArgs);
                                // The slot is cleared only after the command finishes; the reader
                                // thread waits on this before handing over the next command.
                                _ThreadedProcessArgs = null;
                            }
                        }
                        finally
                        {
                            // Ensure that the lock is released.
                            if (gotLock) Monitor.Exit(_ThreadLockObject);
                        }

                        Thread.Sleep(10);             // Lighten the cpu load of this thread
                    }

                    FreeConsole();
                    return;
            }

            // process single commands:
            ProcessArguments(args);
        }

        private static object _ThreadLockObject = new object();
        /// <summary>
        /// Volatile so the reader thread's wait loop sees the main thread clear this slot.
        /// </summary>
        private static volatile string[] _ThreadedProcessArgs = null;

        private static void ConsoleThreadHandler()
        {
            string cmd = "";
            while (true)
            {
                // ReadLine gives null at end of input; null ends the reader like "exit".
                cmd = Console.ReadLine();

                // Abort is handled on the reader thread at once, so it can interrupt a command the
                // main thread is running.
                if (cmd == "abort")
                {
                    // handle abort directly
                    Engine.Abort();
                    continue;
                }

                // Wait for the previous command to be processed:
                while (_ThreadedProcessArgs != null)
                {
                    Thread.Sleep(10);
                }

                if (cmd == null || cmd == "exit")
                {
                    return;
                }

                // otherwise place next command ready and wait
                string[] someargs = Parse(cmd);

                bool gotLock = false;
                try
                {
                    Monitor.Enter(_ThreadLockObject, ref gotLock);
                    _ThreadedProcessArgs = someargs;
                }
                finally
                {
                    // Ensure that the lock is released.
                    if (gotLock) Monitor.Exit(_ThreadLockObject);
                }
            }

        }

        /// <summary>
        /// Private: process arguments, output to console
        /// </summary>
        /// <param name="args"></param>
        private static void ProcessArguments(string[] args)
        {
            string resultstr = string.Empty;
            try
            {
                // Every command echoes "<< args" and then exactly one ">>" line, either the result
                // or ":error" with the exception message.
                Console.WriteLine("<< " + String.Join(" ", args));

                // handle commandline args
                resultstr = HandleCommandArgs(args);

                // output if successfull
                Console.WriteLine(">> " + resultstr);
            }
            catch (Exception e)
            {
                // output if failed
                Console.WriteLine(">> :error " + e.Message);
            }
        }

        /// <summary>
        /// Parse a string to an array of string's, using white space as delimeter unless when "" are used
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string[] Parse(string str)
        {
            // no cmd entered:
            if (str == null || str.Length <= 0) return new string[] { };

            // No parameters
            int i = str.Trim().IndexOf(" ");
            // A command with no space is returned whole, without trimming or removing quotes.
            if (i == -1) return new string[] { str };

            // got command and parameters
            int len = str.Length;
            System.Collections.ArrayList args = new System.Collections.ArrayList();
            while (len > 0)
            {
                // check parameter
                if (str[0] == '"')
                {
                    // find ending " char (taking into account the \" char)
                    int insstr = str.IndexOf("\"", 1, str.Length - 1);
                    // A quote preceded by a backslash does not end the argument; the search goes
                    // on to the next quote.
                    while (insstr > 0 && str[insstr - 1] == '\\')
                        insstr = str.IndexOf("\"", insstr + 1, str.Length - insstr - 1);
                    if (insstr < 0) insstr = str.Length - 1;

                    // next space is after ending "
                    i = insstr + 1;
                }
                if (str[0] == '\'')
                {
                    // find ending ' char (taking into account the \" char)
                    int insstr = str.IndexOf("'", 1, str.Length - 1);
                    while (insstr > 0 && str[insstr - 1] == '\\')
                        insstr = str.IndexOf("'", insstr + 1, str.Length - insstr - 1);
                    if (insstr < 0) insstr = str.Length - 1;

                    // next space is after ending "
                    i = insstr + 1;
                }

                // parse parameter
                string str2 = str.Substring(0, i);
                int newlen = len - i;
                str = str.Substring(i, newlen).Trim();
                // Only double quotes are stripped from an argument; single quotes stay in the
                // value.
                args.Add(str2.Trim(new char[] { '"' }));

                // goto next parameter
                len = str.Length;
                i = str.IndexOf(" ");
                if (i == -1)
                {
                    str2 = str.Trim(new char[] { '"', ' ' });
                    if (str2.Length > 0) args.Add(str2);
                    break;
                }
            }
            return (string[])args.ToArray(typeof(string));
        }

        /// <summary>
        /// Process line based on a string-array of [[0]]=command [[1, ..N]]="param"
        /// </summary>
        /// <returns></returns>
        internal static string HandleCommandArgs(string[] args)
        {
            string resultstr = string.Empty;
            string result = string.Empty;

            Commands.CommandResult commandresult = Commands.CommandResult.SUCCESS;

            // get resulstring:
            int i = 1;
            for (; i < args.Length; i++)
            {
                // Arguments starting with '#' are skipped; i stops at the first other argument and
                // that one is the command's parameter.
                if (args[i][0] == '#') continue;
                break;
            }

            switch (args[0].ToLower())
            {
                case "script":
                    // If there is no parameter after the command, args[i] throws and
                    // ProcessArguments reports it as an error.
                    commandresult = Commands.RunScript(args[i]);
                    break;
                case "scriptline":
                    commandresult = Commands.RunScriptLine(args[i]);
                    break;
                case "scriptquery":
                    commandresult = Commands.ScriptQuery(args[i], out result);
                    break;
                default:
                    commandresult = Commands.CommandResult.UNKNOWN;
                    break;
            }

            switch (commandresult)
            {
                case Commands.CommandResult.SUCCESS:
                    resultstr = ":done " + String.Join(" ", args);
                    break;
                case Commands.CommandResult.FAILURE:
                    resultstr = ":error " + String.Join(" ", args);
                    break;
                case Commands.CommandResult.UNKNOWN:
                    resultstr = ":unknown " + String.Join(" ", args);
                    break;
                case Commands.CommandResult.QUERY:
                    // A query returns its value in quotes instead of echoing the arguments.
                    resultstr = ":result=\"" + result + "\"";
                    break;
            }

            return resultstr;
        }

        /// <summary>
        /// Execute command from within StepLock. This command will parse the string and handles it like the command line
        /// arguments args[]. This is an out-of-process way to execute a similar command like from a VBScript
        /// </summary>
        internal static string HandleCommand(string command)
        {
            // Called off the engine thread, the command is marshalled onto it and run there, and
            // the result is passed back.
            if (Common.EngineHandler.InvokeRequired)
            {
                return Common.EngineHandler.Invoke<string>(() => { return HandleCommand(command); });
            }

            string[] args = Parse(command);
            return HandleCommandArgs(args);
        }
    }
}
