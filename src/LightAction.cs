/*
 * Turns effect names into numbered light-effect requests on the main window's service object, and
 * prepares the colour and timing state that the hedge and circle marquee animations read.
 * changeRgbLightEffect handles a name chosen at runtime. LoadProfileLightEffect reads one
 * profile's effect, colour, speed, direction and brightness from ProfileData.xml and sends them
 * all together. Both methods map the same upper-case names to the same ids: 1 to 13 for built-in
 * effects and 51 to 55 for the five custom slots. All state is read from and written to
 * MainWindow._Window1, so that window must exist before any method here runs. The colour indices 1
 * to 7 follow the numbering the colour buttons assign: 1 red, 2 green, 3 yellow, 4 blue, 5 orange,
 * 6 purple, 7 white.
 */
using System;
using MouseKeyboardActivityMonitor.WinApi;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Resources;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using System.Management;

namespace LormeDex
{
    /// <summary>
    /// Holds no state of its own; every method reads and writes fields on MainWindow._Window1.
    /// </summary>
    public static class LightAction
    {
        #region LightEffect
        /// <summary>
        /// Compares type exactly and case-sensitively against each known name and passes the
        /// matching id and internal name to goto_LightEffect. A name that matches no branch sends
        /// nothing, and that includes null and lower-case spellings.
        /// </summary>
        public static void changeRgbLightEffect(string type)
        {
            if (type == "STATIC")
            {
                MainWindow._Window1.myService.goto_LightEffect(1, "Static");
            }
            else if (type == "BREATHING")
            {
                MainWindow._Window1.myService.goto_LightEffect(2, "Breathing");
            }
            else if (type == "WAVE")
            {
                MainWindow._Window1.myService.goto_LightEffect(3, "Wave");
            }
            else if (type == "FADE ON KEYPRESS")
            {
                MainWindow._Window1.myService.goto_LightEffect(4, "FadeOnKeyPress");
            }
            else if (type == "MARQUEE")
            {
                MainWindow._Window1.myService.goto_LightEffect(5, "Marquee");
            }
            else if (type == "RIPPLE")
            {
                MainWindow._Window1.myService.goto_LightEffect(6, "Ripple");
            }
            else if (type == "FLASH ON KEYPRESS")
            {
                MainWindow._Window1.myService.goto_LightEffect(7, "FlashOnKeypress");
            }
            else if (type == "NEON")
            {
                MainWindow._Window1.myService.goto_LightEffect(8, "Neon");
            }
            else if (type == "RAINBOW MARQUEE")
            {
                MainWindow._Window1.myService.goto_LightEffect(9, "RainbowMarquee");
            }
            else if (type == "RAINDROP")
                MainWindow._Window1.myService.goto_LightEffect(10, "Raindrop");
            else if (type == "CIRCLE MARQUEE")
            {
                MainWindow._Window1.myService.goto_LightEffect(11, "CircleMarquee");
            }
            else if (type == "HEDGE")
            {
                MainWindow._Window1.myService.goto_LightEffect(12, "Hedge");
            }
            else if (type == "ROTATE")
            {
                MainWindow._Window1.myService.goto_LightEffect(13, "Rotate");
            }
            else if (type == "CUSTOM 1")
            {
                // The picture matrix is loaded only when the effect combo box text already
                // contains "custom" in any letter case. Id 51 is sent either way, so with a
                // built-in effect shown, Custom 1 is applied without reloading the matrix.
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                {
                    MainWindow._Window1.myService.LoadPictureMatrixValue(0);
                }

                MainWindow._Window1.myService.goto_LightEffect(51, "Custom1");
            }
            else if (type == "CUSTOM 2")
            {
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                {
                    // The matrix slot is always the custom number minus one, so Custom 2 loads
                    // slot 1, and so on up to Custom 5 loading slot 4.
                    MainWindow._Window1.myService.LoadPictureMatrixValue(1);
                }

                MainWindow._Window1.myService.goto_LightEffect(52, "Custom2");

            }
            else if (type == "CUSTOM 3")
            {
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                {
                    MainWindow._Window1.myService.LoadPictureMatrixValue(2);
                }

                MainWindow._Window1.myService.goto_LightEffect(53, "Custom3");

            }
            else if (type == "CUSTOM 4")
            {
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                {
                    MainWindow._Window1.myService.LoadPictureMatrixValue(3);
                }

                MainWindow._Window1.myService.goto_LightEffect(54, "Custom4");

            }
            else if (type == "CUSTOM 5")
            {
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text.ToLower().Contains("custom"))
                {
                    MainWindow._Window1.myService.LoadPictureMatrixValue(4);
                }

                MainWindow._Window1.myService.goto_LightEffect(55, "Custom5");

            }
        }

