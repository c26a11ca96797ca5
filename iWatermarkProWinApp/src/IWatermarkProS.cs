using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace iWatermarkProWinApp
{
    /// <summary>
    /// Keeps the program to one running instance. The first start holds a named mutex until Stop;
    /// a later start hands its command line to the first one (read by MainWindow.WndProc) and ends.
    /// </summary>
    public class IWatermarkProS
    {
        public static readonly IWatermarkProS Instance = new IWatermarkProS();

        /// <summary>
        /// The window message a later start posts to every top-level window; wParam is its process
        /// id, which names the memory-mapped file that holds its arguments.
        /// </summary>
        public readonly int WM_SHOWFIRSTINSTANCE = WinApi.RegisterWindowMessage("WM_SHOWFIRSTINSTANCE|iWatermarkProSingleInstance");

        private Mutex _mutex;

        /// <summary>
        /// True for the first instance, which then owns the mutex.
        /// </summary>
        public bool Start()
        {
            bool createdNew;
            _mutex = new Mutex(true, "iWatermarkProSingleInstanceMutex", out createdNew);
            return createdNew;
        }

        public void Stop()
        {
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Dispose();
                _mutex = null;
            }
        }

        /// <summary>
        /// Writes args ('|'-joined UTF-8, args[0] the program's path) into a memory-mapped file named
        /// from this process id, with the byte length at offset 10 and the text at offset 14, posts
        /// WM_SHOWFIRSTINSTANCE and waits until the first instance has read them and released the
        /// semaphore. The semaphore exists before the post, so the receiver knows a sender waits.
        /// </summary>
        public void SendArguments(string[] args)
        {
            int processId = Process.GetCurrentProcess().Id;
            byte[] arguments = Encoding.UTF8.GetBytes(string.Join("|", args));
            bool createdNew;
            using (Semaphore semaphore = new Semaphore(0, 4, "iWatermarkProSingleInstanceSemaphore", out createdNew))
            using (MemoryMappedFile mmf = MemoryMappedFile.CreateNew(globalDefines.MemoryMappedFileName + processId.ToString(), 14 + arguments.Length))
            {
                using (MemoryMappedViewAccessor accessor = mmf.CreateViewAccessor())
                {
                    accessor.Write(10, arguments.Length);
                    accessor.WriteArray(14, arguments, 0, arguments.Length);
                }
                WinApi.PostMessage((IntPtr)WinApi.HWND_BROADCAST, WM_SHOWFIRSTINSTANCE, (IntPtr)processId, IntPtr.Zero);
                // A first instance that is not answering (still starting, or in quiet mode) is not
                // waited for forever.
                semaphore.WaitOne(10000);
            }
        }

        public static class WinApi
        {
            public const int HWND_BROADCAST = 0xffff;
            private const int SW_RESTORE = 9;

            [DllImport("user32", CharSet = CharSet.Unicode)]
            public static extern int RegisterWindowMessage(string message);

            [DllImport("user32")]
            public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

            [DllImport("user32")]
            private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

            [DllImport("user32")]
            private static extern bool SetForegroundWindow(IntPtr hwnd);

            [DllImport("user32")]
            private static extern bool IsIconic(IntPtr hwnd);

            /// <summary>
            /// Restores the window when minimised and brings it to the front.
            /// </summary>
            public static void ShowToFront(IntPtr window)
            {
                if (IsIconic(window))
                    ShowWindow(window, SW_RESTORE);
                SetForegroundWindow(window);
            }
        }
    }
}
