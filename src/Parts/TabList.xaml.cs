using System.Windows;
using System.Windows.Controls;

namespace LormeDex.Parts
{
    /// <summary>
    /// The menu above tab_Main: keys (tab 0), lighting (tab 1) and settings (tab 2).
    /// </summary>
    public partial class TabList : UserControl
    {
        public TabList()
        {
            InitializeComponent();
        }

        private void menuAction_click(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1.tab_Main.SelectedIndex = 0;
            MainWindow._Window1.myHelper.changeTabUI(0);
        }

        /// <summary>
        /// doLightControl selects tab 1, calls changeTabUI(1) and restarts the preview of the
        /// current effect.
        /// </summary>
        private void menuLightControl_click(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1.doLightControl();
        }

        /// <summary>
        /// The settings are read again each time the tab is shown, so they follow the current
        /// profile and key matrix.
        /// </summary>
        private void menuSetting_click(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1.tab_Main.SelectedIndex = 2;
            MainWindow._Window1.myHelper.changeTabUI(2);
            MainWindow._Window1.mySettingTab.showSetting();
        }
    }
}
