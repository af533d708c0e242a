/*
 * Keeps the colour controls on MainWindow._Window1 in step: the decimal R, G and B boxes, the
 * six-digit hex box and the colour picker. A confirmed colour is committed by storing its bytes,
 * painting myColor, calling myService.virtualSave(true) and checking radioColorOn. The brightness
 * slider s1Value feeds each effect's preview in one of two ways: it goes raw to
 * myHelper.setKeyboardOpacity, or it is divided by 100 and set as a WPF Opacity. Key handlers
 * clamp or clear bad input before the commit path runs. Rgb_Change only refills the decimal boxes,
 * so a later Return in one of them commits the colour. The class's only state of its own is
 * randomColorIndex, which convert2Color advances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ColourPicker.Model;
using LormeDex;

namespace LormeDex
{
    public static class Bench
    {
        /// <summary>
        /// Position in the seven-colour cycle that convert2Color uses for choice 8. Being static,
        /// it persists across calls and runs from 1 to 7, wrapping back to 1 after 7.
        /// </summary>
        private static int randomColorIndex = 1;
        /// <summary>
        /// Commits the colour typed into the three decimal boxes. The picker and hex box are always
        /// updated first. The bytes are stored, the swatch painted and the state saved only when
        /// myHelper.checkFillNewCustomColor() returns true.
        /// </summary>
        static public void modifyColorFields()
        {
            // Any empty box ends the call with nothing changed. Non-numeric text is not caught
            // here, so Convert.ToInt32 throws to the caller; in the key handlers below, that
            // clears the box whose handler was running.
            if (MainWindow._Window1.txtRcolor.Text.Length < 1 || MainWindow._Window1.txtGcolor.Text.Length < 1 || MainWindow._Window1.txtBcolor.Text.Length < 1)
                return;

            int iTempR;
            int iTempG;
            int iTempB;
            // red_Change and its siblings rewrite anything above 255 as "255" before calling, so a
            // typed 300 arrives here as 255.
            iTempR = Convert.ToInt32(MainWindow._Window1.txtRcolor.Text);
            iTempG = Convert.ToInt32(MainWindow._Window1.txtGcolor.Text);
            iTempB = Convert.ToInt32(MainWindow._Window1.txtBcolor.Text);
            MainWindow._Window1.picker.SelectedColour = System.Windows.Media.Color.FromRgb((byte)iTempR, (byte)iTempG, (byte)iTempB);

            byte[] bTempR = new byte[] { (byte)iTempR };
            byte[] bTempG = new byte[] { (byte)iTempG };
            byte[] bTempB = new byte[] { (byte)iTempB };

            // Each single-byte array formats as two uppercase hex digits with no separator. For
            // example, 255, 128 and 0 give "FF" + "80" + "00" = "FF8000", the form Rgb_Change
            // reads back.
            MainWindow._Window1.txtRGBcolor.Text = BitConverter.ToString(bTempR) + BitConverter.ToString(bTempG) + BitConverter.ToString(bTempB);

            // When this returns false, the picker and hex box keep the new colour, but nothing is
            // stored or saved.
            if (MainWindow._Window1.myHelper.checkFillNewCustomColor() == false)
                return;

            // changeOnGoing stays true from here through virtualSave and the radio check, and is
            // cleared only after radioColorOn has been set.
            MainWindow._Window1.changeOnGoing = true;
            MainWindow._Window1.pickerRed = (byte)iTempR;
            MainWindow._Window1.pickerGreen = (byte)iTempG;
            MainWindow._Window1.pickerBlue = (byte)iTempB;
            // The swatch copies the picker's colour, whose alpha is 255 here because FromRgb set
            // it.
            MainWindow._Window1.myColor.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(MainWindow._Window1.picker.SelectedColour.A, MainWindow._Window1.picker.SelectedColour.R, MainWindow._Window1.picker.SelectedColour.G, MainWindow._Window1.picker.SelectedColour.B));
            // A current choice of 5 is replaced by 1 before saving; every other value is kept.
            if (MainWindow._Window1.newColorPicked == 5)
                MainWindow._Window1.newColorPicked = 1;
            MainWindow._Window1.myService.virtualSave(true);
            MainWindow._Window1.changeOnGoing = true;
            MainWindow._Window1.radioColorOn.IsChecked = true;
            MainWindow._Window1.changeOnGoing = false;
            MainWindow._Window1.changeOnGoing = false;
        }

        /// <summary>
        /// Runs the commit in the opposite direction. The picker's current colour is written into
        /// the decimal and hex boxes, then the same check, store, paint, save and radio steps as
        /// modifyColorFields follow.
        /// </summary>
        static public void colorSlider_DragCompleted()
        {
            int iTempR;
            int iTempG;
            int iTempB;
            iTempR = MainWindow._Window1.picker.SelectedColour.R;
            iTempG = MainWindow._Window1.picker.SelectedColour.G;
            iTempB = MainWindow._Window1.picker.SelectedColour.B;
            MainWindow._Window1.txtRcolor.Text = iTempR.ToString();
            MainWindow._Window1.txtGcolor.Text = iTempG.ToString();
            MainWindow._Window1.txtBcolor.Text = iTempB.ToString();

            byte[] bTempR = new byte[] { (byte)iTempR };
            byte[] bTempG = new byte[] { (byte)iTempG };
            byte[] bTempB = new byte[] { (byte)iTempB };

            MainWindow._Window1.txtRGBcolor.Text = BitConverter.ToString(bTempR) + BitConverter.ToString(bTempG) + BitConverter.ToString(bTempB);


            if (MainWindow._Window1.myHelper.checkFillNewCustomColor() == false)
                return;


            MainWindow._Window1.changeOnGoing = true;
            MainWindow._Window1.pickerRed = (byte)iTempR;
            MainWindow._Window1.pickerGreen = (byte)iTempG;
            MainWindow._Window1.pickerBlue = (byte)iTempB;
            // Unlike modifyColorFields, the alpha here comes from the picker as it is, rather than
            // being forced to 255 by FromRgb.
            MainWindow._Window1.myColor.Background = new SolidColorBrush(Color.FromArgb(MainWindow._Window1.picker.SelectedColour.A, MainWindow._Window1.picker.SelectedColour.R, MainWindow._Window1.picker.SelectedColour.G, MainWindow._Window1.picker.SelectedColour.B));
            if (MainWindow._Window1.newColorPicked == 5)
                MainWindow._Window1.newColorPicked = 1;
            MainWindow._Window1.myService.virtualSave(true);
            MainWindow._Window1.changeOnGoing = true;
            MainWindow._Window1.radioColorOn.IsChecked = true;
            MainWindow._Window1.changeOnGoing = false;

            MainWindow._Window1.changeOnGoing = false;
        }


        /// <summary>
        /// Rebuilds _Basics from scratch with 23 HotkeyMacro entries. The entry at position index
        /// gets "1" as its last argument and every other entry gets "0.5". Positions 0 to 14 are
        /// the array entries in order; positions 15 to 22 are the modifier and webcam entries added
        /// after the loop.
        /// </summary>
        static public void PopulateBasics(int index)
        {
            System.Windows.Media.Imaging.BitmapImage tempImage = null;

            // Clearing first means repeated calls replace the list rather than append to it.
            MainWindow._Window1._Basics.Clear();
            // i is never incremented, so every entry gets "0" as its fourth argument.
            int i = 0;
            // strIcoPath and strName are parallel: element n of each describes the same entry. The
            // loop below relies on both holding at least 15 items.
            string[] strIcoPath = { "macro_default-click_on",
                                     "macro_minimize_on",
                                     "macro_maximize_on",
                                     "macro_zoomin_on",
                                     "macro_zoomout_on",
                                     "macro_close-program_on",
                                     "macro_magnifer_on",
                                     "macro_desktop_on",
                                     "macro_previous-windows_on",
                                    "macro_play-pause_on",
                                    "macro_previous_on",
                                    "macro_next_on",
                                    "macro_fan-control-quiet_on",
                                    "macro_fan-control-normal_on",
                                    "macro_fan-control-gaming_on"};
            string[] strName = { "default",
                                    "minimize",
                                    "maximize",
                                    "zoomin", 
                                    "zoomout", 
                                    "close program", "magnifer",
                                    "desktop", "previous windows",
                                    "play/pause", "previous", "next",
                                    "fan control quiet","fan control normal","fan control gaming"};

            // The first argument is the 1-based position. With index 3, the loop gives "4",
            // "zoomin" and "1" to the fourth entry and "0.5" to the rest.
            for (int iii = 0; iii < 15; iii++)
            {
                tempImage = new BitmapImage(new Uri(@"pics\shortcut\" + strIcoPath[iii] + ".png", UriKind.Relative));

                if (iii == index)
                    MainWindow._Window1._Basics.Add(new HotkeyMacro((iii + 1).ToString(), strName[iii], tempImage, (i).ToString(), "1"));
                else
                    MainWindow._Window1._Basics.Add(new HotkeyMacro((iii + 1).ToString(), strName[iii], tempImage, (i).ToString(), "0.5"));
            }

            //keyboard_ExtraChar 
            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_shift+ctrl+alt_on.png", UriKind.Relative));
            // The entries after the loop are matched against index values 15 to 22 one by one. An
            // index outside 0 to 22 leaves every entry at "0.5".
            if (index == 15)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((15).ToString(), "ctrl+alt+shift", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((15).ToString(), "ctrl+alt+shift", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_shift+ctrl_on.png", UriKind.Relative));
            if (index == 16)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((16).ToString(), "ctrl+shift", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((16).ToString(), "ctrl+shift", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_shift+alt_on.png", UriKind.Relative));
            if (index == 17)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((17).ToString(), "alt+shift", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((17).ToString(), "alt+shift", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_ctrl+alt_on.png", UriKind.Relative));
            if (index == 18)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((18).ToString(), "ctrl+alt", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((18).ToString(), "ctrl+alt", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_ctrl_on.png", UriKind.Relative));
            if (index == 19)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((19).ToString(), "      ctrl", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((19).ToString(), "      ctrl", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_alt_on.png", UriKind.Relative));
            if (index == 20)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((20).ToString(), "      alt", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((20).ToString(), "      alt", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\new\macro_shift_on.png", UriKind.Relative));
            if (index == 21)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((21).ToString(), "     shift", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((21).ToString(), "     shift", tempImage, (i).ToString(), "0.5"));

            tempImage = new BitmapImage(new Uri(@"pics\shortcut\" + "macro_webcame" + "_on.png", UriKind.Relative));
            if (index == 22)
                MainWindow._Window1._Basics.Add(new HotkeyMacro((22).ToString(), "   Webcam", tempImage, (i).ToString(), "1"));
            else
                MainWindow._Window1._Basics.Add(new HotkeyMacro((22).ToString(), "   Webcam", tempImage, (i).ToString(), "0.5"));
        }

        
        /// <summary>
        /// Writes the value to s1Value unchanged, whereas getBrightnessFromSliderUi halves what it
        /// reads.
        /// </summary>
        static public void setBrightnessSliderUi(int value)
        {
            MainWindow._Window1.s1Value.Value = value ; 
        }

        static public byte getBrightnessFromSliderUi()
        {
            // Halves the slider value and casts to byte, which truncates: 100 gives 50 and 37
            // gives 18.
            return (byte)(MainWindow._Window1.s1Value.Value  /2);
        }


        /// <summary>
        /// Handles a key in the red box. Empty text is ignored, text above 255 is rewritten as
        /// "255", and Return commits through modifyColorFields. green_Change and blue_Change apply
        /// the same rules to their own boxes.
        /// </summary>
        static public void red_Change(System.Windows.Input.Key e)
        {
            if (MainWindow._Window1.txtRcolor.Text.Length < 1)
                return;
            try
            {
                // Typing "300" then Return leaves "255" in the box, and modifyColorFields then
                // reads 255.
                if (Convert.ToInt32(MainWindow._Window1.txtRcolor.Text) > 255)
                    MainWindow._Window1.txtRcolor.Text = "255";
                if (e == Key.Return)
                    modifyColorFields();

            }

            catch
            {
                // Reached when the text is not a valid Int32, and also when modifyColorFields
                // throws on a bad green or blue box. In either case only the red box is cleared.
                MainWindow._Window1.txtRcolor.Text = "";
            }
        }

        static public void green_Change(System.Windows.Input.Key e)
        {
            if (MainWindow._Window1.txtGcolor.Text.Length < 1)
                return;
            try
            {
                if (Convert.ToInt32(MainWindow._Window1.txtGcolor.Text) > 255)
                    MainWindow._Window1.txtGcolor.Text = "255";
                if (e == Key.Return)
                    modifyColorFields();
            }
            catch
            {
                // Any exception from the parse or the commit clears only the green box.
                MainWindow._Window1.txtGcolor.Text = "";
            }
        }

        static public void blue_Change(System.Windows.Input.Key e)
        {
            if (MainWindow._Window1.txtBcolor.Text.Length < 1)
                return;

            try
            {
                if (Convert.ToInt32(MainWindow._Window1.txtBcolor.Text) > 255)
                    MainWindow._Window1.txtBcolor.Text = "255";
                if (e == Key.Return)
                    modifyColorFields();

            }

            catch
            {
                // Any exception from the parse or the commit clears only the blue box.
                MainWindow._Window1.txtBcolor.Text = "";
            }
        }

        /// <summary>
        /// Returns true for keys that can type a hexadecimal digit: the letters A to F, the top-row
        /// digits D0 to D9 and the keypad digits. The range checks rely on each digit group being
        /// contiguous in the Key enumeration.
        /// </summary>
        static public bool IsCharNumberKey(Key inKey)
        {
            //  Check if this is one of the hex digits
            if (inKey == Key.A ||
                inKey == Key.B ||
                inKey == Key.C ||
                inKey == Key.D ||
                inKey == Key.E ||
                inKey == Key.F)
                return true;

            //  Check if this is a regular key on the top number row (for example '1', '2', and so on).
            if ((inKey >= Key.D0) &&
                (inKey <= Key.D9))
                return true;

            //  Check if this is one of the keys on the numeric keyboard (for example 'Num Keypad 1', 'Num Keypad 2', and so on).
            if ((inKey >= Key.NumPad0) &&
                (inKey <= Key.NumPad9))
                return true;


            return false;
        }


        /// <summary>
        /// On Return, parses the six-character hex box and writes the three decimal values into the
        /// R, G and B boxes. It does not commit the colour itself.
        /// </summary>
        static public void Rgb_Change(System.Windows.Input.Key e)
        {
            // Any length other than six, such as a half-typed "FF80", ends the call without
            // changes.
            if (MainWindow._Window1.txtRGBcolor.Text.Length != 6)
                return;
            try
            {
                if (e == Key.Return)
                {
                    // Each pair of digits is high * 16 + low. For example, "1A80FF" gives R =
                    // 1*16+10 = 26, G = 8*16+0 = 128 and B = 15*16+15 = 255. Lowercase hex digits
                    // parse as well.
                    int iTempR = Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(0, 1), 16) * (16) + Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(1, 1), 16);
                    int iTempG = Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(2, 1), 16) * (16) + Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(3, 1), 16);
                    int iTempB = Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(4, 1), 16) * (16) + Convert.ToInt32(MainWindow._Window1.txtRGBcolor.Text.Substring(5, 1), 16);
                    
                    MainWindow._Window1.txtRcolor.Text = iTempR.ToString();
                    MainWindow._Window1.txtGcolor.Text = iTempG.ToString();
                    MainWindow._Window1.txtBcolor.Text = iTempB.ToString();
                }
            }
            catch
            {
                // A character that is not a hex digit makes Convert.ToInt32 throw, and the whole
                // box is cleared.
                MainWindow._Window1.txtRGBcolor.Text = "";
            }
        }


        /// <summary>
        /// Brings the on/off radios in line with the brightness and the colour choice, raising
        /// changeOnGoing around each check.
        /// </summary>
        static public void updateRadioUiStatus()
        {
            // A brightness of 0 takes precedence: radioColorOff is checked and the rest of the
            // method is skipped.
            if (MainWindow._Window1.s1Value.Value == 0)//brightness is 0
            {
                MainWindow._Window1.changeOnGoing = true;
                MainWindow._Window1.radioColorOff.IsChecked = true;
                MainWindow._Window1.changeOnGoing = false;
                return;
            }


            // With newColorPicked at 8 and a non-zero brightness, neither radio is touched.
            if (MainWindow._Window1.newColorPicked != 8)
            {
                MainWindow._Window1.changeOnGoing = true;
                MainWindow._Window1.radioColorOn.IsChecked = true;
                MainWindow._Window1.changeOnGoing = false;
            }

        }

        /// <summary>
        /// Applies the slider value to the keyboard opacity, then sends a colour code chosen from
        /// newColorPicked to myHelper.setKeyboardColor, and finally refreshes the radios.
        /// </summary>
        static public void ChangeStaticUi()
        {
            double value = MainWindow._Window1.s1Value.Value;
            MainWindow._Window1.myHelper.setKeyboardOpacity(value);

            if (MainWindow._Window1.newColorPicked == 8)//Rainbow
            {
                // loopColorIndex cycles from 1 to 7. A value of 7 is sent and becomes 8, and the
                // next call resets it to 1 before sending, so 8 itself is never sent from here.
                if (MainWindow._Window1.loopColorIndex > 7)
                    MainWindow._Window1.loopColorIndex = 1;

                MainWindow._Window1.myHelper.setKeyboardColor((byte)MainWindow._Window1.loopColorIndex);
                MainWindow._Window1.loopColorIndex++;

                // The timer is enabled only on this path; the other branches leave its state as it
                // was.
                MainWindow._Window1.loopColorTimer.Enabled = true;
            }
            else
                if (MainWindow._Window1.newColorPicked == 9)
                {
                    // Choice 9 is sent as code 8, and every other choice is sent as its own number
                    // cast to byte.
                    MainWindow._Window1.myHelper.setKeyboardColor(8);
                }
                else
                    MainWindow._Window1.myHelper.setKeyboardColor((byte)MainWindow._Window1.newColorPicked);

            updateRadioUiStatus();
        }

        /// <summary>
        /// Marquee, Raindrop and Custom hand the raw slider value to setKeyboardOpacity, whereas
        /// Neon, Hedge, Rotate, Ripple and Wave set a WPF Opacity directly.
        /// </summary>
        static public void ChangeMarqueeUi()
        {
            double value = MainWindow._Window1.s1Value.Value;

            MainWindow._Window1.myHelper.setKeyboardOpacity(value);
        }

        static public void ChangeNeonUi()
        {
            // Dividing by 100 maps the slider onto Opacity's 0 to 1 scale, so a slider value of 50
            // gives 0.5.
            double value = MainWindow._Window1.s1Value.Value / 100;

            MainWindow._Window1.neonGrid.Opacity = value;
        }

        static public void ChangeRaindropUi()
        {
            double value = MainWindow._Window1.s1Value.Value ;

            MainWindow._Window1.myHelper.setKeyboardOpacity(value);
        }

        static public void ChangeHedgeUi()
        {
            double value = MainWindow._Window1.s1Value.Value / 100;

            MainWindow._Window1._boxL.Opacity = value;
            MainWindow._Window1._boxR.Opacity = value;
        }

        static public void ChangeRotateUi()
        {
            double value = MainWindow._Window1.s1Value.Value / 100;

            MainWindow._Window1.gridRotate.Opacity = value;
        }

        static public void ChangeCustomUi()
        {
            double value = MainWindow._Window1.s1Value.Value ;
            MainWindow._Window1.myHelper.setKeyboardOpacity(value);
        }

        /// <summary>
        /// Compares the effect combo box text with type after lowering both, so "static" matches
        /// "Static". Apart from letter case the match is exact, so surrounding spaces make it fail.
        /// </summary>
        static public bool CheckLightType(string type)
        {
            if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower() == type.ToLower())
                return true ;
            
            return false;
        }

        /// <summary>
        /// Unlike the other Change*Ui methods, this applies nothing; it returns the slider value
        /// divided by 100 for the caller to use.
        /// </summary>
        static public double ChangeBreathingUi()
        {
            return MainWindow._Window1.s1Value.Value / 100;

        }

        static public void ChangeRippleUi()
        {
            double value = MainWindow._Window1.s1Value.Value / 100;

            MainWindow._Window1.rippleEllipse.Opacity = value;
            MainWindow._Window1.rippleEllipse1.Opacity = value;
        }

        static public void ChangeWaveUi()
        {
            double value = MainWindow._Window1.s1Value.Value / 100;

            MainWindow._Window1.gridWave.Opacity = value;
            MainWindow._Window1.gridWave2.Opacity = value;
        }
        /// <summary>
        /// Maps a colour choice to a brush. Choices 1 to 7 give fixed colours, and choice 8 returns
        /// the next of those same seven on each call. Any other value returns the brush created
        /// first, left with its default colour.
        /// </summary>
        static public System.Windows.Media.SolidColorBrush convert2Color(int newColorPicked)
        {

            SolidColorBrush sb = new SolidColorBrush();

            if (newColorPicked == 1)
                sb = Brushes.Red;
            else
                if (newColorPicked == 2)
                    sb = new SolidColorBrush(Color.FromArgb(255, 80, 234, 28));
                else
                    if (newColorPicked == 3)
                        sb = Brushes.Yellow;
                    else
                        if (newColorPicked == 4)
                            sb = new SolidColorBrush(Color.FromArgb(255, 77, 104, 215));
                        else
                            if (newColorPicked == 5)
                                sb = Brushes.Orange;
                            else
                                if (newColorPicked == 6)
                                    sb = Brushes.Purple;
                                else

                                    if (newColorPicked == 7)
                                        sb = Brushes.White;
                                    else
                                        if (newColorPicked == 8)//rainbow
                                        {

                                            // The switch reads randomColorIndex before it is
                                            // advanced, so successive calls return the brushes for
                                            // 1, 2 and so on up to 7, and then 1 again.
                                            switch (randomColorIndex)
                                            {
                                                case 1: sb = Brushes.Red; break;
                                                case 2: sb = new SolidColorBrush(Color.FromArgb(255, 80, 234, 28)); break;
                                                case 3: sb = Brushes.Yellow; break;
                                                case 4: sb = new SolidColorBrush(Color.FromArgb(255, 77, 104, 215)); break;
                                                case 5: sb = Brushes.Orange; break;
                                                case 6: sb = Brushes.Purple; break;
                                                case 7: sb = Brushes.White; break;
                                            }

                                            // Advancing after the read and wrapping after 7 keeps
                                            // the index within the switch's cases.
                                            randomColorIndex++;
                                            if (randomColorIndex > 7)
                                                randomColorIndex = 1;

                                        }

            return sb;
        }
    }
}
