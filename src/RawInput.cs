/*
 * Declares the structures, constants and user32 imports used to register for and read Windows raw
 * input from mice, keyboards and HID devices. It also declares HID attribute and security
 * attribute structures and a DPI record. RAWINPUT overlays the three device payloads after the
 * header, and RimType gives the Header.dwType value that selects each one.
 */
using System;
using System.Runtime.InteropServices;

namespace LormeDex
{
    public struct HIDD_ATTRIBUTES
    {
        /// <summary>
        /// Size is expected to hold the structure's size before the structure is passed to the
        /// Win32 HID attribute call.
        /// </summary>
        public int Size;
        /// <summary>
        /// The IDs are declared as Int16, so values above 0x7FFF read as negative: 0x9000 appears
        /// as -28672. Cast to ushort to get the unsigned value.
        /// </summary>
        public Int16 VendorID;
        public Int16 ProductID;
        public Int16 VersionNumber;
    }

    public struct SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// nLength is expected to hold the structure's size.
        /// </summary>
        public int nLength;
        public IntPtr lpSecurityDescriptor;
        public int bInheritHandle;
    }

    public struct RAWINPUTHEADER
    {
        public uint dwType;
        public uint dwSize;
        public IntPtr hDevice;
        public IntPtr wParam;
    }

    public struct RAWKEYBOARD
    {
        public ushort MakeCode;
        public ushort Flags;
        public ushort Reserved;
        public ushort VKey;
        public uint Message;
        public uint ExtraInformation;
    }

    /// <summary>
    /// ulButtons holds usButtonFlags in its low word and usButtonData (the wheel delta) in its high word.
    /// </summary>
    public struct RAWMOUSE
    {
        public ushort usFlags;
        /// <summary>
        /// Sequential layout pads two bytes after usFlags, so ulButtons starts at offset 4.
        /// </summary>
        public uint ulButtons;
        public uint ulRawButtons;
        public int lLastX;
        public int lLastY;
        public uint ulExtraInformation;
    }

    /// <summary>Values of RAWINPUTHEADER.dwType.</summary>
    public static class RimType
    {
        public const uint MOUSE = 0;
        public const uint KEYBOARD = 1;
        public const uint HID = 2;
    }

    public static class Win32
    {
        public enum GetRawInputDataEnum : uint
        {
            /// <summary>
            /// RID_INPUT asks GetRawInputData for the whole packet and RID_HEADER for the header
            /// only. Calling it with a null pData returns the needed size in pcbSize.
            /// </summary>
            RID_INPUT = 0x10000003,
            RID_HEADER = 0x10000005
        }

        [DllImport("user32.dll")]
        public static extern int GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, int cbSizeHeader);

        [DllImport("user32.dll")]
        public static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }

    public struct Union
    {
        public RAWMOUSE Mouse;
        public RAWKEYBOARD Keyboard;
        public RAWHID HID;
    }

    public enum RawInputCommand : uint
    {
        Input = 0x10000003,
        Header = 0x10000005
    }
    public   struct RAWHID
    {
        public int dwSizeHid;
        public int dwCount;
        /// <summary>
        /// Only the first eight bytes of the HID report are mapped, one field per byte.
        /// </summary>
        public Byte bRawData1;
        public Byte bRawData2;
        public Byte bRawData3;
        public Byte bRawData4;
        public Byte bRawData5;
        public Byte bRawData6;
        public Byte bRawData7;
        public Byte bRawData8;
    }



    /// <summary>
    /// Explicit layout makes Mouse, Keyboard and HID share the same bytes after the header, so read
    /// only the one that Header.dwType names.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RAWINPUT
    {
        [FieldOffset(0)]
        public RAWINPUTHEADER Header;
        [FieldOffset(16)]
        public RAWMOUSE Mouse;
        [FieldOffset(16)]
        public RAWKEYBOARD Keyboard;
        [FieldOffset(16)]
        public RAWHID HID;
    }

    public   struct Struct_DPI
    {
        public int x;
        public int y;
        public int step;
    }
}
