/*
 * Shows a file-picking window whose list depends on Native.DialogType: "exe" mode lists folders,
 * executables, batch files and shortcuts, merging the Public desktop with the user's own desktop,
 * "restore" mode lists .meb files, and any other mode lists .ini files. changePos places the
 * window and loads the starting folder. GetFiles fills the shared _myFiles collection that the
 * list view is bound to, and OpenDir and ChangeDir_Click move between folders by clearing it and
 * calling GetFiles again. Shortcut targets are resolved through Shell32 first and by reading the
 * .lnk bytes directly second. Confirming a choice writes the path to Native.importFileName and
 * hides the window rather than closing it, so the same instance can be shown again.
 */
using System;
using System.Windows;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using Shell32;


namespace LormeDex
{
    public partial class OpenFile : Window
    {
        // constant value of window style
        private const int GWL_STYLE = -16;
        // value of disable close button
        private const int WS_SYSMENU = 0x00080000;

        // invoke user32.dll while calling GetWindowLong
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        
        // invoke User32.dll while calling SetWindowLong
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Folder name under C:\Users used to build the Documents and Desktop paths; set once by
        /// GetUserName in the constructor, before any listing is built.
        /// </summary>
        private string username = "";
        /// <summary>
        /// Folder most recently navigated to by OpenDir or ChangeDir_Click; it is only passed on to
        /// GetFiles.
        /// </summary>
        private string OutputPath;

        /// <summary>
        /// The single collection behind listViewFiles; every listing clears it and refills it
        /// rather than creating a new one, so the binding set in GetFiles keeps working.
        /// </summary>
        protected ObservableCollection<myFile> _myFiles = new ObservableCollection<myFile>();

        public OpenFile()
        {
            // InitializeComponent must run first, because the centering below reads the Width and
            // Height it sets.
            InitializeComponent();

            // set the loaded event function
            this.Loaded += this_Loaded;

            // get the screen width & height
            double sw = SystemParameters.PrimaryScreenWidth;
            double sh = SystemParameters.PrimaryScreenHeight;

            // Centers on the primary screen only; changePos later moves the window relative to
            // Native.XPos and Native.YPos.
            Left = (sw - this.Width) / 2;
            Top = (sh - this.Height) / 2;

            // Must run before changePos or GetFiles, since both build paths from username.
            GetUserName();
        }

        // this_Loaded event function
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // get current window's handle
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Change the window style to not show a close window button.
            SetWindowLong( hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void GetUserName()
        {
            // A name stored in Public Documents takes priority. Otherwise the name of the user's
            // own profile folder is used, as the C:\Users\<name> paths need; the machine's
            // registered owner name often differs from it.
            if (File.Exists("C:\\Users\\Public\\Documents\\username.txt"))
            {
                // Only the first line of the file is read as the name.
                using (StreamReader sr = new StreamReader("C:\\Users\\Public\\Documents\\username.txt"))
                {
                    username = sr.ReadLine();
                }
            }
            else
            {
                // GetFileName of the profile path gives its last segment, e.g. C:\Users\alex gives
                // alex.
                username = Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
            }
            
        }

        public void changePos()
        {
            // Places the window at a fixed offset from Native.XPos and Native.YPos, e.g. XPos 100
            // and YPos 50 put it at Left 540 and Top 90.
            this.Top = Native.YPos + 40;
            this.Left = Native.XPos + 440;
            // Clears the previous listing, since GetFiles only appends.
            _myFiles.Clear();
            if (Native.DialogType == "exe")
            {
                // This exact string is what GetFiles compares dirPath against to merge in the
                // user's own desktop, so it must match character for character.
                this.txtDir.Text = "C:\\Users\\Public\\Desktop";
                GetFiles("C:\\Users\\Public\\Desktop");
            }
            else
            {
                // The text box holds the path without a trailing backslash, which ChangeDir_Click
                // relies on when it cuts at the last backslash to go up one level.
                this.txtDir.Text = "C:\\Users\\" + username + "\\Documents";
                GetFiles("C:\\Users\\" + username + "\\Documents\\");

                // The typed-path box and its border are only collapsed here, for the non-exe
                // modes.
                userPath.Visibility = Visibility.Collapsed;

                userBorder.Visibility = Visibility.Collapsed;
            }
        }

        private void imgS_MouseMove(object sender, MouseEventArgs e)
        {
            // The hover and normal button images are shared from MainWindow._Window1 rather than
            // loaded here.
            this.imgS.Source = MainWindow._Window1.btnOver;
        }

        private void imgS_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgS.Source = MainWindow._Window1.btnOff;
        }

