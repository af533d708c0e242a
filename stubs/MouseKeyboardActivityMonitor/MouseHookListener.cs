// Stand-in for the outside MouseKeyboardActivityMonitor library, which no package registry serves.
// While enabled, it sees the mouse messages of the program's own Windows Forms message loops
// (a message filter) and raises MouseClick for a released button and MouseWheel for a wheel turn.
// Disabling it removes the filter.
using System;
using System.Windows.Forms;
using MouseKeyboardActivityMonitor.WinApi;

namespace MouseKeyboardActivityMonitor
{
    public class MouseHookListener : IMessageFilter
    {
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_XBUTTONUP = 0x020C;

        private bool enabled;

        public event MouseEventHandler MouseClick;
        public event MouseEventHandler MouseWheel;

        public MouseHookListener(Hooker hooker)
        {
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value == enabled)
                {
                    return;
                }
                enabled = value;
                if (enabled)
                {
                    Application.AddMessageFilter(this);
                }
                else
                {
                    Application.RemoveMessageFilter(this);
                }
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            long wParam = m.WParam.ToInt64();
            long lParam = m.LParam.ToInt64();
            int x = (short)(lParam & 0xFFFF);
            int y = (short)((lParam >> 16) & 0xFFFF);
            MouseButtons button = MouseButtons.None;

            switch (m.Msg)
            {
                case WM_LBUTTONUP:
                    button = MouseButtons.Left;
                    break;
                case WM_RBUTTONUP:
                    button = MouseButtons.Right;
                    break;
                case WM_MBUTTONUP:
                    button = MouseButtons.Middle;
                    break;
                case WM_XBUTTONUP:
                    button = ((wParam >> 16) & 0xFFFF) == 1 ? MouseButtons.XButton1 : MouseButtons.XButton2;
                    break;
                case WM_MOUSEWHEEL:
                    if (MouseWheel != null)
                    {
                        MouseWheel(this, new MouseEventArgs(MouseButtons.None, 0, x, y, (short)((wParam >> 16) & 0xFFFF)));
                    }
                    return false;
                default:
                    return false;
            }
            if (MouseClick != null)
            {
                MouseClick(this, new MouseEventArgs(button, 1, x, y, 0));
            }
            // The message goes on to its window as it would past a global hook.
            return false;
        }
    }
}
