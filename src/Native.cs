using System.Globalization;

namespace LormeDex
{
    /// <summary>
    /// Values shared by the main window, the dialogs and the keyboard service: dialog positions and
    /// results, recording options, the last raw key, and the texts read from the INI files.
    /// </summary>
    public static class Native
    {
        // position of the main window, taken before a dialog is placed
        public static double XPos;
        public static double YPos;

        // screen size in physical pixels, for recorded points
        public static int realX;
        public static int realY;

        // dialog results
        public static string DialogType = "";
        public static string importFileName = "";
        public static string exportFileName = "";
        public static int newTimeInterval = 100;
        public static bool isMouseLeft = true;
        public static bool isWheelUp;
        public static int newXPos;
        public static int newYPos;

        // recording options (RecordInput, RunMode, TimeInterval)
        public static int optionKeyboardMouse = (int)RecordInput.KEYBOARD;
        public static int optionRun = (int)RunMode.ONCE;
        public static int optionTimePeriod = (int)TimeInterval.NONE;
        public static bool isRecordPeriodTime;
        public static bool keyboardonly;

        // the step the Action window waits for (ActionCode), -1 for none
        public static int dropOption = -1;

        // the last raw key seen while a key step is captured
        public static ushort MakeCode;
        public static ushort Flags;
        public static ushort VKey;
        public static uint Message;

        public static string osLanguage = CultureInfo.CurrentCulture.Name;

        // texts from ICON*.ini and Mapping*.ini
        public static string[] BasicListStr;
        public static string[] BasicListPicStr;
        public static string[] MouseString = new string[15];
        public static string[] KeyboardMouseXYStr;
        public static string[] KeyboardString = new string[3];
        public static string[] TimeStr = new string[2];
        public static string TimeEdit;
        public static string MouseInputStr;
        public static string KeyboardInputStr;
        public static string Error;
        public static string already;
        public static string updateFirmwareString;
    }
}
