/*
 * Runs a small overlay window with two modes: the update view, which has update and close
 * controls, and a yes/no confirmation for data recovery. recoveryData and cancel_click switch
 * between the two views by toggling visibility. The update and the confirmed recovery are handed
 * to the main window. setVisible starts the fade-in or fade-out storyboards. Closing starts the
 * fade-out and arms a timer that hides the window 1.5 s later.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Forms = System.Windows.Forms;

namespace LormeDex
{
    public partial class FusionSetting : Window
    { 
        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so Hide can be called directly from
        /// the handler.
        /// </summary>
        private Forms.Timer aniTimer;
        public FusionSetting()
        {
            InitializeComponent();
            aniTimer = new Forms.Timer();
            aniTimer.Interval = 1500;
            aniTimer.Tick += new EventHandler(aniTimer_Tick);
        }

        public void changePos()
        {
            Top = Native.YPos + 120;
            Left = Native.XPos + 450;
        }
        
        private void close_click(object sender, RoutedEventArgs e)
        {
            // The fade-out plays first; the timer hides the window once its interval has passed.
            setVisible(false);
            aniTimer.Enabled = true;
        }

        public void recoveryData(object sender, RoutedEventArgs e)
        {
            // Swaps the update view for the yes/no confirmation; cancel_click reverses each of
            // these four settings.
            noticeTitle.Visibility = Visibility.Hidden;
            gridUpdate.Visibility = Visibility.Hidden;
            btnClose.Visibility = Visibility.Hidden;
            gridYesNo.Visibility = Visibility.Visible;
        }

        private void cancel_click(object sender, RoutedEventArgs e)
        {
            noticeTitle.Visibility = Visibility.Visible;
            gridUpdate.Visibility = Visibility.Visible;
            btnClose.Visibility = Visibility.Visible;
            gridYesNo.Visibility = Visibility.Hidden;
        }

        private void recoveryDataReal(object sender, RoutedEventArgs e)
        {
            // The confirmation grid stays visible after this call; the window does not switch
            // views or hide itself here.
            MainWindow._Window1.myService.recoveryData();
        }

        private void aniTimer_Tick(object sender, EventArgs e)
        {
            // Disabling the timer first makes it fire once per close.
            aniTimer.Enabled = false;
            Hide();
        }

        public void setVisible(bool bStart)
        {
            if (bStart)
            {
                noticeTitle.Visibility = Visibility.Visible;
                gridUpdate.Visibility = Visibility.Visible;
                btnClose.Visibility = Visibility.Visible;
                gridYesNo.Visibility = Visibility.Hidden;
                // The caller's ShowDialog shows the window (it throws on a window already made
                // visible); the storyboard animates only Opacity.
                var aniFormStart = FindResource("aniFormStart") as Storyboard;
                aniFormStart.Begin(this);
            }
            else
            {
                // The window is made visible before the fade-out so the animation is seen while it
                // plays.
                Visibility = Visibility.Visible;
                var aniFormEnd = FindResource("aniFormEnd") as Storyboard;
                aniFormEnd.Begin(this);
            }
        }

        private void Update_Fusion(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1.doUpdateFirmware();
        }
    }
}
