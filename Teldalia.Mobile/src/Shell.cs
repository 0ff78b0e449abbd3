using System;
using System.Runtime.InteropServices;

namespace Teldalia.Mobile {
    [StructLayout(LayoutKind.Sequential)]
    public sealed class ShellExecuteInfo {
        /// <summary>
        /// cbSize is the size of this sequential layout, whatever the size of a pointer.
        /// </summary>
        public UInt32 cbSize = (UInt32)Marshal.SizeOf(typeof(ShellExecuteInfo));
        /// <summary>
        /// fMask 0x40 is what causes hProcess to be filled in on return, and Execute returns that
        /// value.
        /// </summary>
        public UInt32 fMask = 0x40;
        public IntPtr hwnd = IntPtr.Zero;
        public IntPtr lpVerb = IntPtr.Zero;
        public IntPtr lpFile = IntPtr.Zero;
        public IntPtr lpParameters = IntPtr.Zero;
        public IntPtr lpDirectory = IntPtr.Zero;
        public Int32 nShow = 0;
        public IntPtr hInstApp = IntPtr.Zero;
        public IntPtr lpIDList = IntPtr.Zero;
        public IntPtr lpClass = IntPtr.Zero;
        public IntPtr hkeyClass = IntPtr.Zero;
        public UInt32 dwHotKey = 0;
        public IntPtr hIcon = IntPtr.Zero;
        public IntPtr hProcess = IntPtr.Zero;
    }
    //it really holds PROCESS_INFORMATION structure
    [StructLayout(LayoutKind.Sequential)]
    public sealed class ProcessInfo {
        public IntPtr hProcess = IntPtr.Zero;
        public IntPtr hThread = IntPtr.Zero;
        public int dwProcessID = 0;
        public int dwThreadID = 0;
    }

    public class Shell {
        [DllImport("coredll", SetLastError = true)]
        static extern bool ShellExecuteEx(ShellExecuteInfo ex);
        [DllImport("coredll", SetLastError = true)]
        static extern bool CreateProcess(string pszImageName, string pszCmdLine, IntPtr psaProcess, IntPtr psaThread, Int32 fInheritHandles, Int32 fdwCreate, IntPtr pvEnvironment, IntPtr pszCurDir, IntPtr psiStartInfo, ProcessInfo pi);
        [DllImport("CoreDll.DLL", SetLastError = true)]
        static extern int CreateProcess(string imageName, string cmdLine, IntPtr lpProcessAttributes,IntPtr lpThreadAttributes, int boolInheritHandles, int dwCreationFlags,IntPtr lpEnvironment,IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi);
        [DllImport("CoreDll.dll")]
        static extern int GetLastError();

        public static IntPtr Execute(string FileName) {
            try {
                ShellExecuteInfo info = new ShellExecuteInfo();
                // The char arrays stay pinned so their addresses remain valid during the native
                // call. These handles are never freed.
                GCHandle fileHandle = GCHandle.Alloc((FileName + '\0').ToCharArray(), GCHandleType.Pinned);
                // The pinned array's address is that of its first character.
                info.lpFile = fileHandle.AddrOfPinnedObject();
                info.nShow = 0;
                GCHandle verbHandle = GCHandle.Alloc(("Open" + '\0').ToCharArray(), GCHandleType.Pinned);
                info.lpVerb = verbHandle.AddrOfPinnedObject();
                // The result of ShellExecuteEx is ignored. On failure, hProcess stays zero.
                ShellExecuteEx(info);
                return info.hProcess;
            } catch {
                return IntPtr.Zero;
            }
        }
        public static bool CreateProcess(string AppName, string AppParameter, ProcessInfo pi) {
            try {
                // The caller's pi receives the process and thread; without one a fresh ProcessInfo
                // is passed.
                return CreateProcess(AppName, AppParameter, IntPtr.Zero, IntPtr.Zero,
                    0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, pi ?? new ProcessInfo());
            } catch {
                try {
                    if (pi == null)
                        pi = new ProcessInfo();
                    // allocate some small block, uninitialized
                    // if you don't want to use this, use StructLayoutAttribute for STARTUPINFO struct and manually
                    // initialize it
                    byte[] si = new byte[128];
                    // its safer to not use out keyword, so there's definetely space
                    if(CreateProcess(AppName, AppParameter, IntPtr.Zero, IntPtr.Zero,
                        0, 0, IntPtr.Zero, IntPtr.Zero, si, pi) == 0)
                    {
                        return false;
                    }else
                        return true;
                   
                } catch {
                    return false;
                }
            }
        }
    }
}
