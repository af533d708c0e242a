using System.Windows;

namespace LormeDex
{
    /// <summary>
    /// Confirms creating or deleting a profile; MainWindow._Window1.profileAction ("create" or
    /// "delete") chooses the mode and carries "cancel" back. The buttons only hide it, so one
    /// instance is shown again.
    /// </summary>
    public partial class profileCaution : Window
    {
        public profileCaution()
        {
            this.InitializeComponent();
        }

        private void cancelClick(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1.profileAction = "cancel";
            Hide();
        }

        private void createClick(object sender, RoutedEventArgs e)
        {
            // In create mode the typed name becomes the new profile's caption; the caller turns an
            // empty name into "untitled".
            if (MainWindow._Window1.profileAction == "create")
            {
                MainWindow._Window1.newProfileName = profileTitle.Text;
            }
            Hide();
        }

        public void changePos()
        {
            Left = Native.XPos + 490;
            Top = Native.YPos + 200;
            if (MainWindow._Window1.profileAction == "create")
            {
                noticeTitle.Text = "Name of the new profile:";
                profileTitle.Text = "";
                profileTitle.Visibility = Visibility.Visible;
            }
            else
            {
                noticeTitle.Text = "Delete this profile?";
                profileTitle.Visibility = Visibility.Collapsed;
            }
        }
    }
}
