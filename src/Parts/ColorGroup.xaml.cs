/*
 * Handles clicks on the colour buttons. Each click maps the button's Tag to a colour index from 1
 * to 7 and stores it in MainWindow._Window1.newColorPicked. It then updates the window's picker
 * and colour preview and disables the clicked button. Finally it refreshes the RGB box, enables
 * the button timer, saves, and switches the colour radio button on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LormeDex.Parts
{
    /// <summary>
    /// ColorGroup.xaml 的互動邏輯
    /// </summary>
    public partial class ColorGroup : System.Windows.Controls.UserControl
    {
        public ColorGroup()
        {
            InitializeComponent();
        }

        private void colorButtons_Click(object sender, RoutedEventArgs e)
        {
            // When the effect combo shows a custom effect, the click is ignored unless
            // checkFillNewCustomColor returns true. For built-in effects the click always
            // proceeds.
            if (!MainWindow._Window1.myHelper.checkFillNewCustomColor() &&
                 MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                return;

            Button thisButton = (Button)sender;
            String tagName = thisButton.Tag.ToString();

            // Tags are matched exactly and case-sensitively. Any tag other than the six named
            // colours falls through to index 7, which is white.
            if (tagName == "red")
                MainWindow._Window1.newColorPicked = 1;
            else if (tagName == "orange")
                MainWindow._Window1.newColorPicked = 5;
            else if (tagName == "yellow")
                MainWindow._Window1.newColorPicked = 3;
            else if (tagName == "green")
                MainWindow._Window1.newColorPicked = 2;
            else if (tagName == "blue")
                MainWindow._Window1.newColorPicked = 4;
            else if (tagName == "purple")
                MainWindow._Window1.newColorPicked = 6;
            else
                MainWindow._Window1.newColorPicked = 7;

            switch (MainWindow._Window1.newColorPicked)
            {
                case 1:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb(255, 0, 0);
                    MainWindow._Window1.myColor.Background = Brushes.Red;
                    // Only the clicked colour's button is disabled here; the other buttons keep
                    // their current state.
                    btnRed.IsEnabled = false;
                    break;
                case 2:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb(0, 255, 0);
                    MainWindow._Window1.myColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0x00, 0xff, 0));
                    btnGreen.IsEnabled = false;
                    break;
                case 3:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb(255, 255, 0);
                    MainWindow._Window1.myColor.Background = Brushes.Yellow;
                    btnYellow.IsEnabled = false;
                    break;
                case 4:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromArgb(255, 77, 104, 215);
                    MainWindow._Window1.myColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0x00, 255));
                    btnBlue.IsEnabled = false;
                    break;
                case 5:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb(255, 113, 0);
                    MainWindow._Window1.myColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 113, 0));
                    btnOrange.IsEnabled = false;
                    break;
                case 6:
                    MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb(128, 0, 128);
                    MainWindow._Window1.myColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 191, 95, 238));
                    btnPurple.IsEnabled = false;
                    break;
                case 7:
                    // White sets the picker's Value rather than SelectedColour.
                    MainWindow._Window1.picker.Value = 1000;
                    MainWindow._Window1.myColor.Background = Brushes.White;
                    btnWhite.IsEnabled = false;
                    break;
            }

            MainWindow._Window1.myHelper.changeRGBbox();

            MainWindow._Window1.buttonTimer.Enabled = true;

            // When s1Value is 0, the click raises it to 100 and sets newLight to 50 before
            // virtualSave runs, so a save from this path never stores a zero slider.
            if (MainWindow._Window1.s1Value.Value == 0)
            {
                MainWindow._Window1.s1Value.Value = 100;
                MainWindow._Window1.newLight = 50;
            }

            MainWindow._Window1.myService.virtualSave(true);
            // changeOnGoing is true only while IsChecked is being set, so any code that reads the
            // flag during that change sees true. It is cleared right after.
            MainWindow._Window1.changeOnGoing = true;
            MainWindow._Window1.radioColorOn.IsChecked = true;
            MainWindow._Window1.changeOnGoing = false;
        }
    }
}
