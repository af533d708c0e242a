using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeDex.Tabs
{
    /// <summary>
    /// Tab 2: the app linked to the current profile and the Windows-key lock.
    /// </summary>
    public partial class SettingTab : UserControl
    {
        public SettingTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Refills the app list from Hotkey.xml with the app of the current profile selected, and
        /// ticks the lock box when the Windows key's matrix bytes 72..75 are not 00 00 E3 00. Both
        /// are set from code, which the handlers below do not react to.
        /// </summary>
        public void showSetting()
        {
            MainWindow._Window1._AppsProfile.Clear();
            comboboxAppProfile.ItemsSource = MainWindow._Window1._AppsProfile;
            comboboxAppProfile.SelectedIndex = MainWindow._Window1.myHelper.PopulateAppsProfile();

            if (MainWindow._Window1.myService.GetByteInKeyMatrix(72 + 0) == 0x00 && MainWindow._Window1.myService.GetByteInKeyMatrix(72 + 1) == 0x00 && MainWindow._Window1.myService.GetByteInKeyMatrix(72 + 2) == 0xe3 && MainWindow._Window1.myService.GetByteInKeyMatrix(72 + 3) == 0x0)
            {
                lwCheckBox.IsChecked = false;
            }
            else
            {
                lwCheckBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Hooked to DropDownClosed, so only a choice of the user acts. The first entry is the
        /// "Select game or App" caption and does nothing; "Apps New +" lets profileTimer_Tick ask
        /// for a program and add it; any other entry links that app to the current profile.
        /// </summary>
        private void appProfileChanged(object sender, EventArgs args)
        {
            HotkeyMacro item = comboboxAppProfile.SelectedItem as HotkeyMacro;
            if (item == null || comboboxAppProfile.SelectedIndex == 0)
                return;

            if (item.Title == "Apps New +")
            {
                MainWindow._Window1.profileTimer.Enabled = true;
                return;
            }

            // Hotkey.xml keeps the profile's Id, which PopulateAppsProfile compares with the Id
            // at position currentProfile in _Profiles; item.No holds the app's ID in Hotkey.xml.
            MainWindow._Window1.myHelper.SaveApp2Profile(item.No, LormeDex.tool.XmlHelper.getProfileId(MainWindow._Window1.currentProfile));
            MainWindow._Window1.synchNorranoShortcutTimer.Enabled = true;
        }

        /// <summary>
        /// Click fires only for the user, not when synchWinkeyTimer_Tick sets IsChecked. Checked
        /// clears the Windows key's matrix entry (bytes 72..75) to 00 00 00 00, unchecked puts
        /// back 00 00 E3 00; the matrix is then written to the keyboard and the companion program
        /// is told 3.5 s later.
        /// </summary>
        private void lwCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (lwCheckBox.IsChecked == true)
            {
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 0, 0x00);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 1, 0x00);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 2, 0x00);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 3, 0x00);
            }
            else
            {
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 0, 0x00);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 1, 0x00);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 2, 0xe3);
                MainWindow._Window1.myService.UpdateKeyMatrixOneByte(72 + 3, 0x00);
            }
            MainWindow._Window1.myService.SetKeyMatrixValue();
            MainWindow._Window1.synchWinkey2SSTimer.Enabled = true;
        }
    }
}
