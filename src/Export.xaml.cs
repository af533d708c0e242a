/*
 * Runs a folder browser for picking where an export file is saved, and records the chosen full
 * path in Native.exportFileName. changePos opens the listing at the Documents folder of the
 * current profile. GetFiles fills the shared _myFilesEx collection with the subfolders of
 * OutputPath and the files matching the current dialog type. ChangeDir_Click climbs one level per
 * click and, from a drive root, shows the list of readable drives. OpenDir descends into the
 * selected folder. Every navigation step updates txtDir and OutputPath, clears the collection, and
 * refills it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Drawing;
using Drawing = System.Drawing;

namespace LormeDex
{
    /// <summary>
    /// Export.xaml 的互動邏輯
    /// </summary>
    public partial class Export : Window
    {
        /// <summary>
        /// GWL_STYLE selects the window style value for GetWindowLong and SetWindowLong, and
        /// WS_SYSMENU is the style bit for the title-bar system menu, which also carries the close
        /// box.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// The folder that GetFiles lists; each navigation step assigns it before calling GetFiles.
        /// </summary>
        private string OutputPath;
        private string username = "";
        [DllImport("user32.dll", SetLastError = true)]

        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]

        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// The one collection shown by listViewFiles; each listing clears and refills this same
        /// instance, which is re-assigned as ItemsSource.
        /// </summary>
        protected ObservableCollection<myFile> _myFilesEx = new ObservableCollection<myFile>();

        public Export()
        {
            InitializeComponent();
            // The native window handle exists only once WPF has created the window's source, so
            // the style change has to wait for Loaded rather than run here.
            Loaded += this_Loaded;
            GetUserName();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            // Clearing WS_SYSMENU removes the system menu and the title-bar close box, which
            // leaves the OK and Cancel buttons as the visible way to dismiss the dialog; both of
            // them hide it.
            SetWindowLong(hWnd, GWL_STYLE, GetWindowLong(hWnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        private void GetUserName()
        {
            // The name of the user's own profile folder, which the C:\Users\<name> path needs. The
            // machine's registered owner name often differs from it.
            username = Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }

        /// <summary>
        /// Lists OutputPath: directories first, then files matching the dialog type, each with a
        /// shared icon and a display name. Any exception ends the listing silently, so rows added
        /// before the failure stay in the collection and ItemsSource is not set in that call.
        /// </summary>
        private void GetFiles()
        {
            Drawing.Icon iconForFile = null;
            ImageSource imageSourceForFile = null;
            try
            {
                string filter = "*.ini";
                // A "backup" dialog lists .meb files; any other dialog type lists .ini files.
                if (Native.DialogType == "backup")
                {
                    filter = "*.meb";
                }
                List<string> DirList = new List<string>(Directory.EnumerateDirectories(OutputPath));
                List<string> FileList = new List<string>(Directory.EnumerateFiles(OutputPath, filter));

                // The folder icon is built from a bundled image, as a GDI+ bitmap and then an
                // Icon, so it can go through the same HIcon conversion as the file icon.
                Uri uriSource = new Uri(@"..\Pics\folder.png", UriKind.Relative);
                BitmapImage o_bmp = new BitmapImage(uriSource);
                Bitmap convertedBitmap = BitmapImage2FolderBitmap(o_bmp);
                Icon tempIcon = BitmapToIcon(convertedBitmap);

                bool folderIconMade = false;
                bool fileIconMade = false;
                foreach (string item in DirList)
                {
                    // The conversion runs only for the first directory; every later folder row
                    // reuses the same ImageSource.
                    if (!folderIconMade)
                    {
                        folderIconMade = true;
                        iconForFile = tempIcon;
                        // The using block disposes the Icon once its pixels are copied into the
                        // WPF ImageSource, which no longer depends on the icon handle.
                        using (iconForFile)
                        {
                            imageSourceForFile = Imaging.CreateBitmapSourceFromHIcon(iconForFile.Handle,
                                  System.Windows.Int32Rect.Empty,
                                  System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                    }

                    // The display name is the text after the last backslash, e.g.
                    // "C:\Users\Bob\Documents\Saves" gives "Saves". An empty tail falls back to
                    // the full path.
                    int j = item.LastIndexOf('\\');
                    string temp = item;
                    if (j > -1)
                    {
                        int len = item.Length;
                        temp = item.Substring(j + 1, len - j - 1);
                        if (temp.Length < 1)
                        {
                            temp = item;
                        }
                    }

                    _myFilesEx.Add(new myFile(item, imageSourceForFile, temp, "1"));
                }

                foreach (string item in FileList)
                {
                    if (!fileIconMade)
                    {
                        fileIconMade = true;
                        // The shell icon associated with the first matching file stands for every
                        // file in the list.
                        iconForFile = Drawing.Icon.ExtractAssociatedIcon(item);
                        using (iconForFile)
                        {
                            imageSourceForFile = Imaging.CreateBitmapSourceFromHIcon(iconForFile.Handle,
                                  System.Windows.Int32Rect.Empty,
                                  System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                    }

                    // The test checks the whole path, so any path containing "desktop.ini" is
                    // skipped. The icon is taken before this check, so a skipped first file still
                    // supplies it.
                    if (!item.Contains("desktop.ini"))
                    {
                        int j = item.LastIndexOf('\\');
                        string temp = item;
                        if (j > -1)
                        {
                            int len = item.Length;
                            temp = item.Substring(j + 1, len - j - 1);
                            if (temp.Length < 1)
                            {
                                temp = item;
                            }
                        }
                        _myFilesEx.Add(new myFile(item, imageSourceForFile, temp, "1"));
                    }
                }

                listViewFiles.ItemsSource = _myFilesEx;
            }
            catch
            {
            }
        }

        private void imgS_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The hover images come from the main window instance, so it must exist before the
            // pointer reaches these buttons.
            imgS.Source = MainWindow._Window1.btnOver;
        }
        private void imgS_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgS.Source = MainWindow._Window1.btnOff;
        }

        private void imgC_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOff;
            txtCancel.Foreground = System.Windows.Media.Brushes.Gray;
        }

        private void imgC_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgC.Source = MainWindow._Window1.btnOver;
            // Cancel text turns orange on hover and returns to gray on leave.
            txtCancel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        public void changePos()
        {
            // Places the dialog relative to the stored main-window position: 50 units down and 201
            // (451 − 250) across.
            Top = Native.YPos + 50;
            Left = Native.XPos + 451 - 250;
            // The start folder is the Documents folder in the user's profile folder.
            OutputPath = "C:\\Users\\" + username + "\\Documents";

            // Clearing first keeps a reopened dialog from showing the previous listing together
            // with the new one.
            _myFilesEx.Clear();
            GetFiles();
            txtDir.Text = OutputPath;
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            // An empty name records an empty export path and still hides the dialog, the same
            // outcome as Cancel except that the path is overwritten.
            if (txtFileName.Text.Length > 0)
            {
                if (Native.DialogType == "backup")
                {
                    // Backup names get ".meb" appended unless they already contain it anywhere,
                    // case-insensitively. INI names get ".ini" unless they already end in it.
                    if (txtFileName.Text.ToLower().Contains(".meb"))
                    {
                        Native.exportFileName = txtDir.Text + "\\" + txtFileName.Text;
                    }
                    else
                    {
                        Native.exportFileName = txtDir.Text + "\\" + txtFileName.Text + ".meb";
                    }

                }
                else
                {
                    // "Cfg" becomes "<dir>\Cfg.ini", and "Cfg.INI" is kept as typed, because the
                    // suffix test lowercases the name.
                    Native.exportFileName = txtDir.Text + "\\" + txtFileName.Text + (txtFileName.Text.ToLower().EndsWith(".ini") ? "" : ".ini");
                }
            }
            else
            {
                Native.exportFileName = "";
            }
            // Hiding rather than closing keeps the window open to being shown again; a closed WPF
            // window cannot be shown again.
            Hide();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void ChangeDir_Click(object sender, RoutedEventArgs e)
        {

            // A three-character path such as "C:\" is a drive root, so going up from it lists the
            // machine's drives instead.
            if (txtDir.Text.Length == 3)
            {
                Drawing.Icon iconForFile = null;
                ImageSource imageSourceForFile = null;
                string[] listDrives = Directory.GetLogicalDrives();

                Uri uriSource = new Uri(@"..\Pics\diskdrive.png", UriKind.Relative);
                BitmapImage o_bmp = new BitmapImage(uriSource);
                // The method argument is not read; the image is loaded again inside the helper.
                Bitmap convertedBitmap = BitmapImage2DiskDriveBitmap(o_bmp);
                Icon tempIcon = BitmapToIcon(convertedBitmap);

                bool driveIconMade = false;

                if (!driveIconMade)
                {
                    driveIconMade = true;
                    iconForFile = tempIcon;
                    // Only the ImageSource outlives this block, and all drive rows share it.
                    using (iconForFile)
                    {
                        imageSourceForFile = Imaging.CreateBitmapSourceFromHIcon(iconForFile.Handle,
                              System.Windows.Int32Rect.Empty,
                              System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                    }

                }

                _myFilesEx.Clear();
                foreach (string drive in listDrives)
                {
                    bool ready = true;
                    try
                    {
                        // Reading the root probes whether the drive is usable. A drive that
                        // throws, such as an empty removable drive, is left out of the list.
                        Directory.GetFileSystemEntries(drive + @"\");
                    }
                    catch (SystemException)
                    {
                        ready = false;
                    }
                    if (ready)
                    {
                        // For "C:\" the text after the last backslash is empty, so the display
                        // name falls back to "C:\".
                        int j = drive.LastIndexOf('\\');
                        string temp = drive;
                        if (j > -1)
                        {
                            int len = drive.Length;
                            temp = drive.Substring(j + 1, len - j - 1);
                            if (temp.Length < 1)
                            {
                                temp = drive;
                            }
                        }
                        _myFilesEx.Add(new myFile(drive, imageSourceForFile, temp, "1"));
                    }
                }
                // The drive list has no path. With txtDir empty, a further up-click finds no
                // backslash and does nothing.
                txtDir.Text = "";
                listViewFiles.ItemsSource = _myFilesEx;
                return;
            }

            // Going up cuts the path at its last backslash: "C:\Users\Bob\Documents" becomes
            // "C:\Users\Bob".
            int i = txtDir.Text.LastIndexOf('\\');
            if (i > -1)
            {
                txtDir.Text = txtDir.Text.Substring(0, i);
                // "C:\Users" cuts to "C:", and the backslash is added back to give "C:\". The next
                // up-click then takes the drive-list branch.
                if (txtDir.Text.Length == 2)
                {
                    txtDir.Text = txtDir.Text + "\\";
                }
                OutputPath = txtDir.Text;
                _myFilesEx.Clear();
                GetFiles();
            }
        }

        /// <summary>
        /// Loads the folder image, encodes it as BMP into memory, and reads it back as a GDI+
        /// bitmap.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2FolderBitmap(BitmapImage bitmapImage)
        {
            BitmapImage bitmap = new BitmapImage(new Uri("folder.png", UriKind.Relative));
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmap));
                enc.Save(outStream);
                System.Drawing.Bitmap bit = new System.Drawing.Bitmap(outStream);
                // A GDI+ bitmap read from a stream needs that stream for its lifetime, so it is
                // copied into a new bitmap before the using block disposes the stream.
                return new System.Drawing.Bitmap(bit);
            }
        }

        /// <summary>
        /// Same conversion as BitmapImage2FolderBitmap, for the drive image.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2DiskDriveBitmap(BitmapImage bitmapImage)
        {
            BitmapImage bitmap = new BitmapImage(new Uri("diskdrive.png", UriKind.Relative));
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmap));
                enc.Save(outStream);
                System.Drawing.Bitmap bit = new System.Drawing.Bitmap(outStream);
                return new System.Drawing.Bitmap(bit);
            }
        }

        public Icon BitmapToIcon(System.Drawing.Bitmap bmp)
        {
            // GetHicon creates a GDI icon handle. Icon.FromHandle does not take ownership of that
            // handle, so the Icon returned is a copy that owns its own handle, freed when it is
            // disposed, and the first handle is destroyed here.
            IntPtr Hicon = bmp.GetHicon();  //get the handle of the bitmap
            System.Drawing.Icon icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(Hicon).Clone();
            Win32.DestroyIcon(Hicon);
            return icon;
        }

        private void OpenDir(object sender, System.Windows.RoutedEventArgs e)
        {
            // Navigates into the selected row when its Title is an existing directory; file rows
            // are ignored. With no selection, m is null and the exception raised inside the try is
            // swallowed.
            myFile m = (myFile)listViewFiles.SelectedItem;

            try
            {
                if (Directory.Exists(m.Title))
                {
                    txtDir.Text = m.Title;
                    OutputPath = txtDir.Text;
                    _myFilesEx.Clear();
                    GetFiles();

                }
            }
            catch { }

        }
    }
}
