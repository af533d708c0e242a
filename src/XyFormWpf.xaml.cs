using System;
using System.Windows;
using System.Windows.Input;

namespace LormeDex
{
    /// <summary>
    /// Covers the screen with a nearly transparent window and takes one click: the point clicked
    /// becomes Native.newXPos/newYPos, then the window closes.
    /// </summary>
    public partial class XyFormWpf : Window
    {
        public XyFormWpf()
        {
            InitializeComponent();
        }

        public void InitForm()
        {
            Left = 0;
            Top = 0;
            Width = SystemParameters.PrimaryScreenWidth;
            Height = SystemParameters.PrimaryScreenHeight;
        }

        private void point_click(object sender, MouseButtonEventArgs e)
        {
            // PointToScreen gives physical pixels, the scale of Native.realX/realY used when the
            // point is saved.
            Point point = PointToScreen(e.GetPosition(this));
            Native.newXPos = (int)point.X;
            Native.newYPos = (int)point.Y;
            Close();
        }
    }
}
