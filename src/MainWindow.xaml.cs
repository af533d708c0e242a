/*
 * Drives the main window of a keyboard lighting and macro tool. It allows only one running copy,
 * through a named mutex. It registers raw input for the mouse, the keyboard and two vendor-defined
 * HID collections, and hooks WndProc so that device reports and registered messages from companion
 * windows update the UI. Startup runs in stages on one-shot WinForms timers: initTimer loads the
 * device, profiles and macros, Timer_process1 reveals the window, parserTimer parses the key
 * matrix, and initTimer2 adapts key images to the layout once content has rendered. The lighting
 * preview is started by beginLightStoryboard, which picks the effect by name and starts
 * storyboards, timers or background threads that marshal onto the dispatcher. stopStoryboard tears
 * all of these down and must run before another effect begins. newColorPicked is shared state: 8
 * takes the cycling or random colour path and 9 skips the animation.
 */
using ColourSliderLibrary;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO.Ports;
using System.Management;
using System.Threading;
using System.Net.NetworkInformation;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Net;
using System.Text;
using System.Windows.Threading;
using WinForms = System.Windows.Forms;
using System.Windows.Markup;
using System.ComponentModel;
using LormeDex.tool;
namespace LormeDex
{
    /// <summary>
    /// Mirrors the Win32 RAWINPUTDEVICE layout passed to RegisterRawInputDevices: two 2-byte
    /// usages, a 4-byte flag word and a window handle. Field order and the MarshalAs sizes must
    /// stay as they are, because RawInput passes Marshal.SizeOf of one element as the entry size.
    /// </summary>
    public struct RAWINPUTDEVICE
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort usUsagePage;
        [MarshalAs(UnmanagedType.U2)]
        public ushort usUsage;
        [MarshalAs(UnmanagedType.U4)]
        public uint dwFlags;
        /// <summary>
        /// Window that receives WM_INPUT for this device class. RawInput sets it to this window's
        /// handle on every entry.
        /// </summary>
        public IntPtr hwndTarget;
    }

    public partial class MainWindow : Window
    {
        // ********* WIN32 API *********

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Copies at most count characters of the window title into the builder and returns the
        /// copied length. GetActiveWindowTitle treats 0 as "no title".
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder text, int count);

        /// <summary>
        /// Called with a null class name, so it matches top-level windows by exact title only. It
        /// returns IntPtr.Zero when no such window exists, which every caller checks before
        /// posting.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Queues the message and returns without waiting for the target to process it. Callers
        /// ignore the return value, so a failed post goes unnoticed.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        /// <summary>
        /// Returns the same message id for the same string in every process of the session. This
        /// lets this window and the companion programs agree on ids without hard-coded numbers.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage(string lpString);

        // ********* RAW INPUT VAR & API *********
        private const int RIDEV_INPUTSINK = 0x00000100;
        /// <summary>
        /// Raw input registration flags. RawInput sets RIDEV_NOHOTKEYS on the keyboard entry only,
        /// and RIDEV_INPUTSINK on all four entries so input arrives even while another window has
        /// focus.
        /// </summary>
        private const int RIDEV_NOHOTKEYS = 0x00000200;
        private const int RIDEV_APPKEYS = 0x00000400;
        /// <summary>
        /// The message code under which registered raw input is delivered. WndProc matches it
        /// twice: once for previews and recording, and once for keyboard capture dialogs.
        /// </summary>
        private const int WM_INPUT = 0x00FF;
        private const int RIM_TYPEMOUSE = 0;
        private const int RIM_TYPEKEYBOARD = 1;
        private const int RIM_TYPEHID = 2;

        // ********* TIMERS *********
        private System.Windows.Forms.Timer initTimer;
        /// <summary>
        /// All of these are WinForms timers, which raise Tick on the thread that created them (the
        /// UI thread here), so handlers may touch WPF controls directly. Most are one-shot: the
        /// handler disables its own timer first. The effect timers keep ticking until
        /// stopStoryboard disables them.
        /// </summary>
        private System.Windows.Forms.Timer initTimer2;
        private System.Windows.Forms.Timer groupTimer;
        private System.Windows.Forms.Timer parserTimer;
        private System.Windows.Forms.Timer lightTimer;
        private System.Windows.Forms.Timer parserLightTimer;      
        private System.Windows.Forms.Timer colorTimer;

        public System.Windows.Forms.Timer profileTimer;
        public System.Windows.Forms.Timer saveBtnTimer;
        public System.Windows.Forms.Timer neonTimer;
        public System.Windows.Forms.Timer rainTimer;
        public System.Windows.Forms.Timer buttonTimer;
        public System.Windows.Forms.Timer fadekeypressTimer;
        public System.Windows.Forms.Timer flashkeypressTimer;
        public System.Windows.Forms.Timer zeroFadeTimer;
        public System.Windows.Forms.Timer loopColorTimer;
        public System.Windows.Forms.Timer shortcutTimer;
        private System.Windows.Forms.Timer marqueeTimer;
        private System.Windows.Forms.Timer marqueeTimerAction;
        private System.Windows.Forms.Timer circleMarqueeTimer;
        private System.Windows.Forms.Timer HedgeTimer;
        private System.Windows.Forms.Timer winTimer;
        private System.Windows.Forms.Timer rippleTimer;
        private System.Windows.Forms.Timer fadeTimer;
        private System.Windows.Forms.Timer flashKeyTimer;
        public System.Windows.Forms.Timer Timer_process1;
        public System.Windows.Forms.Timer Timer_process2;
        public System.Windows.Forms.Timer blockTimer;
        public System.Windows.Forms.Timer colorTimer2;
        public System.Windows.Forms.Timer fadeShadowTimer;
        public System.Windows.Forms.Timer rainbowTimer;
        public System.Windows.Forms.Timer rainbowAbortTimer;
        public System.Windows.Forms.Timer synchNorranoShortcutTimer;
        public System.Windows.Forms.Timer synchWinkeyTimer;
        public System.Windows.Forms.Timer synchWinkey2SSTimer;
        /// <summary>
        /// Step counter for fadeShadowTimer_Tick. It runs 0 to 3, then wraps to 0 after the styles
        /// are cleared.
        /// </summary>
        int fadeShadowCounter;
        /// <summary>
        /// Colour index shared by the ripple, flash, fade, circle-marquee and loop-colour timers
        /// and by the static random branch of beginLightStoryboard. Each user advances it and wraps
        /// values above 7 back to 1, so it stays in 1..7 after any tick. Switching effects carries
        /// the current index over.
        /// </summary>
        public int loopColorIndex = 1;

        // ********* VAR *********
        public Action actionForm;
        /// <summary>
        /// Created lazily by setting_click on first use and afterwards only hidden
        /// (closeFusionSetting), so later openings reuse the same instance.
        /// </summary>
        public FusionSetting settingForm;
        public BitmapImage menuIconOn;
        public BitmapImage menuIconOff;
        public BitmapImage menuIconOver;

        /// <summary>
        /// Observable collections bound to the UI lists. Clearing and repopulating them, as
        /// parserTimer_Tick, record_Click and profileTimer_Tick do, refreshes any bound control
        /// without re-binding.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacro> _Basics = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacro>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacro> _MacroDetails = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacro>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime> _Profiles = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime> _Profiles1 = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacro> _Apps = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacro>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacro> _AppsProfile = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacro>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime> _Macros = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime>();
        public System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime> _Macros1 = new System.Collections.ObjectModel.ObservableCollection<HotkeyMacroDateTime>();
        public System.Collections.ObjectModel.ObservableCollection<String> _MacroDels= new System.Collections.ObjectModel.ObservableCollection<String>();
     

        /// <summary>
        /// Both helpers are created by field initializers, which run before the constructor body.
        /// InitImages and the startup timers can therefore call them at once.
        /// </summary>
        public Helper myHelper = new Helper();
        public KeyboardService myService = new KeyboardService();

        /// <summary>
        /// The loading indicator started by initTimer_Tick. Timer_process1_Tick kills it about two
        /// seconds later, or initTimer_Tick kills it immediately when no keyboard is found.
        /// </summary>
        public Process LoadingProcess;

        public int newColorPicked = 0;  // color index of the last operation for the action UI (eg: red 1, green 2...)
        public int tmpDirection = 1; 
        public byte newEffect = 1; 
        public byte newSpeed = 0; 
        public byte newLight = 100; 
        public byte newColor = 0; // color of the last operation for the action service (eg: red 1, green 2...) 
        public byte newDirection = 1; 

        public byte pickerRed = 255; 
        public byte pickerGreen = 255; 
        public byte pickerBlue = 255; 
        public bool changeOnGoing = false; 
        /// <summary>
        /// Holds 217 names indexed by macro number. initTimer_Tick fills only slots 100 to 116 with
        /// built-in names, and getMacroName returns a slot unchecked, so an index outside 0..216
        /// throws IndexOutOfRangeException.
        /// </summary>
        public string[] MacroName = new string[217]; // user macro name for action
        public string[] appName = new string[20]; 
        public int maxProfile = 1; 
        /// <summary>
        /// One-based profile slot, 1 to 5, matching the five profile buttons. initTimer_Tick
        /// highlights no button when it holds any other value.
        /// </summary>
        public int currentProfile = 1; 
        public string[] KeyboardStr = new string[3]; 
        public bool isUSkeyboard = false; 
        public string oldCusButton = string.Empty; 
        /// <summary>
        /// Concatenation of the button names currently picked with Ctrl on the light keyboard, with
        /// no separator. selectEnd adds and removes names by substring search.
        /// </summary>
        public string ctrlButtons = string.Empty;
        public bool isPictureOff = false; 
        public bool isRecording = false; 

        public string profileAction = string.Empty;
        public string updateMode = string.Empty;

        public int optionTimePeriod = (int)TimeInterval.NONE;
        public string NewPeriodTime = "100";

        // light speed
        public int profileSpeed = 50;
        public int profileBrightness = 50;

        /// <summary>
        /// Delay basis in milliseconds for the circle-marquee thread, which sleeps marqueeSpeed
        /// minus 30. speedSlider_DragCompleted sets 60 to 250, giving sleeps of 30 to 220 ms; the
        /// default of 100 gives 70 ms.
        /// </summary>
        public int marqueeSpeed= 100;
        public int waveSpeed = 200;


        /// <summary>
        /// Brush handed to LightHelper on every circle-marquee step. The random marquee branch
        /// resets it to red before starting.
        /// </summary>
        public SolidColorBrush backgroundBrushMarquee = new SolidColorBrush();

        public int newColorPickedHedge = 1;
        SolidColorBrush brush1a = new SolidColorBrush();
        SolidColorBrush brush2a = new SolidColorBrush();
        SolidColorBrush brush3a = new SolidColorBrush();
        SolidColorBrush brush4a = new SolidColorBrush();
        SolidColorBrush brush5a = new SolidColorBrush();
        SolidColorBrush brush6a = new SolidColorBrush();
        SolidColorBrush brush7a = new SolidColorBrush();
        /// <summary>
        /// Seven-colour palette, filled in a fixed order each time doRainbowmarqueeThread starts.
        /// </summary>
        public SolidColorBrush[] rainbowBrush = new SolidColorBrush[7];

        public BitmapImage imgKeyDown;
        public BitmapImage imgKeyUp;
        public BitmapImage imgMouseDown;
        public BitmapImage imgMouseUp;
        public BitmapImage imgTime;
        public BitmapImage imgXYPoint;
        public LinearGradientBrush wavebrush1;
        public LinearGradientBrush wavebrush2;
        public Color[] colors1;
        public Color[] colors2;
        public BitmapImage dirUpOn;
        public BitmapImage dirDownOn;
        public BitmapImage dirLeftOn;
        public BitmapImage dirRightOn;
        public BitmapImage dirUpOff;
        public BitmapImage dirDownOff;
        public BitmapImage dirLeftOff;
        public BitmapImage dirRightOff;
        public BitmapImage dirClockwiseOn;
        public BitmapImage dirClockwiseOff;
        public BitmapImage dirAntiClockwiseOn;
        public BitmapImage dirAntiClockwiseOff;
        public BitmapImage settingOn;
        public BitmapImage settingOff;
        public BitmapImage settingOver;
        public BitmapImage miniOn;
        public BitmapImage miniOff;
        public BitmapImage miniOver;
        public BitmapImage closeOn;
        public BitmapImage closeOff;
        public BitmapImage closeOver;
        public BitmapImage btnOn;
        public BitmapImage btnOff;
        public BitmapImage btnOver;
        public BitmapImage profileOn;
        public BitmapImage profileOff;
        public BitmapImage profileOver;
        public BitmapImage imgBrowseApp_R_Over;
        public BitmapImage imgBrowseApp_R_Off;
        public BitmapImage imgBrowseApp_L_Over;
        public BitmapImage imgBrowseApp_L_Off;
        public int MatrixIndex;
        public int selectedAppIndex;
        public int neonColorIndex;
        public int newAddMacroNo;
        public int focusTabIndex;
        public int focusItemIndex;
        public bool isEditMode;
        /// <summary>
        /// Press and release points of a light-keyboard selection in window coordinates.
        /// selectBegin writes x0/y0 and xBegin/yBegin, and selectEnd writes xEnd/yEnd before asking
        /// the helper which buttons were hit.
        /// </summary>
        public double x0;
        public double y0;
        public double xEnd;
        public double yEnd;
        public double xBegin;
        public double yBegin;
        /// <summary>
        /// Rubber-band state. Grid_MouseDown sets it and Grid_MouseMove only resizes selectionBox
        /// while it is true.
        /// </summary>
        private bool mouseDown;
        private Point mouseDownPos;
        /// <summary>
        /// The one storyboard the preview is currently playing, and the only reference
        /// stopStoryboard can stop. Every effect that starts a storyboard overwrites it, so a
        /// running effect must be stopped through stopStoryboard before a new one is assigned.
        /// </summary>
        private Storyboard animationLight;
        public LinearGradientBrush wave_brush1;
        public LinearGradientBrush wave_brush2;
        public Record recordForm;
        public Import importForm;
        public Export exportForm;
        private OpenFile AddFileForm;

        /// <summary>
        /// Static guard so the device and profile setup in initTimer_Tick runs once per process,
        /// even if initTimer ticks again.
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// Name of the named mutex that marks a running instance. Any process that already created
        /// a mutex with this name makes a new start exit.
        /// </summary>
        private static string appGuid = "{789414C1-E39F-4F66-184F-6B1C974D02E9}";
        /// <summary>
        /// Kept in a static field so the mutex stays referenced for the life of the process rather
        /// than being collected and releasing the name.
        /// </summary>
        private static System.Threading.Mutex mtx;

        /// <summary>
        /// Step counter passed to the circle-marquee UI update. doCirclemarqueeThread and
        /// speedSlider_DragCompleted reset it to 0, and the thread only increments it.
        /// </summary>
        public int marqueeIndex;
        /// <summary>
        /// Set when a rainbow marquee starts.
        /// </summary>
        public bool existRainbowThreads;
        public bool doRaindrop;
        public Thread rainThread;
        public Thread marqueeThread;
        private Thread circlemarqueeThread;
        private int rainbowIndex;


        /// <summary>
        /// Message ids registered by name at field initialization, before the constructor installs
        /// the hook. MSG_keyboard and MSG_EffectType are posted to the shortcut window, MSG_Profile
        /// arrives with a profile Id in wParam, and MSG_Winkey is both received and forwarded to
        /// another window.
        /// </summary>
        private uint MSG_keyboard = RegisterWindowMessage("WM_SYNC_LORMEDEX");
        private uint MSG_EffectType = RegisterWindowMessage("WM_SYNC_EFFECTTYPE");
        private uint MSG_Profile = RegisterWindowMessage("WM_SYNC_FUSIONPROFILE");
	    private uint MSG_Winkey = RegisterWindowMessage("WM_SYNC_WINKEY");
        
        public string newProfileName = "untitle";
        /// <summary>
        /// Runs the wave, raindrop and marquee storyboards. stopStoryboard stops exactly these
        /// three through it.
        /// </summary>
        public LightEffectStoryboard myStoryboard = new LightEffectStoryboard();
        /// <summary>
        /// When true, the breathing thread picks a new colour at the start of every fade cycle.
        /// When false, one fixed colour is used for the whole run.
        /// </summary>
        public bool bBreathingRandom = true;

        // ********* CONSTRUCTION OF MAIN WINDOW, INITIALIZATION *********
        public MainWindow()
        {
            // InitializeComponent must run before any named control is touched. ApplyTemplate
            // builds lightTemplate's template immediately, so the later Template.FindName calls
            // find the key images instead of null. mainGrid stays invisible until initTimer_Tick
            // sets its opacity to 1.
            InitializeComponent();
            lightTemplate.ApplyTemplate();
            mainGrid.Opacity = 0;

            bool newMutex = false;
            // The out flag is false when another process already owns a mutex of this name. The
            // process then exits with code 1 before any timer, hook or raw input registration
            // exists.
            mtx = new System.Threading.Mutex(false, appGuid, out newMutex);
            try
            {
                if (!newMutex)
                {
                    //already running.
                    Environment.Exit(1);
                }
            }
            catch
            { 
                // If anything in the check throws, the window is closed instead of continuing
                // startup.
                this.Close();  
            }
            // The static reference must be set before Reposition and InitImages, because helpers
            // reach the window through _Window1.
            _Window1 = this;
            Reposition();

            // For Raw Input
            this.Loaded += this_Loaded;
            // SourceInitialized is the first point at which the HWND exists, so the WndProc hook
            // is attached there. Raw input registration waits for Loaded.
            SourceInitialized += MainWindow_SourceInitialized;

            // Images and data are prepared first. initTimers must then create the effect timers
            // before initTimer's first tick, because that tick enables Timer_process1 and
            // parserTimer.
            InitImages();
            initTimers();
            // One-shot, two seconds. Started at the end of initTimer_Tick, it hides the
            // blockGlobal overlay.
            blockTimer = new System.Windows.Forms.Timer();
            blockTimer.Interval = 2000;
            blockTimer.Tick += new EventHandler(blockTimer_Tick);

            // One-shot, 500 ms. WndProc enables it on MSG_Winkey, so the key matrix toggle runs
            // after the message handler has returned.
            synchWinkeyTimer = new System.Windows.Forms.Timer();
            synchWinkeyTimer.Interval = 500;
            synchWinkeyTimer.Tick += new EventHandler(synchWinkeyTimer_Tick);

            // One-shot, 3.5 seconds. Its tick forwards MSG_Winkey to the window titled GBSMV2 if
            // that window exists.
            synchWinkey2SSTimer = new System.Windows.Forms.Timer();
            synchWinkey2SSTimer.Interval = 3500;
            synchWinkey2SSTimer.Tick += new EventHandler(synchWinkey2SSTimer_Tick);

            // The only timer enabled in the constructor. Its first tick, about one second after
            // construction, runs the main startup sequence.
            initTimer = new System.Windows.Forms.Timer();
            initTimer.Interval = 1000;
            initTimer.Tick += new EventHandler(initTimer_Tick);
            initTimer.Enabled = true;

            // Created disabled. Window_ContentRendered enables it, so its work runs about a second
            // after the first render.
            initTimer2 = new System.Windows.Forms.Timer();
            initTimer2.Interval = 1000;
            initTimer2.Tick += new EventHandler(initTimer2_Tick);

            // One-shot, one second. Its tick sends newColorPicked to the keyboard through the
            // helper.
            colorTimer2 = new System.Windows.Forms.Timer();
            colorTimer2.Interval = 1000;
            colorTimer2.Tick += new EventHandler(colorTimer2_Tick);
        }

        /// <summary>
        /// The window handle is guaranteed by Loaded, so raw input registration is done here.
        /// </summary>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            RawInput();
        }

        /// <summary>
        /// Static flag that setMatrixStatus only ever sets to true. Nothing shown here resets it,
        /// so once set it stays set for the process.
        /// </summary>
        private static bool matrixChanged = false;
        private bool getMatrixStatus()
        {
            return matrixChanged;
        }
        public void setMatrixStatus()
        {
            matrixChanged = true;
        }

        /// <summary>
        /// Registers four raw input collections, all delivered to this window. Usage page 1 with
        /// usage 2 is the HID generic-desktop mouse and usage 6 the keyboard. Pages 0xFF01 and
        /// 0xFF02 lie in the HID vendor-defined range, so their reports arrive as RIM_TYPEHID and
        /// are read in WndProc's HID branch.
        /// </summary>
        private void RawInput()
        {
            WindowInteropHelper helper = new WindowInteropHelper(this);
            RAWINPUTDEVICE[] rid = new RAWINPUTDEVICE[4];
            // Raw Input Settings
            // The first two entries are for the Base mouse, the last two are for the keyboard
            rid[0].usUsagePage = 0x01;
            rid[0].usUsage = 0x02;
            rid[0].dwFlags = RIDEV_INPUTSINK; //  0x00000100;
            rid[0].hwndTarget = helper.Handle;

            // Raw Input Settings
            rid[1].usUsagePage = 0x01;
            rid[1].usUsage = 0x06;
            // The keyboard entry also carries RIDEV_NOHOTKEYS, in addition to the input sink flag
            // used on all four entries.
            rid[1].dwFlags = RIDEV_INPUTSINK | RIDEV_NOHOTKEYS;
            rid[1].hwndTarget = helper.Handle;

            rid[2].usUsagePage = 0xFF01; //
            rid[2].usUsage = 0x2209;
            rid[2].dwFlags = RIDEV_INPUTSINK;
            rid[2].hwndTarget = helper.Handle;
            rid[3].usUsagePage = 0xFF02;
            rid[3].usUsage = 0x01;
            rid[3].dwFlags = RIDEV_INPUTSINK;
            rid[3].hwndTarget = helper.Handle;

            // Registration is skipped when no handle exists. The API's return value is ignored, so
            // a failed registration only shows as WM_INPUT never arriving.
            if (helper.Handle != IntPtr.Zero)
            {
                // Passes the array count and the size of one element, as the API expects.
                Win32.RegisterRawInputDevices(rid,
                         (uint)rid.Length,
                         (uint)Marshal.SizeOf(rid[0]));
            }
        }

        /// <summary>
        /// Stores the window's Left and Top, truncated to int, as strings under
        /// HKLM\Software\LormeDex. For example, Left 123.7 is written as "123". Writing under HKLM
        /// normally needs elevation; any exception, including access denied, is swallowed so
        /// startup continues.
        /// </summary>
        public void keepPosition()
        {
            try
            {
                int x = (int)this.Left;
                int y = (int)this.Top;
                Microsoft.Win32.RegistryKey hl = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey subKey = hl.CreateSubKey(@"Software\LormeDex");
                subKey.SetValue("positionX", x.ToString());
                subKey.SetValue("positionY", y.ToString());
                subKey.Close();
                hl.Close();
            }
            catch { }
        }

        /// <summary>
        /// First tick of the startup sequence, and one-shot. It saves the position and, only on the
        /// first run, starts the loading indicator, finds the keyboard, loads profiles, macros and
        /// the key matrix, and schedules Timer_process1 and parserTimer. Without a keyboard it
        /// kills the indicator, shows the window and returns early, so mainGrid stays transparent
        /// and neither blockTimer nor doLightControl runs.
        /// </summary>
        private void initTimer_Tick(object sender, EventArgs e)
        {
            initTimer.Enabled = false;

            keepPosition();

            if (isInit == false)
            {
                isInit = true;

                // The indicator process runs until Timer_process1_Tick kills it about two seconds
                // later.
                LoadingProcess = System.Diagnostics.Process.Start("savingbar.exe");
                // findKeyboard gates every device read below. Nothing else in this branch talks to
                // the hardware first.
                if (myService.findKeyboard())
                {
                    // used for firmware update caution to get the ite version
                    myService.getVersion();
                    myHelper.InitStrings();
                    myService.SetKeyboardMode(1);
                    // The saved profile slot is read before setupProfileData, which then works
                    // from currentProfile.
                    currentProfile = myHelper.readProfileUsed();
                    myHelper.setupProfileData();

                    // Built-in macro names occupy slots 100 to 116 of MacroName, so macro number
                    // 100 + n maps to the n-th name. For example, 103 returns "copy".
                    MacroName[0 + 100] = "double click";
                    MacroName[1 + 100] = "restore";
                    MacroName[2 + 100] = "cut";
                    MacroName[3 + 100] = "copy";
                    MacroName[4 + 100] = "paste";
                    MacroName[5 + 100] = "add";
                    MacroName[6 + 100] = "close";
                    MacroName[7 + 100] = "open";
                    MacroName[8 + 100] = "minimize";
                    MacroName[9 + 100] = "maximize";
                    MacroName[10 + 100] = "zoom out";
                    MacroName[11 + 100] = "zoom in";
                    MacroName[12 + 100] = "close program";
                    MacroName[13 + 100] = "magnifier";
                    MacroName[14 + 100] = "desktop";
                    MacroName[15 + 100] = "explorer";
                    MacroName[16 + 100] = "previous window";

                    myHelper.getAppName();

                    // Two seconds from here, Timer_process1_Tick kills the loading indicator and
                    // reveals the window.
                    Timer_process1.Enabled = true;

                    // The key matrix is loaded before the effect is read, with a 150 ms pause
                    // between the two device reads. The sleep blocks the UI thread for that time.
                    myService.LoadKeyMatrixValue();
                    Thread.Sleep(150);
                    myService.read_effect();
                    // The matrix is parsed a second later by parserTimer_Tick, which also fills
                    // _Macros if it is still empty.
                    parserTimer.Enabled = true;

                }
                else
                {
                    try
                    {
                        LoadingProcess.Kill();
                    }
                    catch { }
                    this.Opacity = 1;
                    return;
                }

            }

            // Read again on every tick, not only the first, so the highlighted tab follows the
            // stored slot.
            currentProfile = myHelper.readProfileUsed();

            // All five profile tabs are reset to gray text and the off image, then only the
            // current slot is lit. A value outside 1..5 leaves all five off.
            txtPro1.Foreground = Brushes.Gray;
            txtPro2.Foreground = Brushes.Gray;
            txtPro3.Foreground = Brushes.Gray;
            txtPro4.Foreground = Brushes.Gray;
            txtPro5.Foreground = Brushes.Gray;
            imgPro1.Source = profileOff;
            imgPro2.Source = profileOff;
            imgPro3.Source = profileOff;
            imgPro4.Source = profileOff;
            imgPro5.Source = profileOff;

            switch (currentProfile)
            {
                case 1:
                    imgPro1.Source = profileOn;
                    txtPro1.Foreground = Brushes.White;
                    break;
                case 2:
                    imgPro2.Source = profileOn;
                    txtPro2.Foreground = Brushes.White;
                    break;
                case 3:
                    imgPro3.Source = profileOn;
                    txtPro3.Foreground = Brushes.White;
                    break;
                case 4:
                    imgPro4.Source = profileOn;
                    txtPro4.Foreground = Brushes.White;
                    break;
                case 5:
                    imgPro5.Source = profileOn;
                    txtPro5.Foreground = Brushes.White;
                    break;
            }

            // mainGrid becomes visible here. blockTimer hides the input-blocking overlay two
            // seconds later, and doLightControl opens the light tab and starts the preview for the
            // loaded effect.
            mainGrid.Opacity = 1;
            blockTimer.Enabled = true; // for master global change block
            doLightControl();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Content has rendered at least once at this point. initTimer2 waits one more second
            // before doing layout-dependent work.
            initTimer2.Enabled = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// One-shot. It reads the second effect block, then adapts key images and visibility to the
        /// detected keyboard before starting the preview storyboard. It assumes lightTemplate's
        /// template has been applied, which the constructor ensures.
        /// </summary>
        private void initTimer2_Tick(object sender, EventArgs e)
        {
            initTimer2.Enabled = false;
            myService.read_effect2();

            var template = _Window1.lightTemplate.Template;
            Image iconName = (Image)template.FindName("aShift_1", _Window1.lightTemplate);
            // For devices with isExistIte, seven key images in the template are replaced. A
            // missing name returns null and the next assignment throws. The catch then skips the
            // remaining replacements, but aEnterUK_1 is still set after it.
            if (KeyboardDevice.isExistIte == true)
            {
                template = _Window1.lightTemplate.Template;
                iconName = (Image)template.FindName("aShift_1", _Window1.lightTemplate);
                try
                {
                    iconName = (Image)template.FindName("aShift_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\L-shift.png", UriKind.Relative));
                    iconName = (Image)template.FindName("aRshift_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\r-shift.png", UriKind.Relative));
                    iconName = (Image)template.FindName("a_enter_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\5-17.png", UriKind.Relative));
                    iconName = (Image)template.FindName("aTab_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\tab.png", UriKind.Relative));
                    iconName = (Image)template.FindName("aEnter_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\enter.png", UriKind.Relative));
                    iconName = (Image)template.FindName("a_del_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\6-13-2.png", UriKind.Relative));
                    iconName = (Image)template.FindName("aSpace_1", _Window1.lightTemplate);
                    iconName.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\6-05.png", UriKind.Relative));
                }
                catch { }
                aEnterUK_1.Source = new BitmapImage(new Uri("pics\\keyboard\\ite\\uk-enter.png", UriKind.Relative));
            }
            

            // For UK devices, the US-only keys are hidden and the UK keys shown, both in the light
            // template and in the action tab. These FindName calls are outside any try, so a
            // missing name throws out of the tick.
            if (KeyboardDevice.isUK == true)
            {
                Button myUkButton;
                myUkButton = (Button)template.FindName("btnBackslash_1", _Window1.lightTemplate);
                myUkButton.Visibility = System.Windows.Visibility.Hidden;
                myUkButton = (Button)template.FindName("btnEnter_1", _Window1.lightTemplate);
                myUkButton.Visibility = System.Windows.Visibility.Hidden;
                myUkButton = (Button)template.FindName("btnShift_1", _Window1.lightTemplate);
                myUkButton.Visibility = System.Windows.Visibility.Hidden;
                myActionTab.btnBackslash.Visibility = System.Windows.Visibility.Hidden;
                myActionTab.btnEnter.Visibility = System.Windows.Visibility.Hidden;
                myActionTab.btnShift.Visibility = System.Windows.Visibility.Hidden;
                myActionTab.btnUKenter.Visibility = System.Windows.Visibility.Visible;
                myActionTab.btnUKsharp.Visibility = System.Windows.Visibility.Visible;
                myActionTab.btnUKshift.Visibility = System.Windows.Visibility.Visible;
                myActionTab.btnUKveticalbar.Visibility = System.Windows.Visibility.Visible;

                btnUKenter_1.Visibility = System.Windows.Visibility.Visible;
                btnUKsharp_1.Visibility = System.Windows.Visibility.Visible;
                btnUKshift_1.Visibility = System.Windows.Visibility.Visible;
                btnUKveticalbar_1.Visibility = System.Windows.Visibility.Visible;

            }

            // The preview starts only after the key images are final, then the controls matching
            // the current effect name are shown.
            beginLightStoryboard();
            myHelper.showHideLightControlItems(myAnimationList.comboLightEffect.Text);

            // Non-ite devices get their layout from parseKeyboardFormat. Ite devices that are not
            // UK are marked as US and the UK Enter mask is hidden.
            if (KeyboardDevice.isExistIte == false)
            {
                myHelper.parseKeyboardFormat();
            }
            else
            {
                if (KeyboardDevice.isUK==false)
                {
                     isUSkeyboard = true;
                    ukenter_BlackMask.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        private void moveform(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down. Otherwise WPF throws
            // InvalidOperationException, so this handler must stay bound to a left-button event.
            this.DragMove();
        }

        private void colorTimer2_Tick(object sender, EventArgs e) //wait savebar then send which colot
        {
            // One-shot: disabled first, so the colour is sent once per enable.
            this.colorTimer2.Enabled = false;

            myHelper.setKeyboardColor(this.newColorPicked);

        }

        private void blockTimer_Tick(object sender, EventArgs e)
        {
            // One-shot. It removes the overlay that blocks input during startup and downloads.
            blockTimer.Enabled = false;
            blockGlobal.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Timer_process1_Tick(object sender, EventArgs e)
        {
            // One-shot, two seconds after the device loads. Killing a process that has already
            // exited throws, which is swallowed, so the window is shown either way.
            Timer_process1.Enabled = false;

            try
            {
                if (LoadingProcess != null)
                {
                    LoadingProcess.Kill();
                }
            }
            catch { }

            this.Opacity = 1;
            blockGlobal.Visibility = System.Windows.Visibility.Hidden;
            // The setting checkbox stays disabled until this point, so it cannot be toggled before
            // startup finishes.
            mySettingTab.lwCheckBox.IsEnabled = true;
        }


        // ********* MESSAGE FORM LORMEDEX SHORTCUT TO SWITCH PROFILE *********
        public bool synchNorranoShortcut()
        {
            // Looks up the companion window by its exact title and posts MSG_keyboard with no
            // payload. It returns true whenever the window exists, even though the post result is
            // not checked.
            IntPtr hWnd = FindWindow(null, "LormeDexShortcut");
            try
            {
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, (int)MSG_keyboard, 0, IntPtr.Zero);
                    return true;
                }
            }
            catch { }

            return false;
        }

        // ********* MESSAGE FORM LORMEDEX SHORTCUT TO CHANGE DRIVER EFFECT TYPE *********
        public bool synchNorranoEffectType(int effectIndex)
        {
            // Same lookup as synchNorranoShortcut, but the effect index travels in wParam. It
            // returns false when the window is absent.
            IntPtr hWnd = FindWindow(null, "LormeDexShortcut");
            try
            {
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, (int)MSG_EffectType, effectIndex, IntPtr.Zero);
                    return true;
                }
            }
            catch { }

            return false;
        }

        // ********* SYNC CHECK SHORTCUT APP EXIST TIMER *********
        private void synchNorranoShortcutTimer_Tick(object sender, EventArgs e)
        {
            // One-shot, enabled 500 ms before the notification once profileTimer_Tick has written
            // a new app entry.
            synchNorranoShortcutTimer.Enabled = false;
            synchNorranoShortcut();
        }

        public string getMacroName(int index)
        {
            // No range check: any index outside 0..216 throws IndexOutOfRangeException.
            return MacroName[index];
        }

        /// <summary>
        /// Creates every effect and helper timer disabled, with its interval and handler. The
        /// one-shot ones disable themselves in their handlers. The repeating ones (ripple, flash,
        /// fade, neon, rain, loop colour, circle marquee, hedge) tick until stopStoryboard disables
        /// them.
        /// </summary>
        private void initTimers()
        {

            buttonTimer = new System.Windows.Forms.Timer();
            buttonTimer.Interval = 3000;
            buttonTimer.Tick += new EventHandler(buttonTimer_Tick);

            marqueeTimer = new System.Windows.Forms.Timer();
            marqueeTimer.Interval = 6000;
            marqueeTimer.Tick += new EventHandler(marqueeTimer_Tick);

            rainbowAbortTimer = new System.Windows.Forms.Timer();
            rainbowAbortTimer.Interval = 500;
            rainbowAbortTimer.Tick += new EventHandler(rainbowAbortTimer_Tick);

            rainbowTimer = new System.Windows.Forms.Timer();
            rainbowTimer.Interval = 1000;
            rainbowTimer.Tick += new EventHandler(rainbowTimer_Tick);

            marqueeTimerAction = new System.Windows.Forms.Timer();
            marqueeTimerAction.Interval = 2000;
            marqueeTimerAction.Tick += new EventHandler(marqueeTimerAction_Tick);

            neonTimer = new System.Windows.Forms.Timer();
            neonTimer.Interval = 5000;
            neonTimer.Tick += new EventHandler(neonTimer_Tick);

            rainTimer = new System.Windows.Forms.Timer();
            rainTimer.Interval = 50;
            rainTimer.Tick += new EventHandler(rainTimer_Tick);

            parserTimer = new System.Windows.Forms.Timer();
            parserTimer.Interval = 1000;
            parserTimer.Tick += new EventHandler(parserTimer_Tick);

            fadeTimer = new System.Windows.Forms.Timer();
            fadeTimer.Interval = 9000;
            fadeTimer.Tick += new EventHandler(fadeTimer_Tick);

            fadeShadowTimer = new System.Windows.Forms.Timer();
            fadeShadowTimer.Interval = 2000;
            fadeShadowTimer.Tick += new EventHandler(fadeShadowTimer_Tick);

            fadekeypressTimer = new System.Windows.Forms.Timer();
            fadekeypressTimer.Interval = 2000;
            fadekeypressTimer.Tick += new EventHandler(fadekeypressTimer_Tick);

            flashKeyTimer = new System.Windows.Forms.Timer();
            flashKeyTimer.Interval = 9000;
            flashKeyTimer.Tick += new EventHandler(flashKeyTimer_Tick);

            rippleTimer = new System.Windows.Forms.Timer();
            rippleTimer.Interval = 2500;
            rippleTimer.Tick += new EventHandler(rippleTimer_Tick);

            Timer_process1 = new System.Windows.Forms.Timer();
            Timer_process1.Interval = 2000;
            Timer_process1.Tick += new EventHandler(Timer_process1_Tick);

            loopColorTimer = new System.Windows.Forms.Timer();
            loopColorTimer.Interval = 4000;
            loopColorTimer.Tick += new EventHandler(loopColorTimer_Tick);

            profileTimer = new System.Windows.Forms.Timer();
            profileTimer.Interval = 500;
            profileTimer.Tick += new EventHandler(profileTimer_Tick);

            circleMarqueeTimer = new System.Windows.Forms.Timer();
            circleMarqueeTimer.Interval = 10000;
            circleMarqueeTimer.Tick += new EventHandler(circleMarqueeTimer_Tick);

            HedgeTimer = new System.Windows.Forms.Timer();
            HedgeTimer.Interval = 3500;
            HedgeTimer.Tick += new EventHandler(HedgeTimer_Tick);

            synchNorranoShortcutTimer = new System.Windows.Forms.Timer();
            synchNorranoShortcutTimer.Interval = 500;
            synchNorranoShortcutTimer.Tick += new EventHandler(synchNorranoShortcutTimer_Tick);

        }

        private void rippleTimer_Tick(object sender, EventArgs e)
        {
            // Advances the shared colour index with wraparound (7 becomes 1), recolours both
            // ripple ellipses and replays the current storyboard. It relies on animationLight
            // already holding the ripple storyboard, as startRippleAni leaves it.
            loopColorIndex++;
            if (loopColorIndex > 7)
            {
                loopColorIndex = 1;
            }
            rippleEllipse.Stroke = Bench.convert2Color(loopColorIndex);
            rippleEllipse1.Stroke = Bench.convert2Color(loopColorIndex);
            animationLight.Begin();

        }

        /// <summary>
        /// Advances the shared index and picks the matching flash storyboard by colour. Index 1
        /// falls to the red default, so from 7 the next tick wraps to 1 and plays red. Each tick
        /// replaces animationLight with the new storyboard.
        /// </summary>
        private void flashKeyTimer_Tick(object sender, EventArgs e)
        {
            loopColorIndex++;
            if (loopColorIndex > 7)
            {
                loopColorIndex = 1;
            }

            if (loopColorIndex == 2)
            {
                animationLight = this.FindResource("aniflashonkeypressNewGreen") as Storyboard;
            }
            else if (loopColorIndex == 3)
            {
                animationLight = this.FindResource("aniflashonkeypressNewYellow") as Storyboard;
            }
            else if (loopColorIndex == 4)
            {
                animationLight = this.FindResource("aniflashonkeypressNewBlue") as Storyboard;
            }
            else if (loopColorIndex == 5)
            {
                animationLight = this.FindResource("aniflashonkeypressNewOrange") as Storyboard;
            }
            else if (loopColorIndex == 6)
            {
                animationLight = this.FindResource("aniflashonkeypressNewPurple") as Storyboard;
            }
            else if (loopColorIndex == 7)
            {
                animationLight = this.FindResource("aniflashonkeypressNewWhite") as Storyboard;
            }
            else
                animationLight = this.FindResource("aniflashonkeypressNewRed") as Storyboard;
            animationLight.Begin();

        }

        private void buttonTimer_Tick(object sender, EventArgs e)
        {
            // One-shot, three seconds. It re-enables the seven colour buttons.
            buttonTimer.Enabled = false;
            myColorGroup.btnRed.IsEnabled = true;
            myColorGroup.btnGreen.IsEnabled = true;
            myColorGroup.btnBlue.IsEnabled = true;
            myColorGroup.btnOrange.IsEnabled = true;
            myColorGroup.btnPurple.IsEnabled = true;
            myColorGroup.btnWhite.IsEnabled = true;
            myColorGroup.btnYellow.IsEnabled = true;
        }

        private void parserTimer_Tick(object sender, EventArgs e)
        {
            // One-shot. _Macros is repopulated only when empty, so existing entries are never
            // duplicated, and the key matrix is parsed afterwards in every case.
            parserTimer.Enabled = false;
            if (_Macros.Count < 1)
            {
                _Macros.Clear();
                myHelper.PopulateMacros();
            }
            myHelper.parseKeyMatrix();
        }

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            // Attaches WndProc to this window's HwndSource. All raw input and registered-message
            // handling below depends on this hook.
            IntPtr handle = (new System.Windows.Interop.WindowInteropHelper(this)).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        private void synchWinkey2SSTimer_Tick(object sender, EventArgs e)
        {
            // One-shot. Posts MSG_Winkey with no payload, and only if a window titled GBSMV2
            // exists.
            synchWinkey2SSTimer.Enabled = false;
            IntPtr hWnd2 = FindWindow(null, "GBSMV2");
            try
            {
                if (hWnd2 != IntPtr.Zero)//SMHotkey may exit
                {
                    PostMessage(hWnd2, (int)MSG_Winkey, 0, IntPtr.Zero);
                }
            }
            catch { }

        }

        private void synchWinkeyTimer_Tick(object sender, EventArgs e)
        {

            // Toggles the four key-matrix bytes at offsets 72 to 75. If they hold exactly 00 00 E3
            // 00 they are cleared to zero; any other content is overwritten with 00 00 E3 00. For
            // example, bytes 00 00 05 00 become 00 00 E3 00, not zero.
            synchWinkeyTimer.Enabled = false;
            if (myService.GetByteInKeyMatrix(72 + 0) == 0x00 && myService.GetByteInKeyMatrix(72 + 1) == 0x00 && myService.GetByteInKeyMatrix(72 + 2) == 0xe3 && myService.GetByteInKeyMatrix(72 + 3) == 0x0)
            {
                myService.UpdateKeyMatrixOneByte(72 + 0, 0x00);
                myService.UpdateKeyMatrixOneByte(72 + 1, 0x00);
                myService.UpdateKeyMatrixOneByte(72 + 2, 0x00);
                myService.UpdateKeyMatrixOneByte(72 + 3, 0x00);

            }
            else
            {
                myService.UpdateKeyMatrixOneByte(72 + 0, 0x00);
                myService.UpdateKeyMatrixOneByte(72 + 1, 0x00);
                myService.UpdateKeyMatrixOneByte(72 + 2, 0xe3);
                myService.UpdateKeyMatrixOneByte(72 + 3, 0x00);

            }
            
            // Only while the settings tab (index 2) is selected, the checkbox is synced with the
            // bytes just written: the E3 pattern unchecks it, anything else checks it.
            if(tab_Main.SelectedIndex == 2)
            {
                if (myService.GetByteInKeyMatrix(72 + 0) == 0x00 && myService.GetByteInKeyMatrix(72 + 1) == 0x00 && myService.GetByteInKeyMatrix(72 + 2) == 0xe3 && myService.GetByteInKeyMatrix(72 + 3) == 0x0)
                {
                    mySettingTab.lwCheckBox.IsChecked = false;
                }
                else
                {
                    mySettingTab.lwCheckBox.IsChecked = true;
                }
            }

        }

        /// Global of Raw Input, win8 above, get message signal
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Registered messages are tested first, then WM_INPUT. handled is never set, so every
            // message still reaches WPF's default processing, and the return value is always zero.
            if (msg == this.MSG_Winkey)
            {
                // Only schedules the toggle. synchWinkeyTimer_Tick does the work 500 ms later on
                // the UI thread.
                synchWinkeyTimer.Enabled = true;
                return IntPtr.Zero;
            }
            else if (msg == this.MSG_Profile)
            {
                // LormeDexShortcut sends the Id of the profile linked to the app in front. The slot
                // that holds it is switched to as its button does; switchProfileN does nothing when
                // that slot is already the current one, and no slot holding the Id does nothing.
                int slot = 1;
                // slot counts positions in _Profiles from 1, and Ids are compared as strings with
                // wParam's decimal text. For example, wParam 12 matches the item whose Id is "12";
                // if it is the third item, switchProfile3 runs. Matches past the fifth item fall
                // through the switch without action.
                foreach (HotkeyMacroDateTime item in _Profiles)
                {
                    if (item.Id == wParam.ToString())
                    {
                        switch (slot)
                        {
                            case 1:
                                myHelper.switchProfile1();
                                break;
                            case 2:
                                myHelper.switchProfile2();
                                break;
                            case 3:
                                myHelper.switchProfile3();
                                break;
                            case 4:
                                myHelper.switchProfile4();
                                break;
                            case 5:
                                myHelper.switchProfile5();
                                break;
                        }
                        break;
                    }
                    slot++;
                }
                return IntPtr.Zero;
            }
            else if (msg == WM_INPUT)
            {
                // Standard two-call read. The first call passes a null buffer only to learn the
                // required size in dwInvalidSize; the second fills an unmanaged buffer of that
                // size. The struct is copied out before the buffer is freed, so rid is a managed
                // copy.
                int dwSize = Marshal.SizeOf(typeof(RAWINPUTHEADER));
                uint dwInvalidSize = 0;
                Win32.GetRawInputData(lParam, (uint)Win32.GetRawInputDataEnum.RID_INPUT,
                                        IntPtr.Zero, ref dwInvalidSize,
                                        dwSize);
                byte[] daBuffer = new byte[dwInvalidSize];
                if (daBuffer == null)
                {
                    return IntPtr.Zero;
                }
                IntPtr InputBuffer = Marshal.AllocHGlobal((int)dwInvalidSize);
                Win32.GetRawInputData(lParam, (uint)Win32.GetRawInputDataEnum.RID_INPUT,
                                        InputBuffer, ref dwInvalidSize,
                                        dwSize);
                RAWINPUT rid = (RAWINPUT)Marshal.PtrToStructure(InputBuffer, typeof(RAWINPUT));
                Marshal.FreeHGlobal(InputBuffer);
                // Only 4-byte HID reports are acted on. Any report whose second byte is 0x06 is
                // dropped at once.
                if (rid.Header.dwType == RimType.HID)
                {
                    if (rid.HID.dwSizeHid == 4 && rid.HID.bRawData2 == 0x06)
                    {
                        return IntPtr.Zero;
                    }
                    else
                    {
                        // if keyboard off by fn+F9, change ui to ON
                        if (rid.HID.dwSizeHid == 4 && rid.HID.bRawData1 == 0x04 && rid.HID.bRawData2 == 0x01)
                        {
                            // The third byte sets the brightness slider to twice its value: 0x00
                            // gives 0 and the off radio, 0x19 (25) gives 50, and 0x32 (50) gives
                            // 100. Other values change nothing. The colour radio becomes Random
                            // for effects 3, 8 or 10 or colour 8, otherwise On.
                            if (rid.HID.bRawData3 == 0x00)
                            {
                                Bench.setBrightnessSliderUi(0);
                                myHelper.changeColorRadioUI("radioColorOff");
                            }
                            else if (rid.HID.bRawData3 == 0x19)
                            {
                                Bench.setBrightnessSliderUi(50);
                                if (_Window1.newEffect == 3 || _Window1.newEffect == 8 || _Window1.newEffect == 10 || _Window1.newColorPicked == 8)
                                {
                                    myHelper.changeColorRadioUI("radioColorRandom");
                                }
                                else
                                {
                                    myHelper.changeColorRadioUI("radioColorOn");
                                }
                            }
                            else if (rid.HID.bRawData3 == 0x32)
                            {
                                Bench.setBrightnessSliderUi(100);
                                if (_Window1.newEffect == 3 || _Window1.newEffect == 8 || _Window1.newEffect == 10 || _Window1.newColorPicked == 8)
                                {
                                    myHelper.changeColorRadioUI("radioColorRandom");
                                }
                                else
                                {
                                    myHelper.changeColorRadioUI("radioColorOn");
                                }
                            }
                        }
                    }
                }
                else if (rid.Header.dwType == RimType.KEYBOARD)
                {
                    // This key code with flags 0x03 is acted on only when not recording.
                    // sendWinKey.exe is started only if the foreground title contains "lormedex"
                    // and neither of the two excluded words, compared in lower case. A null title
                    // skips it.
                    if (rid.Keyboard.MakeCode == 0x5b && !isRecording
                        && rid.Keyboard.Flags == 0x03)
                    {
                        string str = this.GetActiveWindowTitle();
                        if(str != null
                            && !str.ToLower().Contains("search")
                            && !str.ToLower().Contains("cortana")
                            && str.ToLower().Contains("lormedex"))
                            Process.Start("sendWinKey.exe");
                    }
                    else if (isRecording)
                    {
                        // While recording, every other keyboard event goes to the macro parser and
                        // the preview branches below are skipped.
                        myService.KeyboardInputParser(rid, Native.keyboardonly);
                    }
                    /*Ripple*/
                    else if (Bench.CheckLightType("ripple")
                        && tab_Main.SelectedIndex == 1)
                    {
                        if (!(rid.Keyboard.MakeCode == 42 && rid.Keyboard.VKey == 0x00FF)
                            && !(rid.Keyboard.MakeCode == 55 && rid.Keyboard.VKey == 44)) // make sure key down
                        {
                            myService.showRippleAnimation(rid, true);
                        }
                    }
                    else if ((Bench.CheckLightType("flash on keypress")
                        && tab_Main.SelectedIndex == 1)
                        || (Bench.CheckLightType("fade on keypress")
                        && tab_Main.SelectedIndex == 1))
                    {
                        if (!(rid.Keyboard.MakeCode == 42 && rid.Keyboard.VKey == 0x00FF)
                            && !(rid.Keyboard.MakeCode == 55 && rid.Keyboard.VKey == 44)) // make sure key down
                        {
                            myService.showRippleAnimation(rid, false);
                        }
                    }
                }
                else if (rid.Header.dwType == RimType.MOUSE)
                {
                    // Mouse buttons are recorded only while recording and only when the record
                    // option is not keyboard-only.
                    if (isRecording && Native.optionKeyboardMouse != (int)RecordInput.KEYBOARD)
                    {
                        myService.MouseInputParser((int)rid.Mouse.ulButtons);
                    }
                }
            }
            // A second, independent pass over the same WM_INPUT for keyboard capture dialogs. The
            // raw input handle in lParam is read again, the key fields are copied into Native for
            // the dialog, and the open dialog is told to close its prompt. A single key press can
            // therefore drive the preview above and also be captured here.
            if (Native.dropOption == (int)ActionCode.KEYBOARDINPUT || Native.dropOption == (int)ActionCode.KEYBOARDHOLDENTER
                  || Native.dropOption == 14 || Native.dropOption == 15)
            {
                if (msg == WM_INPUT)
                {
                    int dwSize = Marshal.SizeOf(typeof(RAWINPUTHEADER));
                    uint dwInvalidSize = 0;
                    Win32.GetRawInputData(lParam, (uint)Win32.GetRawInputDataEnum.RID_INPUT,
                                            IntPtr.Zero, ref dwInvalidSize,
                                            dwSize);
                    byte[] daBuffer = new byte[dwInvalidSize];

                    if (daBuffer == null)
                    {
                        return IntPtr.Zero;
                    }
                    IntPtr InputBuffer = Marshal.AllocHGlobal((int)dwInvalidSize);
                    Win32.GetRawInputData(lParam, (uint)Win32.GetRawInputDataEnum.RID_INPUT,
                                            InputBuffer, ref dwInvalidSize,
                                            dwSize);
                    RAWINPUT rid = (RAWINPUT)Marshal.PtrToStructure(InputBuffer, typeof(RAWINPUT));
                    Marshal.FreeHGlobal(InputBuffer);
                    if (rid.Header.dwType == RimType.KEYBOARD)
                    {
                        Native.MakeCode = rid.Keyboard.MakeCode;
                        Native.Flags = rid.Keyboard.Flags;
                        Native.Message = rid.Keyboard.Message;
                        Native.VKey = rid.Keyboard.VKey;

                        // Only the two keyboard-input drop options feed the macro parser. Options
                        // 14 and 15 just capture the key fields and close the prompt.
                        if (Native.dropOption == (int)ActionCode.KEYBOARDINPUT || Native.dropOption == (int)ActionCode.KEYBOARDHOLDENTER)
                        {
                            myService.KeyboardInputParser(rid, Native.keyboardonly);
                        }

                        // isRecordForm is true only while the Record dialog is shown modally, so
                        // the prompt being closed is always the one that is open.
                        if (isRecordForm)
                            recordForm.setKeyboardDialogOff();
                        else
                            actionForm.setKeyboardDialogOff();
                    }
                }
                return IntPtr.Zero;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Gets the title of the active window  
        /// </summary>
        /// <returns>string representing title of active window</returns> 
        private string GetActiveWindowTitle()
        {
            // Titles longer than 256 characters are cut to that length. No foreground window or an
            // empty title returns null, which the caller treats as no match.
            const int nChars = 256;
            StringBuilder Buff = new StringBuilder(nChars);
            IntPtr handle = GetForegroundWindow();

            if (GetWindowText(handle, Buff, nChars) > 0)
            {
                return Buff.ToString();
            }
            return null;
        }

        // ********* CLOSE MAIN WINDOW *********
        private void close_click(object sender, RoutedEventArgs e)
        {
            // Saves the current profile's key matrix only when the keyboard is present, then ends
            // the process immediately. Window closing events do not run.
            if (myService.existKeyboard())
            {
                myService.saveCurrentProfileKeyMatrix(currentProfile);
            }
            System.Environment.Exit(0);
        }

        // ********* CLOSE MAIN WINDOW FROM OTHER AREA *********
        protected override void OnClosed(EventArgs e)
        {
            // Shutting the application down here stops any still-open secondary windows from
            // keeping the process alive.
            base.OnClosed(e);
            System.Windows.Application.Current.Shutdown();
        }

        // ********* CENTER MAIN WINDOW *********
        private void Reposition()
        {
            // Centres on the primary screen, in device-independent units. For example, a 1000 by
            // 600 window on a 1920 by 1080 screen gets Left 460 and Top 240. It needs an explicit
            // Width and Height; with automatic sizing both are NaN and so is the result.
            double screenWidth = System.Windows.SystemParameters.
                PrimaryScreenWidth;
            double screenHeight = System.Windows.SystemParameters.
                PrimaryScreenHeight;
            this.Left = (screenWidth - this.Width) / 2;
            this.Top = (screenHeight - this.Height) / 2;
        }

        // ********* INITIALIZE IMAGES *********
        private void InitImages()
        {
            // Images are loaded before data is initialised, since both run in the constructor
            // ahead of the first timer tick.
            myHelper.initImages();
            myHelper.initData();
        }

        public void getMainPosition()
        {
            // Publishes the window's position in Native. Callers set XPos and YPos right before a
            // dialog's changePos, as setting_click does.
            Native.XPos = this.Left;
            Native.YPos = this.Top;
        }

        // ********* SELECT PROFLIE 1 AT LEFT SIDE *********
        private void Pro1Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // WPF raises the press first with ClickCount 1 and then again with 2, so a
            // double-click switches to the slot before renaming it. Right and middle clicks are
            // ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    myHelper.renameProfile1();
                }
                else
                {
                    myHelper.switchProfile1();
                }
            }
        }

        // ********* SELECT PROFLIE 2 AT LEFT SIDE *********
        private void Pro2Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same click rules as Pro1Click, for slot 2.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    myHelper.renameProfile2();
                }
                else
                {
                    myHelper.switchProfile2();
                }
            }
        }

        // ********* SELECT PROFLIE 3 AT LEFT SIDE *********
        private void Pro3Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same click rules as Pro1Click, for slot 3.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    myHelper.renameProfile3();
                }
                else
                {
                    myHelper.switchProfile3();
                }
            }
        }

        // ********* SELECT PROFLIE 4 AT LEFT SIDE *********
        private void Pro4Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same click rules as Pro1Click, for slot 4.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    myHelper.renameProfile4();
                }
                else
                {
                    myHelper.switchProfile4();
                }
            }
        }

        // ********* SELECT PROFLIE 5 AT LEFT SIDE *********
        private void Pro5Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same click rules as Pro1Click, for slot 5.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 2)
                {
                    myHelper.renameProfile5();
                }
                else
                {
                    myHelper.switchProfile5();
                }
            }
        }

        // ********* ENTER LIGHT INTO TAB *********
        public void doLightControl()
        {
            // Selects the light tab, stops whatever effect is running and shows the controls for
            // the chosen effect. For BREATHING with a concrete colour (not 8 or 9), it pushes that
            // colour to the keyboard before the preview begins.
            tab_Main.SelectedIndex = 1;
            stopStoryboard();

            myHelper.changeTabUI(1);
            myHelper.showHideLightControlItems(myAnimationList.comboLightEffect.Text);
            if (newColorPicked != 8 && newColorPicked != 9 && myAnimationList.comboLightEffect.Text == "BREATHING")
                myHelper.setKeyboardColor(newColorPicked);
            beginLightStoryboard();
        }

        /// <summary>
        /// Starts the breathing thread only when none exists. stopStoryboard aborts and nulls it,
        /// so a second call without a stop does nothing. The grid is made visible and transparent
        /// before the thread paints it.
        /// </summary>
        public void doBreathingAnimation()
        {
            try
            {
                if (breathingThread == null)
                {
                    breathingGrid.Background = Brushes.Transparent;
                    breathingGrid.Visibility = System.Windows.Visibility.Visible;
                    breathingGrid.Opacity = 1;
                    myHelper.setLightControlKeyboardColor(8);
                    breathingThread = new Thread(new ThreadStart(breathingThreadMain));
                    breathingThread.Name = "MyNewThreadBreathing";
                    // A background thread, so it never keeps the process alive on exit.
                    breathingThread.IsBackground = true;
                    breathingThread.Start();
                }
            }
            catch { }
        }
        public int breathingColorIndex = 0;
        public int breathingOpacityIndex = 0;
        public Thread breathingThread = null;
        /// <summary>
        /// Gets the peak opacity once from Bench on the UI thread, and with a fixed colour sets the
        /// background once. Each step runs synchronously on the dispatcher, then sleeps 150 ms. The
        /// loop has no exit condition and ends only when stopStoryboard aborts the thread.
        /// </summary>
        void breathingThreadMain()
        {
            SolidColorBrush backgroundBrush = Brushes.Red;
            double breathingOpacity = 1;
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                breathingOpacity = Bench.ChangeBreathingUi();
            }));
            if(bBreathingRandom == false)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    backgroundBrush = Bench.convert2Color(newColorPicked);
                    breathingGrid.Background = backgroundBrush;
                }));
            }
            while (true)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        // In random mode the colour changes only at the start of a cycle. The
                        // colour index still advances every step, wrapping 8 to 1, so the cycle
                        // colours run 0, 5, 3, 1 and so on, each 40 steps apart.
                        if (breathingOpacityIndex == 0 && bBreathingRandom)
                        {
                            breathingGrid.Background = Bench.convert2Color(this.breathingColorIndex);
                        }
                        int j;
                        // The opacity step runs 0 to 39 as a triangle: j equals the step up to 20,
                        // then 40 minus the step. For example, a peak of 0.8 at step 30 gives j =
                        // 10 and opacity 0.4. A full cycle is 40 steps, at least six seconds.
                        if (breathingOpacityIndex <= 20)
                        {
                            j = breathingOpacityIndex;
                        }
                        else
                        {
                            j = 40 - breathingOpacityIndex;
                        }
                        breathingGrid.Opacity = j / 20.0 * breathingOpacity;
                    }
                    catch { }

                    if (bBreathingRandom)
                    {
                        breathingColorIndex++;
                    }
                    breathingOpacityIndex++;
                    if (breathingColorIndex > 7)
                    {
                        breathingColorIndex = 1;
                    }
                    if (breathingOpacityIndex >= 40)
                    {
                        breathingOpacityIndex = 0;
                    }
                }));

                Thread.Sleep(150);
            }
        }

        public void doWave_Brush(int type)
        {
            // Copies the gradient stop colours of a window resource brush into an array. Type 1
            // reads the horizontal gradient into colors1; any other value reads the 90-degree one
            // into colors2.
            if (type == 1)
            {
                wave_brush1 = (LinearGradientBrush)this.Resources["MyGradient"];
                colors1 = new Color[wave_brush1.GradientStops.Count];
                for (int i = 0; i < wave_brush1.GradientStops.Count; i++)
                {
                    colors1[i] = wave_brush1.GradientStops[i].Color;
                }
            }
            else
            {
                wave_brush2 = (LinearGradientBrush)this.Resources["MyGradient90"];
                colors2 = new Color[wave_brush2.GradientStops.Count];
                for (int i = 0; i < wave_brush2.GradientStops.Count; i++)
                {
                    colors2[i] = wave_brush2.GradientStops[i].Color;
                }
            }
        }

        public void PopulateBasics(int index)
        {
            Bench.PopulateBasics(index);
        }

        private void marqueeTimer_Tick(object sender, System.EventArgs s)
        {
            // One-shot, and its only action is to switch itself off.
            marqueeTimer.Enabled = false;
        }

        private void marqueeTimerAction_Tick(object sender, EventArgs e)
        {
            // One-shot, two seconds. It starts the marquee storyboard repeating forever and leaves
            // it in animationLight, so stopStoryboard can stop it.
            marqueeTimerAction.Enabled = false;
            animationLight = this.FindResource("marqueeAni") as Storyboard;
            animationLight.RepeatBehavior = RepeatBehavior.Forever;
            animationLight.Begin();
        }

        /// <summary>
        /// Each two-second tick highlights the E, O and V key images in turn on counter values 0, 1
        /// and 2. Value 3 sets nothing, and after it increments past 3 all three styles are cleared
        /// and the counter restarts. A full cycle is four ticks, or eight seconds.
        /// </summary>
        private void fadeShadowTimer_Tick(object sender, EventArgs e)
        {
            var template = _Window1.lightTemplate.Template;
            Image iconName = (Image)template.FindName("aE_1", _Window1.lightTemplate);
            switch (fadeShadowCounter)
            {
                case 0:
                    iconName = (Image)template.FindName("aE_1", _Window1.lightTemplate);
                    iconName.Style = (Style)Application.Current.Resources["fusionImage_White"];
                    break;
                case 1:
                    iconName = (Image)template.FindName("aO_1", _Window1.lightTemplate);
                    iconName.Style = (Style)Application.Current.Resources["fusionImage_White"];
                    break;
                case 2:
                    iconName = (Image)template.FindName("aV_1", _Window1.lightTemplate);
                    iconName.Style = (Style)Application.Current.Resources["fusionImage_White"];
                    break;
            }
            fadeShadowCounter++;
            if (fadeShadowCounter > 3)
            {
                iconName = (Image)template.FindName("aE_1", _Window1.lightTemplate);
                iconName.Style = null;
                iconName = (Image)template.FindName("aO_1", _Window1.lightTemplate);
                iconName.Style = null;
                iconName = (Image)template.FindName("aV_1", _Window1.lightTemplate);
                iconName.Style = null;
                fadeShadowCounter = 0;
            }
        }

        /// <summary>
        /// Same colour cycle as flashKeyTimer_Tick, but with fade storyboards. Index 5 plays the
        /// light-blue variant, and index 1 falls to the plain default storyboard.
        /// </summary>
        private void fadeTimer_Tick(object sender, EventArgs e)
        {
            loopColorIndex++;
            if (loopColorIndex > 7)
            {
                loopColorIndex = 1;
            }

            if (loopColorIndex == 2)
            {
                animationLight = this.FindResource("anifadeonkeypressNewGreen") as Storyboard;
            }
            else if (loopColorIndex == 3)
            {
                animationLight = this.FindResource("anifadeonkeypressNewYellow") as Storyboard;
            }
            else if (loopColorIndex == 4)
            {
                animationLight = this.FindResource("anifadeonkeypressNewBlue") as Storyboard;
            }
            else if (loopColorIndex == 5)
            {
                animationLight = this.FindResource("anifadeonkeypressNewLightBlue") as Storyboard;
            }
            else if (loopColorIndex == 6)
            {
                animationLight = this.FindResource("anifadeonkeypressNewPurple") as Storyboard;
            }
            else if (loopColorIndex == 7)
            {
                animationLight = this.FindResource("anifadeonkeypressNewWhite") as Storyboard;
            }
            else
                animationLight = this.FindResource("anifadeonkeypressNew") as Storyboard;
            animationLight.Begin();

        }

        public void LoadProfileLightEffect(int nowProfile)
        {

            LightAction.LoadProfileLightEffect(nowProfile);
        }

        public void stopStoryboard()
        {
            // The loop flags are cleared before any abort. The rainbow and circle threads then
            // leave their loops at the next check even if an abort below fails.
            doRainbow = false;
            doCircle = false;
            doRaindrop = false;
            myStoryboard.stopMarquee();
            myStoryboard.stopRain();
            myStoryboard.stopWave();
            // Each thread is aborted and its field nulled, so the matching start method can create
            // a new one. When the field is already null, the exception is swallowed and nothing
            // else changes.
            try
            {
                rainbowmarqueeThread.Abort();
                rainbowmarqueeThread = null;
            }
            catch { }
            try
            {
                rainbowmarqueeThread2.Abort();
                rainbowmarqueeThread2 = null;
            }
            catch { }
            try
            {
                rainbowmarqueeThread3.Abort();
                rainbowmarqueeThread3 = null;
            }
            catch { }
            try
            {
                rainbowmarqueeThread4.Abort();
                rainbowmarqueeThread4 = null;
            }
            catch { }
            try
            {
                rainbowmarqueeThread5.Abort();
                rainbowmarqueeThread5 = null;
            }
            catch { }
            try
            {
                rainbowmarqueeThread6.Abort();
                rainbowmarqueeThread6 = null;
            }
            catch { }
            try
            {
                circlemarqueeThread.Abort();
                circlemarqueeThread = null;
            }
            catch { }
            // Hides every preview overlay and resets the rotate transform, so the next effect
            // starts from a bare keyboard image.
            gridWave.Visibility = System.Windows.Visibility.Hidden;
            gridWave2.Visibility = System.Windows.Visibility.Hidden;
            gridRotate.Visibility = System.Windows.Visibility.Hidden;
            borderRotate.Visibility = System.Windows.Visibility.Hidden;
            neonGrid.Visibility = System.Windows.Visibility.Hidden;
            hedgeGrid.Visibility = System.Windows.Visibility.Hidden;
            rippleEllipse.Stroke = Brushes.Transparent;
            rippleEllipse1.Stroke = Brushes.Transparent;
            gridRotate.RenderTransform = null;

            if (animationLight != null)
            {
                animationLight.Stop();
                animationLight = null;
            }

            // Disables only the repeating effect timers. rainbowTimer and rainbowAbortTimer stay
            // as they are, which lets the slider handlers call this method and then schedule a
            // restart.
            neonTimer.Enabled = false;
            rainTimer.Enabled = false;
            fadeTimer.Enabled = false;
            fadekeypressTimer.Enabled = false;
            flashKeyTimer.Enabled = false;
            rippleTimer.Enabled = false;
            loopColorTimer.Enabled = false;
            circleMarqueeTimer.Enabled = false;
            HedgeTimer.Enabled = false;
            myHelper.setBreathNormal();
            breathingGrid.Background = Brushes.Transparent;
            breathingGrid.Visibility = System.Windows.Visibility.Hidden;
            breathingGrid.Opacity = 1;
            // The breathing thread is aborted last, after its grid is hidden and reset.
            try
            {
                breathingThread.Abort();
                breathingThread = null;
            }
            catch { }


        }

        private void circleMarqueeTimer_Tick(object sender, EventArgs e)
        {
            // Ten-second colour cycle for the random circle marquee. It uses the same 1..7 index
            // as the other timers, with the colours tested out of order and index 1 falling to
            // red.
            loopColorIndex++;
            if (loopColorIndex > 7)
            {
                loopColorIndex = 1;
            }

            if (loopColorIndex == 3)
            {
                animationLight = this.FindResource("circlemarqueeAniYellow") as Storyboard;

            }
            else if (loopColorIndex == 7)
            {
                animationLight = this.FindResource("circlemarqueeAniWhite") as Storyboard;

            }
            else if (loopColorIndex == 6)
            {
                animationLight = this.FindResource("circlemarqueeAniPurple") as Storyboard;

            }
            else if (loopColorIndex == 5)
            {
                animationLight = this.FindResource("circlemarqueeAniOrange") as Storyboard;

            }
            else if (loopColorIndex == 2)
            {
                animationLight = this.FindResource("circlemarqueeAniGreen") as Storyboard;

            }
            else if (loopColorIndex == 4)
            {
                animationLight = this.FindResource("circlemarqueeAniBlue") as Storyboard;

            }
            else
                animationLight = this.FindResource("circlemarqueeAniRed") as Storyboard;
            animationLight.Begin();

        }

        private void HedgeTimer_Tick(object sender, EventArgs e)
        {
            LightAction.doHedgeAnimation();
        }

        public void startRippleAni()
        {
            // Colours both ellipses with the picked colour and leaves the ripple storyboard in
            // animationLight, where rippleTimer_Tick expects to find it.
            rippleEllipse.Stroke = Bench.convert2Color(newColorPicked);
            rippleEllipse1.Stroke = Bench.convert2Color(newColorPicked);
            animationLight = this.FindResource("aniRippleEllipse") as Storyboard;
            animationLight.Begin();
        }

        /// <summary>
        /// Starts the preview for the current effect. Branches are tested in order and the first
        /// match wins. Almost every branch first sends colour 8 to the keyboard through the helper,
        /// then drives the on-screen animation. Callers are expected to have run stopStoryboard
        /// first.
        /// </summary>
        public void beginLightStoryboard()
        {
            if (Bench.CheckLightType("static"))
            {
                // Static with random colour: shows the current loop colour (wrapping above 7 to
                // 1), advances the index, starts the four-second loopColorTimer and reapplies the
                // brightness from s1Value. Other static colours need nothing here.
                if (_Window1.newColorPicked == 8)
                {
                    if (_Window1.loopColorIndex > 7)
                        _Window1.loopColorIndex = 1;
                    myHelper.setKeyboardColor(_Window1.loopColorIndex);
                    _Window1.loopColorIndex++;
                    _Window1.loopColorTimer.Enabled = true;
                    double br = _Window1.s1Value.Value;
                    _Window1.myHelper.setKeyboardOpacity(br);  
                 }
            }
            else if (Bench.CheckLightType("breathing"))
            {
                // Colour 9 only zeroes the brightness slider. Any other colour restarts breathing
                // from step 0, in random mode exactly when the colour is 8.
                if (newColorPicked != 9)
                {
                    breathingColorIndex = 0;
                    breathingOpacityIndex = 0;
                    if (newColorPicked == 8)
                    {
                        bBreathingRandom = true;
                    }
                    else
                        bBreathingRandom = false;
                    doBreathingAnimation();
                }
                else
                    Bench.setBrightnessSliderUi(0);
            }
            else if (Bench.CheckLightType("wave"))
            {
                // Directions 1 and 2 show the horizontal wave grid, any other direction the
                // 90-degree one. The gradient colours are cached once per brush and reused on
                // later starts.
                myHelper.setKeyboardColor(8);
                if (newDirection == 1 || newDirection == 2)
                {
                    gridWave.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    gridWave2.Visibility = System.Windows.Visibility.Visible;
                }
                if (wavebrush1 == null)
                {
                    wavebrush1 = (LinearGradientBrush)this.Resources["MyGradient"];
                    colors1 = new Color[wavebrush1.GradientStops.Count];
                    for (int i = 0; i < wavebrush1.GradientStops.Count; i++)
                    {
                        colors1[i] = wavebrush1.GradientStops[i].Color;
                    }
                }
                if (wavebrush2 == null)
                {

                    wavebrush2 = (LinearGradientBrush)this.Resources["MyGradient90"];
                    colors2 = new Color[wavebrush2.GradientStops.Count];
                    for (int i = 0; i < wavebrush2.GradientStops.Count; i++)
                    {
                        colors2[i] = wavebrush2.GradientStops[i].Color;
                    }
                }
                Bench.ChangeWaveUi();
                doWaveAnimation();


            }
            else if (Bench.CheckLightType("FADE ON KEYPRESS"))
            {

                // Keypress effects only set the keyboard colour here. Their animation is triggered
                // per key from WndProc.
                myHelper.setKeyboardColor(8);

            }
            else if (Bench.CheckLightType("RIPPLE"))
            {
                myHelper.setKeyboardColor(8);
            }
            else if (Bench.CheckLightType("FLASH ON KEYPRESS"))
            {
                myHelper.setKeyboardColor(8);
            }
            else if (Bench.CheckLightType("marquee"))
            {
                // Random marquee starts from red. The storyboard helper runs the marquee itself.
                myHelper.setKeyboardColor(8);
                if (newColorPicked == 8)  // this is for random marquee
                {
                    backgroundBrushMarquee = Brushes.Red;
                }

                doMarqueeThread();
            }
            else if (Bench.CheckLightType("RAINBOW MARQUEE"))
            {
                // Only the first rainbow thread starts here. It sets the speed and palette that
                // the other five threads reuse when started elsewhere.
                myHelper.setKeyboardColor(8);
                existRainbowThreads = true;
                Bench.ChangeMarqueeUi();
                doRainbowmarqueeThread();
            }
            else if (Bench.CheckLightType("neon"))
            {
                // The first neon step runs immediately, and neonTimer repeats it every five
                // seconds.
                myHelper.setKeyboardColor(8);
                neonGrid.Visibility = System.Windows.Visibility.Visible;
                Bench.ChangeNeonUi();
                doNeonAnimation();
                neonTimer.Enabled = true;
            }
            else if (Bench.CheckLightType("CIRCLE MARQUEE"))
            {
                // Colour 9 stops after setting the colour. Colour 8 plays the orange storyboard
                // and lets circleMarqueeTimer cycle colours every ten seconds from index 1. Any
                // other colour runs the stepping thread.
                myHelper.setKeyboardColor(8);
                if (newColorPicked == 9)
                {
                    return;
                }
                if (newColorPicked == 8)
                {
                    loopColorIndex = 1;
                    animationLight = this.FindResource("circlemarqueeAniOrange") as Storyboard;
                    animationLight.Begin();
                    circleMarqueeTimer.Enabled = true;
                    return;
                }
                doCirclemarqueeThread();
            }
            else if (Bench.CheckLightType("raindrop"))
            {

                myHelper.setKeyboardColor(8);
                Bench.ChangeRaindropUi();
                doRainAnimation();
            }
            else if (Bench.CheckLightType("hedge"))
            {
                hedgeGrid.Visibility = System.Windows.Visibility.Visible;
                myHelper.setKeyboardColor(8);
                Bench.ChangeHedgeUi();
                _boxL.Background = Bench.convert2Color(newColorPicked);
                _boxR.Background = Bench.convert2Color(newColorPicked);

                // The speed slider divided by ten picks one of eleven storyboards. For example, 47
                // gives 4. A value outside 0..109 matches no case and leaves animationLight
                // unchanged, which after stopStoryboard is null.
                int intSpeed = (int)(_Window1.sSpeedValue.Value / 10);
                switch (intSpeed)
                {
                    case 0:
                        animationLight = this.FindResource("HedgeMarqueeAni0") as Storyboard;
                        break;
                    case 1:
                        animationLight = this.FindResource("HedgeMarqueeAni1") as Storyboard;
                        break;
                    case 2:
                        animationLight = this.FindResource("HedgeMarqueeAni2") as Storyboard;
                        break;
                    case 3:
                        animationLight = this.FindResource("HedgeMarqueeAni3") as Storyboard;
                        break;
                    case 4:
                        animationLight = this.FindResource("HedgeMarqueeAni4") as Storyboard;
                        break;
                    case 5:
                        animationLight = this.FindResource("HedgeMarqueeAni5") as Storyboard;
                        break;
                    case 6:
                        animationLight = this.FindResource("HedgeMarqueeAni6") as Storyboard;
                        break;
                    case 7:
                        animationLight = this.FindResource("HedgeMarqueeAni7") as Storyboard;
                        break;
                    case 8:
                        animationLight = this.FindResource("HedgeMarqueeAni8") as Storyboard;
                        break;
                    case 9:
                        animationLight = this.FindResource("HedgeMarqueeAni9") as Storyboard;
                        break;
                    case 10:
                        animationLight = this.FindResource("HedgeMarqueeAni10") as Storyboard;
                        break;
                }
                animationLight.RepeatBehavior = RepeatBehavior.Forever;
                // In random mode HedgeTimer hands control to LightAction every 3.5 seconds.
                if (newColorPicked == 8)
                    HedgeTimer.Enabled = true;
                // At zero brightness no animation starts and both boxes are cleared instead.
                if (Bench.getBrightnessFromSliderUi() != 0)
                    animationLight.Begin();
                else
                {
                    myHelper.setKeyboardColor(8);
                    _boxL.Background = Brushes.Transparent;
                    _boxR.Background = Brushes.Transparent;
                }
            }
            else if (Bench.CheckLightType("rotate"))
            {
                // Shows the rotating grid and starts its endless rotation at the current speed and
                // direction.
                myHelper.setKeyboardColor(8);
                Bench.ChangeRotateUi();
                gridRotate.Visibility = System.Windows.Visibility.Visible;
                borderRotate.Visibility = System.Windows.Visibility.Visible;


                doRotateAnimation();
            }
            else if (Bench.CheckLightType("csutom"))
            {
            }
        }

        private void doCirclemarqueeThread()
        {
            // Prepares the circle marquee, then starts the thread only if none exists. The counter
            // is reset and doCircle set before Start, so the loop runs from its first check.
            LightAction.prepareCircleMarquee();
            try
            {
                if (circlemarqueeThread == null)
                {
                    circlemarqueeThread = new Thread(new ThreadStart(circlemarqueeThreadMain));
                    circlemarqueeThread.Name = "MyciclemarqueeThread";
                    circlemarqueeThread.IsBackground = true;
                    marqueeIndex = 0;
                    doCircle = true;
                    circlemarqueeThread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Each step runs on the UI thread, then sleeps marqueeSpeed minus 30 ms. A speed change
        /// therefore takes effect on the next step without a restart. Exceptions from the helper
        /// are swallowed, but the step still advances.
        /// </summary>
        void circlemarqueeThreadMain()
        {

            while (doCircle)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    try
                    {
                        LightHelper.setUiAnimationCircleMarquee(marqueeIndex, backgroundBrushMarquee);
                    }
                    catch { }

                    marqueeIndex++;
                }));

                Thread.Sleep(marqueeSpeed-30);
            }
        }
        /// <summary>
        /// The storyboard helper runs these three effects itself. stopStoryboard stops them through
        /// the same object.
        /// </summary>
        public void doWaveAnimation()
        {
            myStoryboard.doStoryboard(FusionLightEffect.Wave);
        }

        private void doRainAnimation()
        {
            myStoryboard.doStoryboard(FusionLightEffect.Raindrop);

        }

        private void doMarqueeThread()
        {
            myStoryboard.doStoryboard(FusionLightEffect.Marquee);

        }

        /// <summary>
        /// Sleep in milliseconds between rainbow steps, shared by all six rainbow threads. It stays
        /// at 30 until changeRainbowMarqueeSpeed first runs.
        /// </summary>
        static int rainbowmarqueeSpeed = 30; // the ms of delay. less for more faster.

        /// <summary>
        /// Maps the speed slider divided by ten to a delay: 0 gives 250 ms, falling to 60 ms at 10.
        /// For example, slider 35 gives 3 and 140 ms. Values outside 0..10 keep the previous delay.
        /// </summary>
        private void changeRainbowMarqueeSpeed()
        {
            int intSpeed = (int)(sSpeedValue.Value / 10);
            switch (intSpeed)
            {
                case 0:
                    rainbowmarqueeSpeed = 250;
                    break;
                case 1:
                    rainbowmarqueeSpeed = 180;
                    break;
                case 2:
                    rainbowmarqueeSpeed = 160;
                    break;
                case 3:
                    rainbowmarqueeSpeed = 140;
                    break;
                case 4:
                    rainbowmarqueeSpeed = 130;
                    break;
                case 5:
                    rainbowmarqueeSpeed = 120;
                    break;
                case 6:
                    rainbowmarqueeSpeed = 110;
                    break;
                case 7:
                    rainbowmarqueeSpeed = 100;
                    break;
                case 8:
                    rainbowmarqueeSpeed = 90;
                    break;
                case 9:
                    rainbowmarqueeSpeed = 80;
                    break;
                case 10:
                    rainbowmarqueeSpeed = 60;
                    break;
            }
        }

        private Thread rainbowmarqueeThread = null;
        /// <summary>
        /// Static flags shared by every instance thread. Clearing doRainbow stops all six rainbow
        /// loops at their next check.
        /// </summary>
        public static bool doRainbow = false;
        public static bool doCircle = false;
        public int rainColorIndex;
        public int rainbowmarqueeIndex;

        /// <summary>
        /// Recomputes the delay, resets both counters and refills the palette before starting the
        /// thread. The thread starts only when its field is null, so a second call without
        /// stopStoryboard only resets the counters and palette.
        /// </summary>
        private void doRainbowmarqueeThread()
        {
            changeRainbowMarqueeSpeed();
            rainbowmarqueeIndex = 0;
            rainbowIndex = 0;
            rainbowBrush[0] = Brushes.Red;
            rainbowBrush[1] = Brushes.Green;
            rainbowBrush[2] = Brushes.Yellow;
            rainbowBrush[3] = Brushes.Blue;
            rainbowBrush[4] = Brushes.Orange;
            rainbowBrush[5] = Brushes.Purple;
            rainbowBrush[6] = Brushes.White;
            try
            {
                if (rainbowmarqueeThread == null)
                {
                    rainbowmarqueeThread = new Thread(new ThreadStart(rainbowmarqueeThreadMain));
                    rainbowmarqueeThread.Name = "MyNewThreadRainbow";
                    rainbowmarqueeThread.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Passes the step counter and the colour counter to LightHelper on the UI thread, then
        /// sleeps for the shared delay. Both counters only ever increase, and helper exceptions are
        /// swallowed without stopping the loop.
        /// </summary>
        void rainbowmarqueeThreadMain()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee(rainbowmarqueeIndex, rainbowIndex);
                    }
                    catch { }
                    rainbowmarqueeIndex++;
                    rainbowIndex++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }
        /// <MD> 
        /// used for rainbow marquee
        /// </MD>
        private int rainbowmarqueeIndex2;
        private int rainbowIndex2;
        /// <summary>
        /// Second rainbow thread. Unlike the first, it sets neither the speed nor the palette, so
        /// it uses whatever the last doRainbowmarqueeThread call left.
        /// </summary>
        public void doRainbowmarqueeThread2()
        {
            rainbowmarqueeIndex2 = 0;
            rainbowIndex2 = 0;
            try
            {
                if (rainbowmarqueeThread2 == null)
                {
                    rainbowmarqueeThread2 = new Thread(new ThreadStart(rainbowmarqueeThreadMain2));
                    rainbowmarqueeThread2.Name = "MyNewThreadRainbow2";
                    rainbowmarqueeThread2.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread2.Start();
                }
            }
            catch { }
        }
        private Thread rainbowmarqueeThread2 = null;

        /// <summary>
        /// Same loop as the first rainbow thread, but it updates the second rainbow variant with
        /// its own counters.
        /// </summary>
        void rainbowmarqueeThreadMain2()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee2(rainbowmarqueeIndex2, rainbowIndex2);
                    }
                    catch { }
                    rainbowmarqueeIndex2++;
                    rainbowIndex2++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }
        /// <MD> 
        /// used for rainbow marquee
        /// </MD>
        private int rainbowmarqueeIndex3;
        private int rainbowIndex3;
        /// <summary>
        /// Third rainbow thread, started like the second and sharing its delay and doRainbow flag.
        /// </summary>
        public void doRainbowmarqueeThread3()
        {
            rainbowmarqueeIndex3 = 0;
            rainbowIndex3 = 0;
            try
            {
                if (rainbowmarqueeThread3 == null)
                {
                    rainbowmarqueeThread3 = new Thread(new ThreadStart(rainbowmarqueeThreadMain3));
                    rainbowmarqueeThread3.Name = "MyNewThreadRainbow3";
                    rainbowmarqueeThread3.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread3.Start();
                }
            }
            catch { }
        }
        public Thread rainbowmarqueeThread3 = null;

        /// <summary>
        /// Loop for the third variant, with its own counters and the shared delay.
        /// </summary>
        void rainbowmarqueeThreadMain3()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee3(rainbowmarqueeIndex3, rainbowIndex3);
                    }
                    catch { }
                    rainbowmarqueeIndex3++;
                    rainbowIndex3++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }
        /// <MD> 
        /// used for rainbow marquee
        /// </MD>
        private int rainbowmarqueeIndex4;
        private int rainbowIndex4;
        /// <summary>
        /// Fourth rainbow thread, with the same start rules as the second.
        /// </summary>
        public void doRainbowmarqueeThread4()
        {
            rainbowmarqueeIndex4 = 0;
            rainbowIndex4 = 0;
            try
            {
                if (rainbowmarqueeThread4 == null)
                {
                    rainbowmarqueeThread4 = new Thread(new ThreadStart(rainbowmarqueeThreadMain4));
                    rainbowmarqueeThread4.Name = "MyNewThreadRainbow4";
                    rainbowmarqueeThread4.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread4.Start();
                }
            }
            catch { }
        }
        public Thread rainbowmarqueeThread4 = null;

        /// <summary>
        /// Loop for the fourth variant, stopped through the shared doRainbow flag.
        /// </summary>
        void rainbowmarqueeThreadMain4()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee4(rainbowmarqueeIndex4, rainbowIndex4);
                    }
                    catch { }
                    rainbowmarqueeIndex4++;
                    rainbowIndex4++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }
        /// <MD> 
        /// used for rainbow marquee
        /// </MD>
        private int rainbowmarqueeIndex5;
        private int rainbowIndex5;
        /// <summary>
        /// Fifth rainbow thread, with the same start rules as the second.
        /// </summary>
        public void doRainbowmarqueeThread5()
        {
            rainbowmarqueeIndex5 = 0;
            rainbowIndex5 = 0;
            try
            {
                if (rainbowmarqueeThread5 == null)
                {
                    rainbowmarqueeThread5 = new Thread(new ThreadStart(rainbowmarqueeThreadMain5));
                    rainbowmarqueeThread5.Name = "MyNewThreadRainbow5";
                    rainbowmarqueeThread5.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread5.Start();
                }
            }
            catch { }
        }
        public Thread rainbowmarqueeThread5 = null;

        /// <summary>
        /// Loop for the fifth variant, with its own counters and the shared delay.
        /// </summary>
        void rainbowmarqueeThreadMain5()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee5(rainbowmarqueeIndex5, rainbowIndex5);
                    }
                    catch { }
                    rainbowmarqueeIndex5++;
                    rainbowIndex5++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }
        /// <MD> 
        /// used for rainbow marquee
        /// </MD>
        private int rainbowmarqueeIndex6;
        private int rainbowIndex6;
        /// <summary>
        /// Sixth rainbow thread, with the same start rules as the second.
        /// </summary>
        public void doRainbowmarqueeThread6()
        {
            rainbowmarqueeIndex6 = 0;
            rainbowIndex6 = 0;
            try
            {
                if (rainbowmarqueeThread6 == null)
                {
                    rainbowmarqueeThread6 = new Thread(new ThreadStart(rainbowmarqueeThreadMain6));
                    rainbowmarqueeThread6.Name = "MyNewThreadRainbow6";
                    rainbowmarqueeThread6.IsBackground = true;
                    doRainbow = true;
                    rainbowmarqueeThread6.Start();
                }
            }
            catch { }
        }
        public Thread rainbowmarqueeThread6 = null;

        /// <summary>
        /// Loop for the sixth variant, stopped with the others when doRainbow is cleared.
        /// </summary>
        void rainbowmarqueeThreadMain6()
        {

            while (doRainbow)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                    try
                    {
                        LightHelper.setUiAnimationRainbowMarquee6(rainbowmarqueeIndex6, rainbowIndex6);
                    }
                    catch { }
                    rainbowmarqueeIndex6++;
                    rainbowIndex6++;
                    
                }));
                Thread.Sleep(rainbowmarqueeSpeed);
            }
        }

        // ********* SWITCH GAME AFTER CHANGED PROFILE *********
        public bool switchGameMode()
        {
            // Checks game slots 1 to 8 and selects the first one the service reports active; the
            // combo index is one less than the slot. It returns false, leaving the selection
            // alone, when none matches.
            for (int i = 1; i < 9; i++)
            {
                if (myService.checkGamePicMode(i) == true)
                {
                    myGameList.combo_Game.SelectedIndex = (i - 1);
                    return true;
                }
            }

            return false;
        }


        private void fadekeypressTimer_Tick(object sender, EventArgs e)
        {
            // One-shot, two seconds. It starts the default fade storyboard repeating forever and
            // leaves it in animationLight.
            fadekeypressTimer.Enabled = false;
            animationLight = this.FindResource("anifadeonkeypressNew") as Storyboard;
            animationLight.RepeatBehavior = RepeatBehavior.Forever;
            animationLight.Begin();
        }

        // close setting fusion application
        public void closeFusionSetting()
        {
            // Hides rather than closes the form, so setting_click can reuse it. It assumes the
            // form was created, which happens only in setting_click.
            settingForm.Hide();
        }

        public Process LoadingProcess1;

        // ********* KILL PROCESS *********
        public void killProcess()
        {
            // Kills the second helper process if one was recorded. Errors from a process that has
            // already exited are swallowed.
            try
            {
                if (LoadingProcess1 != null)
                {
                    LoadingProcess1.Kill();
                }
            }
            catch { }
        }

        public void autoShutDown()
        {
            // Same ending as close_click: save the current profile's matrix if the keyboard is
            // present, then exit at once.
            if (myService.existKeyboard())
            {
                myService.saveCurrentProfileKeyMatrix(currentProfile);
            }
            System.Environment.Exit(0);
        }


        private firmwareCaution firmwareForm;

        // ********* DOWNLOAD FIRMWARE *********
        public void doUpdateFirmware()
        {
            // Downloads the version list synchronously into the working directory, blocking the UI
            // thread. If the download fails, it sets updateMode to "disconnect", shows the caution
            // dialog modally over this window and returns.
            string url = "https://driverupdate.example/key/";
            string filename = "ver-file-list.txt";
            string tempStr = null;
            WebClient wc = new WebClient();
            tempStr = url + filename;

            try
            {
                wc.DownloadFile(tempStr, filename);
            }
            catch
            {
                this.updateMode = "disconnect";
                if (firmwareForm == null)
                {
                    firmwareForm = new firmwareCaution();
                }
                firmwareForm.Owner = this;
                Native.XPos = this.Left;
                Native.YPos = this.Top;
                firmwareForm.changePos();
                firmwareForm.ShowDialog();
                return;
            }
            string str = "0";
            string newestFw = string.Empty;
            string newestApp = string.Empty;
            string currentFw = string.Empty;
            string currentApp = string.Empty;
            if (!File.Exists("ver-file-list.txt"))
            {
                return;
            }
            // Reads lines until the first one containing "lormedex", compared case-sensitively. If
            // none is found, str ends as null and the method returns without comparing.
            using (StreamReader objStreamReader = new StreamReader("ver-file-list.txt"))
            {
                while ((str = objStreamReader.ReadLine()) != null)
                {
                    if (str.Contains("lormedex"))
                    {
                        break;
                    }
                }
            }
            if (str == null || !str.Contains("|"))
            {
                return;
            }
            // The line needs at least six '|' fields. Field 1 holds the newest firmware for
            // displayed versions containing "1.1." or "1.2.", field 3 for all others, and field 5
            // the newest app version. Dots are removed, so "1.3.02" becomes "1302". A shorter line
            // throws IndexOutOfRangeException.
            string[] tempArray = str.Split('|');
            if (fwv.Text.Contains("1.1.") || fwv.Text.Contains("1.2."))
            {
                newestFw = tempArray[1].Replace(".", "");
            }
            else
            {
                newestFw = tempArray[3].Replace(".", "");
            }
            newestApp = tempArray[5].Replace(".", "");
            // The current versions are the last five characters of the displayed texts, so both
            // texts must be longer than five characters. For example, "Ver. 2.0.1" gives "2.0.1"
            // and then 201. The comparison is numeric, so "2.1.0" (210) counts as newer than
            // "2.0.9" (209).
            int fwNum = fwv.Text.Length;
            int appNum = appv.Text.Length;
            if (fwNum <= 5 || appNum <= 5)
            {
                return;
            }
            currentFw = fwv.Text.Substring(fwNum - 5, 5);

            currentFw = currentFw.Replace(".", "");

            /* to save app ver from main GUI */
            currentApp = appv.Text.Substring(appNum - 5, 5);
            // Nothing happens unless appVer.txt already exists at the fixed install path. It is
            // then overwritten with the current app version, dots included, before the comparison.
            if (!File.Exists(@"C:\Program Files (x86)\LormeDex\appVer.txt"))
            {
                return;
            }
            else
            {
                StreamWriter appVerWriter = new StreamWriter(@"C:\Program Files (x86)\LormeDex\appVer.txt");
                using (appVerWriter)
                {
                    appVerWriter.WriteLine(currentApp);

                    currentApp = currentApp.Replace(".", "");

                    // If either the app or the firmware number is higher upstream, the updater
                    // downloads asynchronously to the public documents folder while the overlay
                    // blocks input. Otherwise the "already current" message is shown.
                    if (Convert.ToInt32(newestApp) > Convert.ToInt32(currentApp)
                         || Convert.ToInt32(newestFw) > Convert.ToInt32(currentFw))
                    {
                        WebClient wc_update_fw = new WebClient();
                        filename = "Norrano_AppFw_Update.exe";
                        tempStr = url + filename;
                        blockGlobal.Visibility = System.Windows.Visibility.Visible;
                        wc_update_fw.DownloadFileCompleted += CompletedFW;
                        wc_update_fw.DownloadFileAsync(new Uri(tempStr), @"C:\Users\Public\Documents\Norrano_AppFw_Update.exe");
                    }
                    else
                    {
                        MessageBox.Show(Native.already);
                    }

                }
            }
        }

        /// <summary>
        /// Runs when the async download finishes. On error or cancellation, it hides the overlay
        /// and shows the error text. On success, it starts the downloaded updater, hides the
        /// overlay and exits through autoShutDown, saving the current profile first.
        /// </summary>
        private void CompletedFW(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                _Window1.blockGlobal.Visibility = System.Windows.Visibility.Hidden;
                MessageBox.Show(Native.Error);
                return;
            }
            Process.Start(@"C:\Users\Public\Documents\Norrano_AppFw_Update.exe");
            _Window1.blockGlobal.Visibility = System.Windows.Visibility.Hidden;
            _Window1.autoShutDown();
        }

        // ********* OPEN SETTINGS *********
        private void setting_click(object sender, RoutedEventArgs e)
        {
            // Created on first use, positioned from this window's location and shown modally, so
            // this handler blocks until the dialog closes.
            if (settingForm == null)
            {
                settingForm = new FusionSetting();
            }
            Native.XPos = this.Left;
            Native.YPos = this.Top;
            settingForm.changePos();
            settingForm.setVisible(true);
            settingForm.ShowDialog();
        }

        // ********* MINIMIZE MAIN WINDOW *********
        private void minimize_click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        // ********* NEON ANIMATION TIME *********
        private void neonTimer_Tick(object sender, EventArgs s)
        {
            doNeonAnimation();
        }

        // ********* NEON ANIMATION *********
        private void doNeonAnimation()
        {
            // Steps through a ring of seven colours, wrapping the index above 6 to 0. Each call
            // paints a fresh brush in the current colour and animates it toward the next. The
            // duration is 11 minus slider/10 seconds: slider 0 gives 11 s, 47 gives 7 s and 100
            // gives 1 s. Since neonTimer calls again every five seconds, longer fades are replaced
            // before they finish.
            if (neonColorIndex > 6)
                neonColorIndex = 0;
            System.Windows.Media.Animation.ColorAnimation ca = new ColorAnimation();
            ca.From = Colors.Orange;
            ca.To = Colors.Gray;
            switch (neonColorIndex)
            {
                case 0:
                    ca.From = Colors.Red;
                    ca.To = Colors.Green;
                    neonGrid.Background = new SolidColorBrush(Colors.Red);
                    break;
                case 1:
                    ca.From = Colors.Green;
                    ca.To = Colors.Blue;
                    neonGrid.Background = new SolidColorBrush(Colors.Green);
                    break;
                case 2:
                    ca.From = Colors.Blue;
                    ca.To = Colors.Yellow;
                    neonGrid.Background = new SolidColorBrush(Colors.Blue);
                    break;
                case 3:
                    ca.From = Colors.Yellow;
                    ca.To = Colors.LightBlue;
                    neonGrid.Background = new SolidColorBrush(Colors.Yellow);
                    break;
                case 4:
                    ca.From = Colors.LightBlue;
                    ca.To = Colors.White;
                    neonGrid.Background = new SolidColorBrush(Colors.LightBlue);
                    break;
                case 5:
                    ca.From = Colors.White;
                    ca.To = Colors.Purple;
                    neonGrid.Background = new SolidColorBrush(Colors.White);
                    break;
                case 6:
                    ca.From = Colors.Purple;
                    ca.To = Colors.Red;
                    neonGrid.Background = new SolidColorBrush(Colors.Purple);
                    break;
            }
            int intSpeed = 0;

            intSpeed = (int)(_Window1.sSpeedValue.Value / 10);
            intSpeed = 10 - intSpeed + 1;

            ca.Duration = new Duration(TimeSpan.FromSeconds(intSpeed));
            neonGrid.Background.BeginAnimation(SolidColorBrush.ColorProperty, ca);
            neonColorIndex++;
        }

        // ********* RAIN ANIMATION TIME *********
        private void rainTimer_Tick(object sender, EventArgs e)
        {
            doRainAnimation();
        }

        // ********* HEDGE EFFECT SETTING DIRECTION RIGHT *********
        private void right_Click(object sender, RoutedEventArgs e)
        {
            // Direction codes used by the direction buttons: right 1, left 2, up 3, down 4. The
            // rotate buttons reuse 3 for clockwise and 4 for anticlockwise. Each handler stores
            // the code in tmpDirection and then calls virtualSave.
            dirR.Source = dirRightOn;
            dirL.Source = dirLeftOff;
            dirU.Source = dirUpOff;
            dirD.Source = dirDownOff;
            tmpDirection = 1;
            myService.virtualSave();
        }

        // ********* HEDGE EFFECT SETTING DIRECTION UP *********
        private void up_Click(object sender, RoutedEventArgs e)
        {
            dirR.Source = dirRightOff;
            dirL.Source = dirLeftOff;
            dirU.Source = dirUpOn;
            dirD.Source = dirDownOff;
            tmpDirection = 3;
            myService.virtualSave();
        }

        // ********* HEDGE EFFECT SETTING DIRECTION LEFT *********
        private void left_Click(object sender, RoutedEventArgs e)
        {
            dirR.Source = dirRightOff;
            dirL.Source = dirLeftOn;
            dirU.Source = dirUpOff;
            dirD.Source = dirDownOff;
            tmpDirection = 2;
            myService.virtualSave();
        }

        // ********* HEDGE EFFECT SETTING DIRECTION DOWN *********
        private void down_Click(object sender, RoutedEventArgs e)
        {
            dirR.Source = dirRightOff;
            dirL.Source = dirLeftOff;
            dirU.Source = dirUpOff;
            dirD.Source = dirDownOn;
            tmpDirection = 4;
            myService.virtualSave();
        }

        private void clockwise_Click(object sender, RoutedEventArgs e)
        {
            dirCW.Source = dirClockwiseOn;
            dirACW.Source = dirAntiClockwiseOff;
            tmpDirection = 3;
            myService.virtualSave();
        }

        private void anticlockwise_Click(object sender, RoutedEventArgs e)
        {
            dirCW.Source = dirClockwiseOff;
            dirACW.Source = dirAntiClockwiseOn;
            tmpDirection = 4;
            myService.virtualSave();
        }

        /// <summary>
        /// The speed slider divided by ten picks the time per turn, from 1.6 s at 0 to 0.5 s at 10.
        /// Directions 1 and 3 animate 0 to 360 degrees, which turns clockwise in WPF; any other
        /// direction runs 360 to 0. Rotation is about the grid's centre and repeats forever.
        /// </summary>
        public void doRotateAnimation()
        {

            double durationSec = 1;
            int intSpeed = (int)(_Window1.sSpeedValue.Value / 10);
            switch (intSpeed)
            {
                case 0:
                    durationSec = 1.6;
                    break;
                case 1:
                    durationSec = 1.5;
                    break;
                case 2:
                    durationSec = 1.4;
                    break;
                case 3:
                    durationSec = 1.3;
                    break;
                case 4:
                    durationSec = 1.2;
                    break;
                case 5:
                    durationSec = 1.1;
                    break;
                case 6:
                    durationSec = 1;
                    break;
                case 7:
                    durationSec = 0.9;
                    break;
                case 8:
                    durationSec = 0.8;
                    break;
                case 9:
                    durationSec = 0.7;
                    break;
                case 10:
                    durationSec = 0.5;
                    break;
            }
            DoubleAnimation doubleanimation = new DoubleAnimation(360, 0, new Duration(TimeSpan.FromSeconds(durationSec)));
            if (newDirection == 1 || newDirection == 3)
                doubleanimation = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(durationSec)));
            // Planet orbit rotation
            RotateTransform rotateTransform = new RotateTransform();
            gridRotate.RenderTransform = rotateTransform;
            gridRotate.RenderTransformOrigin = new Point(0.5, 0.5);

            doubleanimation.RepeatBehavior = RepeatBehavior.Forever;

            // Central transform for all objects are inside orbit 
            rotateTransform.BeginAnimation(RotateTransform.AngleProperty, doubleanimation);
        }

        /// <summary>
        /// A rainbow marquee is stopped and restarted one second later by rainbowTimer so the new
        /// brightness applies. A ripple has both ellipses cleared and shrunk to zero width. The
        /// change is then saved and the colour radios refreshed.
        /// </summary>
        private void brightnessSlider_DragCompleted(object sender,MouseEventArgs e)
        {
            if (Bench.CheckLightType("rainbow marquee"))
            {
                stopStoryboard();
                rainbowTimer.Enabled = true;
            }
            else if(Bench.CheckLightType("ripple"))
            {
                rippleEllipse.Stroke = Brushes.Transparent;
                rippleEllipse1.Stroke = Brushes.Transparent;
                rippleEllipse.Width = 0;
                rippleEllipse1.Width = 0;
            }
            myService.virtualSave();
            Bench.updateRadioUiStatus();
        }

        /// <summary>
        /// Marquee and circle effects take a new step delay from the same eleven-entry table as the
        /// rainbow delay, and the step counter restarts. Rainbow effects are stopped and rebuilt a
        /// second later, which recomputes their delay. Every path then calls virtualSave.
        /// </summary>
        private void speedSlider_DragCompleted(object sender, MouseEventArgs e)
        {
            int intSpeed = (int)(sSpeedValue.Value / 10);
            if (myAnimationList.comboLightEffect.Text == "MARQUEE" || myAnimationList.comboLightEffect.Text.ToLower().Contains("circle"))
            {
                switch (intSpeed)
                {
                    case 0:
                        marqueeSpeed = 250;
                        break;
                    case 1:
                        marqueeSpeed = 180;
                        break;
                    case 2:
                        marqueeSpeed = 160;
                        break;
                    case 3:
                        marqueeSpeed = 140;
                        break;
                    case 4:
                        marqueeSpeed = 130;
                        break;
                    case 5:
                        marqueeSpeed = 120;
                        break;
                    case 6:
                        marqueeSpeed = 110;
                        break;
                    case 7:
                        marqueeSpeed = 100;
                        break;
                    case 8:
                        marqueeSpeed = 90;
                        break;
                    case 9:
                        marqueeSpeed = 80;
                        break;
                    case 10:
                        marqueeSpeed = 60;
                        break;
                }
                marqueeIndex = 0;
            }
            else if (myAnimationList.comboLightEffect.Text.ToLower().Contains("rainbow"))
            {
                stopStoryboard();
                rainbowTimer.Enabled = true;
            }
            myService.virtualSave();
        }

        private void rainbowTimer_Tick(object sender, EventArgs s)
        {
            // One-shot restart after a slider change. It resets the keyboard colour and rebuilds
            // the preview for the current effect.
            rainbowTimer.Enabled = false;
            myHelper.setKeyboardColor(8);
            beginLightStoryboard();
        }

        // ********* TIMER FOR TIMER CONTROL *********
        private void rainbowAbortTimer_Tick(object sender, EventArgs s)
        {
            // One-shot. The keypress effects restart their preview. Other effects just resend the
            // picked colour, and a CUSTOM effect also re-parses the picture matrix into
            // isPictureOff.
            rainbowAbortTimer.Enabled = false;
            if (myAnimationList.comboLightEffect.Text == "FADE ON KEYPRESS"
                || myAnimationList.comboLightEffect.Text == "FLASH ON KEYPRESS")
            {
                myHelper.setKeyboardColor(8);
                beginLightStoryboard();
                return;
            }
            myHelper.setKeyboardColor(newColorPicked);

            if (myAnimationList.comboLightEffect.Text.Contains("CUSTOM"))
            {
                isPictureOff = myService.parsePictureMatrix();
            }
        }

        // ********* RECORD KEYBAORD AND MOUSE *********    
        private void record_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes the macro list and shows the Record dialog modally. The dialog opens only
            // if its changePos returns true. isRecordForm is true only while the dialog is open,
            // which WndProc uses to choose which keyboard prompt to close.
            Native.XPos = this.Left;
            Native.YPos = this.Top;
            _Macros.Clear();
            myHelper.PopulateMacros();
            if (recordForm == null)
                recordForm = new Record();
            isRecordForm = true;
            if (recordForm.changePos())
                recordForm.ShowDialog();
            isRecordForm = false;
        }

        // ********* GENERATE COLOR FOR COLORS *********
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // The radio button's name drives both the UI update and the service call, so the names
            // in markup must match what the helper and service expect.
            RadioButton rb = sender as RadioButton;
            myHelper.changeColorRadioUI(rb.Name);
            myService.switchColorOnOffRandom(rb.Name);
        }

        private void colorSlider_DragCompleted(object sender, MouseEventArgs e)
        {
            Bench.colorSlider_DragCompleted();
        }

        private void modifyColorFields()
        {
            Bench.modifyColorFields();
        }

        // ********* SET COLOR FOR KEYBOARD BY RED *********  
        private void red_Change(object sender, KeyEventArgs e)
        {
            Bench.red_Change(e.Key);
        }

        // ********* SET COLOR FOR KEYBOARD BY GREEN *********  
        private void green_Change(object sender, KeyEventArgs e)
        {
            Bench.green_Change(e.Key);
        }

        // ********* SET COLOR FOR KEYBOARD BY BLUE *********  
        private void blue_Change(object sender, KeyEventArgs e)
        {
            Bench.blue_Change(e.Key);
        }

        // ********* SET COLOR FOR KEYBOARD BY NUMBER *********  
        private void num_Check(object sender, KeyEventArgs e)
        {
            // Marks every key other than a digit as handled so it goes no further. Backspace,
            // Delete and the arrow keys are rejected too.
            try
            {
                if (IsNumberKey(e.Key))
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            catch { }
        }

        // ********* SET NUMBER *********  
        private bool IsNumberKey(Key inKey)
        {
            // Accepts the top-row digits D0 to D9 and the keypad digits NumPad0 to NumPad9. This
            // relies on each range being contiguous in the Key enum.
            if (inKey < Key.D0 || inKey > Key.D9)
            {
                if (inKey < Key.NumPad0 || inKey > Key.NumPad9)
                {
                    return false;
                }
            }

            return true;
        }

        // ********* SET COLOR FOR KEYBOARD BY NUMBER OR CHAR *********  
        private void charnum_Check(object sender, KeyEventArgs e)
        {
            try
            {
                if (IsCharNumberKey(e.Key))
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            catch { }
        }

        // ********* SET NUMBER OR CHAR *********  
        private bool IsCharNumberKey(Key inKey)
        {
            return Bench.IsCharNumberKey(inKey);
        }

        // ********* FPR RGB COLOR CHANGE *********
        private void Rgb_Change(object sender, KeyEventArgs e)
        {
            Bench.Rgb_Change(e.Key);
        }

        // ********* LOOP COLOR FOR RANDOM STATIC LIGHT *********
        private void loopColorTimer_Tick(object sender, EventArgs e)
        {
            // The index is wrapped before use and advanced after, so each tick shows one colour of
            // the 1..7 cycle. For rotate, only the on-screen swatch is painted, with fixed RGB
            // values; for every other effect the colour goes to the keyboard.
            if (loopColorIndex > 7)
            {
                loopColorIndex = 1;
            }
            if (myAnimationList.comboLightEffect.Text.ToLower() == "rotate")
            {
                switch (loopColorIndex)
                {
                    case 1:
                        myColor.Background = Brushes.Red;
                        break;
                    case 2:
                        myColor.Background = Brushes.Yellow;
                        break;
                    case 3:
                        myColor.Background = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                        break;
                    case 4:
                        myColor.Background = new SolidColorBrush(Color.FromArgb(255, 236, 108, 0));
                        break;
                    case 5:
                        myColor.Background = new SolidColorBrush(Color.FromArgb(255, 77, 104, 215));
                        break;
                    case 6:
                        myColor.Background = new SolidColorBrush(Color.FromArgb(255, 191, 95, 238));
                        break;
                    case 7:
                        myColor.Background = Brushes.White;
                        break;
                }
            }
            else
            {
                myHelper.setKeyboardColor(loopColorIndex);
            }
            loopColorIndex++;
        }

        private bool isCtrlPress()
        {
            // True whenever either Control key is held at the moment of the call.
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                return true;
            }
            return false;
        }

        // ********* SELECT KEYS ON THE LIGHT KEYBOARD *********
        private void selectBegin(object sender, MouseButtonEventArgs e)
        {
            // The press point is stored both as the click origin and as the selection start, in
            // window coordinates.
            Point pos = e.GetPosition(this);
            x0 = pos.X;
            y0 = pos.Y;
            xBegin = x0;
            yBegin = y0;
        }

        private void selectEnd(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(this);
            double x = pos.X;
            double y = pos.Y;
            // A release within 4 units of the press on both axes counts as a click on one button;
            // anything larger is a box selection. With Ctrl, a click toggles the button's name in
            // ctrlButtons. For example, removing "btnB" from "btnAbtnBbtnC" joins head "btnA" and
            // tail "btnC".
            if (Math.Abs(x - x0) <= 4 && Math.Abs(y - y0) <= 4)
            {
                xEnd = x;
                yEnd = y;
                string button = myHelper.getLightSelectPosButton();
                if (isCtrlPress())
                {
                    if (ctrlButtons.Contains(button))
                    {
                        myHelper.multiLightSelect(0);
                        int index = ctrlButtons.IndexOf(button);
                        if (index > -1)
                        {
                            int length = button.Length;
                            string head = ctrlButtons.Substring(0, index);
                            if (ctrlButtons.Length == index + length)
                            {
                                ctrlButtons = head;
                            }
                            else
                            {
                                string tail = ctrlButtons.Substring(index + length, ctrlButtons.Length - (index + length));
                                ctrlButtons = head + tail;
                            }
                        }
                    }
                    else
                    {
                        myHelper.multiLightSelect(1);
                        ctrlButtons += button;
                    }
                }
                else
                {
                    // Without Ctrl, a click replaces the selection. The flash state is read before
                    // and after reselecting; if it is unchanged, the selection is cleared again.
                    ctrlButtons = button;
                    oldCusButton = myHelper.checkButtonFlash();
                    myHelper.lightOffSelect();
                    myHelper.multiLightSelect(1);
                    if (oldCusButton == myHelper.checkButtonFlash())
                    {
                        myHelper.lightOffSelect();
                    }
                }
            }
            else
            {
                // A box selection keeps the earlier lights only when Ctrl is held. ctrlButtons is
                // then replaced by whatever buttons the helper finds in the box.
                xEnd = x;
                yEnd = y;
                if (!isCtrlPress())
                {
                    myHelper.lightOffSelect();
                }
                myHelper.multiLightSelect(1);
                ctrlButtons = string.Empty;
                ctrlButtons = myHelper.getLightSelectPosButtonMany();
            }
            // changeOnGoing is true only while radioColorOn is checked here, so code that reads it
            // during the resulting Checked event sees a programmatic change.
            changeOnGoing = true;
            radioColorOn.IsChecked = true;
            changeOnGoing = false;
        }

        // ********* SELECTION BOX *********
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse makes MouseUp reach this grid even when the button is released
            // outside it, so the box is always hidden.
            mouseDown = true;
            mouseDownPos = e.GetPosition(theGrid);
            theGrid.CaptureMouse();
            Canvas.SetLeft(selectionBox, mouseDownPos.X);
            Canvas.SetTop(selectionBox, mouseDownPos.Y);
            selectionBox.Width = 0;
            selectionBox.Height = 0;
            selectionBox.Visibility = System.Windows.Visibility.Visible;
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            mouseDown = false;
            theGrid.ReleaseMouseCapture();
            selectionBox.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                Point mousePos = e.GetPosition(theGrid);
                // Keeps the box's width and height positive whichever way the drag goes. For
                // example, a press at (100, 50) and a pointer at (60, 80) give left 60, width 40,
                // top 50, height 30.
                if (mouseDownPos.X < mousePos.X)
                {
                    Canvas.SetLeft(selectionBox, mouseDownPos.X);
                    selectionBox.Width = mousePos.X - mouseDownPos.X;
                }
                else
                {
                    Canvas.SetLeft(selectionBox, mousePos.X);
                    selectionBox.Width = mouseDownPos.X - mousePos.X;
                }
                if (mouseDownPos.Y < mousePos.Y)
                {
                    Canvas.SetTop(selectionBox, mouseDownPos.Y);
                    selectionBox.Height = mousePos.Y - mouseDownPos.Y;
                }
                else
                {
                    Canvas.SetTop(selectionBox, mousePos.Y);
                    selectionBox.Height = mouseDownPos.Y - mousePos.Y;
                }
            }
        }

        // ********* TITLE BUTTON HOVER *********
        private void imgSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // The hover handlers below only swap each title button between its "off" and "over"
            // images.
            imgSetting.Source = settingOff;
        }

        private void imgSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            imgSetting.Source = settingOver;
        }

        private void imgMini_MouseLeave(object sender, MouseEventArgs e)
        {
            imgMini.Source = miniOff;
        }

        private void imgMini_MouseEnter(object sender, MouseEventArgs e)
        {
            imgMini.Source = miniOver;
        }

        private void imgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            imgClose.Source = closeOff;
        }

        private void imgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            imgClose.Source = closeOver;
        }

        // ********* PROFILE CLOSE BUTTON HOVER *********
        private void p2Enter(object sender, MouseEventArgs e)
        {
            // The close icon appears only on the current profile's slot, and never on a
            // placeholder. Slot 2's placeholder text is "+ Profile", while slots 3 to 5 use "+".
            if (txtPro2.Text == "+ Profile" || currentProfile != 2)
            {
                return;
            }
            imgClose2.Visibility = System.Windows.Visibility.Visible;
        }

        private void p2Leave(object sender, MouseEventArgs e)
        {
            imgClose2.Visibility = System.Windows.Visibility.Hidden;
        }

        private void p3Enter(object sender, MouseEventArgs e)
        {
            if (txtPro3.Text == "+" || currentProfile != 3)
            {
                return;
            }
            imgClose3.Visibility = System.Windows.Visibility.Visible;
        }

        private void p3Leave(object sender, MouseEventArgs e)
        {
            imgClose3.Visibility = System.Windows.Visibility.Hidden;
        }

        private void p4Enter(object sender, MouseEventArgs e)
        {
            if (txtPro4.Text == "+" || currentProfile != 4)
            {
                return;
            }
            imgClose4.Visibility = System.Windows.Visibility.Visible;
        }

        private void p4Leave(object sender, MouseEventArgs e)
        {
            imgClose4.Visibility = System.Windows.Visibility.Hidden;
        }

        private void p5Enter(object sender, MouseEventArgs e)
        {
            if (txtPro5.Text == "+" || currentProfile != 5)
            {
                return;
            }
            imgClose5.Visibility = System.Windows.Visibility.Visible;
        }

        private void p5Leave(object sender, MouseEventArgs e)
        {
            imgClose5.Visibility = System.Windows.Visibility.Hidden;
        }

        // ********* REMOVE PROFILE *********
        private void pro2Close(object sender, RoutedEventArgs e)
        {
            // Slot 1 has no close handler, so only slots 2 to 5 can be removed.
            myHelper.removeProfile(2);
        }

        private void pro3Close(object sender, RoutedEventArgs e)
        {
            myHelper.removeProfile(3);
        }

        private void pro4Close(object sender, RoutedEventArgs e)
        {
            myHelper.removeProfile(4);
        }

        private void pro5Close(object sender, RoutedEventArgs e)
        {
            myHelper.removeProfile(5);
        }

        // ********* ADD APPLICATION FOR APP PROFILE *********
        private void profileTimer_Tick(object sender, EventArgs e)
        {
            // One-shot, 500 ms. It opens the executable picker modally after killing the second
            // helper process. An empty result resets the app combo to its first entry and adds
            // nothing.
            profileTimer.Enabled = false;
            Native.XPos = Application.Current.MainWindow.Left;
            Native.YPos = Application.Current.MainWindow.Top;
            string fileName = "";
            Native.importFileName = "";
            Native.DialogType = "exe";
            if (AddFileForm == null)
            {
                AddFileForm = new OpenFile();
            }
            AddFileForm.changePos();
            try
            {
                if (LoadingProcess1 != null)
                {
                    LoadingProcess1.Kill();
                }
            }
            catch { }
            AddFileForm.ShowDialog();
            Native.DialogType = "";
            if (Native.importFileName.Length < 1)
            {
                mySettingTab.comboboxAppProfile.SelectedIndex = 0;
                return;
            }
            fileName = Native.importFileName;
            // The file's associated icon is scaled to 32 by 32 and stored as Data\<appNo>.png. If
            // an old file cannot be deleted, the name gets the current date and time appended,
            // with '/' and ':' removed, so the new icon never overwrites a locked file.
            System.Drawing.Icon appIcon = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
            System.Drawing.Bitmap iconBitmap = appIcon.ToBitmap();
            int appNo = myHelper.getNewAppNo();
            System.Drawing.Bitmap smallBitmap = new System.Drawing.Bitmap(iconBitmap, 32, 32);
            string iconPath = System.IO.Path.Combine(Environment.CurrentDirectory, "Data", appNo.ToString() + ".png");
            string iconName = appNo.ToString();
            if (File.Exists(iconPath))
            {
                try
                {
                    File.Delete(iconPath);
                }
                catch
                {
                    string dateText = DateTime.Now.ToString("d").Replace("/", "");
                    string timeText = DateTime.Now.ToString("T").Replace(":", "");
                    iconName = appNo.ToString() + dateText + timeText;
                    iconPath = System.IO.Path.Combine(Environment.CurrentDirectory, "Data", appNo.ToString() + dateText + timeText + ".png");
                }
            }
            // The folder is checked relative to the working directory, which is the same base used
            // to build iconPath above.
            if (!Directory.Exists("Data"))
            {
                Directory.CreateDirectory("Data");
            }
            // The bitmaps are saved before disposal, and all three drawing objects are disposed
            // even on the normal path.
            smallBitmap.Save(iconPath, System.Drawing.Imaging.ImageFormat.Png);
            smallBitmap.Dispose();
            iconBitmap.Dispose();
            appIcon.Dispose();
            // Four executables, matched by substring of the chosen path, are replaced by a fixed
            // launcher in the working directory or a fixed install path before the entry is
            // written.
            if (fileName.Contains("Vista_EQ_C"))
            {
                fileName = Directory.GetCurrentDirectory() + "\\CallSelteviaAudio.exe";
            }
            else if (fileName.Contains("NetworkManager"))
            {
                fileName = "C:\\Program Files\\Killer Networking\\Network Manager\\NetworkManager.exe";
            }
            else if (fileName.Contains("3DMark"))
            {
                fileName = Directory.GetCurrentDirectory() + "\\show3DMark.exe";
            }
            else if (fileName.Contains("calc.exe"))
            {
                fileName = Directory.GetCurrentDirectory() + "\\CallCalculator.exe";
            }
            // Writes the new app entry, rebuilds both app collections and rebinds the combo.
            // synchNorranoShortcut then tells the shortcut window 500 ms later.
            myHelper.WriteHotkeyXml(fileName, appNo, iconName);
            _AppsProfile.Clear();
            _Apps.Clear();
            myHelper.PopulateAppsProfile();
            mySettingTab.comboboxAppProfile.ItemsSource = _AppsProfile;
            mySettingTab.comboboxAppProfile.SelectedIndex = 0;
            synchNorranoShortcutTimer.Enabled = true;
        }

        /// <summary>
        /// The single live window instance, set in the constructor. Static helpers and this class's
        /// own handlers reach controls through it.
        /// </summary>
        public static MainWindow _Window1;

        public bool isRecordForm = false;

        public int optionKeyboardMouse = 0;//start with key only
        /// <summary>
        /// Run mode for recorded macros; it starts at ONCE.
        /// </summary>
        public int optionRun = (int)RunMode.ONCE;

        public Point lastPoint;

        /// <summary>
        /// Layout flags for the window. The layout checks in initTimer2_Tick read
        /// KeyboardDevice.isUK instead of this field.
        /// </summary>
        public bool isUK= false ;
        public bool isJP = false;
        public DlgTime DlgTimeForm;
        public bool appIsFull = false;

    }
}
