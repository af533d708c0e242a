/*
 * Loads profiles, game or app shortcuts and macros from XML files in the working directory into
 * collections on the shared window MainWindow._Window1, and repaints that window's profile tabs,
 * menu icons, colour radios and on-screen keyboard. Everything runs through that one static window
 * instance, so these methods share its collections and flags rather than passing data.
 * setupProfileData sorts _Profiles with orderByCreated. PopulateAppsProfile then reads _Profiles
 * and currentProfile to find the active profile's Id, so profiles should be loaded first. Profile
 * names and light-effect settings are written as string values under one registry key in
 * HKEY_LOCAL_MACHINE.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using LormeDex.tool;
using System.Windows.Media;
using System.Windows;
using Microsoft.Win32;
using Ellipse = System.Windows.Shapes.Ellipse;


namespace LormeDex
{
    public partial class Helper
    {
        /// <summary>
        /// Rebuilds _Profiles from ProfileData.xml and sorts it oldest first. It writes the first
        /// five titles to the tab labels and to registry values profile1Name to profile5Name, then
        /// shows a button for each slot plus one "+" slot for adding. With zero or one named
        /// profile it resets the tabs to a single Default tab and a "+ Profile" tab.
        /// </summary>
        public void setupProfileData()
        {
            // Never assigned, so every profile entry is created without an image.
            BitmapImage profileImage = null;


            // Counts named profiles across the whole file and is not reset per node, so the
            // entries are numbered 1, 2, 3… in file order before sorting.
            var profileIndex = 0;

            var dateFormatString = "yyyyMMddHHmmss";

            var preDateFormat = string.Empty;

            // Declared outside the loop. A profile with no Created element, or with "null",
            // inherits the previous profile's date, and the first one gets the moment this method
            // started.
            var dtDate = DateTime.Now;

            var xDoc = new XmlDocument();
            // Loaded before _Profiles is cleared, so a missing or malformed file throws here and
            // the old list stays intact.
            xDoc.Load(@"ProfileData.xml");


            // Each child of the Company root is one profile. If the root is not named Company,
            // SelectSingleNode returns null and this line throws.
            var xNodeList = xDoc.SelectSingleNode("Company").ChildNodes;


            MainWindow._Window1._Profiles.Clear();


            foreach (XmlNode xNode in xNodeList)
            {
                // Every child must be an element. The cast throws on any other node type, such as
                // an XML comment.
                var xElement = (XmlElement)xNode;

                var id = xElement.GetAttribute("ID");

                var xInnerNodeList = xElement.ChildNodes;

                var aName = string.Empty;
                // Stays empty for profiles because the Keys branch below does nothing.
                var keys = string.Empty;

                foreach (XmlNode xInnerNode in xInnerNodeList)
                {
                    var xInnerElement = (XmlElement)xInnerNode;

                    // Content and Keys elements are recognised but have no effect on a profile.
                    if (xInnerElement.Name == "Content")
                    {
                        if (xInnerElement.InnerText == "null")
                        {

                        }

                    }
                    else if (xInnerElement.Name == "Name")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            aName = xInnerElement.InnerText;
                            profileIndex++;
                        }
                    }
                    else if (xInnerElement.Name == "Keys")
                    {
                    }
                    else if (xInnerElement.Name == "Created")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            preDateFormat = xInnerElement.InnerText;
                            // Expects exactly 14 digits: a four-digit year, then two digits each
                            // for month, day, hour, minute and second. Any other text throws
                            // FormatException and ends the load partway, with _Profiles already
                            // cleared and partly refilled.
                            dtDate = DateTime.ParseExact(preDateFormat, dateFormatString, null);
                        }
                    }
                }

                // Nodes with no Name, or with Name "null", are not listed, but their Created value
                // still carries over into dtDate for the next node.
                if (aName.Length > 0)
                {
                    MainWindow._Window1._Profiles.Add(new HotkeyMacroDateTime(profileIndex.ToString(), aName, profileImage, keys, id, dtDate));
                }
            }

            if (MainWindow._Window1._Profiles.Count > 1)
            {
                // _Profiles1 is pointed at the collection as loaded, in file order. _Profiles is
                // then given a new, sorted collection.
                MainWindow._Window1._Profiles1 = MainWindow._Window1._Profiles;
         
                
                var entries = MainWindow._Window1._Profiles1.ToList();
                var sortedEntries = orderByCreated(entries);
                MainWindow._Window1._Profiles = new ObservableCollection<HotkeyMacroDateTime>(sortedEntries.ToList());

               

                // Tab slots are 1-based. A sixth or later profile reaches the default case, so it
                // is neither shown on a tab nor written to the registry.
                var index = 1;

                foreach (var macro in MainWindow._Window1._Profiles)
                {
                    switch (index)
                    {
                        case 1:
                            // The oldest profile's tab always reads "Default", but its real title
                            // is still stored as profile1Name.
                            MainWindow._Window1.txtPro1.Text = "Default";
                            writeProfileName("profile1Name", macro.Title);
                            break;
                        case 2:
                            MainWindow._Window1.txtPro2.Text = macro.Title;
                             writeProfileName("profile2Name", macro.Title);
                            break;
                        case 3:
                            MainWindow._Window1.txtPro3.Text = macro.Title;
                            writeProfileName("profile3Name", macro.Title);
                            break;
                        case 4:
                            MainWindow._Window1.txtPro4.Text = macro.Title;
                            writeProfileName("profile4Name", macro.Title);
                            break;
                        case 5:
                            MainWindow._Window1.txtPro5.Text = macro.Title;
                            writeProfileName("profile5Name", macro.Title);
                            break;
                        default:
                            break;
                    }

                    index++;
                }

                // The slot right after the last profile becomes the "+" slot. With 3 profiles,
                // txtPro1 to txtPro3 hold names, txtPro4 shows "+", btnP4 is shown and btnP5 is
                // hidden. With 5 there is no "+" slot. With more than 5 no branch matches and the
                // buttons keep their previous visibility.
                if (MainWindow._Window1._Profiles.Count == 2)
                {
                    MainWindow._Window1.txtPro3.Text = "+";

                    MainWindow._Window1.btnP2.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP3.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP4.Visibility = Visibility.Hidden;
                    MainWindow._Window1.btnP5.Visibility = Visibility.Hidden;
                }
                else if (MainWindow._Window1._Profiles.Count == 3)
                {
                    MainWindow._Window1.txtPro4.Text = "+";

                    MainWindow._Window1.btnP2.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP3.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP4.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP5.Visibility = Visibility.Hidden;

                }

                else if (MainWindow._Window1._Profiles.Count == 4)
                {
                    MainWindow._Window1.txtPro5.Text = "+";

                    MainWindow._Window1.btnP2.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP3.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP4.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP5.Visibility = Visibility.Visible;

                }

                else if (MainWindow._Window1._Profiles.Count == 5)
                {
                    MainWindow._Window1.btnP2.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP3.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP4.Visibility = Visibility.Visible;
                    MainWindow._Window1.btnP5.Visibility = Visibility.Visible;

                }
            }
            else
            {
                // Reached with zero or one profile. This is the only path here that resets
                // currentProfile, and it writes nothing to the registry.
                MainWindow._Window1.txtPro1.Text = "Default";
                MainWindow._Window1.currentProfile = 1;
                MainWindow._Window1.txtPro2.Text = "+ Profile";

                MainWindow._Window1.btnP2.Visibility = Visibility.Visible;


                MainWindow._Window1.btnP3.Visibility = Visibility.Hidden;
                MainWindow._Window1.btnP4.Visibility = Visibility.Hidden;
                MainWindow._Window1.btnP5.Visibility = Visibility.Hidden;

            }
        }

        /// <summary>
        /// Sorting by year, then date, then time of day gives the same order as sorting on the full
        /// Created value, oldest first. OrderBy is stable, so equal timestamps keep their input
        /// order. The query is lazy, and callers materialise it with ToList.
        /// </summary>
        IEnumerable<HotkeyMacroDateTime> orderByCreated(IList<HotkeyMacroDateTime> entries)
        {
            var timeline = entries
                .OrderBy(x => x.Created.Year)
            .ThenBy(x => x.Created.Date)
            .ThenBy(x => x.Created.TimeOfDay);
            return timeline;
        }

        /// <summary>
        /// Opens or creates Software\LormeDex under HKEY_LOCAL_MACHINE and stores name as a string
        /// value named profileNo. CreateSubKey needs write access to that hive and throws without
        /// it.
        /// </summary>
        private void writeProfileName(string profileNo, string name)
        {
            var reg = Registry.LocalMachine;

            var sg_subKey = reg.CreateSubKey(@"Software\LormeDex");
            sg_subKey.SetValue(profileNo, name);
            sg_subKey.Close();
            reg.Close();
        }

        /// <summary>
        /// Marks the menu entry of tab index 0 (keys), 1 (lighting) or 2 (settings) with
        /// menuIconOn and the other two with menuIconOff.
        /// </summary>
        public void changeTabUI(int tabIndex)
        {
            // All three icons are switched off first so that only one can end up on. An index
            // outside 0 to 2 leaves all three off.
            MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOff;
            MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
            MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;
            switch (tabIndex)
            {
                case 0:
                    MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                    break;
                case 1:
                    MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOn;
                    break;
                case 2:
                    MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOn;
                    break;
            }
        }

        /// <summary>
        /// Sets opacity back to 1 on every key label that LightHelper.keyTitles names in the light
        /// template, and on five UK-layout labels that are window fields.
        /// </summary>
        public void setBreathNormal()
        {
            var template = MainWindow._Window1.lightTemplate.Template;

            var control = (TextBlock)template.FindName("txEsc_1", MainWindow._Window1.lightTemplate);

            for (var index = 0; index < LightHelper.keyTitles.Length; index++)
            {

                // FindName returns null for a name that is not in the template. The null cast
                // succeeds, setting Opacity then throws, and the catch skips that key. A named
                // element that is not a TextBlock throws at the cast instead, outside the try.
                control = (TextBlock)template.FindName(LightHelper.keyTitles[index], MainWindow._Window1.lightTemplate);
                try
                {
                    control.Opacity = 1;
                }
                catch (Exception)
                {

                }
            }

            // These five UK-layout labels are window fields, not template parts, so they are set
            // outside the loop.
            MainWindow._Window1.txEnterUK_1.Opacity = 1;
            MainWindow._Window1.txEnterUK_2.Opacity = 1;
            MainWindow._Window1.txUksharp_1.Opacity = 1;
            MainWindow._Window1.txLshiftUK_1.Opacity = 1;
            MainWindow._Window1.txUkbar_1.Opacity = 1;

        }

        /// <summary>
        /// Only forwards to getAppNameFromXml.
        /// </summary>
        public void getAppName()
        {
            getAppNameFromXml();
        }

        /// <summary>
        /// Only forwards to setKeyboardColor.
        /// </summary>
        public void setLightControlKeyboardColor(int color)
        {
            setKeyboardColor(color);

        }

        /// <summary>
        /// Maps a colour code to a brush and paints it as the background of every keyboard label.
        /// Codes 0, 8 and 9 are transparent, 1 red, 2 pure green, 3 yellow, 4 to 6 custom ARGB
        /// colours, 7 white, and any other value falls back to the orange set first. For example,
        /// code 6 paints ARGB 255, 191, 95, 238.
        /// </summary>
        public void setKeyboardColor(int color)
        {
            var bkColor = Brushes.Orange;

            switch (color)
            {
                case 0:
                case 8:
                case 9:
                    bkColor = Brushes.Transparent;
                    break;
                case 1:
                    bkColor = Brushes.Red;
                    break;
                case 2:
                    // Leading zeros such as 000 or 077 are ordinary decimal literals in C#, so 077
                    // is 77, not octal.
                    bkColor = new SolidColorBrush(Color.FromArgb(255, 000, 255, 000));
                    break;
                case 3:
                    bkColor = Brushes.Yellow;
                    break;
                case 4:
                    bkColor = new SolidColorBrush(Color.FromArgb(255, 077, 104, 215));
                    break;
                case 5:
                    bkColor = new SolidColorBrush(Color.FromArgb(255, 255, 113, 000));
                    break;
                case 6:
                    bkColor = new SolidColorBrush(Color.FromArgb(255, 191, 095, 238));
                    break;
                case 7:
                    bkColor = Brushes.White;
                    break;
            }

            var template = MainWindow._Window1.lightTemplate.Template;

            var control = (TextBlock)template.FindName("txEsc_1", MainWindow._Window1.lightTemplate);

            for (var index = 0; index < LightHelper.keyTitles.Length; index++)
            {

                control = (TextBlock)template.FindName(LightHelper.keyTitles[index], MainWindow._Window1.lightTemplate);
                try
                {
                    // A missing template name yields null and the exception is caught, so that key
                    // is skipped.
                    control.Background = bkColor;
                }
                catch (Exception)
                {

                }
            }
            // The five UK-layout labels live outside the template, so they are painted directly.
            MainWindow._Window1.txEnterUK_1.Background = bkColor;
            MainWindow._Window1.txEnterUK_2.Background = bkColor;
            MainWindow._Window1.txUksharp_1.Background = bkColor;
            MainWindow._Window1.txLshiftUK_1.Background = bkColor;
            MainWindow._Window1.txUkbar_1.Background = bkColor;
        }

        /// <summary>
        /// Takes a percentage. value is a double, so 40 becomes 0.4 with no integer truncation.
        /// </summary>
        public void setKeyboardOpacity(double value)
        {
            var percentValue = value / 100;

            var template = MainWindow._Window1.lightTemplate.Template;

            var control = (TextBlock)template.FindName("txEsc_1", MainWindow._Window1.lightTemplate);

            // Only template keys change here. The five UK-layout labels keep their current
            // opacity.
            for (var index = 0; index < LightHelper.keyTitles.Length; index++)
            {

                control = (TextBlock)template.FindName(LightHelper.keyTitles[index], MainWindow._Window1.lightTemplate);
                try
                {
                    control.Opacity = percentValue;
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Uses the same palette as setKeyboardColor, except that code 8 gets its own case with the
        /// same transparent result. It paints the key outlines on the action tab rather than the
        /// light tab.
        /// </summary>
        public void setMainKeyboardColor(int color)
        {
            var boColor = Brushes.Orange;

            switch (color)
            {

                case 0:
                case 9:
                    boColor = Brushes.Transparent;
                    break;
                case 1:
                    boColor = Brushes.Red;
                    break;
                case 2:
                    boColor = new SolidColorBrush(Color.FromArgb(255, 000, 255, 000));
                    break;
                case 3:
                    boColor = Brushes.Yellow;
                    break;
                case 4:
                    boColor = new SolidColorBrush(Color.FromArgb(255, 077, 104, 215));
                    break;
                case 5:
                    boColor = new SolidColorBrush(Color.FromArgb(255, 255, 113, 000));
                    break;
                case 6:
                    boColor = new SolidColorBrush(Color.FromArgb(255, 191, 095, 238));
                    break;
                case 7:
                    boColor = Brushes.White;
                    break;
                case 8:
                    boColor = Brushes.Transparent;
                    break;

            }


            for (var i = 0; i < keyActionButtons.Length; i++)
            {
                // The UK Enter key is a shape, so it takes a Stroke; every other key has a Border.
                if (keyActionButtons[i] == "btnUKenter")
                {
                    MainWindow._Window1.myActionTab.boUkenter.Stroke = boColor;
                }
                else
                {
                    // A name btnX maps to border boX. Replace changes every "btn" in the name.
                    // There is no try here, so a name with no matching Border makes FindName
                    // return null and the next line throws.
                    var keyBorder = (Border)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i].Replace("btn", "bo"));

                    keyBorder.BorderBrush = boColor;
                }
            }

        }


        /// <summary>
        /// Shows the colour mode named by radioName (radioColorOn, radioColorRandom or
        /// radioColorOff): checks that radio and lights its label. It only changes the window, so
        /// changeOnGoing is raised while it checks the radio; the caller's value is put back after.
        /// </summary>
        public void changeColorRadioUI(string radioName)
        {
            // The previous value is saved and restored rather than reset to false, so a caller
            // that already raised changeOnGoing still has it raised afterwards.
            var oldChangeOnGoing = MainWindow._Window1.changeOnGoing;
            MainWindow._Window1.changeOnGoing = true;
            // All three labels turn grey first. An unrecognised name leaves them all grey and
            // checks no radio.
            MainWindow._Window1.radioTxtOn.Foreground = Brushes.Gray;
            MainWindow._Window1.radioTxtRandom.Foreground = Brushes.Gray;
            MainWindow._Window1.radioTxtOff.Foreground = Brushes.Gray;
            if (radioName == "radioColorOn")
            {
                MainWindow._Window1.radioColorOn.IsChecked = true;
                MainWindow._Window1.radioTxtOn.Foreground = Brushes.White;
            }
            else if (radioName == "radioColorRandom")
            {
                MainWindow._Window1.radioColorRandom.IsChecked = true;
                MainWindow._Window1.radioTxtRandom.Foreground = Brushes.White;
            }
            else if (radioName == "radioColorOff")
            {
                MainWindow._Window1.radioColorOff.IsChecked = true;
                MainWindow._Window1.radioTxtOff.Foreground = Brushes.White;
            }
            MainWindow._Window1.changeOnGoing = oldChangeOnGoing;
        }

        /// <summary>
        /// Copies the picker's colour into three decimal boxes and one six-digit hex box.
        /// </summary>
        public void changeRGBbox()
        {


            var r = MainWindow._Window1.picker.SelectedColour.R;
            var g = MainWindow._Window1.picker.SelectedColour.G;
            var b = MainWindow._Window1.picker.SelectedColour.B;

            MainWindow._Window1.txtRcolor.Text = r.ToString();
            MainWindow._Window1.txtGcolor.Text = g.ToString();
            MainWindow._Window1.txtBcolor.Text = b.ToString();

            var byteArrayR = new[] { r };
            var byteArrayG = new[] { g };
            var byteArrayB = new[] { b };

            // BitConverter.ToString on a one-byte array gives two uppercase hex digits with no
            // dash, so R 255, G 113, B 0 produces "FF7100".
            MainWindow._Window1.txtRGBcolor.Text = BitConverter.ToString(byteArrayR) + BitConverter.ToString(byteArrayG) + BitConverter.ToString(byteArrayB);
        }

        /// <summary>
        /// Returns true if any key border is fully opaque. The four UK-layout borders are checked
        /// first as window fields, then the template borders listed in LightHelper.keyTitlesBorder.
        /// Opacity must equal 1 exactly, so 0.99 does not count.
        /// </summary>
        public bool checkFillNewCustomColor()
        {
            if (MainWindow._Window1.boUkenter_1.Opacity == 1 || MainWindow._Window1.boUkbackslash_1.Opacity == 1 || MainWindow._Window1.boUksharp_1.Opacity == 1 || MainWindow._Window1.boUkshift_1.Opacity == 1)
            {
                return true;
            }

            var value = false;

            var keyCount = LightHelper.keyTitlesBorder.Length;

            var template = MainWindow._Window1.lightTemplate.Template;

            var border = (Border)template.FindName("bo_0_1", MainWindow._Window1.lightTemplate);

            // The try wraps the whole loop, so the first name missing from the template ends the
            // scan and the result is false unless an opaque border came earlier.
            try
            {

                for (var k = 0; k < keyCount; k++)
                {

                    border = (Border)template.FindName(LightHelper.keyTitlesBorder[k], MainWindow._Window1.lightTemplate);
                    if (border.Opacity == 1)
                    {
                        value = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Writes under the same key as writeProfileName, so an effectType equal to a profile value
        /// name such as profile1Name would overwrite it.
        /// </summary>
        public void writeLightEffect2Registry(string effectType, string settings)
        {



            var reg = Registry.LocalMachine;

            var appKey = reg.CreateSubKey(@"Software\LormeDex");
            appKey.SetValue(effectType, settings);
            appKey.Close();
            reg.Close();
        }

        /// <summary>
        /// Appends to _AppsProfile, without clearing it, a header, one entry per shortcut in
        /// Hotkey.xml with ID up to 8, and an "Apps New +" entry while room remains. It returns the
        /// list position of the app linked to the current profile, or 0 if none matches.
        /// </summary>
        public int PopulateAppsProfile()
        {
            // Walks the sorted _Profiles with a 1-based counter. If currentProfile is 2, profileid
            // becomes the second profile's Id. If currentProfile is not a valid position,
            // profileid stays "1".
            var i = 1;
            var profileid = "1";

            var profile = 0;

            foreach (var record in MainWindow._Window1._Profiles)
            {
                if (i == MainWindow._Window1.currentProfile)
                {
                    profileid = record.Id;
                    break;
                }

                i++;

            }


            var inDex = 0;
            var id = string.Empty;
            var xRef = new XmlDocument();
            xRef.Load(@"Hotkey.xml");

            var xNodeList = xRef.SelectSingleNode("Company").ChildNodes;

            // The header takes position 0 and carries an empty id.
            MainWindow._Window1._AppsProfile.Add(new HotkeyMacro(id, "Select game or App", null, "Visible", "0"));

            foreach (XmlNode xNode in xNodeList)
            {

                var xElement = (XmlElement)xNode;
                id = xElement.GetAttribute("ID");

                // Reading stops at the first ID above 8, so nodes are expected in ascending ID
                // order. A missing ID gives an empty string, and an empty or non-numeric ID makes
                // Convert.ToInt32 throw FormatException.
                if (Convert.ToInt32(id) > 8)
                {
                    break;
                }

                var xInnerNodeList = xElement.ChildNodes;

                var app = string.Empty;
                var visible = false;
                var tProfile = string.Empty;
                var tName = string.Empty;
                // Each app starts with no profile, so one with no Profile element matches none.
                var profileNo = string.Empty;

                foreach (XmlNode xInnerNode in xInnerNodeList)
                {
                    var xInnerElement = (XmlElement)xInnerNode;

                    if (xInnerElement.Name == "App")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            app = xInnerElement.InnerText;
                            visible = true;

                        }
                    }
                    else if (xInnerElement.Name == "Profile")
                    {

                        // The literal text "null" marks an app with no profile. It is kept apart
                        // from the empty default so that neither is treated as a profile Id.
                        if (xInnerElement.InnerText == "null")
                        {
                            profileNo = "null";
                            tProfile = string.Empty;
                        }
                        else
                        {
                            profileNo = xInnerElement.InnerText;
                           

                            tProfile = xInnerElement.InnerText;
                        }

                    }
                    else if (xInnerElement.Name == "Name")
                    {

                        // Two leading spaces are added to the shown name.
                        tName = "  " + xInnerElement.InnerText;

                    }


                }

                if (profileNo != "null")
                {
                    // Ids are compared as strings, so "01" does not match "1". The match is taken
                    // before this app's entry is added below, so inDex + 1 is the position that
                    // entry gets if it is added.
                    if (profileid == profileNo)
                    {
                        // The result is a 1-based position among the listed apps, with the header
                        // at 0. If several apps match, the last one wins. inDex counts only the
                        // apps whose entry was added to the list.
                        profile = inDex + 1;
                    }

                }

                // Only apps with an App path are listed, and only through a PicName element whose
                // text is not "null".
                if (visible)
                {
                    foreach (XmlNode xInnerNode in xInnerNodeList)
                    {
                        var xInnerElement = (XmlElement)xInnerNode;
                        if (xInnerElement.Name == "PicName")
                        {
                            if (xInnerElement.InnerText != "null")
                            {
                                try
                                {
                                    // The default icon is Data\<PicName>.png under the working
                                    // directory.
                                    var sFileName = Path.Combine(Environment.CurrentDirectory, @"Data", xInnerElement.InnerText + ".png");

                                  


                                    // For a shortcut (.lnk) path, an icon named after the shortcut
                                    // is looked up in Data under the public documents folder and
                                    // used only if the file exists.
                                    if (app.ToLower().Contains(".lnk"))
                                    {
                                        var x = app.LastIndexOf(@"\");
                                        var x1 = app;

                                        // Without a backslash the whole App text is kept, ".lnk"
                                        // included, so "Tool.lnk" looks for "Tool.lnk.png".
                                        if (x > -1)
                                        {
                                            var y = app.Length;

                                            x1 = app.Substring(x + 1, y - x - 1);
                                            if (x1.Length < 1)
                                            {
                                                x1 = app;
                                            }


                                            // Cuts at the first dot, so "\My.Game.lnk" gives "My".
                                            var y2 = x1.IndexOf(".");
                                            if (y2 > -1)
                                            {
                                                x1 = x1.Substring(0, y2);
                                            }
                                        }




                                        var sFileName2 = Path.Combine(@"C:\Users\Public\Documents", @"Data", x1 + ".png");
                                        if (File.Exists(sFileName2))
                                        {
                                            sFileName = sFileName2;
                                        }

                                    }

                                    var fileLoc = new Uri(sFileName);
                                    // Any exception from building the URI or the image lands in
                                    // the empty catch below. The app is then left out and not
                                    // counted in inDex.
                                    var pImage = new BitmapImage(fileLoc);


                                    if (profileNo.ToUpper() == "NULL")
                                    {
                                        profileNo = string.Empty;
                                    }
                                    MainWindow._Window1._AppsProfile.Add(new HotkeyMacro(id, tName, pImage, tProfile, "30"));
                                    inDex++;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

            }

            // The count includes the header, so "Apps New +" is added only while there are nine or
            // fewer entries. It reuses the id of the last node read.
            if (MainWindow._Window1._AppsProfile.Count < 10)
            {


                MainWindow._Window1._AppsProfile.Add(new HotkeyMacro(id, "Apps New +", null, "Visible", "30"));

            }
            return profile;
        }

        /// <summary>
        /// Clears _AppsProfile and puts a header in it, but adds the app icons to _Apps, which is
        /// not cleared here. It reads apps with IDs up to 20 and sets appIsFull from how many have
        /// an App path.
        /// </summary>
        public void PopulateApps(int selectIndex)
        {

            MainWindow._Window1._AppsProfile.Clear();

            var appCount = 0;

            var id = string.Empty;

            var xRef = new XmlDocument();
            xRef.Load(@"Hotkey.xml");

            var xNodeList = xRef.SelectSingleNode("Company").ChildNodes;

            MainWindow._Window1._AppsProfile.Add(new HotkeyMacro(id, "SELECT GAME OR APP", null, "Visible", "0"));

            foreach (XmlNode xNode in xNodeList)
            {

                var xElement = (XmlElement)xNode;
                id = xElement.GetAttribute("ID");

                // As above, reading stops at the first ID over 20, and an empty or non-numeric ID
                // throws.
                if (Convert.ToInt32(id) > 20)
                {
                    break;
                }

                var xInnerNodeList = xElement.ChildNodes;

                var iPicName = string.Empty;
                var app = string.Empty;
                var visible = false;
                var profileNo = string.Empty;
                var aName = string.Empty;

                foreach (XmlNode xInnerNode in xInnerNodeList)
                {
                    var xInnerElement = (XmlElement)xInnerNode;
                    if (xInnerElement.Name == "App")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            app = xInnerElement.InnerText;
                            visible = true;

                        }
                    }
                    else if (xInnerElement.Name == "Profile")
                    {

                        if (xInnerElement.InnerText == "null")
                        {
                            profileNo = "null";
                            aName = string.Empty;
                        }
                        else
                        {
                            profileNo = xInnerElement.InnerText;
                            aName = xInnerElement.InnerText;
                        }

                    }

                }
                if (profileNo != "null")
                {

                    // A stored 2 becomes "  Profile 3". profileNo starts empty, so a node with no
                    // Profile element reaches Convert.ToInt32 with an empty string and throws
                    // FormatException. Every app node needs a Profile element holding "null" or an
                    // integer.
                    profileNo = "  Profile " + (Convert.ToInt32(profileNo) + 1).ToString();
                }
                if (visible)
                {


                    foreach (XmlNode xInnerNode in xInnerNodeList)
                    {

                        var xInnerElement = (XmlElement)xInnerNode;
                        if (xInnerElement.Name == "PicName")
                        {
                            if (xInnerElement.InnerText != "null")
                            {

                                try
                                {
                                    var sFileName = Path.Combine(Environment.CurrentDirectory, @"Data", xInnerElement.InnerText + ".png");

                                    if (app.ToLower().Contains(".lnk"))
                                    {
                                        var x = app.LastIndexOf(@"\");
                                        var x1 = app;

                                        if (x > -1)
                                        {
                                            var y = app.Length;

                                            x1 = app.Substring(x + 1, y - x - 1);
                                            if (x1.Length < 1)
                                            {
                                                x1 = app;
                                            }


                                            var y2 = x1.IndexOf(".");
                                            if (y2 > -1)
                                            {
                                                x1 = x1.Substring(0, y2);
                                            }
                                        }




                                        // Same shortcut-icon lookup as in PopulateAppsProfile.
                                        var sFileName2 = Path.Combine(@"C:\Users\Public\Documents", @"Data", x1 + ".png");
                                        if (File.Exists(sFileName2))
                                        {
                                            sFileName = sFileName2;
                                        }

                                    }

                                    var fileLoc = new Uri(sFileName);
                                    var pImage = new BitmapImage(fileLoc);




                                    // Each listed app adds one icon entry to _Apps.
                                    MainWindow._Window1._Apps.Add(new HotkeyMacro(id, "0.3", pImage, "0.3", "0"));
                                    if (profileNo.ToUpper() == "NULL")
                                    {
                                        profileNo = string.Empty;
                                    }
                                }
                                catch
                                {
                                }

                            }


                        }


                    }
                    // Incremented even when the icon failed to load and no entry was added.
                    appCount++;
                }
            }

            // appCount counts apps with an App path. Below 20, a placeholder is added and the list
            // is not full.
            if (appCount < 20)
            {
                // The placeholder always carries ID "1".
                MainWindow._Window1._Apps.Add(new HotkeyMacro("1", "0", null, "0", "1"));
                MainWindow._Window1.appIsFull = false;
            }
            else
            {
                MainWindow._Window1.appIsFull = true;
            }
        }

        /// <summary>
        /// Appends every named macro in MacroDB.xml to _Macros, without clearing it first, and
        /// stores each name in MacroName by ID. With two or more macros it sorts them oldest first
        /// and renumbers them 1 to n.
        /// </summary>
        public void PopulateMacros()
        {
            var pName = @"MacroDB.xml";

            BitmapImage myImage = null;

            var aIndex = 0;

            var dateFormatString = "yyyyMMddHHmmss";

            var preDateFormat = string.Empty;

            // As in setupProfileData, a macro with no Created date inherits the previous macro's
            // date, or the start time for the first one.
            var dtDate = DateTime.Now;

            var xDoc = new XmlDocument();
            xDoc.Load(pName);

            var xNodeList = xDoc.SelectSingleNode("Company").ChildNodes;

            foreach (XmlNode xNode in xNodeList)
            {

                var xElement = (XmlElement)xNode;

                var id = xElement.GetAttribute("ID");

                var xInnerNodeList = xElement.ChildNodes;

                var aName = string.Empty;
                var keys = string.Empty;

                foreach (XmlNode xInnerNode in xInnerNodeList)
                {
                    var xInnerElement = (XmlElement)xInnerNode;

                    if (xInnerElement.Name == "Content")
                    {
                        if (xInnerElement.InnerText == "null")
                        {

                        }
                    }
                    else if (xInnerElement.Name == "Name")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            aName = xInnerElement.InnerText;
                            aIndex++;
                        }
                    }
                    else if (xInnerElement.Name == "Keys")
                    {

                        // Stored as raw text, even when it is "null".
                        keys = xInnerElement.InnerText;
                    }
                    else if (xInnerElement.Name == "Created")
                    {
                        if (xInnerElement.InnerText != "null")
                        {
                            preDateFormat = xInnerElement.InnerText;
                            dtDate = DateTime.ParseExact(preDateFormat, dateFormatString, null);
                        }
                    }
                }

                if (aName.Length > 0)
                {
                    MainWindow._Window1._Macros.Add(new HotkeyMacroDateTime(aIndex.ToString(), aName, myImage, keys, id, dtDate));
                }

                // ID 1 maps to slot 0 and ID 100 to slot 99; IDs above 100 are skipped. aName is
                // written even when empty, which clears the slot for an unnamed macro. An ID of 0
                // or less gives a negative index and throws.
                if (Convert.ToInt32(id) - 1 < 100)
                {
                    MainWindow._Window1.MacroName[Convert.ToInt32(id) - 1] = aName;
                }
            }


            if (MainWindow._Window1._Macros.Count > 1)
            {
                // _Macros1 keeps the collection as loaded, and _Macros gets a new, sorted one.
                MainWindow._Window1._Macros1 = MainWindow._Window1._Macros;
                var entries = MainWindow._Window1._Macros1.ToList();
                var sortedEntries = orderByCreated(entries);
                MainWindow._Window1._Macros = new ObservableCollection<HotkeyMacroDateTime>(sortedEntries.ToList());

                var y = 1;

                foreach (var macro in MainWindow._Window1._Macros)
                {
                    // Replaces the file-order counter with the position after sorting, so the
                    // oldest macro gets "1".
                    macro.No = y.ToString();
                    y++;
                }
            }
        }

        /// <summary>
        /// Keeps only the low 8 bits. 0x1A5 (421) gives 0xA5 (165), and -1 gives 0xFF (255).
        /// </summary>
        private byte getKeyCode(int s)
        {
            return (byte)((s) & (0xFF));
        }


    }
}