        /// <summary>
        /// Paints both hedge boxes with the colour for the current index, then advances the index
        /// for the next call. An index outside 1 to 7 changes no colour but is still advanced. For
        /// example, 0 paints nothing and becomes 1, so the next call starts at red.
        /// </summary>
        public static void doHedgeAnimation()
        {
            switch (MainWindow._Window1.newColorPickedHedge)
            {
                case 1:
                    MainWindow._Window1._boxL.Background = Brushes.Red;
                    MainWindow._Window1._boxR.Background = Brushes.Red;
                    break;
                case 2:
                    // Green is built from full-intensity RGB values, since Brushes.Green is the
                    // darker 0,128,0.
                    MainWindow._Window1._boxL.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
                    MainWindow._Window1._boxR.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
                    break;
                case 3:
                    MainWindow._Window1._boxL.Background = Brushes.Yellow;
                    MainWindow._Window1._boxR.Background = Brushes.Yellow;
                    break;
                case 4:
                    MainWindow._Window1._boxL.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 77, 104, 215));
                    MainWindow._Window1._boxR.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 77, 104, 215));
                    break;
                case 5:
                    MainWindow._Window1._boxL.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 119, 0));
                    MainWindow._Window1._boxR.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 119, 0));
                    break;
                case 6:
                    MainWindow._Window1._boxL.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(191, 95, 238));
                    MainWindow._Window1._boxR.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(191, 95, 238));
                    break;
                case 7:
                    MainWindow._Window1._boxL.Background = Brushes.White;
                    MainWindow._Window1._boxR.Background = Brushes.White;
                    break;
            }
            // The index wraps to 1 after 7, so on repeated calls it cycles 1 to 7.
            MainWindow._Window1.newColorPickedHedge++;
            if (MainWindow._Window1.newColorPickedHedge > 7)
            {
                MainWindow._Window1.newColorPickedHedge = 1;
            }
        }

        /// <summary>
        /// Reapplies one profile's stored lighting. XmlHelper.getProfileId turns nowProfile into
        /// the ID string, the matching element under the Company root is read, and the effect name
        /// is written into the combo box. Then goto_Profile_LightEffect is called with the same
        /// name-to-id mapping as changeRgbLightEffect, plus the stored colour, speed, direction and
        /// brightness.
        /// </summary>
        public static void LoadProfileLightEffect(int nowProfile)
        {
            string actualNumber = LormeDex.tool.XmlHelper.getProfileId(nowProfile);

            // These defaults apply when the profile or one of its child elements is missing. An
            // empty effect name matches no branch below, so nothing is sent, and missing numbers
            // are sent as 0.
            string tempEffect = String.Empty;
            byte tempBrightness = 0;
            int tempColor = 0;
            byte tempSpeed = 0;
            byte tempDirection = 0;

            XmlDocument DocProfile = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities that the file
            // refers to.
            DocProfile.XmlResolver = null;
            // The path is relative, so the file is looked up from the process's current working
            // directory.
            DocProfile.Load("ProfileData.xml");

            XmlNodeList ProfileList = DocProfile.SelectSingleNode("Company").ChildNodes;

            bool profileFound = false;

            foreach (XmlNode xn in ProfileList)
            {
                XmlElement xe = (XmlElement)xn;
                string profileNumber = xe.GetAttribute("ID");
                // IDs are compared as strings, so "1" and "01" are different profiles.
                if (profileNumber == actualNumber)
                {
                    XmlNodeList profileSubNode = xe.ChildNodes;   //get the sub node for respective profile id
                    foreach (XmlNode xns in profileSubNode)
                    {
                        XmlElement xes = (XmlElement)xns;
                        if (xes.Name == "LightEffect")
                        {
                            tempEffect = xes.InnerText;
                        }
                        else if (xes.Name == "Brightness")
                        {
                            // Values are parsed as Int32 and then cast to byte. In the default
                            // unchecked context only the low 8 bits are kept, so 300 becomes 44,
                            // and non-numeric text makes Convert.ToInt32 throw.
                            tempBrightness = (byte)Convert.ToInt32(xes.InnerText);

                        }
                        else if (xes.Name == "Color")
                        {
                            // Color is kept as a full int, with no narrowing to byte.
                            tempColor = Convert.ToInt32(xes.InnerText);

                        }
                        else if (xes.Name == "Speed")
                        {
                            tempSpeed = (byte)Convert.ToInt32(xes.InnerText);

                        }
                        else if (xes.Name == "Direction")
                        {
                            tempDirection = (byte)Convert.ToInt32(xes.InnerText);

                        }
                    }
                    profileFound = true;
                }
                // Stops at the first element with a matching ID, so any later element with the
                // same ID is ignored.
                if (profileFound)
                {
                    break;
                }
            }//one profile scan done

            // Runs even when no profile matched, in which case the combo box text becomes empty.
            MainWindow._Window1.myAnimationList.comboLightEffect.Text = tempEffect;

            if (tempEffect == "STATIC")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(1, "Static", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "BREATHING")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(2, "Breathing", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "WAVE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(3, "Wave", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "FADE ON KEYPRESS")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(4, "FadeOnKeyPress", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "MARQUEE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(5, "Marquee", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "RIPPLE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(6, "Ripple", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "FLASH ON KEYPRESS")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(7, "FlashOnKeypress", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "NEON")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(8, "Neon", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "RAINBOW MARQUEE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(9, "RainbowMarquee", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "RAINDROP")
                MainWindow._Window1.myService.goto_Profile_LightEffect(10, "Raindrop", tempColor, tempSpeed, tempDirection, tempBrightness);
            else if (tempEffect == "CIRCLE MARQUEE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(11, "CircleMarquee", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "HEDGE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(12, "Hedge", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "ROTATE")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(13, "Rotate", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "CUSTOM 1")
            {
                // Unlike changeRgbLightEffect, the custom branches here send ids 51 to 55 without
                // calling LoadPictureMatrixValue first.
                MainWindow._Window1.myService.goto_Profile_LightEffect(51, "Custom1", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "CUSTOM 2")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(52, "Custom2", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "CUSTOM 3")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(53, "Custom3", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "CUSTOM 4")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(54, "Custom4", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
            else if (tempEffect == "CUSTOM 5")
            {
                MainWindow._Window1.myService.goto_Profile_LightEffect(55, "Custom5", tempColor, tempSpeed, tempDirection, tempBrightness);
            }
        }

        /// <summary>
        /// Sets marqueeSpeed from the speed slider and the marquee brush from newColorPicked, and
        /// restarts marqueeIndex at 0.
        /// </summary>
        public static void prepareCircleMarquee()
        {
            // Dividing the slider value by 10 and truncating picks a bucket. For example, 35 gives
            // 3.5, which truncates to 3 and selects 110. Higher slider values give smaller
            // marqueeSpeed values, from 180 at bucket 0 down to 50 at bucket 10.
            int tempSpeed = (int)(MainWindow._Window1.sSpeedValue.Value / 10);
            // A slider value of 110 or more gives a bucket above 10, which matches no case and
            // leaves marqueeSpeed at its previous value.
            switch (tempSpeed)
            {
                case 0:
                    MainWindow._Window1.marqueeSpeed = 180;
                    break;
                case 1:
                    MainWindow._Window1.marqueeSpeed = 150;
                    break;
                case 2:
                    MainWindow._Window1.marqueeSpeed = 130;
                    break;
                case 3:
                    MainWindow._Window1.marqueeSpeed = 110;
                    break;
                case 4:
                    MainWindow._Window1.marqueeSpeed = 100;
                    break;
                case 5:
                    MainWindow._Window1.marqueeSpeed = 90;
                    break;
                case 6:
                    MainWindow._Window1.marqueeSpeed = 80;
                    break;
                case 7:
                    MainWindow._Window1.marqueeSpeed = 70;
                    break;
                case 8:
                    MainWindow._Window1.marqueeSpeed = 65;
                    break;
                case 9:
                    MainWindow._Window1.marqueeSpeed = 60;
                    break;
                case 10:
                    MainWindow._Window1.marqueeSpeed = 50;
                    break;
            }
            MainWindow._Window1.marqueeIndex = 0;

            // A colour index outside 1 to 7 hits the empty default and leaves
            // backgroundBrushMarquee as it was.
            switch (MainWindow._Window1.newColorPicked)
            {
                case 1:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.Red;
                    break;
                case 2:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.Green;
                    break;
                case 3:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.Yellow;
                    break;
                case 4:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.Blue;
                    break;
                case 5:
                    MainWindow._Window1.backgroundBrushMarquee = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 113, 0));
                    break;
                case 6:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.Purple;
                    break;
                case 7:
                    MainWindow._Window1.backgroundBrushMarquee = Brushes.White;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
