// Stands in for the Windows "Shell32" COM library (Microsoft Shell Controls And Automation),
// with only the members this program calls: Shell.NameSpace, Folder.ParseName, FolderItem.GetLink
// and ShellLinkObject.Path. A shortcut's target is read from the .lnk file itself (the Shell Link
// binary format).
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Shell32
{
    public class Shell
    {
        /// <summary>
        /// The folder at this path, or null when it cannot be opened.
        /// </summary>
        public Folder NameSpace(object dir)
        {
            string path = dir as string;
            if (path == null || !Directory.Exists(path))
            {
                return null;
            }
            return new Folder(path);
        }
    }

    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The item of this name in the folder, or null when there is none.
        /// </summary>
        public FolderItem ParseName(string name)
        {
            string itemPath = System.IO.Path.Combine(path, name);
            if (!File.Exists(itemPath) && !Directory.Exists(itemPath))
            {
                return null;
            }
            return new FolderItem(itemPath);
        }
    }

    public class FolderItem
    {
        private readonly string path;

        internal FolderItem(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The item's ShellLinkObject; throws when the item is not a shortcut.
        /// </summary>
        public object GetLink
        {
            get { return new ShellLinkObject(path); }
        }
    }

    public class ShellLinkObject
    {
        private const int HeaderSize = 0x4C;
        private const int HasLinkTargetIDList = 0x1;
        private const int HasLinkInfo = 0x2;
        private const int HasName = 0x4;
        private const int HasRelativePath = 0x8;
        private const int IsUnicode = 0x80;
        private const int VolumeIDAndLocalBasePath = 0x1;

        internal ShellLinkObject(string file)
        {
            byte[] data = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            if (data.Length < HeaderSize || System.BitConverter.ToInt32(data, 0) != HeaderSize)
            {
                throw new COMException("The item is not a shortcut.");
            }
            Path = ReadTarget(data, System.IO.Path.GetDirectoryName(file));
        }

        /// <summary>
        /// The target path; "" when the link holds neither a local path nor a relative one.
        /// </summary>
        public string Path { get; private set; }

        private static string ReadTarget(byte[] data, string linkDir)
        {
            int flags = System.BitConverter.ToInt32(data, 0x14);
            int pos = HeaderSize;
            if ((flags & HasLinkTargetIDList) != 0)
            {
                pos += 2 + System.BitConverter.ToUInt16(data, pos);
            }

            string target = "";
            if ((flags & HasLinkInfo) != 0)
            {
                int infoSize = System.BitConverter.ToInt32(data, pos);
                int infoHeaderSize = System.BitConverter.ToInt32(data, pos + 4);
                int infoFlags = System.BitConverter.ToInt32(data, pos + 8);
                if ((infoFlags & VolumeIDAndLocalBasePath) != 0)
                {
                    // LocalBasePath followed by CommonPathSuffix, in Unicode when the LinkInfo
                    // header carries the Unicode offsets.
                    if (infoHeaderSize >= 0x24)
                    {
                        target = ReadUnicodeZ(data, pos + System.BitConverter.ToInt32(data, pos + 0x1C))
                            + ReadUnicodeZ(data, pos + System.BitConverter.ToInt32(data, pos + 0x20));
                    }
                    else
                    {
                        target = ReadAnsiZ(data, pos + System.BitConverter.ToInt32(data, pos + 0x10))
                            + ReadAnsiZ(data, pos + System.BitConverter.ToInt32(data, pos + 0x18));
                    }
                }
                pos += infoSize;
            }

            // Without a local path, the relative path from StringData (after the optional
            // NAME_STRING) is taken against the shortcut's own folder.
            if (target.Length == 0 && (flags & HasRelativePath) != 0)
            {
                int charSize = (flags & IsUnicode) != 0 ? 2 : 1;
                if ((flags & HasName) != 0)
                {
                    pos += 2 + System.BitConverter.ToUInt16(data, pos) * charSize;
                }
                int count = System.BitConverter.ToUInt16(data, pos);
                Encoding encoding = charSize == 2 ? Encoding.Unicode : Encoding.Default;
                string relative = encoding.GetString(data, pos + 2, count * charSize);
                target = System.IO.Path.GetFullPath(System.IO.Path.Combine(linkDir, relative));
            }
            return target;
        }

        private static string ReadAnsiZ(byte[] data, int start)
        {
            int end = start;
            while (data[end] != 0)
            {
                end++;
            }
            return Encoding.Default.GetString(data, start, end - start);
        }

        private static string ReadUnicodeZ(byte[] data, int start)
        {
            int end = start;
            while (data[end] != 0 || data[end + 1] != 0)
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, start, end - start);
        }
    }
}
