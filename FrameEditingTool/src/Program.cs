using System;
using System.Windows.Forms;

namespace FrameEditingTool
{
    static class Program
    {
        /// <summary>
        /// Started by the main program as FrameEditingTool.exe "&lt;frame-sequence folder&gt;".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Main(args));
        }
    }
}
