using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeDex.Tabs
{
    /// <summary>
    /// Tab 0: the keyboard whose keys open the Action window. Each key button carries its
    /// Helper.keyNames entry in Tag; its tx TextBlock and dot are coloured by Helper when the key
    /// has an assignment.
    /// </summary>
    public partial class ActionTab : UserControl
    {
        public ActionTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every key button's Click comes here. The key becomes MatrixIndex, the Action window
        /// (made once) is placed beside the main window with the key's picture, the shortcut and
        /// app lists are filled, and the window is shown until it hides itself.
        /// </summary>
        private void key_Click(object sender, RoutedEventArgs e)
        {
            Button key = (Button)e.OriginalSource;
            string keyName = key.Tag.ToString();

            MainWindow._Window1.MatrixIndex = MainWindow._Window1.myHelper.getKeyIndex(keyName);
            MainWindow._Window1.getMainPosition();
            if (MainWindow._Window1.actionForm == null)
            {
                MainWindow._Window1.actionForm = new Action();
            }
            MainWindow._Window1.actionForm.changePos(keyName);
            MainWindow._Window1.actionForm.setVisible();

            MainWindow._Window1.PopulateBasics(-1);
            // PopulateApps only appends, so the list is emptied first as Action does.
            MainWindow._Window1._Apps.Clear();
            MainWindow._Window1.myHelper.PopulateApps(-1);

            MainWindow._Window1.actionForm.ShowDialog();
        }
    }
}
