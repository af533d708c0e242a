// Stand-in for savingbar.exe, the companion program that LormeDex starts by name while it writes
// to the keyboard and kills when the write is done. It shows a small borderless, topmost
// "Saving..." window with a running (marquee) progress bar until the process is killed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace savingbar
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.TopMost = true;
            form.ShowInTaskbar = false;
            form.ClientSize = new Size(240, 60);
            form.BackColor = Color.FromArgb(32, 32, 32);

            Label label = new Label();
            label.Text = "Saving...";
            label.ForeColor = Color.White;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.SetBounds(10, 6, 220, 22);

            ProgressBar bar = new ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.MarqueeAnimationSpeed = 30;
            bar.SetBounds(10, 32, 220, 16);

            form.Controls.Add(label);
            form.Controls.Add(bar);

            Application.Run(form);
        }
    }
}
