/*
 * Three data holders for macro and hotkey list entries. Each takes all its values through one
 * constructor and exposes them as settable properties. All three share No, Title, Image, Groupid
 * and Id, and two of them add a key code or a creation time.
 */
using System;
using System.Windows.Media.Imaging;
namespace LormeDex
{
    public class HotkeyMacro
    {
        public string No { get; set; }
        public string Title { get; set; }
        public BitmapImage Image { get; set; }
        public string Groupid { get; set; }
        public string Id { get; set; }

        public HotkeyMacro(string no, string title, BitmapImage image, string groupid, string id)
        {
            No = no;
            Title = title;
            Image = image;
            Groupid = groupid;
            Id = id;
        }
    }

    /// <summary>
    /// Same fields as HotkeyMacro plus keyCode, which is filled from the realKeyCode argument.
    /// </summary>
    public class HotkeyMacroKeyCode
    {
        public string No { get; set; }
        public string Title { get; set; }
        public BitmapImage Image { get; set; }
        public string Groupid { get; set; }
        public string Id { get; set; }

        public int keyCode { get; set; }

        public HotkeyMacroKeyCode(string no, string title, BitmapImage image, string groupid, string id, int realKeyCode)
        {
            No = no;
            Title = title;
            Image = image;
            Groupid = groupid;
            Id = id;
            keyCode = realKeyCode;
        }
    }

    /// <summary>
    /// Adds the Created timestamp. Helper keeps one of these as undoItem and reads its Title to
    /// restore a deleted macro's name.
    /// </summary>
    public class HotkeyMacroDateTime
    {
        public string No { get; set; }
        public string Title { get; set; }
        public BitmapImage Image { get; set; }
        public string Groupid { get; set; }
        public string Id { get; set; }
        public DateTime Created { get; set; }

        public HotkeyMacroDateTime(string no, string title, BitmapImage image, string groupid, string id, DateTime created)
        {
            No = no;
            Title = title;
            Image = image;
            Groupid = groupid;
            Id = id;
            Created = created;
        }
    }
}
