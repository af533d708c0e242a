/*
 * Drives a WPF window that sets what a keyboard key does: run a stored macro, a basic shortcut or
 * a program, or record and edit a macro's event list. Lists bind to collections owned by
 * MainWindow._Window1, and device changes go through its myService in a fixed order:
 * LoadKeyMatrixValue, a mapping call, then SetKeyMatrixValue, with 60 ms sleeps between them. XML
 * storage goes through myHelper. Tabs change by playing a hide storyboard and a show storyboard,
 * then setting SelectedIndex from a 500 ms timer. Recording, delay and run options are shared
 * through static fields of Native.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Interop;
using forms = System.Windows.Forms;
using System.Threading;
using ColourSliderLibrary;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;



namespace LormeDex
{
    public partial class Action : Window
    {
        /// <summary>
        /// Files and folders shown in the app browser. GetFiles and ChangeDir_Click append to it,
        /// and listViewFiles binds to it.
        /// </summary>
        protected ObservableCollection<myFile> _myFiles = new ObservableCollection<myFile>();
        /// <summary>
        /// Scratch list used to re-highlight the browser. Items get a new Opacity and are moved
        /// here, then _myFiles is cleared and refilled from it.
        /// </summary>
        protected ObservableCollection<myFile> _myFilesTmp = new ObservableCollection<myFile>();
        /// <summary>
        /// Scratch list with the same role for MainWindow._Window1._Apps in listBoxApps_Changed.
        /// </summary>
        protected ObservableCollection<HotkeyMacro> _myAppsTmp = new ObservableCollection<HotkeyMacro>();

        

        forms.Timer Timer_process;
        /// <summary>
        /// Swaps the record button's colour every 600 ms while recording. record_click starts it
        /// and stopRecording stops it.
        /// </summary>
        forms.Timer FlashRecordTimer;
        /// <summary>
        /// Hides the window once, 1 s after it is enabled.
        /// </summary>
        forms.Timer fadeTimer_process;
        forms.Timer XyTimer;
        /// <summary>
        /// Waits 100 ms after a mouse-up on the browser list, so that appTimer_Tick sees the
        /// updated selection. It then either highlights a new item or opens the same one.
        /// </summary>
        forms.Timer appTimer;
        /// <summary>
        /// Opens the fixed-delay dialog from its own tick, 100 ms after the delay combo's change
        /// handler armed it.
        /// </summary>
        forms.Timer comboxFixedTimer;
        /// <summary>
        /// Sets tab_Action.SelectedIndex to nowTab once the hide and show storyboards have started.
        /// </summary>
        forms.Timer tabChangeTimer;
        /// <summary>
        /// Armed by stopRecording. It fires 600 ms later and trims the trailing events recorded by
        /// the click that ended recording.
        /// </summary>
        forms.Timer RemoveItemsTimer;
        /// <summary>
        /// Row of listViewMacros to select and scroll to on leaving the record tab; -1 means none.
        /// saveRecordMacro_click and the add and edit handlers set it, and doCancel uses it and
        /// resets it to -1.
        /// </summary>
        int showIndex = -1;
        /// <summary>
        /// Static, so every instance of this window shares one recording state. record_click,
        /// stopRecording, close_click, recBack_click and doCancel all test it.
        /// </summary>
        static bool isRecording;
        bool isStopClick = false;
        bool isAddSave = false;
        static bool bFlash;
        /// <summary>
        /// LoadMacroDetails clears these five flags, then sets each one when it decodes a matching
        /// event. Afterwards they choose the record-mode and delay combo entries.
        /// </summary>
        bool bRecordKeyboard = false;
        bool bRecordMouse = false;
        bool bRecordTime = false;
        bool bRecordTimeAuto = false;
        bool bRecordPoint = false;
        /// <summary>
        /// Browser selection captured on mouse-down. It starts at -2, which SelectedIndex (-1 or
        /// more) can never equal.
        /// </summary>
        int preIndex = -2;
        /// <summary>
        /// Text a remark box held when it gained focus. remark_out saves only when the text has
        /// changed since then.
        /// </summary>
        string remarkString = string.Empty;
        /// <summary>
        /// Id of the macro whose remark is being edited, taken from the selected row in remark_in.
        /// </summary>
        string remarkIndex = string.Empty;
        BitmapImage imgFolder;
        BitmapImage imgDrive;
        bool isDouble = false;
        /// <summary>
        /// Static guard that stops a second mouse-up from re-arming appTimer before its tick has
        /// run. The tick clears it last.
        /// </summary>
        static bool isWait = false;
        /// <summary>
        /// Read by GetUserName from username.txt. It is used to build the per-user Desktop and
        /// Documents paths, and stays empty if that file was never found.
        /// </summary>
        string username = string.Empty;
        /// <summary>
        /// Folder currently listed in the app browser.
        /// </summary>
        string OutputPath = string.Empty;

        /// <summary>
        /// Last macro deleted by macrotrash_click and the row it came from. macroundo_click
        /// restores only this item and then clears it, so a second delete replaces the undo target.
        /// </summary>
        HotkeyMacroDateTime undoItem;
        int undoIndex;
        /// <summary>
        /// modifyDragDrop sets this to 0 when a drag starts from a palette image. ListBox_Drop
        /// treats any other value as moving an event within the details list.
        /// </summary>
        int DropSourceType = 0;
        /// <summary>
        /// Created when a drop needs one and set back to null after it closes, so each drop gets a
        /// fresh dialog.
        /// </summary>
        MouseDialog MouseDialogForm;
        XyFormWpf XyDlgWpf;
        /// <summary>
        /// Tab being shown: 0 macros, 1 shortcuts, 2 apps, 3 recording. It is set before
        /// tabChangeTimer fires, so it can run ahead of tab_Action.SelectedIndex by up to 500 ms.
        /// </summary>
        int nowTab;
        /// <summary>
        /// Insert position for a key event dropped on the details list. It holds IndexOf of the
        /// item under the drop point, which is -1 when the drop lands below the rows.
        /// </summary>
        public int dataMoveIndex = -1;


        /// <summary>
        /// Creates the WinForms timers. These tick on the UI thread through its message loop, so
        /// their handlers can touch WPF controls directly. Most handlers disable their own timer on
        /// the first tick, which makes those timers one-shot. The lists are not bound until OnLoad.
        /// </summary>
        public Action()
        {
            this.InitializeComponent();
           
            FlashRecordTimer = new forms.Timer();
            FlashRecordTimer.Interval = 600;
            FlashRecordTimer.Tick += new EventHandler(FlashRecordTimer_Tick);

            appTimer = new forms.Timer();
            appTimer.Interval = 100;
            appTimer.Tick += new EventHandler(appTimer_Tick);
            comboxFixedTimer = new forms.Timer();
            comboxFixedTimer.Interval = 100;
            comboxFixedTimer.Tick += new EventHandler(comboxFixedTimer_Tick);
            fadeTimer_process = new forms.Timer();
            fadeTimer_process.Interval = 1000;
            fadeTimer_process.Tick += new EventHandler(fadeTimer_process_Tick);
            tabChangeTimer = new forms.Timer();
            tabChangeTimer.Interval = 500;
            tabChangeTimer.Tick += new EventHandler(tabChangeTimer_Tick);
            RemoveItemsTimer = new forms.Timer();
            RemoveItemsTimer.Interval = 600;
            RemoveItemsTimer.Tick += new EventHandler(RemoveItemsTimer_Tick);
        }

        /// <summary>
        /// Binds the four lists to the main window's shared collections. It also stores the primary
        /// screen size in physical pixels, which LoadMacroDetails uses to turn stored points into
        /// screen coordinates. It ends by setting keyboard-only recording with
        /// Native.optionTimePeriod left at NONE.
        /// </summary>
        private void OnLoad(Object sender, RoutedEventArgs e)
        {

            listBoxBasics.ItemsSource = MainWindow._Window1._Basics;
            listViewMacrosDetails.ItemsSource = MainWindow._Window1._MacroDetails;
            listViewMacros.ItemsSource = MainWindow._Window1._Macros;
            listBoxApps.ItemsSource = MainWindow._Window1._Apps;
            imgFolder = new BitmapImage(new Uri("pics\\open-folder-normal.png", UriKind.Relative));
            imgDrive = new BitmapImage(new Uri("pics\\open-folder-normal.png", UriKind.Relative));

            // TransformToDevice maps device-independent units to pixels, and M11 and M22 are its
            // horizontal and vertical scales. For example, at a scale of 1.5 a primary screen 1280
            // units wide gives Native.realX = 1920. The main window must already have a
            // presentation source for this to work.
            PresentationSource source = PresentationSource.FromVisual(MainWindow._Window1);
            Matrix m = source.CompositionTarget.TransformToDevice;
            double dx = m.M11;
            double dy = m.M22;

            Native.realX = (int)(SystemParameters.PrimaryScreenWidth * dx);
            Native.realY = (int)(SystemParameters.PrimaryScreenHeight * dy);

            Native.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.isRecordPeriodTime = false;
            Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD;
            Native.optionTimePeriod = (int)TimeInterval.NONE;
        }
        /// <summary>
        /// Prepares the window for the key named keyName. It places the window beside the main
        /// window, returns to the macro tab without animation, shows the key's picture and re-binds
        /// the macro list.
        /// </summary>
        public void changePos(string keyName)
        {
            double WindowWidth = SystemParameters.PrimaryScreenWidth;
            double WindowHeight = SystemParameters.PrimaryScreenHeight;

            Left = (WindowWidth - this.Width) / 2;
            Top = (WindowHeight - this.Height) / 2;

            // The window ends up 221 units to the right of Native.XPos and at Native.YPos. The
            // caller sets both values before calling.
            Left = Native.XPos + 221;
            Top = Native.YPos;

            // A negative type makes doSelectMacro select the tab at once instead of through
            // tabChangeTimer.
            doSelectMacro(-1);
            imgMacroMain.Source = getKeyImage(keyName);
            listViewMacros.ItemsSource = MainWindow._Window1._Macros;

        }

        private void moveform(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        /// <summary>
        /// Makes the content fully transparent so the two storyboards can fade it in. FindResource
        /// throws if either key is missing.
        /// </summary>
        public void setVisible()
        {
            actionContent.Opacity = 0;
            (FindResource("aniActionForm") as Storyboard).Begin();
            (FindResource("aniActionContent") as Storyboard).Begin();
        }
        /// <summary>
        /// Maps a key name to its picture and sizes the bgMainG background to fit it. The size is
        /// reset to 45 by 30 first. Wide keys then widen it: backspace and enter 75, caps 65, left
        /// shift 95, space 300. A few keys change the height instead. Each name matches at most one
        /// test, so the chain works like a switch, and an unknown name returns null with the
        /// default size.
        /// </summary>
        private BitmapImage getKeyImage(string name)
        {
            BitmapImage imgSource = null;
            bgMainG.Width = 45;
            bgMainG.Height = 30;

            //keyboard top
            if (name == ("esc"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\esc.png", UriKind.Relative));
            }

            if (name == ("f1"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f1.png", UriKind.Relative));
            }
            if (name == ("f2"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f2.png", UriKind.Relative));
            }
            if (name == ("f3"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f3.png", UriKind.Relative));
            }
            if (name == ("f4"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f4.png", UriKind.Relative));
            }
            if (name == ("f5"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f5.png", UriKind.Relative));
            }
            if (name == ("f6"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f6.png", UriKind.Relative));
            }
            if (name == ("f7"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f7.png", UriKind.Relative));
            }
            if (name == ("f8"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f8.png", UriKind.Relative));
            }
            if (name == ("f9"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f9.png", UriKind.Relative));
            }
            if (name == ("f10"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f10.png", UriKind.Relative));
            }
            if (name == ("f11"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f11.png", UriKind.Relative));
            }
            if (name == ("f12"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f12.png", UriKind.Relative));
            }
            if (name == ("pause"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\pause.png", UriKind.Relative));
            }

            if (name == ("del"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\del.png", UriKind.Relative));
            }
            if (name == ("home"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\home.png", UriKind.Relative));
            }
            if (name == ("pgup"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\pgup.png", UriKind.Relative));
            }
            if (name == ("pgdn"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\pgdu.png", UriKind.Relative));
            }
            if (name == ("end"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\end.png", UriKind.Relative));
            }
            if (name == ("graveaccent"))
            {
                // When MainWindow._Window1.isJP is set, this and several later keys use a picture
                // from pics\gjp instead. The flag is read on every call, so the picture follows
                // its current value.
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\2-00jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\2-01.png", UriKind.Relative));
                }
            }
            if (name == ("1"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\1.png", UriKind.Relative));
            }
            if (name == ("2"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2.png", UriKind.Relative));
            }
            if (name == ("3"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\3.png", UriKind.Relative));
            }
            if (name == ("4"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\4.png", UriKind.Relative));
            }
            if (name == ("5"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\5.png", UriKind.Relative));
            }
            if (name == ("6"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6.png", UriKind.Relative));
            }
            if (name == ("7"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\7.png", UriKind.Relative));
            }
            if (name == ("8"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\8.png", UriKind.Relative));
            }
            if (name == ("9"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\9.png", UriKind.Relative));
            }
            if (name == ("0"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\0.png", UriKind.Relative));
            }
            if (name == ("hyphenminus"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\2-11jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\_.png", UriKind.Relative));
                }
            }
            if (name == ("equalsign"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\2-12jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\=.png", UriKind.Relative));
                }
            }
            if (name == ("backspace"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2-14.png", UriKind.Relative));
                bgMainG.Width = 75;
            }
            if (name == ("numlk"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\numlk-40.png", UriKind.Relative));
            }
            if (name == ("numberslash"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2-16.png", UriKind.Relative));
            }
            if (name == ("asterisk"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2-17.png", UriKind.Relative));
            }
            if (name == ("minussign"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2-18.png", UriKind.Relative));
            }

            //keyboard middle
            if (name == ("tab"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\tab.png", UriKind.Relative));
            }
            if (name == ("q"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\q.png", UriKind.Relative));
            }
            if (name == ("w"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\w.png", UriKind.Relative));
            }
            if (name == ("e"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\e.png", UriKind.Relative));
            }
            if (name == ("r"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\r.png", UriKind.Relative));
            }
            if (name == ("t"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\t.png", UriKind.Relative));
            }
            if (name == ("y"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\y.png", UriKind.Relative));
            }
            if (name == ("u"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\u.png", UriKind.Relative));
            }
            if (name == ("i"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\i.png", UriKind.Relative));
            }
            if (name == ("o"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\o.png", UriKind.Relative));
            }
            if (name == ("p"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\p.png", UriKind.Relative));
            }
            if (name == ("lsquarebracket"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\3-12jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\3-12.png", UriKind.Relative));
                }
            }
            if (name == ("rsquarebracket"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\3-13jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\3-13.png", UriKind.Relative));
                }
            }
            if (name == ("backslash"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\3-14.png", UriKind.Relative));

            }
            // Numeric keypad digits reuse the pictures of the main-row digits.
            if (name == ("number7"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\7.png", UriKind.Relative));
            }
            if (name == ("number8"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\8.png", UriKind.Relative));
            }
            if (name == ("number9"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\9.png", UriKind.Relative));
            }

            if (name == ("caps"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\caps.png", UriKind.Relative));
                bgMainG.Width = 65;
            }
            if (name == ("a"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\a.png", UriKind.Relative));
            }
            if (name == ("s"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\s.png", UriKind.Relative));
            }
            if (name == ("d"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\d.png", UriKind.Relative));
            }
            if (name == ("f"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\f.png", UriKind.Relative));
            }
            if (name == ("g"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\g.png", UriKind.Relative));
            }
            if (name == ("h"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\h.png", UriKind.Relative));
            }
            if (name == ("j"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\j.png", UriKind.Relative));
            }
            if (name == ("k"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\k.png", UriKind.Relative));
            }
            if (name == ("l"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\l.png", UriKind.Relative));
            }
            if (name == ("semicolon"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\4-11jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\4-11.png", UriKind.Relative));
                }
            }
            if (name == ("apostrophe"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\4-12jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\4-12.png", UriKind.Relative));
                }
            }
            if (name == ("enter"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\enter.png", UriKind.Relative));
                bgMainG.Width = 75;

            }
            if (name == ("number4"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\4.png", UriKind.Relative));
            }
            if (name == ("number5"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\5.png", UriKind.Relative));
            }
            if (name == ("number6"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6.png", UriKind.Relative));
            }
            if (name == ("lshift"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\l-shift.png", UriKind.Relative));
                bgMainG.Width = 95;


            }
            if (name == ("z"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\z.png", UriKind.Relative));
            }
            if (name == ("x"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\x.png", UriKind.Relative));
            }
            if (name == ("c"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\c.png", UriKind.Relative));

            }
            if (name == ("v"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\v.png", UriKind.Relative));

            }
            if (name == ("b"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\b.png", UriKind.Relative));
            }
            if (name == ("n"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\n.png", UriKind.Relative));

            }
            if (name == ("m"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\m.png", UriKind.Relative));
            }
            if (name == ("comma"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\5-10jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-09.png", UriKind.Relative));
                }
            }
            if (name == ("fullstop"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\5-11jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-10.png", UriKind.Relative));
                }
            }
            if (name == ("slash"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-11-92.png", UriKind.Relative));

            }
            if (name == ("lslash"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\5-12jp.png", UriKind.Relative));
                    // Only this layout's picture gets the taller 35-unit background; the other
                    // branch keeps 30.
                    bgMainG.Height = 35;
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-11-92.png", UriKind.Relative));
                }
            }
            if (name == ("rshift"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\r-shift.png", UriKind.Relative));
                bgMainG.Width = 75;

            }

            if (name == ("up"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-13.png", UriKind.Relative));
            }
            if (name == ("number1"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\1.png", UriKind.Relative));

            }
            if (name == ("number2"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\2.png", UriKind.Relative));
            }
            if (name == ("number3"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\3.png", UriKind.Relative));
            }

            //keyboard bottom
            if (name == ("lctrl"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\l-ctrl.png", UriKind.Relative));
            }
            if (name == ("fn"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\fn.png", UriKind.Relative));
            }
            if (name == ("win"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\win.png", UriKind.Relative));
            }
            if (name == ("lalt"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\l-alt.png", UriKind.Relative));
            }
            if (name == ("space"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-05.png", UriKind.Relative));
                bgMainG.Width = 300;
            }
            if (name == ("ralt"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\6-6jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\r-alt.png", UriKind.Relative));
                }
            }
            if (name == ("app"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\6-7jp.png", UriKind.Relative));
                    bgMainG.Height = 35;
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-07.png", UriKind.Relative));
                }
            }
            if (name == ("rctrl"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\6-8jp.png", UriKind.Relative));
                    bgMainG.Height = 35;
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\r-ctrl.png", UriKind.Relative));
                }
            }
            if (name == ("left"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-09.png", UriKind.Relative));
            }
            if (name == ("down"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-10.png", UriKind.Relative));
            }
            if (name == ("right"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-11.png", UriKind.Relative));
            }

            if (name == ("number0"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-12.png", UriKind.Relative));

            }
            if (name == ("numberdel"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\6-13.png", UriKind.Relative));
                bgMainG.Height = 40;
            }
            if (name == ("plussign"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\3-18.png", UriKind.Relative));
                bgMainG.Width = 20;
            }

            if (name == ("numberenter"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\5-17.png", UriKind.Relative));
                bgMainG.Width = 20;
            }

            // The "uk" names cover keys of another layout. ukenter uses the enter picture but is
            // 80 wide instead of 75.
            if (name == ("ukenter"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\enter.png", UriKind.Relative));
                bgMainG.Width = 80;
            }

            if (name == ("uksharp"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\4-13jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\uk-sharp.png", UriKind.Relative));
                }

            }

            if (name == ("ukshift"))
            {
                imgSource = new BitmapImage(new Uri("pics\\keyboard\\r-shift.png", UriKind.Relative));
            }
            if (name == ("ukbar"))
            {
                if (MainWindow._Window1.isJP)
                {
                    imgSource = new BitmapImage(new Uri("pics\\gjp\\5-2jp.png", UriKind.Relative));
                }
                else
                {
                    imgSource = new BitmapImage(new Uri("pics\\keyboard\\3-14.png", UriKind.Relative));
                }

            }
            // Null when no name matched. changePos assigns the result straight to
            // imgMacroMain.Source.
            return imgSource;
        }
        /// <summary>
        /// Closing while recording stops recording first, so the flash timer and both recording
        /// flags are reset. The window is hidden rather than closed, so the same instance and its
        /// fields are reused next time.
        /// </summary>
        private void close_click(object sender, RoutedEventArgs e)
        {
            if (isRecording)
            {
                this.stopRecording();
            }
            this.Hide();
        }
        void fadeTimer_process_Tick(object sender, EventArgs e)
        {
            fadeTimer_process.Enabled = false;
            this.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Opens the shared Import dialog, which returns its choice through Native.importFileName.
        /// If the name is still empty after ShowDialog returns, nothing was chosen and the current
        /// events stay. Otherwise the details list is emptied and ImportMacroDetails fills it from
        /// the file.
        /// </summary>
        private void ImportDataClick(Object sender, EventArgs e)
        {
            string filename = "";
            Native.importFileName = "";
            // The dialog is created once and cached on the main window, so later imports reuse it.
            if (MainWindow._Window1.importForm == null)
            {
                MainWindow._Window1.importForm = new Import();
            }
            Native.XPos = this.Left;
            Native.YPos = this.Top;
            Native.DialogType = "";
            MainWindow._Window1.importForm.changePos();

            MainWindow._Window1.importForm.ShowDialog();
            if (Native.importFileName.Length < 1)
            {
                return;
            }
            filename = Native.importFileName;

            // Events are cleared only after a file was chosen, so cancelling never loses the list.
            MainWindow._Window1._MacroDetails.Clear();
            MainWindow._Window1.myService.ImportMacroDetails(filename);
        }
        /// <summary>
        /// Exports only when the details list has rows. The Export dialog returns its file through
        /// Native.exportFileName. An empty value cancels; otherwise ExportMacroData writes to that
        /// file, so default.ini is replaced before it is ever used.
        /// </summary>
        private void ExportDataClick(Object sender, EventArgs e)
        {
            if (listViewMacrosDetails.Items.Count<1)
            {
                return;
            }
            Native.exportFileName = "";
            if (MainWindow._Window1.exportForm == null)
            {
                MainWindow._Window1.exportForm = new Export();
            }
            string fileExport = "default.ini";

            Native.XPos = this.Left;
            Native.YPos = this.Top;
            Native.DialogType = "";
            MainWindow._Window1.exportForm.changePos();
            MainWindow._Window1.exportForm.ShowDialog();
            if (Native.exportFileName.Length < 1)
            {
                return;
            }
            fileExport = Native.exportFileName;

            MainWindow._Window1.myService.ExportMacroData(fileExport);
        }
        /// <summary>
        /// Each 600 ms tick swaps the record button between gray and red. bFlash is static, so the
        /// next recording starts from whatever phase the last one ended in.
        /// </summary>
        void FlashRecordTimer_Tick(object sender, EventArgs e)
        {
            bFlash = !bFlash;
            recordBtnFlash.Background = (bFlash ? Brushes.Gray : Brushes.Red);
        }
        //change tab without animation
        void tabChangeTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer fire once per switch. It selects whatever nowTab
            // holds at that moment, so two switches within 500 ms land on the later tab.
            tabChangeTimer.Enabled = false;
            tab_Action.SelectedIndex = nowTab;
        }
        /// <summary>
        /// Plays the hide storyboard for the tab being left. Indices 0, 1 and 2 are the macro,
        /// shortcut and apps tabs, and any other index uses the record tab's storyboard. showTab
        /// uses the same mapping for the show storyboards.
        /// </summary>
        private void fadeTab(int index)
        {
            Storyboard aniAction;
            if (index == 0)
            {
                aniAction = FindResource("aniActionMacroHide") as Storyboard;
            }
            else if (index == 1)
            {
                aniAction = FindResource("aniActionShortcutHide") as Storyboard;
            }
            else if (index == 2)
            {
                aniAction = FindResource("aniActionAppsHide") as Storyboard;
            }
            else
            {
                aniAction = FindResource("aniActionRecordHide") as Storyboard;
            }
            aniAction.Begin();
        }
        private void showTab(int index)
        {
            Storyboard aniAction1;
            if (index == 0)
            {
                aniAction1 = FindResource("aniActionMacroShow") as Storyboard;
            }
            else if (index == 1)
            {
                aniAction1 = FindResource("aniActionShortcutShow") as Storyboard;
            }
            else if (index == 2)
            {
                aniAction1 = FindResource("aniActionAppsShow") as Storyboard;
            }
            else
            {
                aniAction1 = FindResource("aniActionRecordShow") as Storyboard;
            }
            aniAction1.Begin();
        }
        private void macro_click(object sender, RoutedEventArgs e)
        {
            this.doSelectMacro(1);
        }

        /// <summary>
        /// Puts the macro menu item in its selected style and shows the macro tab. A negative type
        /// selects the tab at once and plays its show storyboard only if another tab was showing.
        /// Any other value fades out the current tab, fades in the macro tab and leaves the actual
        /// switch to tabChangeTimer 500 ms later.
        /// </summary>
        private void doSelectMacro(int type)
        {
            imgMenuMacro.Source = MainWindow._Window1.menuIconOn;
            imgMenuShortcut.Source = MainWindow._Window1.menuIconOff;
            imgMenuApps.Source = MainWindow._Window1.menuIconOff;
            tabMacro.Foreground = Brushes.White;
            tabShortcut.Foreground = Brushes.Gray;
            tabApps.Foreground = Brushes.Gray;

            if (type < 0)
            {
                tab_Action.SelectedIndex = 0;
                if (nowTab != 0)
                {
                    showTab(0);
                }
                nowTab = 0;
                return;
            }

            fadeTab(nowTab);
            showTab(0);
            nowTab = 0;
            tabChangeTimer.Enabled = true;
           
        }
        /// <summary>
        /// Same sequence as doSelectMacro, for the shortcut tab (index 1).
        /// </summary>
        private void shortcut_click(object sender, RoutedEventArgs e)
        {
            imgMenuMacro.Source = MainWindow._Window1.menuIconOff;
            imgMenuShortcut.Source = MainWindow._Window1.menuIconOn;
            imgMenuApps.Source = MainWindow._Window1.menuIconOff;
            tabMacro.Foreground = Brushes.Gray;
            tabShortcut.Foreground = Brushes.White;
            tabApps.Foreground = Brushes.Gray;

            fadeTab(nowTab);
            showTab(1);
            nowTab = 1;
            tabChangeTimer.Enabled = true;
        }
        /// <summary>
        /// Calls doReturn first, so the apps tab always opens on the app list rather than the file
        /// browser.
        /// </summary>
        private void apps_click(object sender, RoutedEventArgs e)
        {
            imgMenuMacro.Source = MainWindow._Window1.menuIconOff;
            imgMenuShortcut.Source = MainWindow._Window1.menuIconOff;
            imgMenuApps.Source = MainWindow._Window1.menuIconOn;
            tabMacro.Foreground = Brushes.Gray;
            tabShortcut.Foreground = Brushes.Gray;
            tabApps.Foreground = Brushes.White;

            doReturn();
            fadeTab(nowTab);
            showTab(2);
            nowTab = 2;
            tabChangeTimer.Enabled = true;
        }
        private void listBoxBasics_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Writes the basic shortcut chosen in listBoxBasics to the key. The chosen row is the
        /// first item in _Basics whose Id is "1", and its position picks a keyboard slot and, for
        /// some positions, a content string. The save button is disabled during the work and
        /// re-enabled on both exits.
        /// </summary>
        private void shortcut_save(object sender, RoutedEventArgs e)
        {
            this.btnSave1shortcut.IsEnabled = false;
            int index = -1;

            for (int i = 0; i < MainWindow._Window1._Basics.Count; i++)
            {
                if (MainWindow._Window1._Basics[i].Id == "1")
                {
                    index = i;
                    break;
                }
            }
            // With no row marked "1" there is nothing to write, so the method only re-enables the
            // button.
            if (index < 0)
            {
                this.btnSave1shortcut.IsEnabled = true;
                return;
            }
            // The slot is 101 plus an offset; for example, position 1 gives 108. Positions with no
            // case (0 and 9 to 14) keep slot 100 and an empty string, so for them only the key
            // matrix is written.
            int keyboardindex = 100;
            string idxstr = string.Empty;

            switch (index)
            {
                case 1:
                    idxstr = "000101E2012C01118111812C81E2";
                    keyboardindex = 101 + 7;
                    break;
                case 2:
                    idxstr = "000101E2012C011B811B812C81E2";
                    keyboardindex = 101 + 8;
                    break;
                case 3:
                    idxstr = "000101E0012E812E81E0";
                    keyboardindex = 101 + 10;
                    break;
                case 4:
                    idxstr = "000101E0012D812D81E0";
                    keyboardindex = 101 + 9;
                    break;
                case 5:
                    idxstr = "000101E2013D813D81E2";
                    keyboardindex = 101 + 11;
                    break;
                case 6:
                    idxstr = "000101E3012E812E81E3";
                    keyboardindex = 101 + 12;
                    break;
                case 7:
                    idxstr = "000101E30107810781E3";
                    keyboardindex = 101 + 13;
                    break;
                case 8:
                    idxstr = "000101E20129812981E2";
                    keyboardindex = 101 + 15;
                    break;
                case 15:
                    idxstr = "000101E001E101E2";
                    keyboardindex = 101 + 16;
                    break;
                case 16:
                    idxstr = "000101E001E1";
                    keyboardindex = 101 + 17;
                    break;
                case 17:
                    idxstr = "000101E101E2";
                    keyboardindex = 101 + 18;
                    break;
                case 18:
                    idxstr = "000101E001E2";
                    keyboardindex = 101 + 19;
                    break;
                case 19:
                    idxstr = "000101E0";
                    keyboardindex = 101 + 20;
                    break;
                case 20:
                    idxstr = "000101E2";
                    keyboardindex = 101 + 21;
                    break;
                case 21:
                    idxstr = "000101E1";
                    keyboardindex = 101 + 22;
                    break;
            }
            // The key matrix is read, changed for this position and written back, in that order,
            // with a 60 ms pause after each call.
            MainWindow._Window1.myService.LoadKeyMatrixValue();
            Thread.Sleep(60);
            MainWindow._Window1.myService.BasicHotkey2Matrix(index, keyboardindex, MainWindow._Window1.MatrixIndex);
            Thread.Sleep(60);
            MainWindow._Window1.myService.SetKeyMatrixValue();
            Thread.Sleep(60);

            // Content is written only for positions that set idxstr. GetMacroContent4Basic is
            // called on the same slot just before the write.
            if (idxstr != string.Empty)
            {
                MainWindow._Window1.myService.GetMacroContent4Basic(keyboardindex);
                MainWindow._Window1.myService.SetMacroContent4Basic(keyboardindex, idxstr);
            }
            // Position 0 lights the default button state; every other position lights the macro
            // state.
            if (index == 0)
            {
                MainWindow._Window1.myHelper.setDefaultBtnLight();
            }
            else
            {
                MainWindow._Window1.myHelper.setKeyBtnMacroLight();
            }
            this.btnSave1shortcut.IsEnabled = true;
            this.Hide();
        }
        /// <summary>
        /// Detaches ItemsSource while PopulateBasics(listIndex) rebuilds _Basics, then reattaches
        /// it so the list shows the rebuilt items. listIndex must be read first, because clearing
        /// ItemsSource also resets SelectedIndex to -1.
        /// </summary>
        private void shortcut_changed(object sender, SelectionChangedEventArgs e)
        {
            int listIndex = listBoxBasics.SelectedIndex;
            listBoxBasics.ItemsSource = null;
            MainWindow._Window1.PopulateBasics(listIndex);
            listBoxBasics.ItemsSource = MainWindow._Window1._Basics;
        }

        private void macro_save(object sender, RoutedEventArgs e)
        {
            this.saveAssignMacro();
        }
        private void listBoxMacros_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Finds the macro with this ID among the children of the Company root in MacroDB.xml and
        /// returns the text of its first Enable child. It returns an empty string when no macro
        /// matches or the match has no Enable element. The file is loaded from disk on every call.
        /// </summary>
        private string LoadModeFromXml(int macroIndex)
        {
            string modeResult = string.Empty;
            XmlDocument doc = new XmlDocument();
            // With no resolver, the document loads without fetching any external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load("MacroDB.xml");
            XmlNodeList xmlNodeList = doc.SelectSingleNode("Company").ChildNodes;

            foreach (XmlNode node in xmlNodeList)
            {
                XmlElement e1 = (XmlElement)node;

                // IDs are compared as decimal text, so macroIndex 5 matches ID "5" but not "05".
                if (macroIndex.ToString() == e1.GetAttribute("ID"))
                {
                    XmlNodeList nls = e1.ChildNodes;
                    foreach (XmlNode xn in nls)
                    {
                        XmlElement xx = (XmlElement)xn;
                        if (xx.Name == "Enable")
                        {
                            modeResult = xx.InnerText;
                            break;
                        }
                    }
                    break;
                }
            }
            return modeResult;
        }
        /// <summary>
        /// A left double-click on a macro assigns it, just as the save button does.
        /// </summary>
        private void listBoxMacros_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    this.saveAssignMacro();
                }
            }
        }
        /// <summary>
        /// Assigns the selected stored macro to the key. The macro's Id is 1-based, while index is
        /// 0-based; Id "7" gives index 6. The Enable value from MacroDB.xml is written into the key
        /// matrix as the mode. The macro content is then read back from the device and rewritten
        /// only if it differs from the XML copy.
        /// </summary>
        private void saveAssignMacro()
        {
            if (listViewMacros.SelectedIndex < 0)
            {
                return;
            }

            HotkeyMacroDateTime hotMacro = (HotkeyMacroDateTime)listViewMacros.SelectedItem;
            string macroIdx = hotMacro.Id;
            int index = (Convert.ToInt32(macroIdx)) - 1;
            string mode = this.LoadModeFromXml(Convert.ToInt32(macroIdx));

            MainWindow._Window1.myService.LoadKeyMatrixValue();
            Thread.Sleep(60);
            MainWindow._Window1.myService.Macrokey2GroupMatrixWithMode(index, Convert.ToInt32(mode), MainWindow._Window1.MatrixIndex);
            Thread.Sleep(60);
            MainWindow._Window1.myService.SetKeyMatrixValue();
            Thread.Sleep(60);
            // The bytes read below come after this read of the macro at 0-based index.
            MainWindow._Window1.myService.ReadMacroContentFromFW(index);
            string macroWinContent = string.Empty;
            // Builds an upper-case hex string with two characters per byte; BitConverter.ToString
            // of a single byte adds no dashes. Reading stops after 192 bytes or at the first pair
            // of zero bytes. For example, bytes 01 F6 00 00 give "01F6".
            for (int i = 0; i < 192; i++)
            {
                if (MainWindow._Window1.myService.GetByteInMacroContent(i) == 0 && MainWindow._Window1.myService.GetByteInMacroContent(i + 1) == 0)
                {
                    break;
                }
                byte[] oneByte = new byte[1];
                oneByte[0] = MainWindow._Window1.myService.GetByteInMacroContent(i);

                macroWinContent = macroWinContent + BitConverter.ToString(oneByte);
            }
            string xmlMacroContent = MainWindow._Window1.myHelper.LoadMacroDetailsFromXml((index + 1));
            // Skips the device write when the device already holds the same content as the XML
            // store. The write uses the 1-based number.
            if (macroWinContent != xmlMacroContent)
            {
                MainWindow._Window1.myService.setMacroContentToFW(index + 1);
            }
            MainWindow._Window1.myHelper.setKeyBtnMacroLight();
            this.Hide();
        }
        /// <summary>
        /// When a remark box loses focus, its text is saved under remarkIndex, but only if it
        /// differs from what remark_in captured.
        /// </summary>
        private void remark_out(object sender, RoutedEventArgs e)
        {
            TextBox textb = sender as TextBox;

            if (textb != null)
            {
                {
                    if (textb.Text != remarkString)
                    {
                        MainWindow._Window1.myHelper.modifyMacroRemarkInXml(remarkIndex, textb.Text);
                    }
                }
            }
        }
        /// <summary>
        /// When a remark box gains focus, its row is selected; the box's Tag holds the 1-based row,
        /// so Tag "3" selects row 2. The current text and the selected macro's Id are then
        /// captured. If the cast of the selected item fails, remarkIndex keeps its previous value.
        /// </summary>
        private void remark_in(object sender, RoutedEventArgs e)
        {
            TextBox textb = sender as TextBox;
            if (textb != null)
            {
                int index = Convert.ToInt32(textb.Tag) - 1;
                listViewMacros.SelectedIndex = index;
                remarkString = textb.Text;

                {
                    try
                    {
                        HotkeyMacroDateTime hkmd = (HotkeyMacroDateTime)listViewMacros.SelectedItem;
                        remarkIndex = hkmd.Id;
                    }
                    catch { }

                }

            }
        }
        /// <summary>
        /// Opens the record tab without touching the current details list.
        /// </summary>
        private void recordMacro(object sender, RoutedEventArgs e)
        {
            fadeTab(nowTab);
            showTab(3);
            nowTab = 3;
            tabChangeTimer.Enabled = true;
        }
        /// <summary>
        /// Leaving the record tab stops any recording in progress before returning to the macro
        /// tab.
        /// </summary>
        private void recBack_click(object sender, RoutedEventArgs e)
        {
            if (isRecording)
            {
                this.stopRecording();
            }
            fadeTab(nowTab);
            showTab(0);
            nowTab = 0;
            tabChangeTimer.Enabled = true;
        }
        void gameTypeChanged(object sender, EventArgs args)
        {
        }
        private void listViewMacros_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        private void ModifyOneMacroItem(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Empties the details list, hides delete-all until new events exist, and leaves saving
        /// enabled.
        /// </summary>
        private void click_removeAllMacros(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1._MacroDetails.Clear();
            this.btnDeleteAll.Visibility = System.Windows.Visibility.Hidden;
            this.btnSave1macro.IsEnabled = true;
        }
        /// <summary>
        /// Toggles recording. Starting sets the local and main-window flags, starts the flashing
        /// and calls startRecording on the service. Stopping goes through stopRecording, then shows
        /// delete-all if events exist and re-enables saving.
        /// </summary>
        private void record_click(object sender, RoutedEventArgs e)
        {
            if (!isRecording)
            {
                isRecording = true;
                isStopClick = false;
                txtRecord.Text = "Stop";
                recordBtnFlash.Background = Brushes.Red;
                FlashRecordTimer.Enabled = true;
                MainWindow._Window1.isRecording = true;
                MainWindow._Window1.myService.startRecording();

                // Moves keyboard focus to btnNull, so keys pressed while recording reach that
                // element rather than the control that was just clicked.
                Keyboard.Focus(btnNull);
            }
            else
            {
                this.stopRecording();
                if (listViewMacrosDetails.Items.Count > 0)
                {
                    this.btnDeleteAll.Visibility = System.Windows.Visibility.Visible;
                }
                this.btnSave1macro.IsEnabled = true;
            }
        }
        /// <summary>
        /// Ends a recording, and does nothing when none is running. It leaves the trailing events
        /// in place and arms RemoveItemsTimer to trim them 600 ms later.
        /// </summary>
        private void stopRecording()
        {
            if (isRecording)
            {
                FlashRecordTimer.Enabled = false;
                isRecording = false;
                isStopClick = true;

                txtRecord.Text = "Record";
                MainWindow._Window1.isRecording = false;
                recordBtnFlash.Background = Brushes.Black;
                if (listViewMacrosDetails.Items.Count > 0)
                {
                    this.btnDeleteAll.Visibility = System.Windows.Visibility.Visible;
                }
                RemoveItemsTimer.Enabled = true;
            }
        }
        /// <summary>
        /// Removes the last events from the details list. Mouse and keyboard-mouse modes remove 2,
        /// the two point modes remove 4, and an active delay mode adds 2 more; keyboard-only mode
        /// removes nothing. For example, keyboard-mouse mode with auto delays and 10 items removes
        /// indices 9 down to 6. With too few items RemoveAt throws, and the catch ends the trimming
        /// early.
        /// </summary>
        void RemoveItemsTimer_Tick(object sender, EventArgs e)
        {
            // Disabled before any work, so a direct call from saveRecordMacro_click also cancels
            // the pending tick and the trim runs only once.
            RemoveItemsTimer.Enabled = false;
            try
            {
                int delayEntries = 0;
                if (Native.optionTimePeriod != (int)TimeInterval.NONE)
                {
                    delayEntries = 2;//remove key_down key_up and mouse down mouse up
                }
                if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE)
                {
                    int itemCounts = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = itemCounts; i > (itemCounts - (2 + delayEntries)); i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE)
                {
                    int itemCounts = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = itemCounts; i > (itemCounts - (2 + delayEntries)); i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION)
                {
                    int itemCounts = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = itemCounts; i > (itemCounts - (4 + delayEntries)); i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION)
                {
                    int itemCounts = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = itemCounts; i > (itemCounts - (4 + delayEntries)); i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Returns the list item under a point. It walks up the visual tree from the element hit at
        /// that point until ItemFromContainer recognises a container. It returns null when nothing
        /// is hit or the walk reaches the list box itself, as for a drop below the last row.
        /// </summary>
        private static object GetObjectDataFromPoint(System.Windows.Controls.ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;

            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    if (element == source)
                    {
                        return null;
                    }
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles drops on the details list. A palette drag adds one event: the matching modal
        /// dialog runs first, then the event goes before the item under the drop point, or at the
        /// end if there is no item there. Key events instead show the inline KeyboardDialog and
        /// leave the insert position in dataMoveIndex. A drag from any other source moves an
        /// existing event.
        /// </summary>
        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            if (DropSourceType == 0)
            {
                // the data comes from the other list
                {
                    // The payload is the palette image's Name, which modifyDragDrop supplies.
                    string controlName = e.Data.GetData(typeof(string)) as string;

                    if (controlName == "modifyTime")
                    {
                        // Native.dropOption marks what is being added: 1 delay, 2 and 3 mouse
                        // press and release, 4 and 5 key press and release, 6 point. The mouse and
                        // point branches reset it to -1 once their dialog closes.
                        Native.dropOption = 1;
                        if (MainWindow._Window1.DlgTimeForm == null)
                        {
                            MainWindow._Window1.DlgTimeForm = new DlgTime();
                        }
                        MainWindow._Window1.getMainPosition();
                        MainWindow._Window1.DlgTimeForm.changePos();
                        MainWindow._Window1.DlgTimeForm.ShowDialog();

                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        // The delay text wraps Native.newTimeInterval, as left by the dialog,
                        // between the two parts of Native.TimeStr. The plain number is kept as the
                        // last argument.
                        HotkeyMacro added = new HotkeyMacro("", Native.TimeStr[0] + Native.newTimeInterval.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", Native.newTimeInterval.ToString());
                        if (added != null && hkmd != null)
                        {
                            // Inserting at the target's own index puts the new event just before
                            // the target.
                            int myindex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                            MainWindow._Window1._MacroDetails.Insert(myindex, added);
                        }
                        else
                        {
                            MainWindow._Window1._MacroDetails.Add(added);
                        }

                    }
                    else if (controlName == "modifyLeftMouse")
                    {
                        Native.dropOption = 2;
                        if (MouseDialogForm == null)
                        {
                            MouseDialogForm = new MouseDialog();
                        }
                        MainWindow._Window1.getMainPosition();
                        MouseDialogForm.InitForm();
                        MouseDialogForm.ShowDialog();
                        Native.dropOption = -1;

                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        HotkeyMacro added = null;
                        // Native.isMouseLeft, left set by the dialog, selects MouseString entry 0
                        // for a press or entry 2 for the other button. The release branch below
                        // uses entries 1 and 3.
                        if (Native.isMouseLeft)
                        {
                            added = new HotkeyMacro("", Native.MouseString[0], MainWindow._Window1.imgMouseDown, "", "");
                        }
                        else
                        {
                            added = new HotkeyMacro("", Native.MouseString[2], MainWindow._Window1.imgMouseDown, "", "");
                        }
                        if (added != null && hkmd != null)
                        {
                            int myindex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                            MainWindow._Window1._MacroDetails.Insert(myindex, added);
                        }
                        else
                        {
                            MainWindow._Window1._MacroDetails.Add(added);
                        }
                        // Clearing the reference makes the next mouse drop create a new dialog.
                        MouseDialogForm = null;
                    }
                    else if (controlName == "modifyLeftMouseUp")
                    {
                        Native.dropOption = 3;
                        if (MouseDialogForm == null)
                        {
                            MouseDialogForm = new MouseDialog();
                        }
                        MainWindow._Window1.getMainPosition();
                        MouseDialogForm.InitForm();
                        MouseDialogForm.ShowDialog();
                        Native.dropOption = -1;

                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        HotkeyMacro added = null;
                        if (Native.isMouseLeft)
                        {
                            added = new HotkeyMacro("", Native.MouseString[1], MainWindow._Window1.imgMouseUp, "", "");
                        }
                        else
                        {
                            added = new HotkeyMacro("", Native.MouseString[3], MainWindow._Window1.imgMouseUp, "", "");
                        }
                        if (added != null && hkmd != null)
                        {
                            int myindex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                            MainWindow._Window1._MacroDetails.Insert(myindex, added);
                        }
                        else
                        {
                            MainWindow._Window1._MacroDetails.Add(added);
                        }
                        MouseDialogForm = null;
                    }
                    else if (controlName == "modifyKeyboard")
                    {
                        Native.dropOption = 4;
                        keyTitle.Text = Native.KeyboardInputStr;

                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        // IndexOf returns -1 when no item was under the drop point.
                        dataMoveIndex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                        KeyboardDialog.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (controlName == "modifyKeyboardUp")
                    {
                        Native.dropOption = 5;
                        keyTitle.Text = Native.KeyboardInputStr;

                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        dataMoveIndex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                        KeyboardDialog.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (controlName == "modifyPoint")
                    {
                        Native.dropOption = 6;

                        if (XyDlgWpf == null)
                        {
                            XyDlgWpf = new XyFormWpf();
                        }
                        MainWindow._Window1.getMainPosition();
                        XyDlgWpf.InitForm();
                        XyDlgWpf.ShowDialog();
                        Native.dropOption = -1;

                        // Builds "X:<x>,Y:<y>", the same form LoadMacroDetails produces for stored
                        // points.
                        string pointMessage = "X:" + Native.newXPos.ToString() + ",Y:" + Native.newYPos.ToString();
                        ListBox listView = sender as ListBox;
                        HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;
                        HotkeyMacro added = new HotkeyMacro("", pointMessage, MainWindow._Window1.imgXYPoint, "", "");
                        if (added != null && hkmd != null)
                        {
                            int myindex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                            MainWindow._Window1._MacroDetails.Insert(myindex, added);
                        }
                        else
                        {
                            MainWindow._Window1._MacroDetails.Add(added);
                        }
                        XyDlgWpf = null;
                    }
                }
            }
            else
            {
                // moving inside the listbox
                {
                    HotkeyMacro data = e.Data.GetData(typeof(HotkeyMacro)) as HotkeyMacro;
                    ListBox listView = sender as ListBox;
                    HotkeyMacro hkmd = GetObjectDataFromPoint(listView, e.GetPosition(listView)) as HotkeyMacro;

                    // if drop in nothing
                    if (data == hkmd)
                    {
                        return;
                    }
                    // The item is removed first and then inserted at the target's old index. An
                    // item moved down therefore lands just after the target, and one moved up
                    // lands just before it. For example, in A B C D E, dropping B on D gives A C D
                    // B E, and dropping D on B gives A D B C E.
                    if ((data != null) && (hkmd != null))
                    {
                        int targetindex = MainWindow._Window1._MacroDetails.IndexOf(hkmd);
                        MainWindow._Window1._MacroDetails.Remove(data);
                        MainWindow._Window1._MacroDetails.Insert(targetindex, data);
                    }
                }
            }
        }
        /// <summary>
        /// Removes an app binding. The button's Tag holds the app's 1-based number n. The app's XML
        /// entry and its Data\n.png icon are deleted, then EraseMacros_SetDefaultKey clears slot
        /// n-1. The key matrix is written back and the keyboard view rebuilt only if that erase
        /// reports a change. savingbar.exe runs during the work and is killed at the end.
        /// </summary>
        private void appClose(object sender, RoutedEventArgs e)
        {
            Process saving = Process.Start("savingbar.exe");
            Button btnApp = (Button)sender;
            string btnIndex = btnApp.Tag.ToString();
            string myFilePath = Path.Combine(Environment.CurrentDirectory, @"Data", btnIndex + ".png");

            MainWindow._Window1.myHelper.WriteHotkeyXml_delApp(btnIndex);
            // A delete that fails, for example because the file is in use, is ignored and the
            // removal goes on.
            if (File.Exists(myFilePath))
            {
                try
                {
                    File.Delete(myFilePath);
                }
                catch { }
            }

            int index = Convert.ToInt32(btnIndex) - 1;
            Thread.Sleep(60);
            MainWindow._Window1.myService.LoadKeyMatrixValue();
            // Cleared first, so afterwards hasModified reflects only this erase.
            MainWindow._Window1.myService.hasModified = false;
            MainWindow._Window1.myService.EraseMacros_SetDefaultKey(index, true);
            if (MainWindow._Window1.myService.hasModified)
            {
                MainWindow._Window1.myService.SetKeyMatrixValue();
                MainWindow._Window1.myHelper.clearMainkeyboardUI();
                MainWindow._Window1.myHelper.parseKeyMatrix();
            }
            // The app list is rebuilt from storage and re-bound, and then the main window's sync
            // timer is enabled.
            MainWindow._Window1._AppsProfile.Clear();
            MainWindow._Window1._Apps.Clear();
            MainWindow._Window1.myHelper.PopulateApps(-1);
            listBoxApps.ItemsSource = MainWindow._Window1._Apps;

            saving.Kill();
            MainWindow._Window1.synchNorranoShortcutTimer.Enabled = true;
        }
        /// <summary>
        /// Highlights the chosen app row by rewriting every item's Groupid, and most items' Title.
        /// The chosen row gets "1", the others "0.3", and the last row "0". The last row is an add
        /// entry and cannot be chosen while appIsFull is false. With 20 rows, the last row is
        /// handled like the others. Items pass through _myAppsTmp and are re-added to the bound
        /// collection.
        /// </summary>
        private void listBoxApps_Changed(object sender, SelectionChangedEventArgs args)
        {
            if (listBoxApps.SelectedIndex > -1)
            {
                if (listBoxApps.SelectedIndex == (listBoxApps.Items.Count - 1) && (!MainWindow._Window1.appIsFull))
                {
                    return;
                }
                try
                {
                    HotkeyMacro hkmd = (HotkeyMacro)listBoxApps.SelectedItem;
                    if (listBoxApps.SelectedIndex == (listBoxApps.Items.Count - 1))
                    {
                        // If the last row still has Groupid "0", it is the add entry, and
                        // selecting it changes nothing.
                        if (hkmd.Groupid == "0")
                        {
                            return;
                        }
                    }
                    int selectedindex = listBoxApps.SelectedIndex;
                    _myAppsTmp.Clear();
                    int i = 0;
                    foreach (HotkeyMacro hkmdd in MainWindow._Window1._Apps)
                    {
                        // The chosen row is highlighted here only if it is not the last row; the
                        // branches below handle the last row.
                        if (i == selectedindex && i != listBoxApps.Items.Count - 1)
                        {
                            hkmdd.Groupid = "1";
                            hkmdd.Title = "1";
                        }
                        else if (i == (listBoxApps.Items.Count - 1) && listBoxApps.Items.Count == 20)
                        {
                            if (i == selectedindex)
                            {
                                hkmdd.Groupid = "1";
                            }
                            else
                            {
                                hkmdd.Groupid = "0.3";
                            }
                        }
                        else if (i == (listBoxApps.Items.Count - 1))
                        {
                            hkmdd.Groupid = "0";
                        }
                        else
                        {
                            hkmdd.Groupid = "0.3";
                            hkmdd.Title = "0.3";
                        }
                        _myAppsTmp.Add(hkmdd);
                        i++;
                    }
                    MainWindow._Window1._Apps.Clear();
                    foreach (HotkeyMacro hkmdd in _myAppsTmp)
                    {
                        MainWindow._Window1._Apps.Add(hkmdd);
                    }
                    listBoxApps.ItemsSource = MainWindow._Window1._Apps;
                }
                catch { }
            }
        }
        /// <summary>
        /// Highlights the selected browser entry with Opacity "1" and dims the rest to "0.3". Its
        /// path is copied to userPath if it contains ".exe", ".bat" or ".lnk"; otherwise userPath
        /// is cleared. This is a substring test, so a folder whose name contains one of them also
        /// qualifies. Any exception, such as having no selection, is swallowed.
        /// </summary>
        private void setUserPathFromSelection()
        {
            {
                try
                {
                    myFile myfiles = (myFile)listViewFiles.SelectedItem;
                    if (myfiles.Title.Contains(".exe") || myfiles.Title.Contains(".bat") || myfiles.Title.Contains(".lnk"))
                    {
                        userPath.Text = myfiles.Title;
                    }
                    else
                    {
                        userPath.Text = "";
                    }
                    int selectedindex = listViewFiles.SelectedIndex;
                    _myFilesTmp.Clear();
                    int i = 0;
                    foreach (myFile hkmdd in _myFiles)
                    {
                        if (i == selectedindex)
                        {
                            hkmdd.Opacity = "1";
                        }
                        else
                        {
                            hkmdd.Opacity = "0.3";
                        }
                        _myFilesTmp.Add(hkmdd);
                        i++;
                    }
                    _myFiles.Clear();
                    foreach (myFile hkmdd in _myFilesTmp)
                    {
                        _myFiles.Add(hkmdd);
                    }
                    listViewFiles.ItemsSource = _myFiles;
                }
                catch { }
            }
        }
        /// <summary>
        /// Same work as setUserPathFromSelection, done only when an item is selected.
        /// </summary>
        private void setUserPath(object sender, RoutedEventArgs e)
        {
            if (listViewFiles.SelectedIndex > -1)
            {
                try
                {
                    myFile myfiles = (myFile)listViewFiles.SelectedItem;

                    if (myfiles.Title.Contains(".exe") || myfiles.Title.Contains(".bat") || myfiles.Title.Contains(".lnk"))
                    {
                        userPath.Text = myfiles.Title;
                    }
                    else
                    {
                        userPath.Text = "";
                    }
                    int selectedindex = listViewFiles.SelectedIndex;
                    _myFilesTmp.Clear();
                    int i = 0;
                    foreach (myFile hkmdd in _myFiles)
                    {
                        if (i == selectedindex)
                        {
                            hkmdd.Opacity = "1";
                        }
                        else
                        {
                            hkmdd.Opacity = "0.3";
                        }
                        _myFilesTmp.Add(hkmdd);
                        i++;
                    }
                    _myFiles.Clear();
                    foreach (myFile hkmdd in _myFilesTmp)
                    {
                        _myFiles.Add(hkmdd);
                    }
                    listViewFiles.ItemsSource = _myFiles;
                }
                catch { }
            }
        }
        /// <summary>
        /// Records the selection before the click, so appTimer_Tick can tell a new selection from a
        /// second click on the same item.
        /// </summary>
        private void listViewFiles_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            preIndex = listViewFiles.SelectedIndex;
        }
        /// <summary>
        /// Defers the decision by 100 ms, until the click has updated SelectedIndex.
        /// </summary>
        private void listViewFiles_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!isWait)
            {
                isWait = true;
                appTimer.Enabled = true;
            }
        }
        /// <summary>
        /// A changed selection highlights the new entry. An unchanged one means the selected entry
        /// was clicked again, which opens it. isWait is cleared last, so the next click is
        /// accepted.
        /// </summary>
        void appTimer_Tick(object sender, EventArgs e)
        {
            appTimer.Enabled = false;
            if (preIndex != listViewFiles.SelectedIndex)
            {
                setUserPathFromSelection();
            }
            else
            {
                this.OpenSelectedDir();
            }
            isWait = false;

        }
        /// <summary>
        /// On a double-click, an entry whose path ends in "ini" becomes the import file and the
        /// window hides. A folder is opened and listed instead. Substring throws for titles shorter
        /// than three characters, and the catch skips them.
        /// </summary>
        private void OpenDir(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    isDouble = true;

                    myFile myfiles = (myFile)listViewFiles.SelectedItem;
                    try
                    {
                        int len = myfiles.Title.Length;
                        if (myfiles.Title.Substring(len - 3, 3) == "ini")
                        {
                            Native.importFileName = myfiles.Title;
                            this.Hide();
                        }
                        else if (Directory.Exists(myfiles.Title))
                        {
                            txtDir.Text = myfiles.Title;
                            OutputPath = txtDir.Text;
                            _myFiles.Clear();
                            GetFiles(OutputPath);
                        }
                    }
                    catch { }

                    isDouble = false;
                }
            }
        }
        /// <summary>
        /// Single-click form of OpenDir, run from appTimer_Tick when the selected entry is clicked
        /// again.
        /// </summary>
        private void OpenSelectedDir()
        {
            isDouble = true;

            myFile myfiles = (myFile)listViewFiles.SelectedItem;
            try
            {
                int len = myfiles.Title.Length;
                if (myfiles.Title.Substring(len - 3, 3) == "ini")
                {
                    Native.importFileName = myfiles.Title;
                    this.Hide();
                }
                else if (Directory.Exists(myfiles.Title))
                {
                    txtDir.Text = myfiles.Title;
                    OutputPath = txtDir.Text;
                    _myFiles.Clear();
                    GetFiles(OutputPath);
                }
            }
            catch { }

            isDouble = false;
        }
        /// <summary>
        /// Moves the browser up one folder. From a drive root such as "C:\" (3 characters), it
        /// lists the drives instead, skipping any whose root cannot be listed, and clears txtDir.
        /// Otherwise it cuts off the text after the last backslash: "C:\Users\Public" becomes
        /// "C:\Users", and "C:\Users" becomes "C:", which is turned back into "C:\".
        /// </summary>
        private void ChangeDir_Click(object sender, RoutedEventArgs e)
        {
            if (txtDir.Text.Length == 3)
            {
                string[] arrDrives = Directory.GetLogicalDrives();
                _myFiles.Clear();

                foreach (string driveTitle in arrDrives)
                {
                    bool bIsRemovable = true;
                    try
                    {
                        string[] Files = Directory.GetFileSystemEntries(driveTitle + @"\");

                    }
                    catch (System.SystemException)
                    {
                        bIsRemovable = false;
                    }
                    if (bIsRemovable)
                    {
                        // For a drive string like "C:\", the text after the last backslash is
                        // empty, so the whole string is used as the name.
                        int index = driveTitle.LastIndexOf(@"\");
                        string filePath = driveTitle;
                        if (index > -1)
                        {
                            int leng = driveTitle.Length;
                            filePath = driveTitle.Substring(index + 1, leng - index - 1);
                            if (filePath.Length < 1)
                            {
                                filePath = driveTitle;
                            }
                        }
                        _myFiles.Add(new myFile(driveTitle, imgDrive, filePath, "0.3"));
                    }
                }
                txtDir.Text = "";
                listViewFiles.ItemsSource = _myFiles;
            }
            else
            {
                int index = txtDir.Text.LastIndexOf(@"\");
                if (index > -1)
                {
                    txtDir.Text = txtDir.Text.Substring(0, index);
                    if (txtDir.Text.Length == 2)
                    {
                        txtDir.Text = txtDir.Text + @"\";
                    }
                    OutputPath = txtDir.Text;

                    _myFiles.Clear();
                    // Arriving at the user's own Desktop is redirected to the Public Desktop. In
                    // exe mode, GetFiles merges both desktops when it lists that folder.
                    if (OutputPath == ("C:\\Users\\" + username + "\\Desktop"))
                    {
                        OutputPath = "C:\\Users\\Public\\Desktop";
                        txtDir.Text = OutputPath;
                    }
                    GetFiles(txtDir.Text);
                }
            }
        }

        /// <summary>
        /// Opens the file browser on a double-click of the last app row, or on any left click when
        /// the app list has exactly one row. The browser starts in exe mode, and savingbar.exe runs
        /// while the folder is listed.
        /// </summary>
        private void listBoxApps_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                if (MainWindow._Window1._Apps.Count() > 0)
                {
                    if (listBoxApps.SelectedIndex == (MainWindow._Window1._Apps.Count() - 1))
                    {
                        Process saving = Process.Start("savingbar.exe");
                        gridApps.Visibility = System.Windows.Visibility.Hidden;
                        gridAppsBrowse.Visibility = System.Windows.Visibility.Visible;
                        Native.DialogType = "exe";
                        GetExeBatFile();
                        saving.Kill();
                    }
                }
            }
            else if (e.ChangedButton == MouseButton.Left)
            {
                if (MainWindow._Window1._Apps.Count() == 1)
                {
                    Process saving = Process.Start("savingbar.exe");
                    gridApps.Visibility = System.Windows.Visibility.Hidden;
                    gridAppsBrowse.Visibility = System.Windows.Visibility.Visible;
                    Native.DialogType = "exe";
                    GetExeBatFile();
                    saving.Kill();
                }
            }                        
        }
        /// <summary>
        /// Refreshes the user name, then lists the starting folder: the Public Desktop in exe mode,
        /// or the user's Documents otherwise.
        /// </summary>
        private void GetExeBatFile()
        {
            GetUserName();
            _myFiles.Clear();

            if (Native.DialogType == "exe")
            {
                txtDir.Text = "C:\\Users\\Public\\Desktop";
                GetFiles("C:\\Users\\Public\\Desktop");
            }
            else
            {
                txtDir.Text = ("C:\\Users\\" + username + @"\Documents");
                GetFiles("C:\\Users\\" + username + @"\Documents\");
            }
        }
        /// <summary>
        /// Reads the user name from the first line of username.txt in Public Documents. The file's
        /// hidden attribute is cleared before reading and set again afterwards. If the file is
        /// missing, username keeps its previous value.
        /// </summary>
        private void GetUserName()
        {
            if (File.Exists(@"C:\Users\Public\Documents\username.txt"))
            {
                System.IO.FileInfo DInfo = new System.IO.FileInfo(@"C:\Users\Public\Documents\username.txt");
                DInfo.Attributes &= ~System.IO.FileAttributes.Hidden;
                using (StreamReader sr = new StreamReader(@"C:\Users\Public\Documents\username.txt"))
                {
                    username = sr.ReadLine();
                }
                string filepath = @"C:\Users\Public\Documents\username.txt";
                File.SetAttributes(filepath, File.GetAttributes(filepath) | FileAttributes.Hidden);
            }
        }
        /// <summary>
        /// Fills _myFiles with the entries of dirPath. Folders come first, then files matching
        /// Native.DialogType: .exe, .bat and .lnk in exe mode, .meb in restore mode, and .ini
        /// otherwise. Every entry starts dimmed at "0.3". If anything throws, the listing stops,
        /// keeps the entries added so far, and the list is not re-bound.
        /// </summary>
        private void GetFiles(string dirPath)
        {
            Icon myIcon = null;
            ImageSource imgSource = null;
            try
            {
                List<string> dirs = new List<string>(Directory.EnumerateDirectories(dirPath));
                List<string> dirs2 = new List<string>();
                List<string> datFiles = new List<string>();
                List<string> batFiles = new List<string>();
                List<string> lnkFiles = new List<string>();
                List<string> exeFiles2 = new List<string>();
                List<string> batFiles2 = new List<string>();
                List<string> lnkFiles2 = new List<string>();

                if (Native.DialogType == "exe")
                {
                    datFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.exe"));
                    batFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.bat"));
                    lnkFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.lnk"));
                    // User Desktop entries are merged in only when the Public Desktop is being
                    // listed and the user's Desktop exists.
                    if (Directory.Exists("C:\\Users\\" + username + "\\Desktop") && dirPath == "C:\\Users\\Public\\Desktop")
                    {
                        string userPath = "C:\\Users\\" + username + "\\Desktop";
                        dirs2 = new List<string>(Directory.EnumerateDirectories(userPath));
                        lnkFiles2 = new List<string>(Directory.EnumerateFiles(userPath, "*.lnk"));
                    }

                }
                else if (Native.DialogType == "restore")
                {
                    datFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.meb"));
                }
                else
                {
                    datFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.ini"));
                }


                // A folder's display name is the text after its last backslash, with any dots
                // kept.
                foreach (string str in dirs)
                {
                    int index = str.LastIndexOf(@"\");
                    string filePath = str;
                    if (index > -1)
                    {
                        int leng = str.Length;
                        filePath = str.Substring(index + 1, leng - index - 1);
                        if (filePath.Length < 1)
                        {
                            filePath = str;
                        }

                    }
                    _myFiles.Add(new myFile(str, imgFolder, filePath, "0.3"));
                }
                if (Native.DialogType == "exe" && dirPath == "C:\\Users\\Public\\Desktop")
                {
                    foreach (string str in dirs2)
                    {
                        int index = str.LastIndexOf(@"\");
                        string filePath = str;
                        if (index > -1)
                        {
                            int leng = str.Length;
                            filePath = str.Substring(index + 1, leng - index - 1);
                            if (filePath.Length < 1)
                            {
                                filePath = str;
                            }
                            // File and shortcut names are cut at the first dot, so "my.tool.exe"
                            // is shown as "my".
                            int extensionIndex = filePath.IndexOf(".");
                            if (extensionIndex > -1)
                            {
                                filePath = filePath.Substring(0, extensionIndex);
                            }
                        }
                        _myFiles.Add(new myFile(str, imgFolder, filePath, "0.3"));
                    }
                }

                foreach (string str in datFiles)
                {
                    // Each entry's image comes from the file's associated icon, converted to a WPF
                    // image source; the Icon is disposed once the conversion is done.
                    myIcon = System.Drawing.Icon.ExtractAssociatedIcon(str);

                    using (Icon sysIcon = myIcon)
                    {
                        imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                          System.Windows.Int32Rect.Empty,
                          BitmapSizeOptions.FromEmptyOptions());
                    }
                    // Any path containing desktop.ini is left out of the list.
                    if (!str.Contains("desktop.ini"))
                    {
                        int index = str.LastIndexOf(@"\");
                        string filePath = str;
                        if (index > -1)
                        {
                            int leng = str.Length;
                            filePath = str.Substring(index + 1, leng - index - 1);
                            if (filePath.Length < 1)
                            {
                                filePath = str;
                            }

                            int extensionIndex = filePath.IndexOf(".");
                            if (extensionIndex > -1)
                            {
                                filePath = filePath.Substring(0, extensionIndex);
                            }
                        }
                        _myFiles.Add(new myFile(str, imgSource, filePath, "0.3"));
                    }
                }
                if (Native.DialogType == "exe")
                {
                    foreach (string str in batFiles)
                    {
                        myIcon = System.Drawing.Icon.ExtractAssociatedIcon(str);

                        using (Icon sysIcon = myIcon)
                        {
                            imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                              System.Windows.Int32Rect.Empty,
                              BitmapSizeOptions.FromEmptyOptions());
                        }

                        int index = str.LastIndexOf(@"\");
                        string filePath = str;
                        if (index > -1)
                        {
                            int leng = str.Length;
                            filePath = str.Substring(index + 1, leng - index - 1);
                            if (filePath.Length < 1)
                            {
                                filePath = str;
                            }

                            int extensionIndex = filePath.IndexOf(".");
                            if (extensionIndex > -1)
                            {
                                filePath = filePath.Substring(0, extensionIndex);
                            }
                        }
                        _myFiles.Add(new myFile(str, imgSource, filePath, "0.3"));
                    }
                    // Each shortcut is resolved to its target, first through the Shell, then by
                    // parsing the file, and otherwise the shortcut's own path is kept. If the
                    // target does not exist, the code retries it with "Program Files (x86)"
                    // replaced by "Program Files" and skips the shortcut if it is still missing.
                    // Library targets are skipped, and a failure on one shortcut skips only that
                    // shortcut.
                    foreach (string str in lnkFiles)
                    {
                        string realPath = string.Empty;
                        string filePath = string.Empty;
                        try
                        {
                            realPath = GetShortcutTargetFile(str);
                            if (realPath == string.Empty)
                            {
                                realPath = GetShortcutTargetFileWin7(str);

                                if (realPath == "")
                                {
                                    realPath = str;
                                }
                            }
                            if (!File.Exists(realPath))
                            {
                                // One shortcut name is mapped to a fixed executable in the system
                                // folder in place of its target.
                                if (str.Contains("Intel(R) HD Graphics"))
                                {
                                    realPath = @"C:\Windows\system32\GfxUIEx.exe";
                                }
                                else
                                {
                                    realPath = realPath.Replace("Program Files (x86)", "Program Files");
                                    if (!File.Exists(realPath))
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (realPath.Contains("Music.library-ms") || realPath.Contains("Videos.library-ms"))
                            {
                                continue;
                            }
                            if (realPath.Contains("Pictures.library-ms") || realPath.Contains("Documents.library-ms"))
                            {
                                continue;
                            }

                            // For that shortcut, the executable is copied once from the system
                            // folder into the working directory, and the icon is read from the
                            // copy. A failed copy is shown in a message box.
                            if (str.Contains("Intel(R) HD Graphics"))
                            {
                                string currentDir = Directory.GetCurrentDirectory() + @"\GfxUIEx.exe";
                                if (!File.Exists(currentDir))
                                {
                                    try
                                    {
                                        File.Copy(@"C:\Windows\Sysnative\GfxUIEx.exe", currentDir);
                                    }
                                    catch (IOException copyError)
                                    {
                                        System.Windows.MessageBox.Show(copyError.Message);
                                    }
                                }
                            }
                            if (str.Contains("Intel(R) HD Graphics"))
                            {
                                string currentDir = Directory.GetCurrentDirectory() + @"\GfxUIEx.exe";

                                myIcon = System.Drawing.Icon.ExtractAssociatedIcon(currentDir);
                            }
                            else
                            {
                                myIcon = System.Drawing.Icon.ExtractAssociatedIcon(realPath);
                            }

                            using (Icon sysIcon = myIcon)
                            {
                                imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                                  System.Windows.Int32Rect.Empty,
                                  BitmapSizeOptions.FromEmptyOptions());
                            }
                            int index = str.LastIndexOf(@"\");
                            filePath = str;
                            if (index > -1)
                            {
                                int leng = str.Length;
                                filePath = str.Substring(index + 1, leng - index - 1);
                                if (filePath.Length < 1)
                                {
                                    filePath = str;
                                }

                                int extensionIndex = filePath.IndexOf(".");
                                if (extensionIndex > -1)
                                {
                                    filePath = filePath.Substring(0, extensionIndex);
                                }
                            }
                            // The entry stores the resolved target path, so choosing it binds the
                            // target rather than the shortcut file.
                            _myFiles.Add(new myFile(realPath, imgSource, filePath, "0.3"));
                        }
                        catch
                        { }
                    }
                    if (dirPath == "C:\\Users\\Public\\Desktop")
                    {
                        foreach (string str in exeFiles2)
                        {
                            myIcon = System.Drawing.Icon.ExtractAssociatedIcon(str);

                            using (Icon sysIcon = myIcon)
                            {
                                imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                                  System.Windows.Int32Rect.Empty,
                                  BitmapSizeOptions.FromEmptyOptions());
                            }
                            int index = str.LastIndexOf(@"\");
                            string filePath = str;
                            if (index > -1)
                            {
                                int leng = str.Length;
                                filePath = str.Substring(index + 1, leng - index - 1);
                                if (filePath.Length < 1)
                                {
                                    filePath = str;
                                }

                                int extensionIndex = filePath.IndexOf(".");
                                if (extensionIndex > -1)
                                {
                                    filePath = filePath.Substring(0, extensionIndex);
                                }
                            }
                            _myFiles.Add(new myFile(str, imgSource, filePath, "0.3"));
                        }
                        foreach (string str in batFiles2)
                        {
                            myIcon = System.Drawing.Icon.ExtractAssociatedIcon(str);

                            using (Icon sysIcon = myIcon)
                            {
                                imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                                  System.Windows.Int32Rect.Empty,
                                  BitmapSizeOptions.FromEmptyOptions());
                            }
                            int index = str.LastIndexOf(@"\");
                            string filePath = str;
                            if (index > -1)
                            {
                                int leng = str.Length;
                                filePath = str.Substring(index + 1, leng - index - 1);
                                if (filePath.Length < 1)
                                {
                                    filePath = str;
                                }

                                int extensionIndex = filePath.IndexOf(".");
                                if (extensionIndex > -1)
                                {
                                    filePath = filePath.Substring(0, extensionIndex);
                                }
                            }
                            _myFiles.Add(new myFile(str, imgSource, filePath, "0.3"));
                        }
                        // Shortcuts from the user's Desktop. One that cannot be resolved keeps its
                        // own path and takes its picture from Data\<name>.png under Public
                        // Documents. A resolved one uses its target's icon, or saving.exe's icon
                        // when none is found. A failure skips just that shortcut.
                        foreach (string str in lnkFiles2)
                        {
                            try
                            {
                                string realPath = GetShortcutTargetFile(str);
                                if (realPath == string.Empty)
                                {
                                    realPath = GetShortcutTargetFileWin7(str);

                                    if (realPath == "")
                                    {
                                        realPath = str;
                                    }
                                }

                                if (realPath.Contains("Music.library-ms") || realPath.Contains("Videos.library-ms"))
                                {
                                    continue;
                                }
                                if (realPath.Contains("Pictures.library-ms") || realPath.Contains("Documents.library-ms"))
                                {
                                    continue;
                                }
                                int index = str.LastIndexOf(@"\");
                                string filePath = str;
                                if (index > -1)
                                {
                                    int leng = str.Length;
                                    filePath = str.Substring(index + 1, leng - index - 1);
                                    if (filePath.Length < 1)
                                    {
                                        filePath = str;
                                    }

                                    int extensionIndex = filePath.IndexOf(".");
                                    if (extensionIndex > -1)
                                    {
                                        filePath = filePath.Substring(0, extensionIndex);
                                    }
                                }

                                // realPath equals str only when neither resolver found a target.
                                if (realPath == str)
                                {
                                    string datFilePath = System.IO.Path.Combine(@"C:\Users\Public\Documents", @"Data", filePath + ".png");
                                    Uri uri = new Uri(datFilePath);
                                    BitmapImage image = new BitmapImage(uri);
                                    imgSource = image;
                                }
                                else
                                {
                                    myIcon = System.Drawing.Icon.ExtractAssociatedIcon(realPath);
                                    if (myIcon == null)
                                    {
                                        myIcon = System.Drawing.Icon.ExtractAssociatedIcon("saving.exe");
                                    }
                                    using (Icon sysIcon = myIcon)
                                    {
                                        imgSource = Imaging.CreateBitmapSourceFromHIcon(myIcon.Handle,
                                          System.Windows.Int32Rect.Empty,
                                          BitmapSizeOptions.FromEmptyOptions());
                                    }

                                }
                                _myFiles.Add(new myFile(realPath, imgSource, filePath, "0.3"));
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Reached only after a complete listing; an exception in the code above skips the
                // re-binding.
                listViewFiles.ItemsSource = _myFiles;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks the Shell for the file's small icon through SHGetFileInfo and wraps the returned
        /// handle in an Icon.
        /// </summary>
        private Icon GetFileIcon(string fName, bool smallicon)  //文件名称
        {
            Shfileinfo FileInfo;
            FileInfo = new Shfileinfo();
            if (smallicon)
                Win32Shell.SHGetFileInfo(fName, 0, ref FileInfo, (uint)Marshal.SizeOf(FileInfo), Win32Shell.ShgfiIcon | Win32Shell.ShgfiSmallicon);
            return System.Drawing.Icon.FromHandle(FileInfo.hIcon);
        }
        /// <summary>
        /// Reads a .lnk file's target path straight from its binary layout; callers use it after
        /// GetShortcutTargetFile. Returns an empty string for a file without the .lnk extension, or
        /// when any read throws.
        /// </summary>
        public string GetShortcutTargetFileWin7(string file)
        {
            try
            {
                if (Path.GetExtension(file).ToLower() != ".lnk")
                {
                    return "";
                }
                // The BinaryReader below disposes this stream when its using block ends.
                System.IO.FileStream fileStream = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                using (System.IO.BinaryReader fileReader = new System.IO.BinaryReader(fileStream))
                {

                    fileStream.Seek(0x14, System.IO.SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();                   // Read flags
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means we have to
                        // skip the shell item ID list
                        fileStream.Seek(0x4c, System.IO.SeekOrigin.Begin); // Seek to the end of the header
                        uint offset = fileReader.ReadUInt16();             // Read the length of the Shell item ID list
                        fileStream.Seek(offset, System.IO.SeekOrigin.Current);
                    }

                    // The stream now points at the link-info structure. Its base-path offset sits
                    // 16 bytes in, after the 4-byte length and the 12 bytes skipped below.
                    long fileInfoStartsAt = fileStream.Position;                      // Store the offset where the file info
                    // structure begins
                    uint totalStructLength = fileReader.ReadUInt32();                     // read the length of the whole struct
                    fileStream.Seek(0xc, System.IO.SeekOrigin.Current);  // seek to offset to base pathname
                    uint fileOffset = fileReader.ReadUInt32();           // read offset to base pathname
                    // the offset is from the beginning of the file info struct (fileInfoStartsAt)
                    fileStream.Seek((fileInfoStartsAt + fileOffset), System.IO.SeekOrigin.Begin);
                    // Reads from the base path to the end of the structure, minus the last 2
                    // bytes.
                    long pathLength = (totalStructLength + fileInfoStartsAt) - fileStream.Position - 2;
                    // The bytes are decoded in the system code page the path is stored in.
                    char[] charPath = Encoding.Default.GetChars(fileReader.ReadBytes((int)pathLength));
                    string ret = new string(charPath);
                    // A double null ends the local part. If a "\\" share marker follows, z moves
                    // past the next null after the marker, and the rest of the text is appended to
                    // the local part. Otherwise only the local part is returned, so
                    // "C:\a.exe\0\0x" gives "C:\a.exe".
                    int x = ret.IndexOf("\0\0");
                    if (x > -1)
                    {
                        int z = ret.IndexOf("\\\\", x + 2) + 2;
                        // With no share marker after the double null, only the local part is kept.
                        z = z > 1 ? ret.IndexOf('\0', z) + 1 : ret.Length;
                        string bold = ret.Substring(0, x);
                        string thin = ret.Substring(z);
                        return bold + thin;
                    }
                    return ret;
                }

            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Resolves a shortcut through the Shell32 COM objects. It opens the shortcut's folder with
        /// NameSpace, finds the file with ParseName and returns the link's target path. It returns
        /// an empty string when the folder has no item of that name, and callers then try
        /// GetShortcutTargetFileWin7.
        /// </summary>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
            string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

            Shell32.Shell shell = new Shell32.Shell();
            Shell32.Folder folder = shell.NameSpace(pathOnly);
            Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);

            if (folderItem != null)
            {
                Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }

            return string.Empty; // Not found
        }
        /// <summary>
        /// Encodes the image loaded from folder.png as BMP into a memory stream and returns a copy
        /// decoded from it. A Bitmap built from a stream needs that stream for as long as it lives,
        /// and this stream is disposed on return, so the copy is what the caller gets.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage(new Uri("folder.png", UriKind.Relative));
            // Convert Windows Media BitmapImage to GDI Bitmap
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(img));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                return new System.Drawing.Bitmap(bitmap);
            }
        }
        /// <summary>
        /// Creates a GDI icon handle from the bitmap and wraps it in an Icon.
        /// </summary>
        public System.Drawing.Icon BitmapToIcon(System.Drawing.Bitmap bitmap)
        {
            IntPtr hIcon = bitmap.GetHicon();

            return System.Drawing.Icon.FromHandle(hIcon);
        }

        private void returnApps_click(object sender, RoutedEventArgs e)
        {
            doReturn();
        }
        /// <summary>
        /// Shows the app list, hides the file browser and clears the chosen path.
        /// </summary>
        private void doReturn()
        {
            gridApps.Visibility = System.Windows.Visibility.Visible;
            gridAppsBrowse.Visibility = System.Windows.Visibility.Hidden;
            userPath.Text = "";
        }
        /// <summary>
        /// Binds the app at row index of _Apps to the key. That row's No is marked true in the
        /// hotkey XML and written into the key matrix. The current profile is saved only when a
        /// keyboard is present. An index past the end finds no No, so only the progress process is
        /// stopped.
        /// </summary>
        private void doAssignApps(int index)
        {
            Process saving = Process.Start("savingbar.exe");

            string btnIndex = string.Empty;
            int currIndex = 0;
            foreach (HotkeyMacro hkmdd in MainWindow._Window1._Apps)
            {
                if (currIndex == index)
                {
                    btnIndex = hkmdd.No;
                    break;
                }
                currIndex++;
            }
            if (btnIndex == string.Empty)
            {
                saving.Kill();
                return;
            }
            MainWindow._Window1.myHelper.setTrueInHotkeyXml(btnIndex);
            // App slots are addressed by btnIndex - 1.
            MainWindow._Window1.myService.Appkey2Matrix_Vender(Convert.ToInt32(btnIndex) - 1, MainWindow._Window1.MatrixIndex);
            MainWindow._Window1.myService.SetKeyMatrixValue();
            Thread.Sleep(60);

            MainWindow._Window1.myHelper.setKeyBtnMacroLight();
            if (MainWindow._Window1.myService.existKeyboard())
            {
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);
            }
            saving.Kill();
            this.Hide();
        }
        /// <summary>
        /// Either adds a new app or binds an existing one. If userPath contains "exe", "bat" or
        /// "lnk" (case-insensitive), its icon is saved as a 32 by 32 PNG in Data, named by the next
        /// free app number, and the app is written to the hotkey XML. Otherwise the first app with
        /// Groupid "1", the one listBoxApps_Changed highlighted, is bound through doAssignApps;
        /// with no such row nothing happens.
        /// </summary>
        private void Select_Assign_App(object sender, RoutedEventArgs e)
        {
            string DesktopIcon = userPath.Text;

            if (userPath.Text.ToLower().Contains("exe") || userPath.Text.ToLower().Contains("bat") || userPath.Text.ToLower().Contains("lnk"))
            {
                Native.importFileName = "";
                Native.DialogType = "exe";
                Native.DialogType = "";
            }
            else
            {
                int index = 0;
                bool isFound = false;
                foreach (HotkeyMacro hkmdd in MainWindow._Window1._Apps)
                {
                    if (hkmdd.Groupid == "1")
                    {
                        if (index < listBoxApps.Items.Count)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    index++;
                }
                if (isFound)
                {
                    doAssignApps(index);
                }
                return;
            }
            Icon myIcon = System.Drawing.Icon.ExtractAssociatedIcon(DesktopIcon);
            Bitmap image = myIcon.ToBitmap();

            int position = MainWindow._Window1.myHelper.getNewAppNo();
            Bitmap image_32 = new Bitmap(image, 32, 32);
            string myFilePath = Path.Combine(Environment.CurrentDirectory, @"Data", position.ToString() + ".png");
            string currentPosition = position.ToString();
            // An old icon file with the same number is deleted first. If it cannot be deleted, the
            // new name gets the digits of the current short date and long time, with '/' and ':'
            // removed. currentPosition records that longer name for the XML.
            if (File.Exists(myFilePath))
            {
                try
                {
                    File.Delete(myFilePath);
                }
                catch
                {
                    System.DateTime aDate = DateTime.Now;
                    string b = aDate.ToString("d");
                    int aa = b.Length;
                    string newb = "";
                    for (int j = 0; j < aa; j++)
                    {
                        if (b.Substring(j, 1) != "/")
                        {
                            newb = newb + b.Substring(j, 1);
                        }
                    }
                    string bb = DateTime.Now.ToString("T");
                    int aq = bb.Length;
                    string newbb = "";
                    for (int j = 0; j < aq; j++)
                    {
                        if (bb.Substring(j, 1) != ":")
                        {
                            newbb = newbb + bb.Substring(j, 1);
                        }
                    }

                    currentPosition = position.ToString() + newb + newbb;
                    myFilePath = Path.Combine(Environment.CurrentDirectory, @"Data", position.ToString() + newb + newbb + ".png");
                }

            }
            // The relative "Data" path resolves against the current directory, the same folder
            // myFilePath uses.
            if (!Directory.Exists("Data"))
            {
                Directory.CreateDirectory("Data");
            }
            image_32.Save(myFilePath, ImageFormat.Png);
            image_32.Dispose();
            image.Dispose();
            myIcon.Dispose();
            // A few target names are replaced with fixed executables, mostly helper programs in
            // the working directory, before the path is stored.
            if (DesktopIcon.Contains(@"Vista_EQ_C"))
            {
                DesktopIcon = Directory.GetCurrentDirectory() + @"\CallSelteviaAudio.exe";
            }
            else if (DesktopIcon.Contains(@"NetworkManager"))
            {
                DesktopIcon = @"C:\Program Files\Killer Networking\Network Manager\NetworkManager.exe";
            }
            else if (DesktopIcon.Contains(@"3DMark"))
            {
                DesktopIcon = Directory.GetCurrentDirectory() + @"\show3DMark.exe";
            }
            else if (DesktopIcon.Contains(@"calc.exe"))
            {
                DesktopIcon = Directory.GetCurrentDirectory() + @"\CallCalculator.exe";
            }

            // After the new entry is stored, the app list is rebuilt and re-bound, the browser is
            // closed, and the main window's sync timer is enabled.
            MainWindow._Window1.myHelper.WriteHotkeyXml(DesktopIcon, position, currentPosition);
            MainWindow._Window1._AppsProfile.Clear();
            MainWindow._Window1._Apps.Clear();
            MainWindow._Window1.myHelper.PopulateApps(-1);
            listBoxApps.ItemsSource = MainWindow._Window1._Apps;
            doReturn();
            MainWindow._Window1.synchNorranoShortcutTimer.Enabled = true;
        }
        /// <summary>
        /// Runs the fixed-delay setup once, 100 ms after the combo change that armed this timer.
        /// </summary>
        void comboxFixedTimer_Tick(object sender, EventArgs e)
        {
            comboxFixedTimer.Enabled = false;
            comboxFixedTime();
        }
        /// <summary>
        /// Switches recording to fixed delays. It sets CUSTOM on both the main window and Native,
        /// opens the delay dialog with drop option 1 (the delay kind), and stores the chosen
        /// interval as the main window's NewPeriodTime. It then selects the combo's second entry,
        /// the fixed-delay one, and shows the delay palette item at full opacity.
        /// </summary>
        private void comboxFixedTime()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.CUSTOM;
            Native.optionTimePeriod = (int)TimeInterval.CUSTOM;

            Native.isRecordPeriodTime = true;
            Native.dropOption = 1;
            if (MainWindow._Window1.DlgTimeForm == null)
            {
                MainWindow._Window1.DlgTimeForm = new DlgTime();
            }
            MainWindow._Window1.getMainPosition();
            MainWindow._Window1.DlgTimeForm.changePos();
            MainWindow._Window1.DlgTimeForm.ShowDialog();

            MainWindow._Window1.NewPeriodTime = Native.newTimeInterval.ToString();
            comboTime.SelectedIndex = 1;
            modifyTime.Opacity = 1;                
        }
        private void RecordTimeModeChanged(object sender, EventArgs args)
        {
            setRecordTimeMode();
        }
        /// <summary>
        /// Picks the delay mode from the combo's displayed text, so these strings must match the
        /// combo items exactly. Any other text changes nothing.
        /// </summary>
        private void setRecordTimeMode()
        {
            if (comboTime.Text == "AUTO DETECT DELAY TIME")
            {
                setAutoTimeMode();
            }
            else if (comboTime.Text == "FIXED DELAY TIME")
            {
                comboxFixedTimer.Enabled = true;
            }
            else if (comboTime.Text == "NO DELAY TIME")
            {
                comboxNoneTime();
            }

        }
        /// <summary>
        /// No delays: NONE on both the main window and Native, period recording off, and the delay
        /// palette item dimmed.
        /// </summary>
        private void comboxNoneTime()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.NONE;
            Native.optionTimePeriod = (int)TimeInterval.NONE;
            Native.isRecordPeriodTime = false;
            modifyTime.Opacity = 0.3;
        }
        /// <summary>
        /// Auto delays: AUTO on both the main window and Native, period recording on, and the delay
        /// palette item at full opacity.
        /// </summary>
        private void setAutoTimeMode()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.isRecordPeriodTime = true;
            modifyTime.Opacity = 1;
        }
        private void RecordModeChanged(object sender, EventArgs args)
        {
            setRecordMode();
        }
        /// <summary>
        /// Run option 0, the once mode; the loop and fire handlers below set 1 and 2.
        /// LoadMacroDetails sets the same values when a macro is opened.
        /// </summary>
        private void comboxExeOnceclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 0;
            Native.optionRun = 0;
        }

        private void comboxExeLoopclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 1;
            Native.optionRun = 1;
        }
        private void comboxExeFireclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 2;
            Native.optionRun = 2;

        }
        /// <summary>
        /// Saves the details list as a macro under newAddMacroNo. That is a new number from
        /// macroAdd_click or the edited macro's Id from macroedit_click. An empty list is never
        /// saved. The macro list is then rebuilt, the content is read from the device and written
        /// back under that number, and the view returns to the macro tab on the saved row.
        /// </summary>
        private void saveRecordMacro_click(object sender, EventArgs e)
        {
            if (listViewMacrosDetails.Items.Count < 1)
            {
                return;
            }

            this.btnSave1macro.IsEnabled = false;

            // stop recording, and trim the entries that the clicks ending it produced before the
            // save; a list left empty is not saved
            if (isRecording)
            {
                this.stopRecording();
                // Called directly, so the trim happens before the save rather than 600 ms later.
                RemoveItemsTimer_Tick(null, EventArgs.Empty);
                if (listViewMacrosDetails.Items.Count < 1)
                {
                    this.btnSave1macro.IsEnabled = true;
                    return;
                }
            }

            string macroName = newMacroName.Text;

            if (macroName.Length < 1)
            {
                macroName = "untitled";
            }

            string addXmlId = MainWindow._Window1.newAddMacroNo.ToString();
            MainWindow._Window1.myHelper.savemacro2xml(macroName, addXmlId);
            MainWindow._Window1._Macros.Clear();
            MainWindow._Window1._Macros1.Clear();
            MainWindow._Window1.myHelper.PopulateMacros();
            // The read uses the 0-based number and the write the 1-based one, as in
            // saveAssignMacro.
            MainWindow._Window1.myService.ReadMacroContentFromFW((Convert.ToInt32(addXmlId) - 1));

            MainWindow._Window1.myService.setMacroContentToFW(Convert.ToInt32(addXmlId));
            listViewMacros.ItemsSource = MainWindow._Window1._Macros;
            isAddSave = true;
            isStopClick = false;
            int len = macroNo.Text.Length;
            // macroNo holds "M <n>", so the text from index 2 is the 1-based row: "M 5" gives
            // showIndex 4.
            showIndex = Convert.ToInt32(macroNo.Text.Substring(2, len - 2)) - 1;
            this.doCancel();
        }
        /// <summary>
        /// Prepares the record tab for a new macro. It reserves a number through getNewMacroNo,
        /// which is negative when storage is full, and labels the macro with the next row number.
        /// It clears the details, resets record mode to its first entry and delays to none, then
        /// opens the record tab.
        /// </summary>
        private void macroAdd_click(object sender, EventArgs e)
        {
            showIndex = listViewMacros.SelectedIndex;
            int newMacroNo = MainWindow._Window1.myHelper.getNewMacroNo();
            MainWindow._Window1.isEditMode = false;
            if (newMacroNo < 0)
            {
                MessageBox.Show("Database has reached its maximum size limit", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            MainWindow._Window1.newAddMacroNo = newMacroNo;
            macroNo.Text = "M " + (listViewMacros.Items.Count + 1).ToString();
            newMacroName.Text = "untitled";
            MainWindow._Window1._MacroDetails.Clear();
            comboRecordMode.SelectedIndex = 0;

            {
                // Delays start off, with the first combo entry and NONE, so the setRecordMode call
                // below dims the delay palette item.
                comboTime.SelectedIndex = 0;
                Native.optionTimePeriod = (int)TimeInterval.NONE;
                Native.isRecordPeriodTime = false;

                setRecordMode();
                isAddSave = false;
                btnDeleteAll.Visibility = System.Windows.Visibility.Hidden;
                this.btnSave1macro.IsEnabled = true;
            }           
            fadeTab(nowTab);
            showTab(3);
            nowTab = 3;
            tabChangeTimer.Enabled = true;
        }
        /// <summary>
        /// Sets Native.optionKeyboardMouse from the record-mode combo's text. Palette items that
        /// fit the mode are shown at full opacity and the others dimmed to 0.3. Unknown text keeps
        /// the previous mode. The two point modes also switch to auto delays and select the third
        /// delay entry.
        /// </summary>
        private void setRecordMode()
        {
            if (comboRecordMode.Text == "KEYBOARD ONLY")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD;
            }
            else if (comboRecordMode.Text == "KEYBOARD MOUSE")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD_MOUSE;
            }
            else if (comboRecordMode.Text == "MOUSE ONLY")
            {
                Native.optionKeyboardMouse = (int)RecordInput.MOUSE;
            }
            else if (comboRecordMode.Text == "MOUSE POINT")
            {
                Native.optionKeyboardMouse = (int)RecordInput.MOUSE_LOCATION;                
                comboTime.SelectedIndex = 2;
                setAutoTimeMode();
            }
            else if (comboRecordMode.Text == "KEYBOARD MOUSE POINT")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD_MOUSE_LOCATION;
                comboTime.SelectedIndex = 2;
                setAutoTimeMode();
            }

            if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD)
            {
                modifyLeftMouse.Opacity = 0.3;
                modifyLeftMouseUp.Opacity = 0.3;

                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 0.3;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;

                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 0.3;

            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;

                modifyKeyboard.Opacity = 0.3;
                modifyKeyboardUp.Opacity = 0.3;
                modifyPoint.Opacity = 0.3;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;

                modifyKeyboard.Opacity = 0.3;
                modifyKeyboardUp.Opacity = 0.3;
                modifyPoint.Opacity = 1;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;

                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 1;
            }

            // The delay item follows Native.optionTimePeriod, which the point branches above may
            // just have set to AUTO.
            if (Native.optionTimePeriod == (int)TimeInterval.NONE)
            {
                modifyTime.Opacity = 0.3;
            }
            else
            {
                modifyTime.Opacity = 1;
            }

                    
        }
        /// <summary>
        /// Scrolls to the last event once the list holds more than five.
        /// </summary>
        public void setMacrosItemIntoFocus()
        {
            if (listViewMacrosDetails.Items.Count > 5)
            {
                listViewMacrosDetails.ScrollIntoView(listViewMacrosDetails.Items.GetItemAt(listViewMacrosDetails.Items.Count - 1));
            }
        }

        /// <summary>
        /// Returns from the record tab to the macro tab and selects showIndex there, then resets
        /// it. While recording is still on, it only re-enables the save button.
        /// </summary>
        private void doCancel()
        {
            if (isRecording)
            {
                this.btnSave1macro.IsEnabled = true;
                return;
            }
            if (tab_Action.SelectedIndex == 3)
            {
                this.doSelectMacro(1);
                if (showIndex > -1)
                {
                    listViewMacros.SelectedIndex = this.showIndex;
                    listViewMacros.ScrollIntoView(listViewMacros.Items.GetItemAt(listViewMacros.SelectedIndex));
                    this.showIndex = -1;
                }
            }
            this.btnSave1shortcut.IsEnabled = true;
        }
        /// <summary>
        /// Opens the selected macro for editing. LoadMacroDetails decodes its events into the
        /// details list. newAddMacroNo is set to the macro's Id, so saving writes back under the
        /// same number.
        /// </summary>
        private void macroedit_click(object sender, RoutedEventArgs e)
        {
            if (listViewMacros.SelectedIndex > -1)
            {
                showIndex = listViewMacros.SelectedIndex;
                MainWindow._Window1.isEditMode = true;
                isStopClick = false;

                {
                    MainWindow._Window1._MacroDetails.Clear();
                    HotkeyMacroDateTime hotMacro = (HotkeyMacroDateTime)listViewMacros.SelectedItem;
                    this.macroNo.Text = "M " + (listViewMacros.SelectedIndex + 1).ToString();
                    this.LoadMacroDetails(Convert.ToInt32(hotMacro.Id));
                    MainWindow._Window1.newAddMacroNo = Convert.ToInt32(hotMacro.Id);
                    if (MainWindow._Window1._MacroDetails.Count > 0)
                    {
                        this.btnDeleteAll.Visibility = System.Windows.Visibility.Visible;
                        this.btnSave1macro.IsEnabled = true;
                    }               
                }
                fadeTab(nowTab);
                showTab(3);
                nowTab = 3;
                tabChangeTimer.Enabled = true;
            }
        }
        /// <summary>
        /// Rebuilds the details list and the record and delay options from the stored hex string of
        /// macro macroIndex. Each event is a group of four hex characters; a mouse point takes two
        /// more groups, and timed events take the next group as a delay. Full four-character groups
        /// are tested before two-character prefixes, because groups such as "7FF0" also begin with
        /// a key prefix.
        /// </summary>
        private void LoadMacroDetails(int macroIndex)
        {
            HotkeyMacroDateTime hotMacro = (HotkeyMacroDateTime)listViewMacros.SelectedItem;
            newMacroName.Text = hotMacro.Title;
            string oneMacro = MainWindow._Window1.myHelper.LoadMacroDetailsFromXml(macroIndex);
            int mylength = oneMacro.Length;
            mylength = mylength / 4;

            if (mylength < 1)
            {
                return;
            }
            // The first four hex characters are a header: the second is read as the run mode (1 for
            // LOOP, as savemacro2xml writes it) and the fourth as a count, so event decoding starts
            // at group 1 (i = 1). Each event is one 4-hex-character group.
            int myMode = Convert.ToInt32(oneMacro.Substring(1, 1));
            int myCounts = Convert.ToInt32(oneMacro.Substring(3, 1));
            // FIRE keeps the ONCE header; savemacro2xml marks it with Enable 2. The run option is
            // restored as the combo's own handlers set it, so re-saving keeps it.
            if (this.LoadModeFromXml(macroIndex) == "2")
            {
                myMode = 2;
            }
            MainWindow._Window1.optionRun = myMode;
            Native.optionRun = myMode;
            comboboxRunOption.SelectedIndex = myMode;

            int i = 0;
            string head = string.Empty;
            string head2 = string.Empty;

            bRecordKeyboard = false;
            bRecordMouse = false;
            bRecordTime = false;
            bRecordTimeAuto = false;
            bRecordPoint = false;
            // -1 means no delay has been read yet.
            int lastValue = -1;
            // True until the first "7FF0" group has been seen.
            bool isLeftMouse = true;
            string pointRX = string.Empty;
            string pointRY = string.Empty;
            // A match may move i past the groups it used, and the loop's own increment then steps
            // to the next unread group.
            for (i = 1; i < mylength; i++)
            {
                head = oneMacro.Substring(i * 4, 1) + oneMacro.Substring(i * 4 + 1, 1);
                head2 = oneMacro.Substring(i * 4, 4);
                // A point is held in pointRX and pointRY until the next mouse event, which adds it
                // just before itself.
                if (head2 == "01F6")
                {
                    i++;
                    if (i < mylength)
                    {
                        string str1 = (oneMacro.Substring(i * 4, 2));
                        int intx1 = Convert.ToInt32(str1, 16);
                        string str2 = (oneMacro.Substring(i * 4 + 2, 2));
                        int intx2 = Convert.ToInt32(str2, 16);
                        int realX = Native.realX;
                        int realY = Native.realY;
                        int x;
                        int y;
                        byte bx = (byte)intx2;
                        byte by = (byte)intx1;
                        // Two hex bytes form a 16-bit value, which is scaled from the 0 to 32767
                        // range to screen pixels. For example, "4000" gives 16384, and with
                        // Native.realX at 1920 that yields x = 960.
                        int resultXB = by * 16 * 16 + bx;
                        x = resultXB * realX / 32767;
                        i++;
                        string str12 = (oneMacro.Substring(i * 4, 2));
                        int intx12 = Convert.ToInt32(str12, 16);
                        string str22 = (oneMacro.Substring(i * 4 + 2, 2));
                        int intx22 = Convert.ToInt32(str22, 16);
                        byte by1 = (byte)intx22;
                        byte bx1 = (byte)intx12;
                        int resultYB = bx1 * 16 * 16 + by1;
                        y = resultYB * realY / 32767;
                        pointRX = x.ToString();
                        pointRY = y.ToString();
                    }
                    bRecordPoint = true;
                }
                else if (head2 == "7FF0")
                {
                    // The first such group adds a press without a delay. Each later one first
                    // reads the next group as its delay.
                    if (!isLeftMouse)
                    {
                        if (i + 1 < mylength)
                        {
                            // The delay group is read as a 16-bit value and multiplied by 10 for
                            // display, so "0032" gives 50, shown as 500.
                            int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                            x1 = x1 * 256;
                            int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                            int xx = x1 + x2;
                            // The first delay sets lastValue. Any later delay that differs marks
                            // the macro as using auto delays.
                            if (lastValue == -1)
                            {
                                lastValue = xx;
                            }
                            else
                            {
                                if (lastValue != xx)
                                {
                                    bRecordTimeAuto = true;
                                }
                                lastValue = xx;
                            }
                            xx = xx * 10;
                            // No delay is added while the list is still empty, so a rebuilt list
                            // never starts with a delay row.
                            if (MainWindow._Window1._MacroDetails.Count > 0)
                            {
                                MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                            }
                            bRecordTime = true;
                            i++;
                        }
                        if (pointRX != string.Empty)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                            pointRX = string.Empty;
                            pointRY = string.Empty;
                        }

                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[0], MainWindow._Window1.imgMouseDown, "", "xx"));
                    }
                    else
                    {
                        isLeftMouse = false;
                        if (pointRX != string.Empty)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                            pointRX = string.Empty;
                            pointRY = string.Empty;
                        }

                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[0], MainWindow._Window1.imgMouseDown, "", "xx"));
                    }
                    bRecordMouse = true;
                }
                else if (head2 == "01F0")
                {
                    // "01F0" adds a press without reading a delay.
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[0], MainWindow._Window1.imgMouseDown, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "81F0")
                {
                    // A release with no delay of its own repeats the last delay read, once any
                    // delay has been seen.
                    if (bRecordTime && MainWindow._Window1._MacroDetails.Count > 0)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + (lastValue * 10).ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", (lastValue * 10).ToString()));
                    }
                    if (pointRX != string.Empty)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                        pointRX = string.Empty;
                        pointRY = string.Empty;
                    }
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[1], MainWindow._Window1.imgMouseUp, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "FFF0")
                {
                    // "FFF0" reads the next group as a delay, then adds the release. Any held
                    // point goes just before the release.
                    if (i + 1 < mylength)
                    {
                        int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                        x1 = x1 * 256;
                        int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                        int xx = x1 + x2;
                        if (lastValue == -1)
                        {
                            lastValue = xx;
                        }
                        else
                        {
                            if (lastValue != xx)
                            {
                                bRecordTimeAuto = true;
                            }
                            lastValue = xx;
                        }
                        xx = xx * 10;
                        if (MainWindow._Window1._MacroDetails.Count > 0)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                        }
                        bRecordTime = true;
                        i++;
                    }
                    if (pointRX != string.Empty)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                        pointRX = string.Empty;
                        pointRY = string.Empty;
                    }
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[1], MainWindow._Window1.imgMouseUp, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "7FF1")
                {
                    // "7FF1" and "FFF1" are the other button's press and release, handled like
                    // "7FF0" and "FFF0" but with MouseString entries 2 and 3.
                    if (i + 1 < mylength)
                    {
                        int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                        x1 = x1 * 256;
                        int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                        int xx = x1 + x2;
                        if (lastValue == -1)
                        {
                            lastValue = xx;
                        }
                        else
                        {
                            if (lastValue != xx)
                            {
                                bRecordTimeAuto = true;
                            }
                            lastValue = xx;
                        }
                        xx = xx * 10;
                        if (MainWindow._Window1._MacroDetails.Count > 0)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                        }
                        bRecordTime = true;
                        i++;
                    }
                    if (pointRX != string.Empty)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                        pointRX = string.Empty;
                        pointRY = string.Empty;
                    }
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[2], MainWindow._Window1.imgMouseDown, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "FFF1")
                {
                    if (i + 1 < mylength)
                    {
                        int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                        x1 = x1 * 256;
                        int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                        int xx = x1 + x2;
                        if (lastValue == -1)
                        {
                            lastValue = xx;
                        }
                        else
                        {
                            if (lastValue != xx)
                            {
                                bRecordTimeAuto = true;
                            }
                            lastValue = xx;
                        }
                        xx = xx * 10;
                        if (MainWindow._Window1._MacroDetails.Count > 0)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                        }
                        bRecordTime = true;
                        i++;
                    }
                    if (pointRX != string.Empty)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + pointRX + ",Y:" + pointRY, MainWindow._Window1.imgXYPoint, "", ""));
                        pointRX = string.Empty;
                        pointRY = string.Empty;
                    }
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[3], MainWindow._Window1.imgMouseUp, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "81F1")
                {
                    // "81F1" and "01F1" add the other button's release and press without reading a
                    // delay.
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[3], MainWindow._Window1.imgMouseUp, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head2 == "01F1")
                {
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.MouseString[2], MainWindow._Window1.imgMouseDown, "", "xx"));
                    bRecordMouse = true;
                }
                else if (head == "7F")
                {
                    // The low byte of the group is the key code. It is mapped through
                    // MapCodeMKandHW and placed in bits 16 to 23 of lParamValue. Bit 24 is set
                    // when the mapped word has any of bits 13 to 15, and also for one specific
                    // value. The key's name comes back in KeyName, up to 100 characters.
                    int wScan1 = Convert.ToInt32(oneMacro.Substring((i) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i) * 4 + 3, 1), 16);
                    int pWord = MainWindow._Window1.myService.MapCodeMKandHW(true, wScan1);
                    int lParamValue = (pWord & 0xFF) << 16;

                    if ((pWord & 0xE000) > 0)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 4521984)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 12910592)
                    {
                        lParamValue |= 4521984;
                    }

                    System.Text.StringBuilder KeyName = new StringBuilder(0x64);
                    MainWindow._Window1.myService.GetKeyNameTextService(
                        lParamValue,
                        KeyName,
                        0x64);

                    if (i + 1 < mylength)
                    {
                        int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                        x1 = x1 * 256;
                        int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                        int xx = x1 + x2;
                        if (lastValue == -1)
                        {
                            lastValue = xx;
                        }
                        else
                        {
                            if (lastValue != xx)
                            {
                                bRecordTimeAuto = true;
                            }
                            lastValue = xx;
                        }
                        xx = xx * 10;
                        // The delay after the macro's first event is read but not shown.
                        if (i != 1)
                        {
                            if (MainWindow._Window1._MacroDetails.Count > 0)
                            {
                                MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                            }
                        }
                        bRecordTime = true;
                        i++;
                    }
                    // The key-press row keeps the key code as its last argument.
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.KeyboardString[1] + " " + KeyName, MainWindow._Window1.imgKeyDown, "", wScan1.ToString()));
                    this.bRecordKeyboard = true;
                }
                else if (head == "FF")
                {
                    int wScan1 = Convert.ToInt32(oneMacro.Substring((i) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i) * 4 + 3, 1), 16);
                    int pWord = MainWindow._Window1.myService.MapCodeMKandHW(true, wScan1);
                    int lParamValue = (pWord & 0xFF) << 16;

                    if ((pWord & 0xE000) > 0)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 4521984)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 12910592)
                    {
                        lParamValue |= 4521984;
                    }

                    System.Text.StringBuilder KeyName = new StringBuilder(0x64);
                    MainWindow._Window1.myService.GetKeyNameTextService(
                        lParamValue,
                        KeyName,
                        0x64);

                    if (i + 1 < mylength)
                    {
                        int x1 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 1, 1), 16);
                        x1 = x1 * 256;
                        int x2 = Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i + 1) * 4 + 3, 1), 16);
                        int xx = x1 + x2;
                        if (lastValue == -1)
                        {
                            lastValue = xx;
                        }
                        else
                        {
                            if (lastValue != xx)
                            {
                                bRecordTimeAuto = true;
                            }
                            lastValue = xx;
                        }
                        xx = xx * 10;
                        if (MainWindow._Window1._MacroDetails.Count > 0)
                        {
                            MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + xx.ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", xx.ToString()));
                        }
                        bRecordTime = true;
                        i++;
                    }
                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.KeyboardString[2] + " " + KeyName, MainWindow._Window1.imgKeyUp, "", wScan1.ToString()));
                    this.bRecordKeyboard = true;
                }
                else if (head == "81")
                {
                    // A "81" release has no delay group of its own and repeats the last delay once
                    // any delay has been read.
                    if (bRecordTime && MainWindow._Window1._MacroDetails.Count > 0)
                    {
                        MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + (lastValue * 10).ToString() + Native.TimeStr[1], MainWindow._Window1.imgTime, "", (lastValue * 10).ToString()));
                    }
                    int wScan1 = Convert.ToInt32(oneMacro.Substring((i) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i) * 4 + 3, 1), 16);
                    int pWord = MainWindow._Window1.myService.MapCodeMKandHW(true, wScan1);
                    int lParamValue = (pWord & 0xFF) << 16;

                    if ((pWord & 0xE000) > 0)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 4521984)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 12910592)
                    {
                        lParamValue |= 4521984;
                    }

                    System.Text.StringBuilder KeyName = new StringBuilder(0x64);
                    MainWindow._Window1.myService.GetKeyNameTextService(
                        lParamValue,
                        KeyName,
                        0x64);

                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.KeyboardString[2] + " " + KeyName, MainWindow._Window1.imgKeyUp, "", wScan1.ToString()));
                    this.bRecordKeyboard = true;
                }
                else if (head == "01")
                {
                    // "01" adds a key press without reading a delay.
                    int wScan1 = Convert.ToInt32(oneMacro.Substring((i) * 4 + 2, 1), 16) * 16 + Convert.ToInt32(oneMacro.Substring((i) * 4 + 3, 1), 16);
                    int pWord = MainWindow._Window1.myService.MapCodeMKandHW(true, wScan1);
                    int lParamValue = (pWord & 0xFF) << 16;

                    if ((pWord & 0xE000) > 0)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 4521984)
                    {
                        lParamValue |= 0x01000000;
                    }
                    if (lParamValue == 12910592)
                    {
                        lParamValue |= 4521984;
                    }

                    System.Text.StringBuilder KeyName = new StringBuilder(0x64);
                    MainWindow._Window1.myService.GetKeyNameTextService(
                        lParamValue,
                        KeyName,
                        0x64);

                    MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.KeyboardString[1] + " " + KeyName, MainWindow._Window1.imgKeyDown, "", wScan1.ToString()));
                    this.bRecordKeyboard = true;
                }
            }
            // The record-mode entry follows from the kinds of events found: 4 for keyboard, mouse
            // and points; 3 for mouse and points; 1 for keyboard and mouse; 2 for mouse only; 0
            // otherwise. setRecordMode, called last, then applies the selected entry's text.
            if (bRecordMouse && bRecordKeyboard && bRecordPoint)
            {
                comboRecordMode.SelectedIndex = 4;
            }
            else if (bRecordMouse && bRecordPoint)
            {
                comboRecordMode.SelectedIndex = 3;
            }
            else if (bRecordMouse && bRecordKeyboard)
            {
                comboRecordMode.SelectedIndex = 1;
            }
            else if (bRecordMouse)
            {
                comboRecordMode.SelectedIndex = 2;
            }
            else
            {
                comboRecordMode.SelectedIndex = 0;
            }

            // Matching delays give the fixed entry, any difference gives auto, and no delays give
            // the no-delay entry. For example, delays 5, 5, 5 give fixed, and 5, 7 give auto.
            if (bRecordTime && bRecordTimeAuto)
            {
                comboTime.SelectedIndex = 2;

                Native.optionTimePeriod = (int)TimeInterval.AUTO;
                Native.isRecordPeriodTime = true;
            }
            else if (bRecordTime)
            {
                comboTime.SelectedIndex = 1;

                Native.optionTimePeriod = (int)TimeInterval.CUSTOM;
                Native.isRecordPeriodTime = true;
                Native.dropOption = 1;                
            }
            else
            {
                comboTime.SelectedIndex = 0;

                Native.optionTimePeriod = (int)TimeInterval.NONE;
                Native.isRecordPeriodTime = false;
            }
            setRecordMode();
        }
        /// <summary>
        /// When the mouse leaves, the macro menu icon stays on while the macro or record tab is
        /// selected, since the record tab is reached from the macro menu.
        /// </summary>
        private void imgMenuMacro_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (tab_Action.SelectedIndex == 0 || tab_Action.SelectedIndex == 3)
            {
                imgMenuMacro.Source = MainWindow._Window1.menuIconOn;
            }
            else
            {
                imgMenuMacro.Source = MainWindow._Window1.menuIconOff;
            }
        }
        /// <summary>
        /// Hover handlers from here on swap a button's picture to its over state and, where the
        /// button has text, turn it orange (255, 119, 0). The leave handlers restore the off
        /// picture and gray text.
        /// </summary>
        private void imgMenuMacro_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgMenuMacro.Source = MainWindow._Window1.menuIconOver;
        }
        private void imgMenuShortcut_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (tab_Action.SelectedIndex == 1)
            {
                imgMenuShortcut.Source = MainWindow._Window1.menuIconOn;
            }
            else
            {
                imgMenuShortcut.Source = MainWindow._Window1.menuIconOff;
            }
        }
        private void imgMenuShortcut_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgMenuShortcut.Source = MainWindow._Window1.menuIconOver;
        }
        private void imgMenuApps_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (tab_Action.SelectedIndex == 2)
            {
                imgMenuApps.Source = MainWindow._Window1.menuIconOn;
            }
            else
            {
                imgMenuApps.Source = MainWindow._Window1.menuIconOff;
            }
        }
        private void imgMenuApps_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgMenuApps.Source = MainWindow._Window1.menuIconOver;
        }
        private void imgCancelMacro_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelMacro.Source = MainWindow._Window1.btnOff;
            txtCancelMacro.Foreground = Brushes.Gray;
        }
        private void imgCancelMacro_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelMacro.Source = MainWindow._Window1.btnOver;
            txtCancelMacro.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgSaveMacro_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveMacro.Source = MainWindow._Window1.btnOff;
        }
        private void imgSaveMacro_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveMacro.Source = MainWindow._Window1.btnOver;
        }
        private void imgSaveDefault_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveDefault.Source = MainWindow._Window1.btnOff;
            txtDefault.Foreground = Brushes.Gray;
        }
        private void imgSaveDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveDefault.Source = MainWindow._Window1.btnOver;
            txtDefault.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgCancelShortcut_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelShortcut.Source = MainWindow._Window1.btnOff;
            txtCancelShortcut.Foreground = Brushes.Gray;
        }
        private void imgCancelShortcut_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelShortcut.Source = MainWindow._Window1.btnOver;
            txtCancelShortcut.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgSaveShortcut_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveShortcut.Source = MainWindow._Window1.btnOff;
        }

        private void imgSaveShortcut_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveShortcut.Source = MainWindow._Window1.btnOver;
        }
        private void imgCancelApp_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelApp.Source = MainWindow._Window1.btnOff;
            txtCancelApp.Foreground = Brushes.Gray;
        }
        private void imgCancelApp_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelApp.Source = MainWindow._Window1.btnOver;
            txtCancelApp.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgSaveApp_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveApp.Source = MainWindow._Window1.btnOff;
        }

        private void imgSaveApp_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveApp.Source = MainWindow._Window1.btnOver;
        }
        private void imgCancelRecord_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelRecord.Source = MainWindow._Window1.btnOff;
            txtCancelRecord.Foreground = Brushes.Gray;
        }
        private void imgCancelRecord_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelRecord.Source = MainWindow._Window1.btnOver;
            txtCancelRecord.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgSaveRecord_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveRecord.Source = MainWindow._Window1.btnOff;
        }

        private void imgSaveRecord_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveRecord.Source = MainWindow._Window1.btnOver;
        }
        private void imgAppBrowseReturn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void imgAppBrowseReturn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void imgAppBrowse_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void imgAppBrowse_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void imgMacroReturn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgMacroReturn.Source = MainWindow._Window1.imgBrowseApp_L_Off;
        }
        private void imgMacroReturn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgMacroReturn.Source = MainWindow._Window1.imgBrowseApp_L_Over;
        }
        private void imgDeleteAll_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgDeleteAll.Source = MainWindow._Window1.btnOff;
            txtDeleteAll.Foreground = Brushes.Gray;
        }
        private void imgDeleteAll_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgDeleteAll.Source = MainWindow._Window1.btnOver;
            txtDeleteAll.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgMacroAdd_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            txtMacroAdd1.Foreground = Brushes.White;
            txtMacroAdd2.Foreground = Brushes.White;
            bdMacroAdd.BorderBrush = Brushes.White;
        }
        private void imgMacroAdd_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SolidColorBrush lib = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
            txtMacroAdd1.Foreground = lib;
            txtMacroAdd2.Foreground = lib;
            bdMacroAdd.BorderBrush = lib;
        }
        private void imgImport_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgImport.Source = MainWindow._Window1.btnOff;
            txtImport.Foreground = Brushes.Gray;
        }
        private void imgImport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgImport.Source = MainWindow._Window1.btnOver;
            txtImport.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void imgExport_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgExport.Source = MainWindow._Window1.btnOff;
            txtExport.Foreground = Brushes.Gray;
        }
        private void imgExport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgExport.Source = MainWindow._Window1.btnOver;
            txtExport.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        /// <summary>
        /// Restores the last deleted macro. Its XML entry is undone, it goes back to its old row,
        /// and the newest Id in _MacroDels is dropped. Only one delete can be undone.
        /// </summary>
        private void macroundo_click(object sender, RoutedEventArgs e)
        {
            if (undoItem == null)
            {
                return;
            }
            MainWindow._Window1.myHelper.undoMacroInXml(undoItem.Id);
            MainWindow._Window1._Macros.Insert(undoIndex, undoItem);
            undoItem = null;
            int counts = MainWindow._Window1._MacroDels.Count;
            MainWindow._Window1._MacroDels.RemoveAt(counts - 1);
        }
        /// <summary>
        /// Deletes the selected macro. It is remembered for undo, removed from XML and the list,
        /// and its Id is added to _MacroDels. Keys bound to it are reset through
        /// EraseMacros_SetDefaultKey on its 0-based slot. The key matrix and keyboard view are
        /// refreshed only if that call reports a change. The macro list is then rebuilt from
        /// storage.
        /// </summary>
        private void macrotrash_click(object sender, RoutedEventArgs e)
        {
            if (listViewMacros.Items.Count < 1)
            {
                return;
            }
            if (listViewMacros.SelectedIndex > -1)
            {
                undoIndex = listViewMacros.SelectedIndex;
                HotkeyMacroDateTime hotMacro = (HotkeyMacroDateTime)listViewMacros.SelectedItem;
                undoItem = hotMacro;
                MainWindow._Window1.myHelper.setUndoItem(hotMacro);
                MainWindow._Window1.myHelper.delMacroInXml(hotMacro.Id);

                MainWindow._Window1._MacroDels.Add(hotMacro.Id);
                MainWindow._Window1._Macros.Remove(hotMacro);
                Thread.Sleep(60);
                MainWindow._Window1.myService.LoadKeyMatrixValue();
                // Cleared first, so afterwards hasModified reflects only this erase.
                MainWindow._Window1.myService.hasModified = false;
                MainWindow._Window1.myService.EraseMacros_SetDefaultKey(Convert.ToInt32(hotMacro.Id) - 1);
                if (MainWindow._Window1.myService.hasModified)
                {
                    MainWindow._Window1.myService.SetKeyMatrixValue();
                    MainWindow._Window1.myHelper.clearMainkeyboardUI();
                    MainWindow._Window1.myHelper.parseKeyMatrix();
                }
                MainWindow._Window1._Macros.Clear();
                MainWindow._Window1.myHelper.PopulateMacros();
                listViewMacros.ItemsSource = MainWindow._Window1._Macros;
            }
        }
        /// <summary>
        /// Starts a copy drag from a palette image, with the image's Name as the payload.
        /// ListBox_Drop matches that payload against names such as "modifyTime".
        /// </summary>
        private void modifyDragDrop(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Image image = sender as Image;
            if (image != null && e.LeftButton == MouseButtonState.Pressed)
            {
                DropSourceType = 0;
                DragDrop.DoDragDrop(image, image.Name, DragDropEffects.Copy);
            }
        }
        /// <summary>
        /// Hides the inline keyboard dialog that ListBox_Drop shows for key events.
        /// </summary>
        public void setKeyboardDialogOff()
        {
            KeyboardDialog.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Clears the macro selection whenever the check box changes.
        /// </summary>
        private void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
            listViewMacros.SelectedIndex = -1;
        }

        /// <summary>
        /// Restores the key's default function. Slot 0 and index 0 go through the same load, change
        /// and store sequence as shortcut_save. The tooltip status is then set to Default and the
        /// default state lit, with the button disabled until the work is done.
        /// </summary>
        private void default_click(object sender, RoutedEventArgs e)
        {
            btnDefaultSave.IsEnabled = false;
            MainWindow._Window1.myService.LoadKeyMatrixValue();
            Thread.Sleep(60);
            MainWindow._Window1.myService.BasicHotkey2Matrix(0, 0, MainWindow._Window1.MatrixIndex);
            Thread.Sleep(60);
            MainWindow._Window1.myService.SetKeyMatrixValue();
            Thread.Sleep(60);
            MainWindow._Window1.myService.myTooltipStatus = TooltipStatus.Default;
            MainWindow._Window1.myHelper.setDefaultBtnLight();
            this.btnDefaultSave.IsEnabled = true;
            
            this.Hide();
        }
    }
}
