/*
 * A small dialog edits one step of a recorded action. changePos places it relative to Native.XPos
 * and Native.YPos and shows the controls that suit Native.dropOption. SetXY fills in a coordinate
 * pair, and the OK button checks a time interval and stores it in Native.newTimeInterval. Both
 * buttons hide the window instead of closing it, so the same instance can be shown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeDex
{
    /// <summary>
    /// DlgTime.xaml 的交互逻辑
    /// </summary>
    public partial class DlgTime : Window
    {
        public DlgTime()
        {
            this.InitializeComponent();

        }

        #region ChangePosTo
        public void changePos()
        {
            // The offsets are fixed, so the dialog sits 485 to the right of and 240 below the
            // stored position; an XPos of 100 gives a Left of 585.
            Top = Native.YPos + 240;
            Left = Native.XPos + 485;
            // Only the hold-enter mouse option shows the interval box and OK button, and the
            // two-point option shows only the coordinate panel. A dropOption that matches no
            // branch leaves every visibility as it was.
            if (Native.dropOption == (int)ActionCode.MLEFTCLICKHOLDENTER)
            {
                label1.Visibility = Visibility.Visible;
                label1.Content = Native.TimeEdit;
                txtTimeInterval.Visibility = Visibility.Visible;
                button1.Visibility = Visibility.Visible;
                xypoint.Visibility = Visibility.Hidden;
            }
            else if (Native.dropOption == (int)ActionCode.MLEFTCLICK)
            {
                label1.Visibility = Visibility.Visible;
                label1.Content = Native.MouseInputStr;
                txtTimeInterval.Visibility = Visibility.Hidden;
                button1.Visibility = Visibility.Hidden;
                xypoint.Visibility = Visibility.Hidden;
            }
            else if (Native.dropOption == (int)ActionCode.MRIGHTCLICK)
            {
                label1.Visibility = Visibility.Visible;
                label1.Content = Native.MouseInputStr;
                txtTimeInterval.Visibility = Visibility.Hidden;
                button1.Visibility = Visibility.Hidden;
                xypoint.Visibility = Visibility.Hidden;
            }
            else if (Native.dropOption == (int)ActionCode.KEYBOARDINPUT)
            {
                label1.Visibility = Visibility.Visible;
                label1.Content = Native.KeyboardInputStr;
                txtTimeInterval.Visibility = Visibility.Hidden;
                button1.Visibility = Visibility.Hidden;
                xypoint.Visibility = Visibility.Hidden;
            }
            else if (Native.dropOption == (int)ActionCode.KEYBOARDHOLDENTER)
            {
                label1.Visibility = Visibility.Visible;
                label1.Content = Native.KeyboardInputStr;
                txtTimeInterval.Visibility = Visibility.Hidden;
                button1.Visibility = Visibility.Hidden;
                xypoint.Visibility = Visibility.Hidden;
            }
            else if (Native.dropOption == (int)ActionCode.MLEFTCLICKHOLDEN2POINT)
            {
                label1.Visibility = Visibility.Hidden;
                txtTimeInterval.Visibility = Visibility.Hidden;
                button1.Visibility = Visibility.Hidden;
                xypoint.Visibility = Visibility.Visible;
            }
        }
        #endregion ChangePosTo

        #region SetXY

        public void SetXY(int x0, int y0)
        {
            // Coordinates are shown as plain decimal text in the px and py labels.
            px.Content = x0.ToString();
            py.Content = y0.ToString();
        }
        #endregion SetXY

        #region btn ok - Click
        // ok btn.Click Respond
        private void ok_click(object sender, RoutedEventArgs e)
        {
            // The interval is reset to 160 before parsing, so it holds 160 whenever the input is
            // rejected and the dialog stays open.
            Native.newTimeInterval = 160;

            try
            {
                // Empty or non-numeric text throws FormatException and too-large values throw
                // OverflowException; the catch below handles both.
                Int32 addtime = Convert.ToInt32(txtTimeInterval.Text);
                // Both bounds are exclusive: "500" is stored and hides the dialog, while "0" or
                // "65535" clears the box instead.
                if ((addtime > 0) && (addtime < 65535))
                {
                    Native.newTimeInterval = addtime;
                    Hide();
                }
                else
                {
                    txtTimeInterval.Text = "";
                }
            }
            catch
            {
                txtTimeInterval.Text = "";

            }
        }
        #endregion btn ok - Click

        private void imgS_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover images come from the main window, so both buttons swap between the same
            // btnOver and btnOff sources.
            imgS.Source = MainWindow._Window1.btnOver;
        }

        private void imgS_MouseLeave(object sender, MouseEventArgs e)
        {
            imgS.Source = MainWindow._Window1.btnOff;
        }

        private void imgC_MouseLeave(object sender, MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOff;
        }

        private void imgC_MouseEnter(object sender, MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOver;
        }

        // cancel btn.Click Respond
        private void cancel_click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

    }
}
