/*
 * Asks for a profile name and reports back through MainWindow._Window1.profileAction. changePos
 * positions the window and clears the value, OK stores the typed title, and Cancel stores
 * "cancel".
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeDex
{
    /// <summary>
    /// modifyProfileName.xaml 的交互逻辑
    /// </summary>
    public partial class modifyProfileName : Window
    {
        public modifyProfileName()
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
            try
            {
                // Empty text leaves profileAction empty (changePos clears it), so the name is kept.
                if (profileTitle.Text.Length > 0)
                {
                    MainWindow._Window1.profileAction = profileTitle.Text;
                }
                Hide();
            }
            catch
            {
                
            }
        }

        public void changePos(int index)
        {
            // Sits 490 to the right of and 200 below the stored position; clearing profileAction
            // here keeps an earlier answer from carrying over.
            Left = Native.XPos + 490;
            Top = Native.YPos + 200;
            MainWindow._Window1.profileAction = "";
        }
    }
}
