using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LormeDex;
using Xunit;

namespace LormeDex.Tests
{
    public class MouseDialogTests
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        // Puts a mouse message in the form's queue, so it passes the message loop as a real click
        // on the form does (Mono has its own queue, reached through its XplatUI layer).
        private static void Post(Form form, int msg)
        {
            IntPtr point = (IntPtr)((20 << 16) | 20);
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            if (xplat == null)
            {
                PostMessage(form.Handle, msg, IntPtr.Zero, point);
                return;
            }
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null,
                new[] { typeof(IntPtr), xplat.Assembly.GetType("System.Windows.Forms.Msg"), typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { form.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, msg), IntPtr.Zero, point });
        }

        // Shows the form modally and clicks it once; the form is closed after 3 s if the click
        // does not close it. Returns true when the click closed it.
        private static bool ShowAndClick(Form form, int down, int up)
        {
            bool closedByClick = true;
            System.Windows.Forms.Timer timeout = new System.Windows.Forms.Timer();
            timeout.Interval = 3000;
            timeout.Tick += (s, e) => { timeout.Stop(); closedByClick = false; form.Close(); };
            form.Shown += (s, e) => { Post(form, down); Post(form, up); timeout.Start(); };
            form.ShowDialog();
            timeout.Dispose();
            return closedByClick;
        }

        private static void RunOnStaThread(ThreadStart body)
        {
            Exception failure = null;
            Thread thread = new Thread(() => { try { body(); } catch (Exception ex) { failure = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(30000), "the dialogs did not return");
            if (failure != null)
            {
                throw new Exception("dialog thread failed", failure);
            }
        }

        [Fact]
        public void LeftAndRightClicksAreRecordedAndCloseTheDialogThenTheHookIsReleased()
        {
            RunOnStaThread(() =>
            {
                Native.isMouseLeft = false;
                MouseDialog left = new MouseDialog();
                left.InitForm();
                Assert.True(ShowAndClick(left, WM_LBUTTONDOWN, WM_LBUTTONUP));
                Assert.True(Native.isMouseLeft);

                MouseDialog right = new MouseDialog();
                right.InitForm();
                Assert.True(ShowAndClick(right, WM_RBUTTONDOWN, WM_RBUTTONUP));
                Assert.False(Native.isMouseLeft);

                // With both dialogs closed, a left click elsewhere in the program changes nothing.
                Assert.False(ShowAndClick(new Form(), WM_LBUTTONDOWN, WM_LBUTTONUP));
                Assert.False(Native.isMouseLeft);
            });
        }
    }
}
