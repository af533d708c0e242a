/*
 * Handles a new choice in the light effect combo box by working on the shared main window. It
 * refreshes which light controls show, stops the preview storyboard, then applies and saves the
 * effect before restarting it. Afterward it syncs the color radio buttons and the rainbow flag to
 * the chosen effect. All state lives on MainWindow._Window1, so that window must exist before this
 * control raises its event.
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace LormeDex.Parts
{
    /// <summary>
    /// LightTypeList.xaml 的交互逻辑
    /// </summary>
    public partial class LightTypeList : UserControl
    {
        public LightTypeList()
        {
          

            this.InitializeComponent();
            
        }
        private void effectTypeChanged(object sender, EventArgs args)
        {

            // The preview storyboard is stopped before the effect is applied and saved, and
            // restarted only after both are done.
            MainWindow._Window1.myHelper.showHideLightControlItems(comboLightEffect.Text);
            MainWindow._Window1.stopStoryboard();
            MainWindow._Window1.myHelper.lightOffSelect();

            LightAction.changeRgbLightEffect(comboLightEffect.Text);
            // Saves the effect together with the window's current color, brightness, speed and
            // direction under the current profile; brightness and speed are cast to byte on the
            // way.
            LormeDex.tool.XmlHelper.saveCurrentProfileLightEffect(comboLightEffect.Text, MainWindow._Window1.newColorPicked, (byte)MainWindow._Window1.profileBrightness, (byte)MainWindow._Window1.profileSpeed, MainWindow._Window1.newDirection, MainWindow._Window1.currentProfile);
            MainWindow._Window1.beginLightStoryboard();
            if (!Bench.CheckLightType("raindrop"))
            {
                MainWindow._Window1.myStoryboard.stopRain();
            }
            // This test lowercases the text, so "Custom 1" enters here, while the later rainbow
            // check matches only the uppercase "CUSTOM".
            if (comboLightEffect.Text.ToLower().Contains("custom"))
            {
                if (MainWindow._Window1.isPictureOff)
                {
                    // changeOnGoing is raised only while the radio is set from code and cleared
                    // right after.
                    MainWindow._Window1.changeOnGoing = true;
                    MainWindow._Window1.radioColorOff.IsChecked = true;
                    MainWindow._Window1.changeOnGoing = false;
                }
                else
                {
                    MainWindow._Window1.changeOnGoing = true;
                    MainWindow._Window1.radioColorOn.IsChecked = true;
                    MainWindow._Window1.changeOnGoing = false;
                }
                // When switchGameMode returns false, the game list falls back to its first entry.
                if (!MainWindow._Window1.switchGameMode())
                {
                    MainWindow._Window1.myGameList.combo_Game.SelectedIndex = 0;
                }
            }
            else if(MainWindow._Window1.s1Value.Value > 0)
            {
                MainWindow._Window1.changeOnGoing = true;
                // When s1Value is above zero, the color-on radio is checked only if a color has
                // been picked.
                if (MainWindow._Window1.newColorPicked != (int)ActionCode.NONE)
                {
                    MainWindow._Window1.radioColorOn.IsChecked = true;
                }
                MainWindow._Window1.changeOnGoing = false;
            }

            MainWindow._Window1.txtColor.Opacity = 1;
            MainWindow._Window1.btnColor.Opacity = 1;
            MainWindow._Window1.changeOnGoing = false;
            // Every effect named in either branch ends with existRainbowThreads false; any other
            // name leaves the flag as it was.
            if (comboLightEffect.Text == "STATIC" || comboLightEffect.Text == "BREATHING")
            {
                if (MainWindow._Window1.existRainbowThreads == true)
                {
                    MainWindow._Window1.existRainbowThreads = false;
                }
            }
            else if (comboLightEffect.Text == "WAVE" || comboLightEffect.Text == "HEDGE" || comboLightEffect.Text == "ROTATE"
                || comboLightEffect.Text == "RAINDROP" || comboLightEffect.Text == "NEON" || comboLightEffect.Text == "MARQUEE"
                || comboLightEffect.Text == "RIPPLE" || comboLightEffect.Text == "FADE ON KEYPRESS" || comboLightEffect.Text == "FLASH ON KEYPRESS" || comboLightEffect.Text.Contains("CUSTOM"))
            {
                if (MainWindow._Window1.existRainbowThreads == true)
                {
                    MainWindow._Window1.existRainbowThreads = false;
                }
            }
            // Moves keyboard focus to btnNull so the combo box no longer holds it.
            System.Windows.Input.Keyboard.Focus(MainWindow._Window1.btnNull);
        }
    }
}
