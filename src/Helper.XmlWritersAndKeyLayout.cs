/*
 * Reads and rewrites the slot entries of Hotkey.xml and MacroDB.xml, and switches the on-screen
 * keyboard between layouts. Each XML method loads the whole file from a relative path, walks the
 * children of the root "Company" element, matches one by its ID attribute, edits the texts of its
 * child elements and saves the file back. No document is kept open between calls, so each call
 * sees what the previous call saved. A hotkey slot counts as free while its App text is "null":
 * getNewAppNo finds one, WriteHotkeyXml fills the first one and WriteHotkeyXml_delApp frees one
 * again. delMacroInXml keeps the cleared macro content in a static field that undoMacroInXml
 * writes back, so an undo is tied to the last delete in the same process.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;

namespace LormeDex
{
    public partial class Helper
    {

        /// <summary>
        /// Content text of the macro most recently cleared by delMacroInXml. It is static, so every
        /// Helper instance shares it, and each delete overwrites it, which means only the latest
        /// delete can be undone.
        /// </summary>
        private static string macroContent = String.Empty;
        /// <summary>
        /// Its Title is the Name that undoMacroInXml writes back. It starts as null.
        /// </summary>
        private static HotkeyMacroDateTime undoItem = null;


        /// <summary>
        /// Returns the ID of the first slot, in document order, whose App child holds exactly the
        /// text "null", or 0 when no slot does. For example, slot 1 with App "C:\a.exe" and slot 2
        /// with App "null" give 2. The file is only read and never saved here.
        /// </summary>
        public int getNewAppNo()
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("Hotkey.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                // The cast expects every child of Company to be an element. A comment or text node
                // there would throw InvalidCastException.
                XmlElement e = (XmlElement)node;
                // The ID is parsed before the App check, so every slot visited must carry a
                // numeric ID attribute, even an occupied one.
                int id = Convert.ToInt32(e.GetAttribute("ID"));
                XmlNodeList childNodes = e.ChildNodes;
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (childElement.Name == "App")
                    {
                        if (childElement.InnerText == "null")
                        {
                            return id;
                        }
                    }
                }

            }
            // Callers get 0 when every slot is taken.
            return 0;
        }
        /// <summary>
        /// Stores appPath, picName and a name derived from the path in the first free slot of
        /// Hotkey.xml, the same slot getNewAppNo would report.
        /// </summary>
        public void WriteHotkeyXml(string appPath, int macroIndexNo, string picName)
        {
            // The test is case-insensitive, so a Chrome shortcut or executable in any casing is
            // swapped for the fixed launcher path. That launcher path is what gets stored and what
            // the name is derived from.
            if (appPath.ToLower().Contains("chrome.lnk") || appPath.ToLower().Contains("chrome.exe"))
            {
                appPath = @"C:\Program Files (x86)\LormeDex\OpenChrome.exe";
            }

            string appName = String.Empty;
            int firstIndex = appPath.LastIndexOf(@"\");
            int lastIndex = appPath.LastIndexOf(".");
            // The name is the text between the last backslash and the last dot. For "C:\Tools\My
            // Tool.exe", firstIndex is 8 and lastIndex is 16, so Substring(9, 7) gives "My Tool".
            // If the last dot comes before the last backslash, or there is no dot, the length is
            // negative and Substring throws.
            appName = appPath.Substring(firstIndex + 1, lastIndex - firstIndex - 1);
            // This is a substring test, so any file name containing that text gets the fixed
            // label.
            if (appName.Contains("ShowSelteviaAudio"))
                appName = "SELTEVIA AUDIO EQUALIZER";
            // Runs after the rename above, so that entry is stored as SELTEVIA_AUDIO_EQUALIZER and
            // My Tool as My_Tool.
            appName = appName.Replace(" ", "_");
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("Hotkey.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            // Becomes true once this slot's App has been written. The PicName and Name passes
            // write only while it is true, and it stops the outer loop, so at most one slot
            // changes per call.
            bool choose = false;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                int id = Convert.ToInt32(e.GetAttribute("ID"));
                XmlNodeList childNodes = e.ChildNodes;
                //write apppath
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (childElement.Name == "App")
                    {
                        // An occupied slot is left alone, and the search moves on to the next
                        // slot.
                        if (childElement.InnerText != "null")
                        {
                            continue;
                        }
                        childElement.InnerText = appPath;
                        choose = true;
                    }
                }
                //write picname
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (childElement.Name == "PicName")
                    {
                        if (choose)
                        {
                            childElement.InnerText = picName;
                            break;
                        }
                    }
                }
                //write appName
                foreach (XmlNode childNode in childNodes)
                {
                    XmlElement childElement = (XmlElement)childNode;
                    if (childElement.Name == "Name")
                    {
                        if (choose)
                        {
                            childElement.InnerText = appName;
                            break;
                        }
                    }
                }
                // Without this break, every later slot would also get PicName and Name, because
                // choose stays true.
                if (choose)
                {
                    break;
                }
            }
            // The file is saved even when no slot was free, in which case it is rewritten
            // unchanged.
            XMLDoc.Save("Hotkey.xml");
        }

        /// <summary>
        /// Sets the first Enable child of the slot whose ID text equals appIndex to "true". The
        /// comparison is on strings, so "01" does not match an ID of "1". Only the first matching
        /// slot is changed.
        /// </summary>
        public void setTrueInHotkeyXml(string appIndex)
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("Hotkey.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                string id = e.GetAttribute("ID");
                if (id == appIndex)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name == "Enable")
                        {
                            childElement.InnerText = "true";
                            break;
                        }
                    }
                    break;
                }
            }
            XMLDoc.Save("Hotkey.xml");
        }

        /// <summary>
        /// Frees the slot with ID appNo. App goes back to "null", which makes getNewAppNo and
        /// WriteHotkeyXml pick this slot again. Enable becomes "false" and Profile becomes "null".
        /// PicName and Name keep their old text until WriteHotkeyXml overwrites them when the slot
        /// is reused.
        /// </summary>
        public void WriteHotkeyXml_delApp(string appNo)
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("Hotkey.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                if (e.GetAttribute("ID") == appNo)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;

                        if (childElement.Name == "App")
                        {
                            childElement.InnerText = "null";
                            continue;
                        }

                        if (childElement.Name == "Enable")
                        {
                            childElement.InnerText = "false";
                            continue;
                        }
                        if (childElement.Name == "Profile")
                        {
                            childElement.InnerText = "null";
                        }
                    }
                    break;
                }
            }
            XMLDoc.Save("Hotkey.xml");
        }


        /// <summary>
        /// Restores a macro cleared by delMacroInXml. Content gets macroContent and Name gets
        /// undoItem's Title. Keys is not written here, so it stays as the delete left it.
        /// </summary>
        public void undoMacroInXml(string macroId)
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("MacroDB.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                if (e.GetAttribute("ID") == macroId)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name == "Content")
                        {
                            childElement.InnerText = macroContent;
                        }
                        else if (childElement.Name == "Name")
                        {
                            childElement.InnerText = undoItem.Title;
                        }
                    }
                    break;
                }
            }
            XMLDoc.Save("MacroDB.xml");
        }
        /// <summary>
        /// Clears the macro whose ID is macroId in MacroDB.xml: Content and Name become "null" and
        /// Keys becomes empty. The element itself stays in the file. The method returns without
        /// loading the file when MainWindow._Window1._MacroDels is null.
        /// </summary>
        public void delMacroInXml(string macroId)
        {
            if (MainWindow._Window1._MacroDels == null)
            {
                return;
            }
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("MacroDB.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                if (e.GetAttribute("ID") == macroId)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name == "Content")
                        {
                            // The old content is saved before it is overwritten, because
                            // undoMacroInXml has no other source for it.
                            macroContent = childElement.InnerText;
                            childElement.InnerText = "null";
                        }
                        else if (childElement.Name == "Name")
                        {
                            childElement.InnerText = "null";
                        }
                        else if (childElement.Name == "Keys")
                        {
                            childElement.InnerText = "";

                        }
                    }
                    break;
                }
            }
            XMLDoc.Save("MacroDB.xml");
        }


        /// <summary>
        /// Writes profileId into the Profile child of a slot whose ID equals appId. Unlike the
        /// other writers, the outer loop does not stop at the first match, so every slot with that
        /// ID is updated.
        /// </summary>
        public void SaveApp2Profile(string appId, string profileId)
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("Hotkey.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                string id = e.GetAttribute("ID");
                if (id == appId)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name == "Profile")
                        {
                            childElement.InnerText = profileId;
                            break;
                        }
                    }
                }
            }
            XMLDoc.Save("Hotkey.xml");
        }
        /// <summary>
        /// Stores newRemark in the macro's Keys element, which is the same element delMacroInXml
        /// empties. Only the first macro with a matching ID is changed.
        /// </summary>
        public void modifyMacroRemarkInXml(string macroId, string newRemark)
        {
            //load config file
            XmlDocument XMLDoc = new XmlDocument();
            XMLDoc.Load("MacroDB.xml");
            XmlNodeList nodes = XMLDoc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = (XmlElement)node;
                if (e.GetAttribute("ID") == macroId)
                {
                    XmlNodeList childNodes = e.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        XmlElement childElement = (XmlElement)childNode;
                        if (childElement.Name == "Keys")
                        {
                            childElement.InnerText = newRemark;
                            break;
                        }
                    }
                    break;
                }

            }
            XMLDoc.Save("MacroDB.xml");
        }
        /// <summary>
        /// Reads a keyboard layout code from a text file and sets the window flags and key visuals
        /// to match. A code containing JP gets the UK-shaped keys plus replacement key images.
        /// Codes containing GB, FR, DE, IT, ES, FI, NO, PT or SV get the UK-shaped keys only, and
        /// anything else is treated as US. The flags are only ever set to true here, never reset.
        /// </summary>
        public void parseKeyboardFormat()
        {
            if (File.Exists(@"C:\Users\Public\Documents\kbformate.txt"))
            {
                FileInfo file = new FileInfo(@"C:\Users\Public\Documents\kbformate.txt");
                // Clears the Hidden attribute. The same attribute is set again at the end of the
                // method whenever the file exists.
                file.Attributes &= ~FileAttributes.Hidden;
                using (StreamReader streamReader = new StreamReader(@"C:\Users\Public\Documents\kbformate.txt"))
                {
                    // Only the first line is used. When the file is absent, Native.osLanguage
                    // keeps whatever value it already had.
                    Native.osLanguage = streamReader.ReadLine();
                }
            }
            // These are case-insensitive substring tests, and JP is tested first. A value
            // containing both "JP" and "DE" therefore takes this branch.
            if (Native.osLanguage.ToUpper().Contains("JP"))
            {
                // The JP layout also sets isUK, so code that checks only isUK treats JP like the
                // UK-shaped layouts.
                MainWindow._Window1.isUK = true;
                MainWindow._Window1.isJP = true;
                // The single Backslash, Enter and Shift buttons are hidden, and the separate UK
                // Enter, #, Shift and vertical bar buttons are shown in their place.
                MainWindow._Window1.myActionTab.btnBackslash.Visibility = System.Windows.Visibility.Hidden;
                MainWindow._Window1.myActionTab.btnEnter.Visibility = System.Windows.Visibility.Hidden;
                MainWindow._Window1.myActionTab.btnShift.Visibility = System.Windows.Visibility.Hidden;

                MainWindow._Window1.myActionTab.btnUKenter.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKsharp.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKshift.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKveticalbar.Visibility = System.Windows.Visibility.Visible;
                // These buttons live in the control template of lightTemplate, so FindName works
                // only once that template has been applied.
                var template = MainWindow._Window1.lightTemplate.Template;
                Button keyButton = (Button)template.FindName("btnEnter_1", MainWindow._Window1.lightTemplate);
                // If a name is missing, FindName returns null and setting Visibility throws. The
                // empty catch then skips the rest of this block while the method carries on.
                try
                {
                    keyButton = (Button)template.FindName("btnBackslash_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                    keyButton = (Button)template.FindName("btnEnter_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                    keyButton = (Button)template.FindName("btnShift_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                }
                catch { }
                MainWindow._Window1.btnUKenter_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKsharp_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKshift_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKveticalbar_1.Visibility = System.Windows.Visibility.Visible;
                // The black masks over the UK Enter and Shift keys are shown for this layout.
                MainWindow._Window1.ukenter_BlackMask.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.ukshift_BlackMask.Visibility = System.Windows.Visibility.Visible;

                // Unlike the button lookups, these image lookups are not inside a try. Every named
                // Image must exist in the applied template, or the method throws here.
                Image image = (Image)template.FindName("aGrave_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\2-00jp.png", UriKind.Relative));
                image = (Image)template.FindName("aHyphe_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\2-11jp.png", UriKind.Relative));
                image = (Image)template.FindName("aEqual_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\2-12jp.png", UriKind.Relative));
                image = (Image)template.FindName("aLsquarebracket_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\3-12jp.png", UriKind.Relative));
                image = (Image)template.FindName("aRsquarebracket_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\3-13jp.png", UriKind.Relative));
                image = (Image)template.FindName("aSemicolon_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\4-11jp.png", UriKind.Relative));
                image = (Image)template.FindName("aApostrophe_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\4-12jp.png", UriKind.Relative));
                // These two images are fields of the window itself, not template parts, so they
                // are set directly.
                MainWindow._Window1.imgUKsharp_1.Source = new BitmapImage(new Uri(@"pics\gjp\4-13jp.png", UriKind.Relative));
                MainWindow._Window1.imgUKbackslash_1.Source = new BitmapImage(new Uri(@"pics\gjp\5-2jp.png", UriKind.Relative));
                image = (Image)template.FindName("aRsquarebracket_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\3-13jp.png", UriKind.Relative));
                image = (Image)template.FindName("aComma_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\5-10jp.png", UriKind.Relative));
                image = (Image)template.FindName("aFullstop_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\5-11jp.png", UriKind.Relative));
                image = (Image)template.FindName("aSlash_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\5-12jp.png", UriKind.Relative));
                image = (Image)template.FindName("aRalt_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\6-6jp.png", UriKind.Relative));
                image = (Image)template.FindName("aApp_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\6-7jp.png", UriKind.Relative));
                image = (Image)template.FindName("aRctrl_1", MainWindow._Window1.lightTemplate);
                image.Source = new BitmapImage(new Uri(@"pics\gjp\6-8jp.png", UriKind.Relative));
            }
            else if (Native.osLanguage.ToUpper().Contains("GB") || Native.osLanguage.ToUpper().Contains("FR") ||
                Native.osLanguage.ToUpper().Contains("DE") || Native.osLanguage.ToUpper().Contains("IT") ||
                Native.osLanguage.ToUpper().Contains("ES") || Native.osLanguage.ToUpper().Contains("FI") || Native.osLanguage.ToUpper().Contains("NO")
                || Native.osLanguage.ToUpper().Contains("PT") || Native.osLanguage.ToUpper().Contains("SV"))
            {
                // Same button swap and masks as the JP branch, but the default key images stay in
                // place and isJP is not touched.
                MainWindow._Window1.isUK = true;
                MainWindow._Window1.myActionTab.btnBackslash.Visibility = System.Windows.Visibility.Hidden;
                MainWindow._Window1.myActionTab.btnEnter.Visibility = System.Windows.Visibility.Hidden;
                MainWindow._Window1.myActionTab.btnShift.Visibility = System.Windows.Visibility.Hidden;

                MainWindow._Window1.myActionTab.btnUKenter.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKsharp.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKshift.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.myActionTab.btnUKveticalbar.Visibility = System.Windows.Visibility.Visible;
                var template = MainWindow._Window1.lightTemplate.Template;
                Button keyButton = (Button)template.FindName("btnEnter_1", MainWindow._Window1.lightTemplate);
                try
                {
                    keyButton = (Button)template.FindName("btnBackslash_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                    keyButton = (Button)template.FindName("btnEnter_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                    keyButton = (Button)template.FindName("btnShift_1", MainWindow._Window1.lightTemplate);
                    keyButton.Visibility = System.Windows.Visibility.Hidden;
                }
                catch { }

                MainWindow._Window1.btnUKenter_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKsharp_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKshift_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.btnUKveticalbar_1.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.ukenter_BlackMask.Visibility = System.Windows.Visibility.Visible;
                MainWindow._Window1.ukshift_BlackMask.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // For the US layout only the Enter mask is hidden. The Shift mask and the button
                // visibilities are left as they are.
                MainWindow._Window1.isUSkeyboard = true;
                MainWindow._Window1.ukenter_BlackMask.Visibility = System.Windows.Visibility.Hidden;
            }
            // The file is hidden again whenever it exists, whichever branch ran.
            string strFileName = "C:\\Users\\Public\\Documents\\kbformate.txt";
            if (File.Exists(strFileName))
            {
                File.SetAttributes(strFileName, File.GetAttributes(strFileName) | FileAttributes.Hidden);
            }
        }
        /// <summary>
        /// Key names laid out row by row, with the trailing comments giving each row's length. The
        /// first row holds 19 entries, from esc through end. The UK-only keys ukenter, uksharp,
        /// ukshift and ukbar come just before numberenter in the last row.
        /// </summary>
        public string[] keyNames = {"esc","f1","f2","f3","f4","f5","f6","f7","f8","f9","f10","f11","f12","pause","del","home","pgup","pgdn","end",//19
									 "graveaccent","1","2","3","4","5","6","7","8","9","0","hyphenminus","equalsign","backspace",//14
									 "numlk","numberslash","asterisk","minussign",//4
									 "tab","q","w","e","r","t","y","u","i","o","p","lsquarebracket","rsquarebracket","backslash",//14
									 "number7","number8","number9","caps","a","s","d","f","g","h","j","k","l","semicolon","apostrophe","enter",//16
									 "number4","number5","number6","lshift","z","x","c","v","b","n","m","comma","fullstop","slash","rshift","up",//16
									 "number1","number2","number3","lctrl","fn","win","lalt","space","ralt","app","rctrl",//11
									 "left","down","right","number0","numberdel","plussign","ukenter","uksharp","ukshift","ukbar","numberenter" };//11

        // row1:19  row2:14  row3:4  row4:14  row5:16 row6:16  row7:11 row8:11

        public int[] keyIndex = {11,17,23,29,35,41,47,53,59,65,71,77,83,89,95,101,107,113,119,
								 10,16,22,28,34,40,46,52,58,64,70,76,82,94,100,106,112,118,
								 9,15,21,27,33,39,45,51,57,63,69,75,81,87,99,105,111,
								 8,14,20,26,32,38,44,50,56,62,68,74,92,98,104,110,
								 7,19,25,31,37,43,49,55,61,67,73,85,91,97,103,109,
								 6,12,18,24,42,60,66,72,84,90,96,102,108,
								 116,92,86,
								 7,13,
								 114
								};
        /// <summary>
        /// Button names grouped in rows like keyNames. They include action-tab buttons that
        /// parseKeyboardFormat toggles, such as btnEnter, btnShift and btnUKenter.
        /// </summary>
        public string[] keyActionButtons = {"btnEsc","btnF1","btnF2","btnF3","btnF4","btnF5","btnF6","btnF7","btnF8",
										"btnF9","btnF10","btnF11","btnF12","btnPause","btnDel","btnHome","btnPgUp","btnPgDn","btnEnd",
										"btnGrave","btn1","btn2","btn3","btn4","btn5","btn6","btn7","btn8","btn9","btn0","btnHyphe","btnEqual","btnBackspace",
										"btnNumLk","btn_slash","btnAsterisk","btnMinus",
										"btnTab","btnQ","btnW","btnE","btnR","btnT","btnY","btnU","btnI","btnO","btnP","btnLsquarebracket","btnRsquarebracket","btnBackslash",
										"btn_7","btn_8","btn_9","btnPlus","btnCapsLock","btnA","btnS","btnD","btnF","btnG","btnH","btnJ","btnK","btnL","btnSemicolon","btnApostrophe","btnEnter",
										"btn_4","btn_5","btn_6","btnShift","btnZ","btnX","btnC","btnV","btnB","btnN","btnM","btnComma","btnFullstop","btnSlash","btnRshift","btnUp",
										"btn_1","btn_2","btn_3","btnCtrl","btnFn","btnWin","btnLalt","btnSpace","btnRalt","btnApp","btnRctrl",
										"btnLeft","btnDown","btnRight","btn_0","btn_Del","btnEnter2",
										"btnUKsharp","btnUKveticalbar","btnUKshift","btnUKenter"
									   };
        /// <summary>
        /// The first two rows equal those of keyIndex. After that the two arrays diverge: here the
        /// third row ends with 116, 114 closes the sixth row, and the list ends with 7 and 92.
        /// </summary>
        public int[] keyActionButtonskeyIndex ={11,17,23,29,35,41,47,53,59,65,71,77,83,89,95,101,107,113,119,
												10,16,22,28,34,40,46,52,58,64,70,76,82,94,100,106,112,118,
												9,15,21,27,33,39,45,51,57,63,69,75,81,87,99,105,111,116,
												8,14,20,26,32,38,44,50,56,62,68,74,92,98,104,110,
												7,19,25,31,37,43,49,55,61,67,73,85,91,97,103,109,
												6,12,18,24,42,60,66,72,84,90,96,102,108,114,
												86,
												13,
												7,    92
											   };
    }
}
