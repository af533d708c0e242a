/*
 * Declares named values shared across the program for tooltip state, lighting effects, recording
 * input, run mode, time interval, action steps and drag-and-drop source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Threading;
using System.Net.NetworkInformation;
using System.Management.Instrumentation;
using System.Security.Principal;
using Microsoft.Win32;
using System.Windows.Forms.Integration;
using System.Windows.Ink;
using Timer = System.Windows.Forms.Timer;
using ColourSliderLibrary;
using System.Diagnostics.Eventing;
using System.Windows.Threading;
using System.Resources;


namespace LormeDex
{
    #region enum
    public enum TooltipStatus
    {
        /// <summary>
        /// Numbering starts at 1, so a zeroed TooltipStatus variable matches no named member.
        /// </summary>
        Null = 1,
        Default,
        Macro
    }

    public enum FusionRgbType
    {
        /// <summary>
        /// Static is 1 and the following members run on up to Rotate = 13. Custom1 restarts at 0x33
        /// (51), so Custom5 is 55 and Null is 56.
        /// </summary>
        Static = 0X1,
        Breathing,
        Wave,
        Fadeonkeypress,
        Marquee,
        Ripple,
        Flashonkeypress,
        Neon,
        Rainbowmarquee,
        Raindrop,
        Circlemarquee,
        Hedge,
        Rotate,
        Custom1 = 0X33,
        Custom2,
        Custom3,
        Custom4,
        Custom5,
        Null
    }

    public enum FusionLightEffect
    {
        /// <summary>
        /// This list is zero-based, is ordered differently from FusionRgbType and has no Ripple, so
        /// the same name carries different numbers in the two enums. For example, Neon is 3 here
        /// and 8 in FusionRgbType, so convert between them by name.
        /// </summary>
        Static,
        Breathing,
        Wave,
        Neon,
        Marquee,
        Raindrop,
        Fadeonkeypress,
        Flashonkeypress,
        Circlemarquee,
        Hedge,
        Rotate,
        Rainbowmarquee,
        Custom1,
        Custom2,
        Custom3,
        Custom4,
        Custom5,
        Null
    }


    public enum RecordInput
    {
        KEYBOARD_MOUSE_LOCATION,//0
        KEYBOARD_MOUSE,
        KEYBOARD,
        MOUSE_LOCATION,
        MOUSE
    }

    public enum RunMode
    {
        ONCE,
        CYCLE,
        CUSTOM
    }

    public enum TimeInterval
    {
        AUTO,
        CUSTOM,
        NONE
    }
    #endregion

    /// <summary>
    /// The steps the Action and Record windows insert, as Native.dropOption; 0 also stands for
    /// "no colour picked".
    /// </summary>
    public enum ActionCode
    {
        NONE,
        MLEFTCLICKHOLDENTER,
        MLEFTCLICK,
        MRIGHTCLICK,
        KEYBOARDINPUT,
        KEYBOARDHOLDENTER,
        MLEFTCLICKHOLDEN2POINT
    }

    public enum DropSourceListBox
    {
        fromOther,
        fromSelf
    }

    
}
