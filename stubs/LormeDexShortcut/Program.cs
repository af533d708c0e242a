// Stand-in for LormeDexShortcut.exe, the companion program that runs beside LormeDex and switches
// the keyboard to the profile linked to the app in front. It keeps a hidden window titled
// "LormeDexShortcut", which LormeDex notifies with WM_SYNC_LORMEDEX when the links change. It reads
// the links from Hotkey.xml in its own folder: each <App> whose <Profile> is not "null". When the
// program of the foreground window becomes a linked app, it posts WM_SYNC_FUSIONPROFILE, with the
// profile's Id in wParam, to the LormeDex main window. Other messages (WM_SYNC_EFFECTTYPE) are
// ignored.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace LormeDexShortcut
{
    class ShortcutWindow : NativeWindow
    {
        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        private readonly uint MSG_keyboard = RegisterWindowMessage("WM_SYNC_LORMEDEX");
        private readonly uint MSG_Profile = RegisterWindowMessage("WM_SYNC_FUSIONPROFILE");

        // Each linked app's path, in lower case, with its profile's Id.
        private Dictionary<string, int> links = new Dictionary<string, int>();
        private string lastApp = string.Empty;
        private Timer foregroundTimer = new Timer();

        public ShortcutWindow()
        {
            CreateParams cp = new CreateParams();
            cp.Caption = "LormeDexShortcut";
            CreateHandle(cp);
            readLinks();
            foregroundTimer.Interval = 500;
            foregroundTimer.Tick += foregroundTimer_Tick;
            foregroundTimer.Enabled = true;
        }

        private void readLinks()
        {
            links.Clear();
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Hotkey.xml"));
            foreach (XmlNode node in doc.SelectSingleNode("Company").ChildNodes)
            {
                XmlNode app = node.SelectSingleNode("App");
                XmlNode profile = node.SelectSingleNode("Profile");
                if (app != null && profile != null && app.InnerText != "null" && profile.InnerText != "null")
                {
                    links[app.InnerText.ToLower()] = Convert.ToInt32(profile.InnerText);
                }
            }
        }

        private void foregroundTimer_Tick(object sender, EventArgs e)
        {
            string app = string.Empty;
            try
            {
                uint processId;
                GetWindowThreadProcessId(GetForegroundWindow(), out processId);
                app = Process.GetProcessById((int)processId).MainModule.FileName.ToLower();
            }
            catch { }

            if (app == lastApp)
            {
                return;
            }
            lastApp = app;
            int profileId;
            if (links.TryGetValue(app, out profileId))
            {
                IntPtr hWnd = FindWindow(null, "LormeDex");
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, MSG_Profile, (IntPtr)profileId, IntPtr.Zero);
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)MSG_keyboard)
            {
                readLinks();
                return;
            }
            base.WndProc(ref m);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            ShortcutWindow window = new ShortcutWindow();
            Application.Run();
            GC.KeepAlive(window);
        }
    }
}