        private void imgC_MouseLeave(object sender, MouseEventArgs e)
        {
            this.imgC.Source = MainWindow._Window1.btnOff;
            // The Cancel text turns back to gray when the pointer leaves and to orange (255, 119,
            // 0) when it enters.
            this.txtCancel.Foreground = System.Windows.Media.Brushes.Gray;
        }

        private void imgC_MouseEnter(object sender, MouseEventArgs e)
        {
            this.imgC.Source = MainWindow._Window1.btnOver;

            this.txtCancel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        private void GetFiles(string dirPath)
        {
            // ico and imgSource are reused across all the loops below; folder entries share one
            // imgSource, while each file converts its own.
            Icon ico = null;
            ImageSource imgSource = null;

            // An exception anywhere in this block ends the listing early. Entries already added
            // stay in _myFiles, and the catch shows nothing.
            try
            {
                // Subfolders are always listed, whatever the mode.
                List<string> dirs = new List<string>(Directory.EnumerateDirectories(dirPath));
                List<string> userDesktopDirs = new List<string>();
                List<string> exeFiles = new List<string>();
                List<string> batFiles = new List<string>();
                List<string> shortcutFiles = new List<string>();
                List<string> userDesktopExeFiles = new List<string>();
                List<string> userDesktopBatFiles = new List<string>();

                List<string> userDesktopShortcutFiles = new List<string>();

                if (Native.DialogType == "exe")
                {
                    exeFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.exe"));
                    batFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.bat"));
                    shortcutFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.lnk"));

                    // The user's own desktop is merged in only when it exists and the folder being
                    // listed is exactly the Public desktop, so the two desktops appear as one.
                    if (Directory.Exists("C:\\Users\\" + username + "\\Desktop"))
                    {
                        if (dirPath == "C:\\Users\\Public\\Desktop")
                        {
                            string userDesktopPath = "C:\\Users\\" + username + "\\Desktop";
                            userDesktopDirs = new List<string>(Directory.EnumerateDirectories(userDesktopPath));
                            userDesktopShortcutFiles = new List<string>(Directory.EnumerateFiles(userDesktopPath, "*.lnk"));
                            userDesktopExeFiles = new List<string>(Directory.EnumerateFiles(userDesktopPath, "*.exe"));
                            userDesktopBatFiles = new List<string>(Directory.EnumerateFiles(userDesktopPath, "*.bat"));
                        }
                        
                    }
                }
                else if (Native.DialogType == "restore")
                {
                    // Restore mode reuses the exeFiles list for .meb files, so the loop at 241
                    // handles them.
                    exeFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.meb"));
                }
                else
                {
                    // Any other mode also reuses exeFiles, for .ini files.
                    exeFiles = new List<string>(Directory.EnumerateFiles(dirPath, "*.ini"));
                }

                BitmapImage folderImage = new BitmapImage(new Uri("folder.png", UriKind.Relative));
                // The folder image goes through a System.Drawing Bitmap and an Icon, so it can be
                // turned into an ImageSource the same way the file icons are.
                Bitmap folderBitmap = BitmapImage2FolderBitmap(folderImage);
                Icon folderIcon = BitmapToIcon(folderBitmap);

                // The flag makes the folder icon convert once. The using block disposes
                // folderIcon, so a second conversion would use a disposed icon.
                bool icoFlag = false;
                
                foreach (string folder in dirs)
                {
                    if (!icoFlag)
                    {
                        icoFlag = true;

                        ico = folderIcon;

                        // Disposing here also disposes folderIcon, because ico refers to the same
                        // object; the image source has already been copied out by then.
                        using (ico)
                        {
                            imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                    }

                    // Display name is the text after the last backslash, e.g.
                    // C:\Users\Public\Desktop\Tools gives Tools. If the path ends in a backslash
                    // the result is empty and the whole path is kept.
                    int lastIndex = folder.LastIndexOf("\\");
                    string folderName = folder;
                    if (lastIndex > -1)
                    {
                        int pathLength = folder.Length;
                        folderName = folder.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                        if (folderName.Length < 1)
                        {
                            folderName = folder;
                        }
                    }
                    _myFiles.Add(new myFile(folder, imgSource, folderName, "1"));
                }

                if (Native.DialogType == "exe" && dirPath == "C:\\Users\\Public\\Desktop")
                {
                    foreach (string folder in userDesktopDirs)
                    {
                        // icoFlag is shared with the loop above, so this converts only when the
                        // Public desktop had no subfolders.
                        if (!icoFlag)
                        {
                            icoFlag = true;

                            ico = folderIcon;

                            using (ico)
                            {
                                imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                        }
                        int lastIndex = folder.LastIndexOf("\\");
                        string folderName = folder;
                        if (lastIndex > -1)
                        {
                            int pathLength = folder.Length;
                            folderName = folder.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                            if (folderName.Length < 1)
                            {
                                folderName = folder;
                            }
                        }
                        _myFiles.Add(new myFile(folder, imgSource, folderName, "1"));
                    }
                }

                // Icons are extracted per file, and each is disposed right after its ImageSource
                // is copied out.
                foreach (string file in exeFiles)
                {
                    ico = System.Drawing.Icon.ExtractAssociatedIcon(file);
                    using (ico)
                    {
                        imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                            ico.Handle,
                            Int32Rect.Empty,
                            System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }

                    // Skips the hidden desktop.ini folder-settings file that the .ini filter would
                    // pick up. This is a substring test on the full path.
                    if (!file.Contains("desktop.ini"))
                    {
                        int lastIndex = file.LastIndexOf("\\");
                        string fileName = file;
                        if (lastIndex > -1)
                        {
                            int pathLength = file.Length;
                            fileName = file.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                            if (fileName.Length < 1)
                            {
                                fileName = file;
                            }
                        }
                        _myFiles.Add(new myFile(file, imgSource, fileName, "1"));
                    }
                }

                if (Native.DialogType == "exe")
                {
                    foreach (string batFile in batFiles)
                    {
                        ico = System.Drawing.Icon.ExtractAssociatedIcon(batFile);
                        using (ico)
                        {
                            imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                ico.Handle,
                                Int32Rect.Empty,
                                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }

                        int lastIndex = batFile.LastIndexOf("\\");
                        string fileName = batFile;
                        if (lastIndex > -1)
                        {
                            int pathLength = batFile.Length;
                            fileName = batFile.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                            if (fileName.Length < 1)
                            {
                                fileName = batFile;
                            }
                        }
                        _myFiles.Add(new myFile(batFile, imgSource, fileName, "1"));
                    }

                    // Each shortcut has its own try block, so any failure skips only that
                    // shortcut.
                    foreach (string shortcutFile in shortcutFiles)
                    {
                        try
                        {
                            // Resolves the target through Shell32 first, then by reading the .lnk
                            // bytes, and finally falls back to the .lnk path itself.
                            string fileName = GetShortcutTargetFile(shortcutFile);
                            if (fileName == String.Empty)
                            {
                                fileName = GetShortcutTargetFileWin7(shortcutFile);
                                if (fileName == "")
                                {
                                    fileName = shortcutFile;
                                }
                            }
                            // When the target is missing, shortcuts whose path contains "Intel(R)
                            // HD Graphics" are pointed at GfxUIEx.exe in system32. Any other
                            // target is retried with "Program Files (x86)" replaced by "Program
                            // Files" and is skipped if that is also missing.
                            if (!File.Exists(fileName))
                            {
                                if (shortcutFile.Contains("Intel(R) HD Graphics"))
                                {
                                    fileName = "C:\\Windows\\system32\\GfxUIEx.exe";
                                }
                                else
                                {
                                    fileName = fileName.Replace("Program Files (x86)", "Program Files");
                                    if (!File.Exists(fileName))
                                    {
                                        continue;
                                    }
                                }
                            }
                            // Shortcuts to the Music, Videos, Pictures or Documents libraries are
                            // never listed.
                            if (fileName.Contains("Music.library-ms")||
                                fileName.Contains("Videos.library-ms"))
                            {
                                continue;
                            }

                            if (fileName.Contains("Pictures.library-ms")||
                                fileName.Contains("Documents.library-ms"))
                            {
                                continue;
                            }

                            if (shortcutFile.Contains("Intel(R) HD Graphics"))
                            {
                                string fileName2 = Directory.GetCurrentDirectory() + "\\GfxUIEx.exe";
                                if (!File.Exists(fileName2))
                                {
                                    try
                                    {
                                        // Sysnative lets a 32-bit process reach the 64-bit
                                        // System32. A local copy is made so its icon can be read.
                                        // A failed copy only shows the message, and the icon read
                                        // that follows then throws into this shortcut's catch.
                                        File.Copy("C:\\Windows\\Sysnative\\GfxUIEx.exe", fileName2);
                                    }
                                    catch (IOException iox)
                                    {
                                        MessageBox.Show(iox.Message);
                                    }
                                }
                            }
                            if (shortcutFile.Contains("Intel(R) HD Graphics"))
                            {
                                string fileName2 = Directory.GetCurrentDirectory() + "\\GfxUIEx.exe";
                                // The icon comes from the local copy in the current directory, not
                                // from the path stored in the entry.
                                ico = System.Drawing.Icon.ExtractAssociatedIcon(fileName2);
                            }
                            else
                            {
                                ico = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                            }
                            using (ico)
                            {
                                imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                    ico.Handle,
                                    Int32Rect.Empty,
                                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }

                            int lastIndex = shortcutFile.LastIndexOf("\\");
                            string shortcutFilename = shortcutFile;
                            if (lastIndex > -1)
                            {
                                int pathLength = shortcutFile.Length;
                                shortcutFilename = shortcutFile.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                                if (shortcutFilename.Length < 1)
                                {
                                    shortcutFilename = shortcutFile;
                                }
                            }
                            // The entry stores the resolved target path but shows the shortcut's
                            // own file name, e.g. a target C:\Apps\tool.exe with label Tool.lnk.
                            _myFiles.Add(new myFile(fileName, imgSource, shortcutFilename, "1"));
                        }
                        catch
                        {

                        }
                    }

                    // The user's desktop lists are filled only for this exact path in exe mode, so
                    // for any other folder these loops have nothing to do.
                    if (dirPath == "C:\\Users\\Public\\Desktop")
                    {
                        foreach (string exeFile in userDesktopExeFiles)
                        {
                            ico = System.Drawing.Icon.ExtractAssociatedIcon(exeFile);
                            using (ico)
                            {
                                imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            int lastIndex = exeFile.LastIndexOf("\\");
                            string exeFilename = exeFile;
                            if (lastIndex > -1)
                            {
                                int pathLength = exeFile.Length;
                                exeFilename = exeFile.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                                if (exeFilename.Length < 1)
                                {
                                    exeFilename = exeFile;
                                }
                            }
                            _myFiles.Add(new myFile(exeFile, imgSource, exeFilename, "1"));
                        }

                        foreach (string batFile in userDesktopBatFiles)
                        {
                            ico = System.Drawing.Icon.ExtractAssociatedIcon(batFile);
                            using (ico)
                            {
                                imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                            }
                            
                            int lastIndex = batFile.LastIndexOf("\\");
                            string batFilename = batFile;
                            if (lastIndex > -1)
                            {
                                int pathLength = batFile.Length;
                                batFilename = batFile.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                                if (batFilename.Length < 1)
                                {
                                    batFilename = batFile;
                                }
                            }
                            _myFiles.Add(new myFile(batFile, imgSource, batFilename, "1"));
                        }

                        // Unlike the Public desktop loop, there is no existence check or Program
                        // Files retry here, and unresolved shortcuts stay listed with a picture
                        // from disk.
                        foreach (string shortcutFile in userDesktopShortcutFiles)
                        {
                            try
                            {
                                string fileName = GetShortcutTargetFile(shortcutFile);
                                
                                if (fileName == String.Empty)
                                {
                                    fileName = GetShortcutTargetFileWin7(shortcutFile);
                                    if (fileName == "")
                                    {
                                        fileName = shortcutFile;
                                    }
                                }

                                if (fileName.Contains("Music.library-ms") ||
                                    fileName.Contains("Videos.library-ms"))
                                {
                                    continue;
                                }

                                if (fileName.Contains("Pictures.library-ms") ||
                                    fileName.Contains("Documents.library-ms"))
                                {
                                    continue;
                                }

                                int lastIndex1 = shortcutFile.LastIndexOf("\\");
                                string shortcutFilename = shortcutFile;
                                if (lastIndex1 > -1)
                                {
                                    int pathLength = shortcutFile.Length;
                                    shortcutFilename = shortcutFile.Substring(lastIndex1 + 1, pathLength - lastIndex1 - 1);

                                    if (shortcutFilename.Length < 1)
                                    {
                                        shortcutFilename = shortcutFile;
                                    }

                                    // The label is cut at the first dot, not the last, e.g. My
                                    // App.v2.lnk becomes My App.
                                    int extsLength = shortcutFilename.IndexOf(".");
                                    if (extsLength > -1)
                                    {
                                        shortcutFilename = shortcutFilename.Substring(0, extsLength);
                                    }
                                }
                                
                                // If neither resolver found a target, fileName is still the .lnk
                                // path. The picture then comes from Data under Public Documents,
                                // named after the label, e.g. Game.lnk loads
                                // C:\Users\Public\Documents\Data\Game.png.
                                if (fileName == shortcutFile)
                                {
                                    string appDir = "C:\\Users\\Public\\Documents";
                                    string pngfile = System.IO.Path.Combine(appDir, "Data", shortcutFilename + ".png");
                                    Uri u = new Uri(@pngfile);
                                    imgSource = new BitmapImage(u);
                                }
                                else
                                {
                                    ico = System.Drawing.Icon.ExtractAssociatedIcon(fileName);
                                    
                                    if (ico == null) {
                                        // A null icon is replaced by the icon of saving.exe, which
                                        // is resolved against the current directory.
                                        ico = System.Drawing.Icon.ExtractAssociatedIcon("saving.exe");
                                    }

                                    using (ico)
                                    {
                                        imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                                    }
                                }

                                _myFiles.Add(new myFile(fileName, imgSource, shortcutFilename, "1"));
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                
                // Reassigning the same collection is harmless; later Clear and Add calls on it
                // reach the list through change notifications.
                listViewFiles.ItemsSource = _myFiles;
            }
            catch
            {
            }
        }
        
        public string GetShortcutTargetFileWin7(string file)
        {
            try
            {
                // Only the .lnk extension is parsed, in any letter case; anything else returns "",
                // which callers treat as not resolved.
                if (Path.GetExtension(file).ToLower() != ".lnk")
                {
                    return "";
                }

                using (FileStream fileStream = File.Open(file, FileMode.Open, FileAccess.Read))
                using (BinaryReader fileReader = new BinaryReader(fileStream))
                {
                    fileStream.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();        // Read flags
                    // The lowest flag bit marks an ID list between the 0x4C-byte header and the
                    // location block.
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means we have to
                                           // skip the shell item ID list
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        // The ID-list length does not count its own two bytes, so seeking from the
                        // current position (0x4E) lands on the location block.
                        uint offset = fileReader.ReadUInt16();   // Read the length of the Shell item ID list
                        fileStream.Seek(offset, SeekOrigin.Current); // Seek past it (to the file locator info)
                    }

                    long fileInfoStartsAt = fileStream.Position; // Store the offset where the file info
                                                                 // structure begins
                    uint totalStructLength = fileReader.ReadUInt32(); // read the length of the whole struct
                    fileStream.Seek(0xc, SeekOrigin.Current); // seek to offset to base pathname
                    // Worked example: a block starting at 100 with total length 60 and a base-path
                    // offset of 28 puts the path at 128, so 100 + 60 - 128 - 2 = 30 bytes are
                    // read.
                    uint fileOffset = fileReader.ReadUInt32(); // read offset to base pathname
                                                               // the offset is from the beginning of the file info struct (fileInfoStartsAt)
                    fileStream.Seek((fileInfoStartsAt + fileOffset), SeekOrigin.Begin); // Seek to beginning of
                                                                                        // base pathname (target)

                    long pathLength = (totalStructLength + fileInfoStartsAt) - fileStream.Position - 2; // read
                                                                                                        // the base pathname without the 2 terminating nulls.
                    char[] linkTarget = System.Text.Encoding.Default.GetChars(fileReader.ReadBytes((int)pathLength));
                    // The characters run from the base path to the end of the block, less the two
                    // trailing bytes. The bytes are decoded in the system code page the path is
                    // stored in, and any embedded null pair separates the local path from later
                    // network data.
                    var link = new string(linkTarget);

                    // When a double null is present, the result keeps the text before it and
                    // appends whatever follows the next "\\" marker and its null. For
                    // "C:\a\0\0…\\srv\0b.exe" that gives "C:\ab.exe". With no marker after it, only
                    // the text before it is kept.
                    int begin = link.IndexOf("\0\0");
                    if (begin > -1)
                    {
                        int end = link.IndexOf("\\\\", begin + 2) + 2;
                        // IndexOf returns -1 when no "\\" follows, making end 1, so end > 1 means
                        // the marker was found. Otherwise end becomes link.Length and the second
                        // part is empty.
                        end = end > 1 ? link.IndexOf('\0', end) + 1 : link.Length;

                        string firstPart = link.Substring(0, begin);
                        string secondPart = link.Substring(end);

                        return firstPart + secondPart;
                    }
                    else
                    {
                        return link;
                    }
                }
            }
            catch
            {
                // Any read or parse failure, such as a truncated file, yields "". The caller then
                // keeps the .lnk path itself.
                return "";
            }

        }

        /// <summary>
        /// Exceptions thrown here, such as from the COM calls, are not caught in this method. They
        /// reach the caller's per-shortcut catch, which skips that shortcut.
        /// </summary>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
            string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

            Shell32.Shell shell = new Shell32.Shell();
            Shell32.Folder folder = shell.NameSpace(pathOnly);
            // ParseName looks up the item by file name inside its folder. Without such an item the
            // method returns string.Empty, which sends the caller to the byte-level reader.
            Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);
            if (folderItem != null)
            {
                Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }

            return string.Empty;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, only the typed path in userPath is considered.
            if(listViewFiles.SelectedIndex > -1)
            {
                myFile item = (myFile)listViewFiles.SelectedItem;

                if (Native.DialogType == "exe")
                {
                    // The extension tests are case-insensitive substring checks, so they pass if
                    // the extension appears anywhere in Title. Items that fail leave the window
                    // open.
                    if (item.Title.ToLower().Contains(".exe") || item.Title.ToLower().Contains(".bat") || item.Title.ToLower().Contains(".lnk"))
                    {
                        Native.importFileName = item.Title;
                        // Hide, not Close, keeps this instance reusable for the next changePos
                        // call.
                        this.Hide();
                    }
                }
                else if (Native.DialogType == "restore")
                {
                    // Restore mode accepts any selected item, folders included.
                    Native.importFileName = item.Title;
                    this.Hide();
                }
                else
                {
                    if(item.Title.ToLower().Contains(".ini"))
                    {
                        Native.importFileName = item.Title;

                        this.Hide();
                    }
                }
            }
            else
            {
                // This branch accepts .exe, .bat or .lnk text whatever the current mode.
                if (userPath.Text.ToLower().Contains(".exe") || userPath.Text.ToLower().Contains(".bat") || userPath.Text.ToLower().Contains(".lnk"))
                {
                    Native.importFileName = userPath.Text;
                    this.Hide();
                }
            }
        }

       private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private void setUserPath(object sender, RoutedEventArgs e)
        {
            try {
                // With no selection, item is null and the Title access throws; the catch leaves
                // userPath unchanged.
                myFile item = (myFile)listViewFiles.SelectedItem;

                // Unlike ok_Click, this check is case-sensitive, so TOOL.EXE clears the box.
                if (item.Title.Contains(".exe")||item.Title.Contains(".bat")||item.Title.Contains(".lnk"))
                {
                    userPath.Text = item.Title;
                }
                else
                {
                    userPath.Text = "";
                }
            }
            catch
            {

            }
        }

        private void OpenDir(object sender, RoutedEventArgs e)
        {
            // A null selection is caught below when Title is read.
            myFile item = (myFile)listViewFiles.SelectedItem;
            try
            {
                // A double-clicked file ending in "ini" is accepted right away; a folder with such
                // a name is opened below. Anything shorter than three characters throws, and the
                // catch ignores it.
                if (item.Title.Substring(item.Title.Length - 3, 3) == "ini" && File.Exists(item.Title))
                {
                    Native.importFileName = item.Title;
                    this.Hide();
                }
                else if (Directory.Exists(item.Title))
                {
                    // Any entry whose Title is an existing folder is opened, including shortcut
                    // targets that are folders.
                    this.txtDir.Text = item.Title;
                    OutputPath = this.txtDir.Text;
                    _myFiles.Clear();
                    GetFiles(OutputPath);
                }
            }
            catch
            {

            }
        }

        private void ChangeDir_Click(object sender, RoutedEventArgs e)
        {
            // A three-character path such as C:\ is a drive root, so going up shows the drive list
            // instead.
            if (txtDir.Text.Length == 3)
            {
                Icon ico = null;
                ImageSource imgSource = null;

                // GetLogicalDrives returns roots such as D:\, so the name extraction below gives
                // an empty string and falls back to the whole root.
                string[] drives = System.IO.Directory.GetLogicalDrives();

                BitmapImage driveImage = new BitmapImage(new Uri("Pics\\diskdrive.png", UriKind.Relative));
                Bitmap driveBitmap = BitmapImage2DiskDriveBitmap(driveImage);
                Icon driveIcon = BitmapToIcon(driveBitmap);

                bool icoFlag = false;

                // The flag is always false here, so the drive icon is converted exactly once and
                // all drive entries share imgSource.
                if (!icoFlag)
                {
                    icoFlag = true;
                    ico = driveIcon;
                    using (ico)
                    {
                        imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }
                }

                _myFiles.Clear();

                foreach (string drive in drives)
                {
                    bool isReady = true;
                    try
                    {
                        // Listing the root is used as a readiness probe; a drive with no medium
                        // throws and is left out.
                        Directory.GetFileSystemEntries(drive + "\\");
                        // drive is ready and will not throw
                    }
                    catch (System.SystemException)
                    {                                                   // for optical drives without cd
                        isReady = false;
                        // not ready
                    }
                    if (isReady == true)
                    {
                        int lastIndex = drive.LastIndexOf("\\");
                        string strPath = drive;
                        if (lastIndex > -1)
                        {
                            int pathLength = drive.Length;
                            strPath = drive.Substring(lastIndex + 1, pathLength - lastIndex - 1);

                            if (strPath.Length < 1)
                            {
                                strPath = drive;
                            }
                        }
                        _myFiles.Add(new myFile(drive, imgSource, strPath, "1"));
                    }
                }

                // The empty path makes a further click a no-op, because LastIndexOf finds no
                // backslash.
                txtDir.Text = "";
                listViewFiles.ItemsSource = _myFiles;
            }
            else
            {
                int lastIndex = txtDir.Text.LastIndexOf("\\");
                if (lastIndex > -1)
                {
                    // Cuts the last segment, e.g. C:\Users\Public becomes C:\Users, and C:\Users
                    // becomes C:, which the next step turns back into the root C:\.
                    txtDir.Text = txtDir.Text.Substring(0, lastIndex);

                    if (txtDir.Text.Length == 2)
                    {
                        txtDir.Text = txtDir.Text + "\\";
                    }
                    OutputPath = this.txtDir.Text;
                    _myFiles.Clear();
                    // Going up from a subfolder of the user's desktop lands on the Public desktop
                    // instead, so the merged listing is shown again.
                    if (OutputPath == "C:\\Users\\"+username+"\\Desktop")
                    {
                        OutputPath = "C:\\Users\\Public\\Desktop";
                        txtDir.Text = OutputPath;
                    }
                    GetFiles(txtDir.Text);
                }
            }
        }

        //BitmapImage转Bitmap
        private Bitmap BitmapImage2DiskDriveBitmap(BitmapImage bitmapImage)
        {

            // Loads its own relative diskdrive.png and round-trips it through a BMP encoder in
            // memory to get a System.Drawing Bitmap.
            BitmapImage bi = new BitmapImage(new Uri("diskdrive.png", UriKind.Relative));

            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bi));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                // A Bitmap built from a stream needs that stream open for its lifetime; copying it
                // with new Bitmap detaches it from outStream, which is disposed when the using
                // block ends.
                return new Bitmap(bitmap);
            }
        }

        //BitmapImage转Bitmap
        private Bitmap BitmapImage2FolderBitmap(BitmapImage bitmapImage)
        {

            // Same round trip as the drive version, for folder.png.
            BitmapImage bi = new BitmapImage(new Uri("folder.png", UriKind.Relative));

            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bi));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                return new Bitmap(bitmap);
            }
        }

        /// <summary>
        /// The caller owns the returned Icon and must dispose it; GetFiles and ChangeDir_Click do
        /// so through their using blocks.
        /// </summary>
        public Icon BitmapToIcon(Bitmap bitmap)
        {
            // GetHicon creates an unmanaged handle that Icon.FromHandle does not take ownership
            // of, so the Icon returned is a copy that owns its own handle, freed when it is
            // disposed, and the first handle is destroyed here.
            IntPtr iconHandle = bitmap.GetHicon();
            Icon icon = (Icon)System.Drawing.Icon.FromHandle(iconHandle).Clone();
            Win32.DestroyIcon(iconHandle);
            return icon;
        }
    }
}
