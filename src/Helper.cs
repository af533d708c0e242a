/*
 * Sets up the main window's shared state and reads and writes the program's settings and data
 * files. Start-up helpers fill image fields on MainWindow._Window1 and string tables on Native,
 * choosing INI files by the current culture. Key-marking methods read four bytes per key from the
 * service's key matrix, turn known head bytes into a tooltip label, and paint the matching key's
 * dot and text block orange or clear them. Other helpers read app names and macro content from XML
 * files, keep the profile number and effect strings under HKEY_LOCAL_MACHINE, and append lines to
 * a log file. All UI work goes through the static MainWindow._Window1, so the window must exist
 * before any of these run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;


using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Linq;
using System.Xml;
using System.Management;
using System.Windows.Threading;
using System.Windows.Input;
using LormeDex;

namespace LormeDex
{
    public partial class Helper
    {

        profileCaution noticeForm;
        modifyProfileName renameProfileForm;

        #region
        /// <summary>
        /// Builds every bitmap the main window swaps between for on, off, over and click states and
        /// stores each one in a field of MainWindow._Window1. The URIs are relative, so every file
        /// must be present under the pics folder tree. Nothing here sets an image on a control;
        /// other code reads these fields later.
        /// </summary>
        public void initImages()
        {
            // Menu icon states: on, off and over.
            MainWindow._Window1.menuIconOn=new System.Windows.Media.Imaging.BitmapImage(new Uri("pics\\menu-icon_on.png", UriKind.Relative));
            MainWindow._Window1.menuIconOff=new System.Windows.Media.Imaging.BitmapImage(new Uri("pics\\menu-icon_off.png", UriKind.Relative));
            MainWindow._Window1.menuIconOver=new System.Windows.Media.Imaging.BitmapImage(new Uri("pics\\menu-icon_over.png", UriKind.Relative));
            // Images for recorded macro event types: key down and up, mouse down and up, cursor
            // position and delay.
            MainWindow._Window1.imgKeyDown=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_key-in_off.png", UriKind.Relative));
            MainWindow._Window1.imgKeyUp=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_key-out_off.png", UriKind.Relative));
            MainWindow._Window1.imgMouseUp=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_mouse-l_click.png", UriKind.Relative));
            MainWindow._Window1.imgMouseDown=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_mouse-l_off.png", UriKind.Relative));
            MainWindow._Window1.imgXYPoint=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_xy_off.png", UriKind.Relative));
            MainWindow._Window1.imgTime=new BitmapImage(new Uri("pics\\macro-rec\\macro-rec_time_off.png", UriKind.Relative));
            // Direction button pairs: each direction (up, down, left, right, clockwise,
            // anticlockwise) has an on and an off bitmap.
            MainWindow._Window1.dirUpOn=new BitmapImage(new Uri("pics\\direction\\driection_l-t_on.png", UriKind.Relative));
            MainWindow._Window1.dirUpOff=new BitmapImage(new Uri("pics\\direction\\driection_l-t_off.png", UriKind.Relative));
            MainWindow._Window1.dirDownOn=new BitmapImage(new Uri("pics\\direction\\driection_l-d_on.png", UriKind.Relative));
            MainWindow._Window1.dirDownOff=new BitmapImage(new Uri("pics\\direction\\driection_l-d_off.png", UriKind.Relative));
            MainWindow._Window1.dirLeftOn=new BitmapImage(new Uri("pics\\direction\\driection_l-l_on.png", UriKind.Relative));
            MainWindow._Window1.dirLeftOff=new BitmapImage(new Uri("pics\\direction\\driection_l-l_off.png", UriKind.Relative));
            MainWindow._Window1.dirRightOn=new BitmapImage(new Uri("pics\\direction\\driection_l-r_on.png", UriKind.Relative));
            MainWindow._Window1.dirRightOff=new BitmapImage(new Uri("pics\\direction\\driection_l-r_off.png", UriKind.Relative));
            MainWindow._Window1.dirClockwiseOn=new BitmapImage(new Uri("pics\\direction\\driection_r-r_on.png", UriKind.Relative));
            MainWindow._Window1.dirClockwiseOff=new BitmapImage(new Uri("pics\\direction\\driection_r-r_off.png", UriKind.Relative));
            MainWindow._Window1.dirAntiClockwiseOn=new BitmapImage(new Uri("pics\\direction\\driection_r-l_on.png", UriKind.Relative));
            MainWindow._Window1.dirAntiClockwiseOff=new BitmapImage(new Uri("pics\\direction\\driection_r-l_off.png", UriKind.Relative));
            // Title-bar buttons: setting, minimize and close each get three states.
            MainWindow._Window1.settingOn=new BitmapImage(new Uri("pics\\top_r-icon-setting_on.png", UriKind.Relative));
            MainWindow._Window1.settingOff=new BitmapImage(new Uri("pics\\top_r-icon-setting_off.png", UriKind.Relative));
            MainWindow._Window1.settingOver=new BitmapImage(new Uri("pics\\top_r-icon-setting_over.png", UriKind.Relative));
            MainWindow._Window1.miniOn=new BitmapImage(new Uri("pics\\top_r-icon-minimize_click.png", UriKind.Relative));
            MainWindow._Window1.miniOff=new BitmapImage(new Uri("pics\\top_r-icon-minimize_off.png", UriKind.Relative));
            MainWindow._Window1.miniOver=new BitmapImage(new Uri("pics\\top_r-icon-minimize_over.png", UriKind.Relative));
            MainWindow._Window1.closeOn=new BitmapImage(new Uri("pics\\top_r-icon-close_click.png", UriKind.Relative));
            MainWindow._Window1.closeOff=new BitmapImage(new Uri("pics\\top_r-icon-close_off.png", UriKind.Relative));
            MainWindow._Window1.closeOver=new BitmapImage(new Uri("pics\\top_r-icon-close_over.png", UriKind.Relative));

            // Generic button states; "on" loads the default image, not a separate on-state file.
            MainWindow._Window1.btnOn=new BitmapImage(new Uri("pics\\default.png", UriKind.Relative));
            MainWindow._Window1.btnOff=new BitmapImage(new Uri("pics\\icon-off.png", UriKind.Relative));
            MainWindow._Window1.btnOver=new BitmapImage(new Uri("pics\\icon-over.png", UriKind.Relative));

            // Profile icon states.
            MainWindow._Window1.profileOn=new BitmapImage(new Uri("pics\\profile-icon_on.png", UriKind.Relative));
            MainWindow._Window1.profileOff=new BitmapImage(new Uri("pics\\profile-icon_off.png", UriKind.Relative));
            MainWindow._Window1.profileOver=new BitmapImage(new Uri("pics\\profile-icon_over.png", UriKind.Relative));

            // Browse arrows for the macro-recording area, right (R) and left (L), in over and off
            // states.
            MainWindow._Window1.imgBrowseApp_R_Over=new BitmapImage(new Uri("pics\\macro-rec\\macro_icon-front_over.png", UriKind.Relative));
            MainWindow._Window1.imgBrowseApp_R_Off=new BitmapImage(new Uri("pics\\macro-rec\\macro_icon-back_off_R.png", UriKind.Relative));
            MainWindow._Window1.imgBrowseApp_L_Over=new BitmapImage(new Uri("pics\\macro-rec\\macro_icon-back_over.png", UriKind.Relative));
            MainWindow._Window1.imgBrowseApp_L_Off=new BitmapImage(new Uri("pics\\macro-rec\\macro_icon-back_off.png", UriKind.Relative));
        }
        #endregion

        #region
        public void initData()
        {
            // Sets the default recording option on Native to the KEYBOARD_MOUSE_LOCATION mode,
            // cast to int because the field stores the enum's numeric value.
            Native.optionKeyboardMouse=(int)RecordInput.KEYBOARD_MOUSE_LOCATION;
        }
        #endregion

        #region
        public void setUndoItem(HotkeyMacroDateTime undoItem1)
        {
            // Stores the reference as given; later changes made through the caller's object remain
            // visible here.
            undoItem=undoItem1;
        }
        #endregion

        #region  
        public void InitStrings()
        {
            // Culture name such as "en-US"; only an exact "zh-TW" selects the second set of INI
            // files below, and every other culture falls back to the default files.
            string osLanguage=System.Globalization.CultureInfo.CurrentCulture.Name;

            // Published on Native so other code can branch on the same culture string.
            Native.osLanguage=osLanguage;
            IniParser iniParser;

            // Picks the INI file for the list and macro-editor labels.
            if(osLanguage=="zh-TW")
                iniParser=new IniParser("ICON1028.ini");
            else
                iniParser=new IniParser("ICONdefault.ini");

            // The basic action list has 41 slots, indexed 0 to 40, and BasicListPicStr below uses
            // the same indices, so the two arrays must stay the same length and order.
            Native.BasicListStr=new string[41];

            // Keys in the List section are the plain decimal index, "0" through "40"; slot 7, for
            // example, reads key "7".
            for(int i=0;i<41;i++)
            {
                Native.BasicListStr[i]=iniParser.GetSetting("List",i.ToString());
            }

            Native.TimeEdit=iniParser.GetSetting("MacroList1String","TimeEdit");

            // Icon file names for the same 41 list entries; entry i here is the picture for
            // BasicListStr[i], ending with the empty placeholder at 40.
            Native.BasicListPicStr=new string[41];
            Native.BasicListPicStr[0]="Left-click.png";
            Native.BasicListPicStr[1]="click.png";
            Native.BasicListPicStr[2]="Middle-click.png";
            Native.BasicListPicStr[3]="Next-page.png";
            Native.BasicListPicStr[4]="Previous-page.png";
            Native.BasicListPicStr[5]="mediaplayer.png";
            Native.BasicListPicStr[6]="calculator.png";
            Native.BasicListPicStr[7]="scroll--forward.png";
            Native.BasicListPicStr[8]="scroll--backward.png";
            Native.BasicListPicStr[9]="Double-click.png";
            Native.BasicListPicStr[10]="Delete.png";
            Native.BasicListPicStr[11]="Restore.png";
            Native.BasicListPicStr[12]="Cut.png";
            Native.BasicListPicStr[13]="Copy.png";
            Native.BasicListPicStr[14]="Paste.png";
            Native.BasicListPicStr[15]="Add-new.png";
            Native.BasicListPicStr[16]="close.png";
            Native.BasicListPicStr[17]="Open.png";
            Native.BasicListPicStr[18]="Minimize.png";
            Native.BasicListPicStr[19]="Maximize.png";
            Native.BasicListPicStr[20]="Zoom-out.png";
            Native.BasicListPicStr[21]="Zoom-in.png";
            Native.BasicListPicStr[22]="Close-program.png";
            Native.BasicListPicStr[23]="Volume-up.png";
            Native.BasicListPicStr[24]="Volume-down.png";
            Native.BasicListPicStr[25]="Mute.png";
            Native.BasicListPicStr[26]="Shift.png";
            Native.BasicListPicStr[27]="Ctrl.png";
            Native.BasicListPicStr[28]="Alt.png";
            Native.BasicListPicStr[29]="Enter.png";
            Native.BasicListPicStr[30]="Magnify.png";
            Native.BasicListPicStr[31]="Show-Hide-Desktop.png";
            Native.BasicListPicStr[32]="Browser-explore.png";
            Native.BasicListPicStr[33]="Browser-Favorite.png";
            Native.BasicListPicStr[34]="Brower-backward.png";
            Native.BasicListPicStr[35]="Mail.png";
            Native.BasicListPicStr[36]="Play-Pause.png";
            Native.BasicListPicStr[37]="Previous.png";
            Native.BasicListPicStr[38]="Next.png";
            Native.BasicListPicStr[39]="Excel.png";
            Native.BasicListPicStr[40]="Empty.png";


            // Mouse event labels, 15 entries: indices 0 to 11 come in down/up pairs for left,
            // right and middle buttons, buttons 4 and 5, and the wheel; 12 to 14 are the generic
            // Mouse, Down and Up words.
            Native.MouseString=new string[15];
            Native.MouseString[0]=iniParser.GetSetting("MacroList1String","LD");
            Native.MouseString[1]=iniParser.GetSetting("MacroList1String","LU");
            Native.MouseString[2]=iniParser.GetSetting("MacroList1String","RD");
            Native.MouseString[3]=iniParser.GetSetting("MacroList1String","RU");
            Native.MouseString[4]=iniParser.GetSetting("MacroList1String","MD");
            Native.MouseString[5]=iniParser.GetSetting("MacroList1String","MU");
            Native.MouseString[6]=iniParser.GetSetting("MacroList1String","B4D");
            Native.MouseString[7]=iniParser.GetSetting("MacroList1String","B4U");
            Native.MouseString[8]=iniParser.GetSetting("MacroList1String","B5D");
            Native.MouseString[9]=iniParser.GetSetting("MacroList1String","B5U");
            Native.MouseString[10]=iniParser.GetSetting("MacroList1String","WD");
            Native.MouseString[11]=iniParser.GetSetting("MacroList1String","WU");
            Native.MouseString[12]=iniParser.GetSetting("MacroList1String","Mouse");
            Native.MouseString[13]=iniParser.GetSetting("MacroList1String","Down");
            Native.MouseString[14]=iniParser.GetSetting("MacroList1String","Up");


            // Five labels from the keyboard section, keys "string" and "string1" to "string4",
            // stored in that order.
            Native.KeyboardMouseXYStr=new string[5];
            Native.KeyboardMouseXYStr[0]=iniParser.GetSetting("keyboard","string");
            Native.KeyboardMouseXYStr[1]=iniParser.GetSetting("keyboard","string1");
            Native.KeyboardMouseXYStr[2]=iniParser.GetSetting("keyboard","string2");
            Native.KeyboardMouseXYStr[3]=iniParser.GetSetting("keyboard","string3");
            Native.KeyboardMouseXYStr[4]=iniParser.GetSetting("keyboard","string4");

            // Only indices 1 and 2 are filled below; index 0 stays null.
            Native.KeyboardString=new string[3];

            // Reuses the Down and Up words (MouseString 13 and 14) for keyboard events;
            // MainWindow._Window1.KeyboardStr must already be an array of at least three elements.
            MainWindow._Window1.KeyboardStr[1]=Native.MouseString[13];
            MainWindow._Window1.KeyboardStr[2]=Native.MouseString[14];

            Native.KeyboardString[1]=Native.MouseString[13];
            Native.KeyboardString[2]=Native.MouseString[14];

            // Time label and unit label for delay entries in the macro list.
            Native.TimeStr=new string[2];
            Native.TimeStr[0]=iniParser.GetSetting("MacroList1String","Time");
            Native.TimeStr[1]=iniParser.GetSetting("MacroList1String","MS");

            Native.MouseInputStr=iniParser.GetSetting("MacroList1String","MouseInput");
            Native.KeyboardInputStr=iniParser.GetSetting("MacroList1String","KeyboardInput");

            // Switches to the mapping INI, chosen by the same culture rule, for the hint strings
            // read next.
            if(osLanguage=="zh-TW")
                iniParser=new IniParser("Mapping1028.ini");
            else
                iniParser=new IniParser("Mappingdefault.ini");

            // Hint texts for the button-mapping area, read from the ButtonHint section.
            Native.Error=iniParser.GetSetting("ButtonHint","Error");
            Native.already=iniParser.GetSetting("ButtonHint","already");

        }
        #endregion

        #region Effect setting
        /// <summary>
        /// Returns the string stored under effectName in the program's HKEY_LOCAL_MACHINE software
        /// key, or the fixed default when the value is absent or anything fails.
        /// </summary>
        public string getOldSettingFromRegistry(string effectName)
        {
            // Default returned when the value is missing or an exception occurs; it is passed back
            // unchanged and never parsed here.
            string value="1|100|50|1";
            try
            {
                // CreateSubKey opens the key and creates it if it is absent, which needs write
                // access to HKEY_LOCAL_MACHINE; if that access is refused the catch below keeps
                // the default.
                RegistryKey aimdekKey=Registry.LocalMachine;
                RegistryKey software=aimdekKey.CreateSubKey("Software\\LormeDex");
                Object temp=software.GetValue(effectName);

                // A missing value gives null, so the default stays. A non-string value makes the
                // cast throw before value is assigned, which also leaves the default.
                if(temp!=null)
                {
                    value=(string)temp;
                }

                // Closed only on the success path; on an exception control goes straight to the
                // empty catch.
                software.Close();
                aimdekKey.Close();
            }
            catch { }
            return value;
        }
        #endregion

        #region  Show/Hide corresponding items
        /// <summary>
        /// Shows only the effect controls that fit the named lighting effect and sets the effect's
        /// title. Every panel is first reset to a base state and then selectively shown, so the
        /// outcome depends only on lightType and not on what was visible before.
        /// </summary>
        public void showHideLightControlItems(string lightType)
        {
            // Base state: all effect-specific panels hidden, while ironSkin and the random-color
            // radio are shown; only the custom case hides those two.
            MainWindow._Window1.gameTypePanel.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.picker.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.directionPanel.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.directionPanelRotate.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.gridRgbNumber.Visibility=System.Windows.Visibility.Hidden;
            MainWindow._Window1.ironSkin.Visibility=System.Windows.Visibility.Visible;
            MainWindow._Window1.radioColorRandom.Visibility=System.Windows.Visibility.Visible;

            // Any name that matches none of the checks below keeps state 0 and gets the same
            // layout as static.
            int state=0;

            // Names are compared lower-cased and exactly, except custom, which only needs to
            // contain "custom"; "Custom 2", for example, gives state 13.
            if(lightType.ToLower()=="static")
                state=0;
            else if(lightType.ToLower()=="breathing")
                state=1;
            else if(lightType.ToLower()=="wave")
                state=2;
            else if(lightType.ToLower()=="fade on keypress")
                state=3;
            else if(lightType.ToLower()=="marquee")
                state=4;
            else if(lightType.ToLower()=="ripple")
                state=5;
            else if(lightType.ToLower()=="flash on keypress")
                state=6;
            else if(lightType.ToLower()=="neon")
                state=7;
            else if(lightType.ToLower()=="rainbow marquee")
                state=8;
            else if(lightType.ToLower()=="raindrop")
                state=9;
            else if(lightType.ToLower()=="circle marquee")
                state=10;
            else if(lightType.ToLower()=="hedge")
                state=11;
            else if(lightType.ToLower()=="rotate")
                state=12;
            else if(lightType.ToLower().Contains("custom"))
                state=13;

            // Cases 0, 3, 4, 5, 6, 10 and 11 share one layout: color panel, second color radio,
            // color buttons, brightness and speed, except that case 0 has no speed panel.
            switch(state)
            {
                case 0:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 1:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                // Wave shows brightness, speed and the linear direction panel, with no color
                // controls.
                case 2:
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.directionPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 3:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 4:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 5:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 6:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                // Cases 7, 8 and 9 show only brightness and speed.
                case 7:
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 8:
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 9:
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 10:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                case 11:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    break;
                // Rotate is the one effect that shows the rotation direction panel instead of the
                // linear one.
                case 12:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.SpeedPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.directionPanelRotate.Visibility=System.Windows.Visibility.Visible;
                    break;
                // Custom adds the color picker, RGB number grid and game-type panel to the color
                // controls, and shows brightness but not speed.
                case 13:
                    MainWindow._Window1.colorPanel.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.radioColor2.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.myColorGroup.colorButtons.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.picker.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.gridRgbNumber.Visibility=System.Windows.Visibility.Visible;
                    MainWindow._Window1.gameTypePanel.Visibility=System.Windows.Visibility.Visible;
                    // The only case that hides the two controls the base state made visible.
                    MainWindow._Window1.ironSkin.Visibility=System.Windows.Visibility.Hidden;
                    MainWindow._Window1.radioColorRandom.Visibility=System.Windows.Visibility.Hidden;
                    MainWindow._Window1.BrightnessPanel.Visibility=System.Windows.Visibility.Visible;
                    break;

            }
            // Sets the title to the upper-cased name as passed in; "breathing" becomes "BREATHING"
            // whatever layout was chosen.
            MainWindow._Window1.myAnimationList.TxtDefaultIcon1.Text=lightType.ToUpper();
        }
        #endregion

        #region  get index by keyboard button's name
        /// <summary>
        /// Looks up a key's matrix index through the parallel arrays keyNames and keyIndex: the
        /// first exact, case-sensitive name match returns keyIndex at the same position.
        /// </summary>
        public int getKeyIndex(string name)
        {
            for(int i=0;i<keyNames.Length;i++)
            {
                if(name==keyNames[i])
                {
                    return keyIndex[i];
                }
            }
            // An unknown name returns 0, the same result as a name whose matrix index is 0.
            return 0;
        }
        #endregion

        #region Refresh SUP button's color
        /// <summary>
        /// Clears the mark set by setKeyBtnMacroLight for the key at MatrixIndex: transparent dot
        /// and text background, and no tooltip.
        /// </summary>
        public void setDefaultBtnLight()
        {

            // Works on whichever key is currently selected; callers set MatrixIndex before
            // calling.
            int iIndex=MainWindow._Window1.MatrixIndex;
            SolidColorBrush mySolidColorBrush=Brushes.Transparent;
            setDot_Macro(iIndex,mySolidColorBrush);
            // keyActionButtonskeyIndex and keyActionButtons are parallel arrays, so every button
            // mapped to this matrix index is cleared, not just the first.
            for(int i=0;i<keyActionButtonskeyIndex.Length;i++)
            {
                if(keyActionButtonskeyIndex[i]==iIndex)
                {
                    // The text block's name comes from the button's name with every "btn" replaced
                    // by "tx"; FindName returns null when no such element exists in gridAction.
                    TextBlock txBlock=(TextBlock)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i].Replace("btn","tx"));
                    txBlock.Background=mySolidColorBrush;
                    Button btn=(Button)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i]);
                    // ClearValue removes the local tooltip so the property falls back to its
                    // default instead of being set to null or empty.
                    btn.ClearValue(Button.ToolTipProperty);
                }
            }
        }
        #endregion

        #region Convert from Byte to string
        /// <summary>
        /// Formats one byte as two upper-case hex digits with no separator, so 10 gives "0A", 4
        /// gives "04" and 3 gives "03"; realtip depends on this form.
        /// </summary>
        private string conH2S(byte H)
        {
            return BitConverter.ToString(new byte[] { H});
        }
        #endregion

        #region Convert H code to English characters
        /// <summary>
        /// Turns the 8-character hex string built from a key's four matrix bytes into a display
        /// label. A set of exact codes is matched first; after that, the "04" branch reads a macro
        /// or function number and the "0A" branch reads an app number. Anything else returns an
        /// empty string.
        /// </summary>
        private string realtip(string s)
        {
            // Stays empty when no branch matches.
            string tStr=string.Empty;

            // Fixed whole-string codes, each with its own label; these are checked before the
            // substring branches.
            if(s=="03008301")
            {
                tStr="MEDIA SELECT";
            }
            else if(s=="03009201")
            {
                tStr="CALCULATOR";
            }
            else if(s=="0300E900")
            {
                tStr="VOLUME UP";
            }
            else if(s=="0300EA00")
            {
                tStr="VOLUME DOWN";
            }
            else if(s=="0300E200")
            {
                tStr="MUTE";
            }
            else if(s=="03002A02")
            {
                tStr="MY FAVORITES";
            }
            else if(s=="03008A01")
            {
                tStr="EMAIL";
            }
            else if(s=="0300CD00")
            {
                tStr="PLAY/PAUSE";
            }
            else if(s=="0300B600")
            {
                tStr="PREVIOUS";
            }
            else if(s=="0300B500")
            {
                tStr="NEXT";
            }
            else
            {
                // IndexOf finds "04" at any position in the string, not only in the head byte, so
                // any code containing that pair that was not matched above comes here.
                if(s.IndexOf("04")>-1)
                {
                    // Number from the third byte, read from characters 4 and 5 as two hex digits;
                    // for "04006400" that is 6*16+4=100, giving "double click".
                    int no=Convert.ToInt32(s.Substring(4,1),16)*16+Convert.ToInt32(s.Substring(5,1),16);


                    // The try covers only the switch and the MacroName lookup; the hex conversion
                    // above runs outside it.
                    try
                    {
                        string str=String.Empty;
                        // Numbers 100 to 123 name fixed functions; any other number is used as an
                        // index into the window's macro names.
                        switch(no)
                        {
                            case 100:
                                str="double click";
                                break;
                            case 101:
                                str="restore";
                                break;
                            case 102:
                                str="cut";
                                break;
                            case 103:
                                str="copy";
                                break;
                            case 104:
                                str="paste";
                                break;
                            case 105:
                                str="add";
                                break;
                            case 106:
                                str="close";
                                break;
                            case 107:
                                str="open";
                                break;
                            case 108:
                                str="minimize";
                                break;
                            case 109:
                                str="maximize";
                                break;
                            case 110:
                                str="zoom out";
                                break;
                            case 111:
                                str="zoom in";
                                break;
                            case 112:
                                str="close program";
                                break;
                            case 113:
                                str="magnifier";
                                break;
                            case 114:
                                str="desktop";
                                break;
                            case 115:
                                str="explorer";
                                break;
                            case 116:
                                str="previous window";
                                break;
                            case 117:
                                str="ctrl+alt+shift";
                                break;
                            case 118:
                                str="ctrl+shift";
                                break;
                            case 119:
                                str="alt+shift";
                                break;
                            case 120:
                                str="ctrl+alt";
                                break;
                            case 121:
                                str="ctrl";
                                break;
                            case 122:
                                str="alt";
                                break;
                            case 123:
                                str="shift";
                                break;
                            default:
                                // Macro number as a direct array index; for example 2 returns
                                // MacroName[2].
                                str=MainWindow._Window1.MacroName[no];
                                break;
                        }
                        tStr=str;
                    }
                    catch
                    {
                        // An index outside MacroName, or any other exception in this block, gives
                        // the literal label "NULL".
                        tStr="NULL";
                    }

                }
                else if(s.IndexOf("0A")>-1)
                {
                    // App number from the fourth byte, characters 6 and 7; for a string ending in
                    // "25" that is 2*16+5=37, which returns "quiet" just below.
                    int no=Convert.ToInt32(s.Substring(6,1),16)*16+Convert.ToInt32(s.Substring(7,1),16);
                    // Numbers 37 to 40 return fixed labels straight away, without reading
                    // Hotkey.xml.
                    if(no==37)
                    {
                        return "quiet";
                    }
                    if(no==38)
                    {
                        return "normal";
                    }
                    if(no==39)
                    {
                        return "gaming";
                    }
                    if(no==40)
                    {
                        return "webcam";
                    }
                    // Reloads Hotkey.xml on each call so appName matches the file's current
                    // contents.
                    getAppNameFromXml();
                    // App slots start at number 16: number 18 reads appName[2], the third child
                    // element of Company in Hotkey.xml.
                    tStr=MainWindow._Window1.appName[no-16];

                    // When the slot holds the literal text "null", numbers 26 to 28 fall back to
                    // the same fixed labels used for 37 to 39; other numbers keep "null".
                    if(tStr=="null")
                    {
                        if(no==26)
                        {
                            return "quiet";
                        }
                        if(no==27)
                        {
                            return "normal";
                        }
                        if(no==28)
                        {
                            return "gaming";
                        }
                    }
                    // One process-style name is swapped for a friendlier display name, compared
                    // case-insensitively.
                    if(tStr.ToLower()=="acrord32")
                    {
                        tStr="Adobe Reader";
                    }
                }

            }
            // Only the "04" branch and the no-match path reach here; every "0A" result other than
            // the early returns also ends here.
            return tStr;
        }
        #endregion

        #region  Read app names from Hotkey.xml
        /// <summary>
        /// Fills MainWindow._Window1.appName from Hotkey.xml in the working directory. Slot i is
        /// the i-th child of the Company root, so positions must line up with the app numbers
        /// realtip computes.
        /// </summary>
        public void getAppNameFromXml()
        {
            // Load throws if the file is missing or malformed; this method does not catch that, so
            // the error goes to the caller.
            XmlDocument xmlDoc=new XmlDocument();
            xmlDoc.Load("Hotkey.xml");
            int index=0;//Ordinal number
            XmlNodeList nodeList=xmlDoc.SelectSingleNode("Company").ChildNodes;//Read all nodes from Company node
            // Each child of Company is one app entry and is cast to XmlElement.
            foreach(XmlNode node in nodeList)
            {
                XmlElement Element=(XmlElement)node;
                XmlNodeList childNodeList=Element.ChildNodes;
                foreach(XmlNode childNode in childNodeList)
                {
                    XmlElement childElement=(XmlElement)childNode;
                    // Only the Name child sets the slot; an entry without one leaves its slot with
                    // whatever value it held before.
                    if(childElement.Name=="Name")
                    {
                        // Names containing certain fixed substrings, compared in lower case, are
                        // replaced by fixed display names; any other name is stored as its raw
                        // inner text.
                        if(childElement.InnerText.ToLower().Contains("networkmanager"))
                        {
                            MainWindow._Window1.appName[index]="Killer Network Manager";
                        }
                        else if(childElement.InnerText.ToLower().Contains("aorusaudio"))
                        {
                            MainWindow._Window1.appName[index]="SELTEVIA AUDIO EQUALIZER";
                        }
                        else if(childElement.InnerText.ToLower().Contains("3dmark"))
                        {
                            MainWindow._Window1.appName[index]="3DMark";
                        }
                        else if(childElement.InnerText.ToLower().Contains("callcalculator"))
                        {
                            MainWindow._Window1.appName[index]="Calculator";
                        }
                        else
                        {
                            MainWindow._Window1.appName[index]=childElement.InnerText;
                        }
                    }
                }
                // Advances once per Company child whether or not a Name was found, keeping slot
                // numbers equal to the entries' positions.
                index++;
            }
        }
        #endregion

        #region  Set the button's colors of corresponding SUP button
        //To SUP button set ToolTip and text block color
        public void setKeyBtnMacroLight()
        {
            // Each key owns four consecutive bytes in the matrix, starting at MatrixIndex*4; index
            // 5 reads bytes 20 to 23.
            int iIndex=MainWindow._Window1.MatrixIndex;
            string str=string.Empty;
            byte _Head=MainWindow._Window1.myService.GetByteInKeyMatrix(iIndex*4);
            byte _Body1, _Body2, _Body3;
            // Only heads 3, 4 and 10 produce a label; for any other head str stays empty, but the
            // key is still painted and gets an empty tooltip.
            if(_Head==3||_Head==4||_Head==10)
            {//Hotkey
                _Body1=MainWindow._Window1.myService.GetByteInKeyMatrix(iIndex*4+1);
                _Body2=MainWindow._Window1.myService.GetByteInKeyMatrix(iIndex*4+2);
                _Body3=MainWindow._Window1.myService.GetByteInKeyMatrix(iIndex*4+3);
                // Four two-digit hex parts give an 8-character code, for example head 4, then 0,
                // 100, 0 gives "04006400".
                str=conH2S(_Head)+conH2S(_Body1)
                  +conH2S(_Body2)+conH2S(_Body3);//Convert from byte to string

                str=realtip(str);

            }
            // Orange (255,119,0) marks an assigned key; setDefaultBtnLight undoes it with a
            // transparent brush.
            SolidColorBrush mySolidColorBrush=new SolidColorBrush(Color.FromRgb(255,119,0));
            setDot_Macro(iIndex,mySolidColorBrush);
            // The same parallel-array lookup as setDefaultBtnLight, so every button mapped to this
            // index gets the background and the tooltip.
            for(int i=0;i<keyActionButtonskeyIndex.Length;i++)
            {
                if(keyActionButtonskeyIndex[i]==iIndex)
                {
                    TextBlock txBlock=(TextBlock)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i].Replace("btn","tx"));

                    txBlock.Background=mySolidColorBrush;
                    Button btn=(Button)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i]);
                    // The decoded label, or an empty string, becomes the tooltip that
                    // setDefaultBtnLight later clears.
                    btn.ToolTip=str;
                }
            }
        }
        #endregion

        #region  Redraw every assigned key
        /// <summary>
        /// Runs after clearMainkeyboardUI or a matrix load: every key whose entry carries a head
        /// that setKeyBtnMacroLight decodes (3, 4 or 10) is marked again. MatrixIndex is given back
        /// afterwards, since the Action window may still be open for its key.
        /// </summary>
        public void parseKeyMatrix()
        {
            // setKeyBtnMacroLight reads MatrixIndex rather than taking a parameter, so the loop
            // has to move it and then put it back.
            int keepIndex=MainWindow._Window1.MatrixIndex;
            // The matrix has 120 four-byte entries, 480 bytes in total; keys whose head is
            // anything else are left untouched rather than cleared.
            for(int i=0;i<120;i++)
            {
                byte _Head=MainWindow._Window1.myService.GetByteInKeyMatrix(i*4);
                if(_Head==3||_Head==4||_Head==10)
                {
                    MainWindow._Window1.MatrixIndex=i;
                    setKeyBtnMacroLight();
                }
            }
            // Restores the selection even when no key was marked.
            MainWindow._Window1.MatrixIndex=keepIndex;
        }
        #endregion

        #region  Paint the macro dot of a key
        /// <summary>
        /// Paints the dot of every key button mapped to this matrix index (the button name with
        /// "btn" replaced by "dot"). An index with no key paints nothing.
        /// </summary>
        public void setDot_Macro(int iIndex,Brush brush)
        {
            // Both brushes used in this part of the class pass through here: orange from
            // setKeyBtnMacroLight and transparent from setDefaultBtnLight.
            for(int i=0;i<keyActionButtonskeyIndex.Length;i++)
            {
                if(keyActionButtonskeyIndex[i]==iIndex)
                {
                    // The dot's element name is the button name with "btn" changed to "dot", for
                    // example "btnX" becomes "dotX"; the cast needs that element to be an Ellipse.
                    System.Windows.Shapes.Ellipse dot=(System.Windows.Shapes.Ellipse)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i].Replace("btn","dot"));
                    dot.Fill=brush;
                }
            }
        }
        #endregion

        #region  Get Macro details
        /// <summary>
        /// Returns the Content text of the first Company child in MacroDB.xml whose ID attribute
        /// equals macroIndex in decimal, so index 3 matches ID "3".
        /// </summary>
        public string LoadMacroDetailsFromXml(int macroIndex)
        {
            // Returned as an empty string when no ID matches or the matched entry has no Content
            // child.
            string value=string.Empty;
            XmlDocument xmlDoc=new XmlDocument();
            xmlDoc.Load("MacroDB.xml");
            XmlNodeList nodeList=xmlDoc.SelectSingleNode("Company").ChildNodes;
            foreach(XmlNode node in nodeList)
            {
                XmlElement element=(XmlElement)node;
                // IDs are compared as strings, so "03" does not match index 3.
                if(macroIndex.ToString()==element.GetAttribute("ID"))
                {
                    XmlNodeList childNodeList=element.ChildNodes;
                    foreach(XmlNode childNode in childNodeList)
                    {
                        XmlElement childElement=(XmlElement)childNode;
                        if(childElement.Name=="Content")
                        {
                            // Inner text joins all text under Content, including that of nested
                            // elements.
                            value=childElement.InnerText;
                            break;
                        }
                    }
                    // Stops at the first matching entry, even if it had no Content; later entries
                    // with the same ID are never read.
                    break;
                }
            }
            return value;
        }
        #endregion


        #region Old Read Macro details

        /// <summary>
        /// Performs the same lookup as LoadMacroDetailsFromXml, with the same file, matching and
        /// empty-string result.
        /// </summary>
        public string LoadMacroDetails(int macroIndex)
        {
            string value=string.Empty;
            XmlDocument xmlDoc=new XmlDocument();
            xmlDoc.Load("MacroDB.xml");
            XmlNodeList nodeList=xmlDoc.SelectSingleNode("Company").ChildNodes;
            foreach(XmlNode node in nodeList)
            {
                XmlElement element=(XmlElement)node;
                if(macroIndex.ToString()==element.GetAttribute("ID"))
                {
                    XmlNodeList childNodeList=element.ChildNodes;
                    foreach(XmlNode childNode in childNodeList)
                    {
                        XmlElement childElement=(XmlElement)childNode;
                        if(childElement.Name=="Content")
                        {
                            value=childElement.InnerText;
                            break;
                        }
                    }
                    break;
                }
            }
            return value;
        }
        #endregion

        #region  Get profile index from registry
        /// <summary>
        /// Unlike getOldSettingFromRegistry, this has no try. A registry error or a non-string value
        /// throws to the caller.
        /// </summary>
        public int readProfileUsed()
        {
            // Reads the Profile value from the program's software key, creating the key if it is
            // absent.
            RegistryKey aimdekKey=Registry.LocalMachine;
            RegistryKey software=aimdekKey.CreateSubKey("Software\\LormeDex");
            // A missing value gives null, which fails every check below and so takes the default
            // path.
            string result=(string)software.GetValue("Profile");

            software.Close();
            aimdekKey.Close();

            // Any value other than "1" to "5", including null, resets the stored profile to "1";
            // through writeProfileUsed this also sets maxProfile to 1.
            if(result!="1"&&
                result!="2"&&
                result!="3"&&
                result!="4"&&
                result!="5")
            {
                //Setup profile 1 being used as Default
                writeProfileUsed("1");
                return 1;
            }

            // By this point result is one of "1" to "5", so the final else is reached only for
            // "1".
            if(result=="2")
                return 2;
            else if(result=="3")
                return 3;
            else if(result=="4")
                return 4;
            else if(result=="5")
                return 5;
            else
                return 1;

        }
        #endregion

        #region  Set profile index into registry being used
        /// <summary>
        /// Writes the profile number as a string under the Profile value and mirrors it into
        /// MainWindow._Window1.maxProfile.
        /// </summary>
        public void writeProfileUsed(string usedProfile)
        {
            RegistryKey aimdekKey=Registry.LocalMachine;
            RegistryKey software=aimdekKey.CreateSubKey("Software\\LormeDex");
            // Stored as a string value; readProfileUsed casts it back to string, so writing
            // another type would break that cast.
            software.SetValue("Profile",usedProfile);

            software.Close();
            aimdekKey.Close();
            // Runs after the registry write, so a value that is not numeric is saved first and
            // then throws here; for "3", maxProfile becomes 3.
            MainWindow._Window1.maxProfile=Convert.ToInt32(usedProfile);
        }
        #endregion

        #region  Append a log message to a file
        /// <summary>
        /// Appends msg and a line break to filename, creating the file if it does not exist; each
        /// call opens and closes the file again.
        /// </summary>
        public void printLog(string filename,string msg)
        {

            FileInfo file=new FileInfo(filename);
            // The using block disposes the writer, which flushes and closes the file even if
            // WriteLine throws.
            using(StreamWriter writer=file.AppendText())
            {
                writer.WriteLine(msg);
            }
        }
        #endregion

    }



}
