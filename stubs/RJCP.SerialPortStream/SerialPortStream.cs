// Stands in for the RJCP.SerialPortStream library (RJCP.IO.Ports): only the members GdcAdapterHart uses.
// The port (a tty, e.g. one end of a socat pty pair) is opened as a file; a reader thread collects what
// arrives and raises DataReceived. Line settings are kept, not applied (a pty has none; use stty for a real tty).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace RJCP.IO.Ports
{
    /// <summary>
    /// Parity, StopBits and Handshake carry only these values, while the library also has Mark and
    /// Space parity, One5 stop bits and the XOn, Rts and Dtr handshakes.
    /// </summary>
    public enum Parity { None, Odd, Even }

    public enum StopBits { One, Two }

    public enum Handshake { None }

    public class SerialDataReceivedEventArgs : EventArgs { }

    public class SerialPortStream
    {
        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] static extern int poll(ref PollFd fds, uint nfds, int timeout);

        const int O_RDWR = 2, O_NOCTTY = 0x100, POLLIN = 1;

        int fd = -1;
        Thread reader;
        readonly List<byte> received = new List<byte>();

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }

        public event EventHandler<SerialDataReceivedEventArgs> DataReceived;

        public bool IsOpen { get { return fd >= 0; } }

        public int BytesToRead { get { lock (received) return received.Count; } }

        public void Open()
        {
            if (IsOpen) throw new InvalidOperationException("Port already open");
            int handle = open(PortName, O_RDWR | O_NOCTTY);
            if (handle < 0) throw new System.IO.IOException("Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")");
            fd = handle;
            reader = new Thread(() => readLoop(handle)) { IsBackground = true, Name = "SerialPortStream " + PortName };
            reader.Start();
        }

        void readLoop(int handle)
        {
            byte[] buffer = new byte[256];
            PollFd pollFd = new PollFd { fd = handle, events = POLLIN };
            while (fd == handle)
            {
                pollFd.revents = 0;
                if (poll(ref pollFd, 1, 100) <= 0 || fd != handle) continue;
                int count = (int)read(handle, buffer, (IntPtr)buffer.Length);
                if (count <= 0) { Thread.Sleep(10); continue; }
                lock (received)
                {
                    for (int i = 0; i < count; i++) received.Add(buffer[i]);
                }
                DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
            }
            close(handle);
        }

        /// <summary>
        /// Returns at once, with 0 when nothing has arrived, while RJCP's Read waits for data until
        /// its ReadTimeout.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen) throw new InvalidOperationException("Port not open");
            byte[] data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            for (int done = 0; done < count;)
            {
                int n = (int)write(fd, data, (IntPtr)(count - done));
                if (n < 0) throw new System.IO.IOException("Cannot write to " + PortName);
                done += n;
                if (done < count) Array.Copy(data, n, data, 0, count - done);
            }
        }

        public void Close()
        {
            Thread running = reader;
            fd = -1;
            reader = null;
            if (running != null && running != Thread.CurrentThread) running.Join();
            lock (received) received.Clear();
        }
    }
}
