using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace CalvoTia.Tests
{
    /// <summary>
    /// A pseudo-terminal standing for a printer's serial port: the drivers open <see cref="Path"/> with
    /// System.IO.Ports and what they write is collected from the other side.
    /// </summary>
    public sealed class PrinterPort : IDisposable
    {
        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern int ptsname_r(int fd, byte[] buf, nint len);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern nint read(int fd, byte[] buf, nint count);
        [DllImport("libc")] static extern nint write(int fd, byte[] buf, nint count);

        private readonly int _master, _held;
        private readonly StringBuilder _written = new StringBuilder();

        public string Path { get; }

        public PrinterPort()
        {
            const int O_RDWR = 2, O_NOCTTY = 0x100;
            _master = posix_openpt(O_RDWR | O_NOCTTY);
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
                throw new IOException("no pseudo-terminal");
            var name = new byte[128];
            ptsname_r(_master, name, name.Length);
            Path = Encoding.ASCII.GetString(name).TrimEnd('\0');
            // Held open so the master side keeps reading while a driver closes and reopens the port.
            _held = open(Path, O_RDWR | O_NOCTTY);
            new Thread(() =>
            {
                var buf = new byte[512];
                nint n;
                while ((n = read(_master, buf, buf.Length)) > 0)
                    lock (_written) _written.Append(Encoding.ASCII.GetString(buf, 0, (int)n));
            }) { IsBackground = true }.Start();
        }

        /// <summary>What the driver has written so far, once it holds text or 2 s have passed.</summary>
        public string Written(string text = null)
        {
            for (int i = 0; i < 40; i++)
            {
                lock (_written)
                    if (_written.Length > 0 && (text == null || _written.ToString().Contains(text)))
                        break;
                Thread.Sleep(50);
            }
            lock (_written) return _written.ToString();
        }

        /// <summary>The printer's answer: a line the driver reads back from the port.</summary>
        public void Answer(string line)
        {
            var buf = Encoding.ASCII.GetBytes(line + "\n");
            write(_master, buf, buf.Length);
        }

        public void Dispose()
        {
            close(_held);
            close(_master);
        }
    }
}
