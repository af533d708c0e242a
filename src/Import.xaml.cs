/*
 * A WPF dialog lists the folders and files of one directory so the user can pick a file to import.
 * Native.DialogType sets the mode: "exe" starts on the public desktop, merges in the user's own
 * desktop and lists .exe, .bat and .lnk files; "restore" lists .meb files; any other value lists
 * .ini files from Documents. changePos must be called before the dialog is shown, because it
 * places the window and fills the list. GetFiles only appends to the shared _myFiles collection,
 * so each caller clears it first. A choice is written to Native.importFileName and the window is
 * hidden rather than closed, so it can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LormeDex
{
    /// <summary>
    /// Interaction logic for Import.xaml
    /// </summary>
    public partial class Import : Window
    {
        /// <summary>
        /// These user32 imports are used once, on load, to read and rewrite the window style bits.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// GWL_STYLE is the index that selects the window style word, and WS_SYSMENU is the style
        /// bit for the title-bar system menu.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// Holds the profile folder name, filled by the constructor. changePos, GetFiles and
        /// ChangeDir_Click use it to build C:\Users\&lt;name&gt; paths, so it stays empty until
        /// GetUserName has run.
        /// </summary>
        private string username = "";
        /// <summary>
        /// The directory most recently entered through OpenDir or ChangeDir_Click; the value is
        /// passed straight to GetFiles.
        /// </summary>
        private string OutputPath;

        /// <summary>
        /// The one collection bound to listViewFiles. Each entry gets a path, an icon, a display
        /// title and the string "1". Because it is an ObservableCollection, clearing it or adding
        /// to it updates the list view at once.
        /// </summary>
        protected ObservableCollection<myFile> _myFiles = new ObservableCollection<myFile>();

        /// <summary>
        /// Centres the window on the primary screen using its declared size. For example, a
        /// 1920-pixel-wide screen and a 500-pixel-wide window give Left = (1920 - 500) / 2 = 710.
        /// changePos later replaces this position.
        /// </summary>
        public Import()
        {
            InitializeComponent();
            // The style change waits for Loaded because the native window handle used in
            // this_Loaded is only available once the window exists.
            Loaded += this_Loaded;

            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            this.Left = (screenWidth - this.Width) / 2;
            this.Top = (screenHeight - this.Height) / 2;

            GetUserName();
        }

        void this_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Reads the current style, clears only the WS_SYSMENU bit and writes the result back.
            // This removes the system menu and the close button, so the dialog can only be left
            // through its Ok or Cancel buttons.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        /// <summary>
        /// Takes the name of the user's own profile folder, which the C:\Users\<name> paths need.
        /// The machine's registered owner name often differs from it.
        /// </summary>
        private void GetUserName()
        {
            // For a profile path of the form C:\Users\<name>, GetFileName returns the last
            // segment, <name>.
            this.username = Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        /// <summary>
        /// Places the dialog relative to the window position stored in Native.XPos and Native.YPos,
        /// then reloads the list for the current mode. For example, XPos 100 and YPos 200 give Left
        /// 100 + 451 - 225 = 326 and Top 250.
        /// </summary>
        public void changePos()
        {
            this.Top = Native.YPos + 50;
            this.Left = Native.XPos + 451 - 225;

            _myFiles.Clear();
            // The public desktop path here must match exactly the literal that GetFiles compares
            // against. Only then does GetFiles merge in the user's own desktop.
            if (Native.DialogType == "exe")
            {
                txtDir.Text = "C:\\Users\\Public\\Desktop";
                GetFiles("C:\\Users\\Public\\Desktop");
                return;
            }
            else
            {
                // The documents path is built from the profile folder name.
                txtDir.Text = "C:\\Users\\" + username + "\\Documents";
                // The box shows the path without a trailing backslash, while GetFiles receives it
                // with one. ChangeDir_Click later trims the box text, not this argument.
                GetFiles("C:\\Users\\" + username + "\\Documents\\");
                // The typed-path box and its border are hidden in the restore and ini modes. Only
                // the exe branch of ok_Click accepts a typed path, and only for .exe, .bat or .lnk
                // text.
                userPath.Visibility = Visibility.Hidden;
                userBorder.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Swaps in the hover image held by the main window while the pointer is over this button.
        /// </summary>
        private void imgS_MouseMove(object sender, MouseEventArgs e)
        {
            imgS.Source = MainWindow._Window1.btnOver;
        }

        private void imgS_MouseLeave(object sender, MouseEventArgs e)
        {
            imgS.Source = MainWindow._Window1.btnOff;
        }

        /// <summary>
        /// Restores the plain button image and turns the Cancel label gray.
        /// </summary>
        private void imgC_MouseLeave(object sender, MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOff;
            txtCancel.Foreground = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// Highlights the Cancel button on hover by setting its label to opaque orange (ARGB 255,
        /// 255, 119, 0).
        /// </summary>
        private void imgC_MouseEnter(object sender, MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOver;
            txtCancel.Foreground =
                                new System.Windows.Media.SolidColorBrush(
                                    System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        /// <summary>
        /// Appends entries for dirPath to _myFiles in a fixed order: folders, then the user
        /// desktop's folders, then the mode's files, then .bat files, then shortcuts, then the user
        /// desktop's .exe, .bat and shortcut files. The whole body is wrapped in a catch-all. If
        /// anything throws, for example when the directory cannot be read, the listing stops there.
        /// Entries added so far stay in the collection, which already shows them if an earlier call
        /// has bound it.
        /// </summary>
        private void GetFiles(string dirPath)
        {
            System.Drawing.Icon ic = null;
            ImageSource iSource = null;
            try
            {
                // Subfolders are listed in every mode, so the user can move deeper from any view.
                List<string> dirs = new List<string>(Directory.EnumerateDirectories(dirPath));
                List<string> userDesktopDirs = new List<string>();
                List<string> files = new List<string>();
                List<string> batFiles = new List<string>();
                List<string> shortcutFiles = new List<string>();
                List<string> userDesktopExeFiles = new List<string>();
                List<string> userDesktopBatFiles = new List<string>();
                List<string> userDesktopShortcutFiles = new List<string>();

                // In "exe" mode the public desktop view is merged with the user's own desktop. The
                // userDesktop lists stay empty for every other folder.
                if (Native.DialogType == "exe")
                {
                    files = new List<string>(Directory.EnumerateFiles(dirPath, "*.exe"));
                    batFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.bat"));
                    shortcutFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.lnk"));
                    if (Directory.Exists("C:\\Users\\" + username + "\\Desktop"))
                    {
                        // The user desktop lists are filled only when the public desktop itself is
                        // shown, so navigating into a subfolder shows that subfolder alone.
                        if (dirPath == "C:\\Users\\Public\\Desktop")
                        {
                            string newPath = "C:\\Users\\" + username + "\\Desktop";
                            userDesktopDirs = new List<string>(Directory.EnumerateDirectories(newPath));
                            userDesktopExeFiles = new List<string>(Directory.EnumerateFiles(newPath, "*.exe"));
                            userDesktopBatFiles = new List<string>(Directory.EnumerateFiles(newPath, "*.bat"));
                            userDesktopShortcutFiles = new List<string>(Directory.EnumerateFiles(newPath, "*.lnk"));
                        }
                    }

                }

                else if (Native.DialogType == "restore")
                {
                    files = new List<string>(Directory.EnumerateFiles(dirPath, "*.meb"));
                }

                else
                {
                    files = new List<string>(Directory.EnumerateFiles(dirPath, "*.ini"));
                }

                // The folder image is turned into a GDI+ bitmap and then into an icon, because
                // CreateBitmapSourceFromHIcon below needs an icon handle.
                BitmapImage theSource = new BitmapImage(new Uri("folder.png", UriKind.Relative));
                Bitmap bmp = BitmapImage2FolderBitmap(theSource);
                System.Drawing.Icon icon = BitmapToIcon(bmp);
                // The shared folder icon is turned into an ImageSource only once, on the first
                // folder, and every later folder reuses that ImageSource. The using block disposes
                // the icon right after the conversion. The flag carries over into the user desktop
                // loop, so the icon is converted at most once whichever list holds the first
                // folder.
                bool first = false;
                foreach (string folder in dirs)
                {
                    if (first == false)
                    {
                        first = true;
                        ic = icon;
                        using (ic)
                        {
                            iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                    }
                    // The title is the text after the last backslash. For example,
                    // C:\Users\Public\Desktop\Tools gives "Tools". If the path ends in a
                    // backslash, that text is empty and the full path is kept instead.
                    int last = folder.LastIndexOf("\\");
                    string goodTitle = folder;
                    if (last > -1)
                    {
                        int len = folder.Length;
                        goodTitle = folder.Substring(last + 1, len - last - 1);
                        if (goodTitle.Length < 1)
                        {
                            goodTitle = folder;
                        }
                    }
                    // Folders and files get the same final argument "1"; the only difference
                    // between them is the folder icon.
                    _myFiles.Add(new myFile(folder, iSource, goodTitle, "1"));

                }

                if (Native.DialogType == "exe")
                {
                    if (dirPath == "C:\\Users\\Public\\Desktop")
                    {
                        foreach (string folder in userDesktopDirs)
                        {
                            if (first == false)
                            {
                                first = true;
                                ic = icon;
                                using (ic)
                                {
                                    iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                                }
                            }
                            int last = folder.LastIndexOf("\\");
                            string goodTitle = folder;
                            if (last > -1)
                            {
                                int len = folder.Length;
                                goodTitle = folder.Substring(last + 1, len - last - 1);
                                if (goodTitle.Length < 1)
                                {
                                    goodTitle = folder;
                                }
                            }
                            _myFiles.Add(new myFile(folder, iSource, goodTitle, "1"));
                        }
                    }

                }

                // The icon is extracted before the desktop.ini test, so a file named desktop.ini
                // still has its icon read but gets no entry. In the ini mode this keeps the
                // folder's own desktop.ini out of the list.
                foreach (string f in files)
                {
                    // These loops have no try of their own, so a failed icon extraction reaches
                    // the outer catch and ends the whole listing.
                    System.Drawing.Icon myicon = System.Drawing.Icon.ExtractAssociatedIcon(f);
                    using (myicon)
                    {
                        iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(myicon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                    if (f.Contains("desktop.ini") == false)
                    {
                        int last = f.LastIndexOf("\\");
                        string goodTitle = f;
                        if (last > -1)
                        {
                            int len = f.Length;
                            goodTitle = f.Substring(last + 1, len - last - 1);
                            if (goodTitle.Length < 1)
                            {
                                goodTitle = f;
                            }
                        }
                        _myFiles.Add(new myFile(f, iSource, goodTitle, "1"));
                    }

                }

                // The .bat list and shortcut loops run only in "exe" mode. In other modes batFiles
                // and shortcutFiles stay empty.
                if (Native.DialogType == "exe")
                {
                    foreach (string f in batFiles)
                    {
                        System.Drawing.Icon myicon = System.Drawing.Icon.ExtractAssociatedIcon(f);
                        using (myicon)
                        {
                            iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(myicon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                        int last = f.LastIndexOf("\\");
                        string goodTitle = f;
                        if (last > -1)
                        {
                            int len = f.Length;
                            goodTitle = f.Substring(last + 1, len - last - 1);
                            if (goodTitle.Length < 1)
                            {
                                goodTitle = f;
                            }
                        }
                        _myFiles.Add(new myFile(f, iSource, goodTitle, "1"));
                    }

                    // Each shortcut has its own try block, so a shortcut that cannot be resolved
                    // or read is skipped without stopping the others.
                    foreach (string f in shortcutFiles)
                    {
                        try
                        {
                            // The target is resolved through the Shell32 COM link object first. If
                            // that returns an empty string, the raw .lnk parser is tried. If that
                            // also fails, the shortcut path itself is used.
                            string ta = GetShortcutTargetFile(f);
                            if (ta == string.Empty)
                            {
                                ta = GetShortcutTargetFileWin7(f);
                                if (ta == "")
                                {
                                    ta = f;
                                }
                            }
                            // When the target does not exist, a shortcut with the one name tested
                            // here is given a fixed target under system32. A target under "Program
                            // Files (x86)" is retried under "Program Files". For example,
                            // C:\Program Files (x86)\App\app.exe becomes C:\Program
                            // Files\App\app.exe and is kept only if that file exists. Any other
                            // missing target skips the shortcut.
                            if (!File.Exists(ta))
                            {
                                if (f.Contains("Intel(R) HD Graphics"))
                                {
                                    ta = "C:\\Windows\\system32\\GfxUIEx.exe";
                                }

                                else if (ta.Contains("Program Files (x86)"))
                                {
                                    ta = ta.Replace("Program Files (x86)", "Program Files");
                                    if (!File.Exists(ta))
                                    {
                                        continue;
                                    }

                                }
                                else
                                    continue;
                            }

                            // Shortcuts that point at Windows library definitions are left out,
                            // since they are not programs.
                            if (ta.Contains("Music.library-ms") ||
                                ta.Contains("Videos.library-ms"))
                                continue;

                            if (ta.Contains("Pictures.library-ms") ||
                                ta.Contains("Documents.library-ms"))
                                continue;

                            // For that same named shortcut, the icon is read from a copy of the
                            // executable in the current directory. The copy is made only if it is
                            // not already there. A failed copy shows its IOException message, and
                            // any other exception falls through to the per-shortcut catch.
                            if (f.Contains("Intel(R) HD Graphics"))
                            {
                                string newPath = Directory.GetCurrentDirectory() + "\\GfxUIEx.exe";
                                if (!File.Exists(newPath))
                                {
                                    try
                                    {
                                        File.Copy("C:\\Windows\\Sysnative\\GfxUIEx.exe", newPath);
                                    }
                                    catch (IOException iox)
                                    {
                                        System.Windows.MessageBox.Show(iox.Message);
                                    }
                                }
                            }

                            if (f.Contains("Intel(R) HD Graphics"))
                            {
                                string newPath = System.IO.Directory.GetCurrentDirectory() + "\\GfxUIEx.exe";
                                ic = System.Drawing.Icon.ExtractAssociatedIcon(newPath);
                            }
                            else
                                ic = System.Drawing.Icon.ExtractAssociatedIcon(ta);

                            using (ic)
                            {
                                iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            int last = f.LastIndexOf("\\");
                            string goodTitle = f;
                            if (last > -1)
                            {
                                int len = f.Length;
                                goodTitle = f.Substring(last + 1, len - last - 1);
                                if (goodTitle.Length < 1)
                                {
                                    goodTitle = f;
                                }
                            }
                            // The entry stores the resolved target path, while the title keeps the
                            // shortcut's own file name with its .lnk extension. ok_Click and
                            // setUserPath test that extension.
                            _myFiles.Add(new myFile(ta, iSource, goodTitle, "1"));
                        }
                        catch
                        {
                            //do nothing 
                        }
                    }
                    // The user desktop files are appended after all the public desktop entries.
                    // The .exe and .bat loops below have no per-file try, unlike the shortcut
                    // loop.
                    if (dirPath == "C:\\Users\\Public\\Desktop")
                    {
                        foreach (string f in userDesktopExeFiles)
                        {
                            ic = System.Drawing.Icon.ExtractAssociatedIcon(f);
                            using (ic)
                            {
                                iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            int last = f.LastIndexOf("\\");
                            string goodTitle = f;
                            if (last > -1)
                            {
                                int len = f.Length;
                                goodTitle = f.Substring(last + 1, len - last - 1);
                                if (goodTitle.Length < 1)
                                {
                                    goodTitle = f;
                                }
                            }
                            _myFiles.Add(new myFile(f, iSource, goodTitle, "1"));
                        }

                        foreach (string f in userDesktopBatFiles)
                        {
                            ic = System.Drawing.Icon.ExtractAssociatedIcon(f);
                            using (ic)
                            {
                                iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            int last = f.LastIndexOf("\\");
                            string goodTitle = f;
                            if (last > -1)
                            {
                                int len = f.Length;
                                goodTitle = f.Substring(last + 1, len - last - 1);
                                if (goodTitle.Length < 1)
                                {
                                    goodTitle = f;
                                }
                            }
                            _myFiles.Add(new myFile(f, iSource, goodTitle, "1"));
                        }

                        foreach (string f in userDesktopShortcutFiles)
                        {
                            try
                            {
                                string ta = GetShortcutTargetFile(f);
                                if (ta == string.Empty)
                                {
                                    ta = GetShortcutTargetFileWin7(f);
                                    if (ta == "")
                                    {
                                        ta = f;
                                    }
                                }
                                // This uses the same target rules as the public desktop shortcuts,
                                // but without the special case for the named shortcut.
                                if (!File.Exists(ta))
                                {
                                    if (ta.Contains("Program Files (x86)"))
                                    {
                                        ta = ta.Replace("Program Files (x86)", "Program Files");
                                        if (!File.Exists(ta))
                                        {
                                            continue;
                                        }

                                    }
                                    else
                                        continue;
                                }

                                if (ta.Contains("Music.library-ms") ||
                                    ta.Contains("Videos.library-ms"))
                                    continue;

                                if (ta.Contains("Pictures.library-ms") ||
                                    ta.Contains("Documents.library-ms"))
                                    continue;

                                ic = System.Drawing.Icon.ExtractAssociatedIcon(ta);
                                // If no icon is returned for the target, the icon of saving.exe is
                                // used instead; that relative path is resolved against the current
                                // directory.
                                if (ic == null)
                                {
                                    ic = System.Drawing.Icon.ExtractAssociatedIcon("saving.exe");
                                }

                                using (ic)
                                {
                                    iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                                }
                                int last = f.LastIndexOf("\\");
                                string goodTitle = f;
                                if (last > -1)
                                {
                                    int len = f.Length;
                                    goodTitle = f.Substring(last + 1, len - last - 1);
                                    if (goodTitle.Length < 1)
                                    {
                                        goodTitle = f;
                                    }
                                }
                                _myFiles.Add(new myFile(ta, iSource, goodTitle, "1"));
                            }
                            catch
                            {
                                //do nothing 
                            }
                        }
                    }
                }
                // Assigning the same collection again is harmless; it matters on the first call,
                // which binds the list view.
                listViewFiles.ItemsSource = _myFiles;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reads a .lnk file's bytes directly and returns the local target path it stores. It
        /// returns "" for any file not named .lnk and for any exception, including a negative or
        /// oversized length in the cast below. GetFiles calls it only after the Shell32 lookup in
        /// GetShortcutTargetFile has returned an empty string.
        /// </summary>
        public string GetShortcutTargetFileWin7(string file)
        {
            try
            {
                if (Path.GetExtension(file).ToLower() != ".lnk")
                {
                    return "";
                }

                using (FileStream fileStream = File.Open(file, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader fileReader = new BinaryReader(fileStream))
                    {
                        // The flags word sits 20 bytes into the fixed 76-byte link header. Bit 0
                        // tells whether an item ID list follows the header.
                        fileStream.Seek(20, SeekOrigin.Begin);
                        // Read the flags from the file.
                        uint flags = fileReader.ReadUInt32();

                        // Scan past shell item identifier list.
                        if ((flags & 0x00000001) == 0x00000001)
                        {
                            // At offset 76 a two-byte size gives the length of the ID list, which
                            // is skipped so the stream lands on the link information block.
                            fileStream.Seek(76, SeekOrigin.Begin);
                            uint shellItemIdListSize = fileReader.ReadUInt16();
                            fileStream.Seek(shellItemIdListSize, SeekOrigin.Current);
                        }

                        // Remember this position.
                        long infoStart = fileStream.Position;
                        // The block's total size is its first field. The 12 bytes skipped next lie
                        // between it and the field that gives the local path's offset within the
                        // block.
                        uint infoSize = fileReader.ReadUInt32();

                        // Skip the rest of the information structure to get to the path string.
                        fileStream.Seek(12, SeekOrigin.Current);
                        uint pathStartOffset = fileReader.ReadUInt32();
                        // The offset counts from the block start, so infoStart is added to make it
                        // a file position.
                        fileStream.Seek(infoStart + pathStartOffset, SeekOrigin.Begin);
                        // The path length runs from the current position to the end of the
                        // information block, less two bytes. For example, with infoStart at 100,
                        // infoSize at 60 and the position at 128 after the seek, 100 + 60 - 128 -
                        // 2 gives 30 bytes to read.
                        long pathSize = infoSize + infoStart - fileStream.Position - 2;

                        // The bytes are decoded in the system code page the path is stored in.
                        char[] pathArray = System.Text.Encoding.Default.GetChars(fileReader.ReadBytes((int)pathSize));
                        // Bytes past the path inside the block can be decoded here too, so the
                        // text is cut at the first double null below.
                        string path = new string(pathArray);

                        // The text before the first double null is the path. For example,
                        // "C:\App\a.exe\0\0..." keeps "C:\App\a.exe".
                        int breakPos = path.IndexOf("\0\0");

                        if (breakPos > -1)
                        {
                            // If no double backslash follows, only the text before the double
                            // null is kept.
                            int anchorPos = path.IndexOf("\\\\", breakPos + 2) + 2;
                            // When a double backslash follows the break, the text after the next
                            // single null beyond it is appended. For example, a break at 10, "\\"
                            // at 20 and the next null at 30 give anchorPos 31. If no null follows,
                            // IndexOf returns -1, anchorPos becomes 0, and the whole string is
                            // appended.
                            anchorPos = anchorPos > 1 ? path.IndexOf('\0', anchorPos) + 1 : path.Length;

                            string goodPath1 = path.Substring(0, breakPos);
                            string goodPath2 = path.Substring(anchorPos);
                            return goodPath1 + goodPath2;
                        }
                        else
                            return path;
                    }
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Resolves a shortcut through the Shell32 COM objects. It opens the shortcut's folder as a
        /// namespace, finds the file in it and reads its link path. It returns an empty string only
        /// when the file is not found in that folder. Exceptions, such as the cast failing for an
        /// item that is not a link, are not caught here; the callers in GetFiles catch them for
        /// each shortcut.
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
            return string.Empty;
        }

        /// <summary>
        /// A selected entry is accepted only if its Title fits the mode, and the test uses
        /// Contains, so ".exe" anywhere in the title passes. A selected folder is ignored and the
        /// dialog stays open, except in restore mode, which accepts any selection. With nothing
        /// selected, the typed path is used in its place.
        /// </summary>
        private void ok_Click(object sender, RoutedEventArgs e)
        {
            if (listViewFiles.SelectedIndex > -1)
            {
                myFile file = (myFile)listViewFiles.SelectedItem;
                if (Native.DialogType == "exe")
                {
                    if (file.Title.ToLower().Contains(".exe") ||
                        file.Title.ToLower().Contains(".bat") ||
                        file.Title.ToLower().Contains(".lnk"))
                    {
                        Native.importFileName = file.Title;
                        this.Hide();
                    }
                }

                else if (Native.DialogType == "restore")
                {
                    Native.importFileName = file.Title;
                    this.Hide();
                }
            
                else
                {
                    if (file.Title.ToLower().Contains(".ini"))
                    {
                        Native.importFileName = file.Title;
                        this.Hide();
                    }
                }

            }
            

            else
            {
                if (userPath.Text.ToLower().Contains(".exe") || //checks for editing of text box when a folder is highlighted
                    userPath.Text.ToLower().Contains(".bat") ||
                    userPath.Text.ToLower().Contains(".lnk"))
                {
                    Native.importFileName = userPath.Text;
                    this.Hide();
                }
            }
        }

        /// <summary>
        /// Hides the dialog without writing Native.importFileName.
        /// </summary>
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Copies a selected runnable entry's title into the typed-path box and blanks the box for
        /// anything else. This test is case-sensitive, unlike ok_Click. When the selection is
        /// cleared, SelectedItem is null, the property access throws, and the empty catch leaves
        /// the box unchanged.
        /// </summary>
        private void setUserPath(object sender, RoutedEventArgs e)
        {
            try
            {
                myFile file = (myFile)listViewFiles.SelectedItem;
                if (file.Title.Contains(".exe") || file.Title.Contains(".bat") || file.Title.Contains(".lnk"))
                {
                    userPath.Text = file.Title;
                }
                else
                    userPath.Text = "";
            }
            catch
            {
            }
        }


        /// <summary>
        /// A double-click on a file whose title ends in "ini" selects it. Otherwise the entry is
        /// opened as a folder only if a directory by that exact title exists relative to the
        /// current directory.
        /// </summary>
        private void OpenDir(object sender, RoutedEventArgs e)
        {
           
                // Titles shorter than three characters make Substring throw, and the catch below
                // then ignores the double-click.
                myFile file = (myFile)listViewFiles.SelectedItem;
                try
                {
                    if (file.Title.Substring(file.Title.Length - 3, 3) == "ini" && File.Exists(file.Title))
                    {
                        Native.importFileName = file.Title;
                        this.Hide();
                    }
                    else if (Directory.Exists(file.Title))
                    {
                        txtDir.Text = file.Title;
                        // The list is cleared before GetFiles because GetFiles only appends.
                        OutputPath = txtDir.Text;
                        _myFiles.Clear();
                        GetFiles(OutputPath);

                    }
                }
                catch { }
            
        }

        /// <summary>
        /// Moves one level up from the path in txtDir. At a drive root it lists the ready drives
        /// instead.
        /// </summary>
        private void ChangeDir_Click(object sender, RoutedEventArgs e)
        {
            // A three-character path such as "C:\" is a drive root, so the drive list is shown in
            // place of a parent folder.
            if (txtDir.Text.Length == 3)//"C:\\"
            {
                System.Drawing.Icon ic = null;
                ImageSource iSource = null;
                var drives = Directory.GetLogicalDrives();
                BitmapImage theSource = new BitmapImage(new Uri("Pics\\diskdrive.png", UriKind.Relative));
                Bitmap bmp = BitmapImage2DiskDriveBitmap(theSource);
                System.Drawing.Icon icon = BitmapToIcon(bmp);
                bool first = false;
                if (first == false)
                {
                    first = true;
                    ic = icon;
                    // The drive icon is converted once here and shared by every drive entry. The
                    // first flag is always false at this point, so this block always runs.
                    using (ic)
                    {
                        iSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ic.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                }
                _myFiles.Clear();
                foreach (string folder in drives)
                {
                    bool validDrive = true;
                    try
                    {
                        // A drive whose entries cannot be read, such as an empty removable drive,
                        // throws here and is left out of the list.
                        System.IO.Directory.GetFileSystemEntries(folder + "\\");
                    }
                    catch (System.SystemException)
                    {
                        validDrive = false;
                    }

                    if (validDrive == true)
                    {
                        // Drive names such as "C:\" end in a backslash, so the text after it is
                        // empty and the title falls back to the full "C:\".
                        int last = folder.LastIndexOf("\\");
                        string goodTitle = folder;
                        if (last > -1)
                        {
                            int len = folder.Length;
                            goodTitle = folder.Substring(last + 1, len - last - 1);
                            if (goodTitle.Length < 1)
                            {
                                goodTitle = folder;
                            }
                        }
                        _myFiles.Add(new myFile(folder, iSource, goodTitle, "1"));
                    }

                }
                // The path box is emptied while drives are shown. A further Up click then finds no
                // backslash and does nothing.
                txtDir.Text = "";
                listViewFiles.ItemsSource = _myFiles;
                return;
            }

            // Cuts the text after the last backslash. For example, "C:\Users\Public" becomes
            // "C:\Users". "C:\Users" becomes "C:", which gets its backslash back as "C:\" so that
            // it names the drive root.
            int removeLast = txtDir.Text.LastIndexOf("\\");

            if (removeLast > -1)
            {
                txtDir.Text = txtDir.Text.Substring(0, removeLast);
                if (txtDir.Text.Length == 2)
                {
                    txtDir.Text = txtDir.Text + "\\";
                }
                OutputPath = txtDir.Text;
                _myFiles.Clear();
                // Going up into the user's own desktop shows the public desktop instead, where
                // GetFiles merges both desktops.
                if (OutputPath == "C:\\Users\\" + username + "\\Desktop")
                {
                    OutputPath = "C:\\Users\\Public\\Desktop";
                    txtDir.Text = OutputPath;
                }
                GetFiles(txtDir.Text);
            }

        }

        /// <summary>
        /// Encodes the drive image as BMP into a memory stream and builds a GDI+ bitmap from it.
        /// That bitmap is then copied, so the returned bitmap no longer needs the stream, which is
        /// disposed when the using block ends.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2DiskDriveBitmap(BitmapImage bitmapImage)
        {
            BitmapImage driveImage = new BitmapImage(new Uri("diskdrive.png", UriKind.Relative));
            // BitmapImage Bitmap >> Stream
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(driveImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // Bitmap >> System.Drawing.Bitmap 
                return new System.Drawing.Bitmap(bitmap);
            }
        }

        /// <summary>
        /// Works like BitmapImage2DiskDriveBitmap but with the folder image. The copy in the return
        /// statement detaches the result from the disposed stream.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2FolderBitmap(BitmapImage bitmapImage)
        {
            BitmapImage folderImage = new BitmapImage(new Uri("folder.png", UriKind.Relative));
            // BitmapImage Bitmap >> Stream
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(folderImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                // Bitmap >> System.Drawing.Bitmap 
                return new System.Drawing.Bitmap(bitmap);
            }
        }

        /// <summary>
        /// Used for both the folder icon and the drive icon before they are turned into WPF image
        /// sources.
        /// </summary>
        public System.Drawing.Icon BitmapToIcon(System.Drawing.Bitmap bitmap)
        {
            // GetHicon creates an unmanaged icon handle that Icon.FromHandle wraps but does not
            // take ownership of, so the returned Icon is a copy that owns its own handle, freed
            // when it is disposed, and the first handle is destroyed here.
            IntPtr Hicon = bitmap.GetHicon();
            System.Drawing.Icon newIcon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(Hicon).Clone();
            Win32.DestroyIcon(Hicon);
            return newIcon;
        }

    }
}
