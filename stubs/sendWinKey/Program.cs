// Stand-in for sendWinKey.exe, the companion program that LormeDex starts by name when the left
// Windows key is released while LormeDex is in front. It sends the Windows key once (press and
// release of VK_LWIN) and exits.
using System;
using System.Runtime.InteropServices;

namespace sendWinKey
{
    static class Program
    {
        private const byte VK_LWIN = 0x5B;
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        [STAThread]
        static void Main()
        {
            keybd_event(VK_LWIN, 0, KEYEVENTF_EXTENDEDKEY, UIntPtr.Zero);
            keybd_event(VK_LWIN, 0, KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
