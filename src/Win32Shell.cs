/*
 * Declares the shell32 SHGetFileInfo import and the SHFILEINFO layout it fills, so managed code
 * can ask the Windows shell for a file's icon and names.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Management;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using ColourSliderLibrary;

namespace LormeDex
{
   /// <summary>
   /// SHFILEINFO in the ANSI layout that SHGetFileInfo uses without a CharSet.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   public struct Shfileinfo
   {
       public IntPtr hIcon;
       public int iIcon;
       public uint dwAttributes;
       /// <summary>
       /// With no CharSet set, these strings marshal as fixed ANSI buffers of 260 and 80
       /// characters, matching the native struct.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
       public string szDisplayName;
       [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
       public string szTypeName;
   }

   internal class Win32Shell
    {
       public const uint ShgfiIcon = 0x000000100;     // get icon
       /// <summary>
       /// Large is zero, so ShgfiIcon alone already yields the large icon; OR in ShgfiSmallicon to
       /// get the small one.
       /// </summary>
       public const uint ShgfiLargeicon = 0x000000000;     // get large icon
       public const uint ShgfiSmallicon = 0x000000001;     // get small icon
      
       [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
       public static extern IntPtr SHGetFileInfo(
           string pszPath,
           uint dwfileAttributes,
           ref Shfileinfo psfi,
           uint cbSizeFileInfo,
           uint uFlags
           );
    }
}
