/*
 * Simulates a serial device for the rotary tests on a Unix pseudo-terminal, through libc calls.
 * The constructor opens the master side and starts a background reader, and the plug-in opens the
 * slave path given in Port. The reader splits incoming bytes into commands at the end character
 * and records each one in Commands. It then asks the answer function for a reply, which is written
 * at once or from a one-shot timer. Dispose stops the reader before it closes the master
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace LORBELIX.Tests.Rotary
{
    /// <summary>
    /// A fake rotary device on a pseudo-terminal: the plug-in opens <see cref="Port"/>, each command line it sends is
    /// recorded and passed to the answer function, whose reply (if any) is written back after the given delay.
    /// </summary>
    sealed class FakeDevice : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>
        /// Non-blocking mode makes read return at once when nothing is waiting, so the reader loop
        /// keeps checking stop instead of blocking. O_NOCTTY keeps the terminal from becoming the
        /// controlling terminal of the test process.
        /// </summary>
        const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        readonly int fd;
        readonly char end;
        readonly Func<string, (string reply, int delayMs)?> answer;
        readonly Thread reader;
        volatile bool stop;
        /// <summary>
        /// The one-shot timers are kept here so they stay referenced until they fire, because an
        /// unreferenced System.Threading.Timer can be collected before it fires.
        /// </summary>
        readonly List<Timer> timers = new List<Timer>();
        /// <summary>
        /// The reader thread fills this list, and every access locks the list itself, as Received
        /// does.
        /// </summary>
        public readonly List<string> Commands = new List<string>();
        public string Port { get; }

        /// <param name="end">the character that ends a command</param>
        public FakeDevice(char end, Func<string, (string reply, int delayMs)?> answer)
        {
            this.end = end;
            this.answer = answer;
            fd = posix_openpt(O_RDWR | O_NOCTTY | O_NONBLOCK);
            // The slave side named by ptsname can be opened only after both grantpt and unlockpt
            // have succeeded.
            if (fd < 0 || grantpt(fd) != 0 || unlockpt(fd) != 0)
                throw new InvalidOperationException("no pseudo-terminal");
            Port = Marshal.PtrToStringAnsi(ptsname(fd));
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
        }

        public bool Received(string command) { lock (Commands) return Commands.Contains(command); }

        public void Send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            write(fd, bytes, (IntPtr)bytes.Length);
        }

        void Read()
        {
            byte[] buf = new byte[256];
            StringBuilder line = new StringBuilder();
            while (!stop)
            {
                int n = (int)read(fd, buf, (IntPtr)buf.Length);
                if (n <= 0) { Thread.Sleep(5); continue; } // nothing yet, or no one has the port open
                // A command can arrive across several reads, so the partial text stays in line
                // until the end character comes. The end character itself is never recorded.
                foreach (char c in Encoding.ASCII.GetString(buf, 0, n))
                {
                    if (c != end) { line.Append(c); continue; }
                    string cmd = line.ToString();
                    line.Clear();
                    lock (Commands) Commands.Add(cmd);
                    var r = answer(cmd);
                    if (r == null) continue;
                    // A zero delay writes from the reader thread itself. Otherwise the timer fires
                    // once (its period is Infinite) and skips the write if Dispose has already set
                    // stop.
                    if (r.Value.delayMs == 0) Send(r.Value.reply);
                    else { var reply = r.Value.reply; timers.Add(new Timer(_ => { if (!stop) Send(reply); }, null, r.Value.delayMs, Timeout.Infinite)); }
                }
            }
        }

        public void Dispose()
        {
            stop = true;
            // Joining first keeps the reader from calling read on a closed descriptor. The wait is
            // short because an idle pass sleeps only 5 ms.
            reader.Join();
            close(fd);
        }
    }
}
