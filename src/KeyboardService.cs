using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml;
using LormeDex.tool;

namespace LormeDex
{
    /// <summary>
    /// The program's side of the keyboard (KeyboardDevice): the key matrix, 120 keys of 4 bytes with
    /// key index = column * 6 + row; the content of one macro slot; the custom picture, 120 keys of
    /// R, G, B; and the light state. Its fields hold no WPF type, and only the members that show the
    /// light state or the recorded steps reach the window, inside their bodies. Every member that
    /// talks to the keyboard does nothing while none is open.
    /// </summary>
    public class KeyboardService
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetKeyNameText(int lParam, StringBuilder lpString, int nSize);

        public bool hasModified;
        public TooltipStatus myTooltipStatus;

        private bool isOpen;
        private byte[] keyMatrix = new byte[480];
        private byte[] macroContent = new byte[0];
        private byte[] picture = new byte[360];
        private int effectCode = 1;
        private string effectName = "Static";
        private int lastColor = 1;
        private int lastStepTime;

        // The HID usage of each key by key index (the keys LightHelper.keyIndex names; 13 and 86
        // are the ISO keys), one line a column, and 0 where there is no key.
        private static readonly byte[] defaultHid = {
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xE0, 0xE1, 0x39, 0x2B, 0x35, 0x29,
            0x00, 0x64, 0x04, 0x14, 0x1E, 0x3A, 0xE3, 0x1D, 0x16, 0x1A, 0x1F, 0x3B,
            0xE2, 0x1B, 0x07, 0x08, 0x20, 0x3C, 0x00, 0x06, 0x09, 0x15, 0x21, 0x3D,
            0x00, 0x19, 0x0A, 0x17, 0x22, 0x3E, 0x2C, 0x05, 0x0B, 0x1C, 0x23, 0x3F,
            0x00, 0x11, 0x0D, 0x18, 0x24, 0x40, 0x00, 0x10, 0x0E, 0x0C, 0x25, 0x41,
            0xE6, 0x36, 0x0F, 0x12, 0x26, 0x42, 0x65, 0x37, 0x33, 0x13, 0x27, 0x43,
            0xE4, 0x38, 0x34, 0x2F, 0x2D, 0x44, 0x00, 0x00, 0x00, 0x30, 0x2E, 0x45,
            0x50, 0xE5, 0x32, 0x31, 0x00, 0x48, 0x51, 0x52, 0x28, 0x00, 0x2A, 0x4C,
            0x4F, 0x59, 0x5C, 0x5F, 0x53, 0x4A, 0x62, 0x5A, 0x5D, 0x60, 0x54, 0x4B,
            0x63, 0x5B, 0x5E, 0x61, 0x55, 0x4E, 0x58, 0x00, 0x57, 0x00, 0x56, 0x4D };

        // Pairs of HID usage and set-1 scan code. The extended keys' scan codes start with 0xE0,
        // and Pause is 0xC5.
        private static readonly int[] hidScan = {
            0x04, 0x1E, 0x05, 0x30, 0x06, 0x2E, 0x07, 0x20, 0x08, 0x12, 0x09, 0x21, 0x0A, 0x22, 0x0B, 0x23,
            0x0C, 0x17, 0x0D, 0x24, 0x0E, 0x25, 0x0F, 0x26, 0x10, 0x32, 0x11, 0x31, 0x12, 0x18, 0x13, 0x19,
            0x14, 0x10, 0x15, 0x13, 0x16, 0x1F, 0x17, 0x14, 0x18, 0x16, 0x19, 0x2F, 0x1A, 0x11, 0x1B, 0x2D,
            0x1C, 0x15, 0x1D, 0x2C, 0x1E, 0x02, 0x1F, 0x03, 0x20, 0x04, 0x21, 0x05, 0x22, 0x06, 0x23, 0x07,
            0x24, 0x08, 0x25, 0x09, 0x26, 0x0A, 0x27, 0x0B, 0x28, 0x1C, 0x29, 0x01, 0x2A, 0x0E, 0x2B, 0x0F,
            0x2C, 0x39, 0x2D, 0x0C, 0x2E, 0x0D, 0x2F, 0x1A, 0x30, 0x1B, 0x31, 0x2B, 0x32, 0x2B, 0x33, 0x27,
            0x34, 0x28, 0x35, 0x29, 0x36, 0x33, 0x37, 0x34, 0x38, 0x35, 0x39, 0x3A, 0x3A, 0x3B, 0x3B, 0x3C,
            0x3C, 0x3D, 0x3D, 0x3E, 0x3E, 0x3F, 0x3F, 0x40, 0x40, 0x41, 0x41, 0x42, 0x42, 0x43, 0x43, 0x44,
            0x44, 0x57, 0x45, 0x58, 0x46, 0xE037, 0x47, 0x46, 0x48, 0xC5, 0x49, 0xE052, 0x4A, 0xE047, 0x4B, 0xE049,
            0x4C, 0xE053, 0x4D, 0xE04F, 0x4E, 0xE051, 0x4F, 0xE04D, 0x50, 0xE04B, 0x51, 0xE050, 0x52, 0xE048, 0x53, 0x45,
            0x54, 0xE035, 0x55, 0x37, 0x56, 0x4A, 0x57, 0x4E, 0x58, 0xE01C, 0x59, 0x4F, 0x5A, 0x50, 0x5B, 0x51,
            0x5C, 0x4B, 0x5D, 0x4C, 0x5E, 0x4D, 0x5F, 0x47, 0x60, 0x48, 0x61, 0x49, 0x62, 0x52, 0x63, 0x53,
            0x64, 0x56, 0x65, 0xE05D, 0xE0, 0x1D, 0xE1, 0x2A, 0xE2, 0x38, 0xE3, 0xE05B, 0xE4, 0xE01D, 0xE5, 0x36,
            0xE6, 0xE038, 0xE7, 0xE05C };

        // The combo texts of effects 1 to 13; CUSTOM n is effect 50 + n.
        private static readonly string[] effectTexts = { "STATIC", "BREATHING", "WAVE", "FADE ON KEYPRESS", "MARQUEE", "RIPPLE",
            "FLASH ON KEYPRESS", "NEON", "RAINBOW MARQUEE", "RAINDROP", "CIRCLE MARQUEE", "HEDGE", "ROTATE" };

        // The consumer usages of the media keys 9 to 11 in _Basics: play/pause, previous track and
        // next track.
        private static readonly byte[] mediaKeys = { 0xCD, 0xB6, 0xB5 };

        // Game presets 1..8 (GameList's items in order): two key groups, each lit in one preset colour
        // (1 red, 2 green, 3 yellow, 4 blue, 5 orange, 6 purple, 7 white); every other key is off.
        private static readonly int[][] gameGroups = {
            new int[] { 21, 14, 20, 26 },       // W A S D
            new int[] { 16, 22, 28, 34, 40 },   // 1 to 5
            new int[] { 15, 27, 33, 32 },       // Q E R F
            new int[] { 6, 7, 42 },             // Left Ctrl, left Shift, Space
            new int[] { 84, 90, 91, 96 },       // Arrows
            new int[] { 17, 23, 29, 35 } };     // F1 to F4
        private static readonly int[,] games = { { 0, 1, 1, 3 }, { 0, 2, 2, 4 }, { 0, 5, 3, 7 }, { 4, 4, 3, 1 },
            { 0, 6, 5, 2 }, { 2, 1, 1, 7 }, { 4, 2, 1, 5 }, { 0, 7, 2, 6 } };
        private static readonly byte[] presetRgb = { 255, 0, 0, 0, 255, 0, 255, 255, 0, 77, 104, 215, 255, 113, 0, 191, 95, 238, 255, 255, 255 };

        #region Keyboard
        public bool findKeyboard()
        {
            isOpen = KeyboardDevice.Open(defaultKeyMatrix());
            return isOpen;
        }

        public bool existKeyboard()
        {
            return isOpen;
        }

        /// <summary>
        /// Fills the version texts doUpdateFirmware parses: each ends in a five-character "d.d.d".
        /// </summary>
        public void getVersion()
        {
            if (!isOpen)
            {
                return;
            }
            byte[] version = KeyboardDevice.Read("version", 3);
            MainWindow._Window1.fwv.Text = "FW " + version[0] + "." + version[1] + "." + version[2];
            MainWindow._Window1.appv.Text = "APP " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        }

        public void SetKeyboardMode(int mode)
        {
            if (!isOpen)
            {
                return;
            }
            KeyboardDevice.Write("mode", new byte[] { (byte)mode });
        }
        #endregion

        #region Key matrix
        public void LoadKeyMatrixValue()
        {
            if (!isOpen)
            {
                return;
            }
            keyMatrix = KeyboardDevice.Read("matrix", 480);
        }

        public void SetKeyMatrixValue()
        {
            if (!isOpen)
            {
                return;
            }
            KeyboardDevice.Write("matrix", keyMatrix);
        }

        public byte GetByteInKeyMatrix(int offset)
        {
            return keyMatrix[offset];
        }

        // Memory only: the Windows-key sync mirrors a change that another program already wrote.
        public void UpdateKeyMatrixOneByte(int offset, byte value)
        {
            keyMatrix[offset] = value;
        }

        /// <summary>
        /// Sets a key from its position in _Basics: 0 its own key, 9-11 a media key, 12-14 a fan mode
        /// and 22 the webcam (0A, number in byte 3), any other a built-in macro slot (04, slot in byte 2).
        /// </summary>
        public void BasicHotkey2Matrix(int basicIndex, int slot, int keyIndex)
        {
            if (basicIndex == 0)
            {
                Array.Copy(defaultKeyMatrix(), keyIndex * 4, keyMatrix, keyIndex * 4, 4);
            }
            else if (basicIndex >= 9 && basicIndex <= 11)
            {
                setKey(keyIndex, 0x03, 0, mediaKeys[basicIndex - 9], 0);
            }
            else if ((basicIndex >= 12 && basicIndex <= 14) || basicIndex == 22)
            {
                setKey(keyIndex, 0x0A, 0, 0, (byte)(basicIndex == 22 ? 40 : basicIndex + 25));
            }
            else
            {
                setKey(keyIndex, 0x04, 0, (byte)slot, 0);
            }
        }

        // macroIndex is the MacroDB ID - 1, and mode is its Enable.
        public void Macrokey2GroupMatrixWithMode(int macroIndex, int mode, int keyIndex)
        {
            setKey(keyIndex, 0x04, (byte)mode, (byte)macroIndex, 0);
        }

        // appIndex is the Hotkey.xml ID - 1; realtip reads appName[number - 16].
        public void Appkey2Matrix_Vender(int appIndex, int keyIndex)
        {
            setKey(keyIndex, 0x0A, 0, 0, (byte)(16 + appIndex));
        }

        /// <summary>
        /// Returns every key set to macro n (the MacroDB ID - 1), or with isApp to app n (the
        /// Hotkey.xml ID - 1), to its own key, and sets hasModified when one changed.
        /// </summary>
        public void EraseMacros_SetDefaultKey(int n, bool isApp = false)
        {
            byte[] defaults = defaultKeyMatrix();
            for (int k = 0; k < 480; k += 4)
            {
                if (isApp ? (keyMatrix[k] == 0x0A && keyMatrix[k + 3] == 16 + n) : (keyMatrix[k] == 0x04 && keyMatrix[k + 2] == n))
                {
                    Array.Copy(defaults, k, keyMatrix, k, 4);
                    hasModified = true;
                }
            }
        }

        public void restoreDefaultKeyMatrix()
        {
            keyMatrix = defaultKeyMatrix();
            SetKeyMatrixValue();
        }

        // A profile's key matrix file holds one line a key, its four bytes in hex.
        public void LoadKeyMatrixFromFile(string fileName)
        {
            keyMatrix = hexToBytes(string.Concat(File.ReadAllLines(fileName)));
            SetKeyMatrixValue();
        }

        public void SaveKeyMatrixToFile(string fileName)
        {
            if (!isOpen)
            {
                return;
            }
            string[] keys = new string[120];
            for (int k = 0; k < 120; k++)
            {
                keys[k] = BitConverter.ToString(keyMatrix, k * 4, 4).Replace("-", "");
            }
            File.WriteAllLines(fileName, keys);
        }

        // Saves to the file of the profile held in that slot of _Profiles, the one that the profile
        // switch loads.
        public void saveCurrentProfileKeyMatrix(int slot)
        {
            SaveKeyMatrixToFile(MainWindow._Window1.myHelper.getRealProfileMatrixName(slot));
        }

        private void setKey(int keyIndex, byte head, byte body1, byte body2, byte body3)
        {
            keyMatrix[keyIndex * 4] = head;
            keyMatrix[keyIndex * 4 + 1] = body1;
            keyMatrix[keyIndex * 4 + 2] = body2;
            keyMatrix[keyIndex * 4 + 3] = body3;
        }

        private static byte[] defaultKeyMatrix()
        {
            byte[] matrix = new byte[480];
            for (int k = 0; k < 120; k++)
            {
                matrix[k * 4 + 2] = defaultHid[k];
            }
            return matrix;
        }

        private static byte[] hexToBytes(string hex)
        {
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return data;
        }
        #endregion

        #region Macros
        // The slot is the MacroDB ID - 1, or a built-in 100 to 123.
        public void ReadMacroContentFromFW(int slot)
        {
            if (!isOpen)
            {
                return;
            }
            macroContent = KeyboardDevice.Read("macro" + slot, 0);
        }

        public byte GetByteInMacroContent(int index)
        {
            return index < macroContent.Length ? macroContent[index] : (byte)0;
        }

        // Writes the Content of the macro with this ID in MacroDB.xml to its slot.
        public void setMacroContentToFW(int macroId)
        {
            if (!isOpen)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load("MacroDB.xml");
            KeyboardDevice.Write("macro" + (macroId - 1), hexToBytes(doc.SelectSingleNode("Company/*[@ID='" + macroId + "']/Content").InnerText));
        }

        public void GetMacroContent4Basic(int slot)
        {
            ReadMacroContentFromFW(slot);
        }

        public void SetMacroContent4Basic(int slot, string content)
        {
            if (!isOpen)
            {
                return;
            }
            KeyboardDevice.Write("macro" + slot, hexToBytes(content));
        }

        /// <summary>
        /// Writes the steps in _MacroDetails to an .ini: [Macro] Count, then "n=kind|Id|Title" with
        /// kind 0 key down, 1 key up, 2 delay, 3 mouse down, 4 mouse up, 5 point.
        /// </summary>
        public void ExportMacroData(string fileName)
        {
            BitmapImage[] kinds = { MainWindow._Window1.imgKeyDown, MainWindow._Window1.imgKeyUp, MainWindow._Window1.imgTime, MainWindow._Window1.imgMouseDown, MainWindow._Window1.imgMouseUp, MainWindow._Window1.imgXYPoint };
            List<string> lines = new List<string> { "[Macro]", "Count=" + MainWindow._Window1._MacroDetails.Count };
            for (int i = 0; i < MainWindow._Window1._MacroDetails.Count; i++)
            {
                HotkeyMacro step = MainWindow._Window1._MacroDetails[i];
                lines.Add(i + "=" + Array.IndexOf(kinds, step.Image) + "|" + step.Id + "|" + step.Title);
            }
            File.WriteAllLines(fileName, lines);
        }

        public void ImportMacroDetails(string fileName)
        {
            BitmapImage[] kinds = { MainWindow._Window1.imgKeyDown, MainWindow._Window1.imgKeyUp, MainWindow._Window1.imgTime, MainWindow._Window1.imgMouseDown, MainWindow._Window1.imgMouseUp, MainWindow._Window1.imgXYPoint };
            IniParser ini = new IniParser(fileName);
            int count = Convert.ToInt32(ini.GetSetting("Macro", "Count"));
            for (int i = 0; i < count; i++)
            {
                string[] step = ini.GetSetting("Macro", i.ToString()).Split(new char[] { '|' }, 3);
                MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", step[2], kinds[Convert.ToInt32(step[0])], "", step[1]));
            }
        }
        #endregion

        #region Recording
        /// <summary>
        /// A key while recording, or the key a "key down" (dropOption 4) or "key up" (5) step dropped
        /// on the list waits for. keyboardOnly (Native.keyboardonly) is never set: the record mode
        /// comes from Native.optionKeyboardMouse, which records no keys in modes 3 and 4.
        /// </summary>
        public void KeyboardInputParser(RAWINPUT rid, bool keyboardOnly)
        {
            // The shifts that Windows adds around extended keys (VKey 0xFF) are no keys of their own.
            if (rid.Keyboard.VKey == 0xFF)
            {
                return;
            }
            int hid = MapCodeMKandHW(false, scanCode(rid.Keyboard));
            if (hid == 0)
            {
                return;
            }
            bool isUp = (rid.Keyboard.Flags & 1) != 0;
            bool isDrop = Native.dropOption == 4 || Native.dropOption == 5;
            if (isDrop)
            {
                isUp = Native.dropOption == 5;
                Native.dropOption = -1;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION || Native.optionKeyboardMouse == (int)RecordInput.MOUSE)
            {
                return;
            }

            HotkeyMacro step = new HotkeyMacro("", Native.KeyboardString[isUp ? 2 : 1] + " " + keyName(hid), isUp ? MainWindow._Window1.imgKeyUp : MainWindow._Window1.imgKeyDown, "", hid.ToString());
            if (!isDrop)
            {
                recordStep(step, false);
                return;
            }
            int at = MainWindow._Window1.isRecordForm ? MainWindow._Window1.recordForm.dataMoveIndex : MainWindow._Window1.actionForm.dataMoveIndex;
            if (at < 0)
            {
                MainWindow._Window1._MacroDetails.Add(step);
            }
            else
            {
                MainWindow._Window1._MacroDetails.Insert(at, step);
            }
        }

        /// <summary>
        /// A mouse button or wheel while recording: the low word holds the button flags, whose bit
        /// order is that of MouseString (LD, LU, RD, RU, ...), bit 10 the wheel; the high word the
        /// wheel delta. Modes 0 and 3 record the pointer with each button. Only the left and right
        /// buttons and the wheel are recorded, the steps savemacro2xml can save.
        /// </summary>
        public void MouseInputParser(int buttons)
        {
            int button = 0;
            while (button < 11 && (buttons & (1 << button)) == 0)
            {
                button++;
            }
            if (button == 11 || (button > 3 && button < 10))
            {
                return;
            }
            if (button == 10 && (short)(buttons >> 16) > 0)
            {
                button = 11;
            }
            recordStep(new HotkeyMacro("", Native.MouseString[button], button % 2 == 0 ? MainWindow._Window1.imgMouseDown : MainWindow._Window1.imgMouseUp, "", "xx"),
                button < 10 && (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION || Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION));
        }

        /// <summary>
        /// A recording starts: the delay before its first step is measured from now.
        /// </summary>
        public void startRecording()
        {
            lastStepTime = Environment.TickCount;
        }

        // Appends a recorded step after its delay (measured for optionTimePeriod 0, fixed for 1,
        // none for 2, and never before the first step) and the pointer position.
        private void recordStep(HotkeyMacro step, bool withPoint)
        {
            int now = Environment.TickCount;
            if (Native.optionTimePeriod != (int)TimeInterval.NONE && MainWindow._Window1._MacroDetails.Count > 0)
            {
                int ms = Native.optionTimePeriod == (int)TimeInterval.AUTO ? now - lastStepTime : Convert.ToInt32(MainWindow._Window1.NewPeriodTime);
                MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", Native.TimeStr[0] + ms + Native.TimeStr[1], MainWindow._Window1.imgTime, "", ms.ToString()));
            }
            lastStepTime = now;
            if (withPoint)
            {
                System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
                MainWindow._Window1._MacroDetails.Add(new HotkeyMacro("", "X:" + point.X + ",Y:" + point.Y, MainWindow._Window1.imgXYPoint, "", ""));
            }
            MainWindow._Window1._MacroDetails.Add(step);
            if (MainWindow._Window1.isRecordForm)
            {
                MainWindow._Window1.recordForm.setMacrosItemIntoFocus();
            }
            else
            {
                MainWindow._Window1.actionForm.setMacrosItemIntoFocus();
            }
        }

        /// <summary>
        /// HID usage to scan code (hidToScan) or back; 0 for a key not in the table.
        /// </summary>
        public int MapCodeMKandHW(bool hidToScan, int code)
        {
            for (int i = 0; i < hidScan.Length; i += 2)
            {
                if (hidScan[hidToScan ? i : i + 1] == code)
                {
                    return hidScan[hidToScan ? i + 1 : i];
                }
            }
            return 0;
        }

        public int GetKeyNameTextService(int lParam, StringBuilder buffer, int size)
        {
            return GetKeyNameText(lParam, buffer, size);
        }

        // The key's name, as Action.LoadMacroDetails names a stored key.
        private string keyName(int hid)
        {
            int scan = MapCodeMKandHW(true, hid);
            int lParam = (scan & 0xFF) << 16;
            if ((scan & 0xE000) > 0 || lParam == 0x450000)
            {
                lParam |= 0x01000000;
            }
            StringBuilder name = new StringBuilder(0x64);
            GetKeyNameTextService(lParam, name, 0x64);
            return name.ToString();
        }

        // E1 comes only with Pause, E0 with the extended keys.
        private static int scanCode(RAWKEYBOARD key)
        {
            return (key.Flags & 4) != 0 ? 0xC5 : key.MakeCode | ((key.Flags & 2) != 0 ? 0xE000 : 0);
        }
        #endregion

        #region Lighting
        /// <summary>
        /// Reads the light state into the window's fields and the effect list; read_effect2 shows it.
        /// Brightness and speed are kept in the sliders' scale (0..100) as the profile and the
        /// registry store them; the keyboard holds brightness 0..50 and speed 0..10.
        /// </summary>
        public void read_effect()
        {
            if (!isOpen)
            {
                return;
            }
            byte[] light = KeyboardDevice.Read("light", 5);
            effectCode = light[0];
            MainWindow._Window1.myAnimationList.comboLightEffect.Text = effectCode > 50 ? "CUSTOM " + (effectCode - 50) : effectTexts[effectCode - 1];
            // Registry value names ignore case.
            effectName = MainWindow._Window1.myAnimationList.comboLightEffect.Text.Replace(" ", "");
            MainWindow._Window1.newEffect = light[0];
            MainWindow._Window1.newColorPicked = light[1];
            MainWindow._Window1.newColor = light[1];
            MainWindow._Window1.newLight = light[2];
            MainWindow._Window1.newSpeed = light[3];
            MainWindow._Window1.newDirection = light[4];
            MainWindow._Window1.tmpDirection = light[4];
            MainWindow._Window1.profileBrightness = light[2] * 2;
            MainWindow._Window1.profileSpeed = light[3] * 10;
            // doLightControl runs before read_effect2 shows the state, and the breathing thread
            // reads the brightness slider when it starts.
            MainWindow._Window1.s1Value.Value = MainWindow._Window1.profileBrightness;
            MainWindow._Window1.sSpeedValue.Value = MainWindow._Window1.profileSpeed;
        }

        public void read_effect2()
        {
            if (!isOpen)
            {
                return;
            }
            if (effectCode > 50)
            {
                LoadPictureMatrixValue(effectCode - 51);
            }
            showLight();
        }

        // An effect picked in the list, with its last settings ("colour|brightness|speed|direction").
        public void goto_LightEffect(int code, string name)
        {
            string[] settings = MainWindow._Window1.myHelper.getOldSettingFromRegistry(name).Split('|');
            applyLight(code, name, Convert.ToInt32(settings[0]), Convert.ToInt32(settings[1]), Convert.ToInt32(settings[2]), Convert.ToInt32(settings[3]));
        }

        // A profile's effect, with the settings that ProfileData.xml holds for it.
        public void goto_Profile_LightEffect(int code, string name, int color, byte speed, byte direction, byte brightness)
        {
            applyLight(code, name, color, brightness, speed, direction);
        }

        /// <summary>
        /// Applies the window's current settings (colour, sliders, direction buttons); for a custom
        /// effect the selected keys take the picker's colour when the caller has picked one.
        /// </summary>
        public void virtualSave(bool colourPicked = false)
        {
            bool turned = MainWindow._Window1.newDirection != MainWindow._Window1.tmpDirection;
            if (colourPicked && effectCode > 50 && MainWindow._Window1.myHelper.checkFillNewCustomColor())
            {
                Color colour = MainWindow._Window1.picker.SelectedColour;
                paintSelectedKeys(colour.R, colour.G, colour.B);
            }
            saveLight();
            // The animated previews (effects 2 to 13) read colour, brightness and speed when they start.
            if (turned || (effectCode > 1 && effectCode < 14))
            {
                MainWindow._Window1.stopStoryboard();
                MainWindow._Window1.beginLightStoryboard();
            }
        }

        /// <summary>
        /// The On, Random or Off radio clicked: a colour, random colours (8) or off (9, brightness 0);
        /// for a custom effect the selected keys take the picker's colour or go off.
        /// </summary>
        public void switchColorOnOffRandom(string radioName)
        {
            // changeOnGoing marks a radio set by code, which must not write the keyboard again.
            if (MainWindow._Window1.changeOnGoing)
            {
                return;
            }
            if (effectCode > 50)
            {
                if (MainWindow._Window1.myHelper.checkFillNewCustomColor())
                {
                    Color colour = radioName == "radioColorOff" ? Colors.Black : MainWindow._Window1.picker.SelectedColour;
                    paintSelectedKeys(colour.R, colour.G, colour.B);
                }
            }
            else
            {
                if (MainWindow._Window1.newColorPicked > 0 && MainWindow._Window1.newColorPicked < 8)
                {
                    lastColor = MainWindow._Window1.newColorPicked;
                }
                MainWindow._Window1.newColorPicked = radioName == "radioColorRandom" ? 8 : (radioName == "radioColorOff" ? 9 : lastColor);
                if (radioName == "radioColorOff")
                {
                    MainWindow._Window1.s1Value.Value = 0;
                }
                else if (MainWindow._Window1.s1Value.Value == 0)
                {
                    MainWindow._Window1.s1Value.Value = 100;
                }
            }
            saveLight();
            if (effectCode > 1 && effectCode < 14)
            {
                MainWindow._Window1.stopStoryboard();
                MainWindow._Window1.beginLightStoryboard();
            }
        }

        // Custom pictures 1 to 5 are slots 0 to 4.
        public void LoadPictureMatrixValue(int slot)
        {
            if (!isOpen)
            {
                return;
            }
            picture = KeyboardDevice.Read("picture" + slot, 360);
        }

        /// <summary>
        /// Paints the picture on the keys of the light tab and tells whether every key is off.
        /// </summary>
        public bool parsePictureMatrix()
        {
            ControlTemplate template = MainWindow._Window1.lightTemplate.Template;
            TextBlock[] isoKeys = { MainWindow._Window1.txEnterUK_1, MainWindow._Window1.txEnterUK_2, MainWindow._Window1.txUksharp_1, MainWindow._Window1.txLshiftUK_1, MainWindow._Window1.txUkbar_1 };
            int[] isoIndex = { 92, 92, 86, 7, 13 };
            bool isOff = true;
            for (int k = 0; k < 120; k++)
            {
                Brush light = Brushes.Transparent;
                if (picture[k * 3] + picture[k * 3 + 1] + picture[k * 3 + 2] > 0)
                {
                    light = new SolidColorBrush(Color.FromRgb(picture[k * 3], picture[k * 3 + 1], picture[k * 3 + 2]));
                    isOff = false;
                }
                if (LightHelper.keyIndex[k] != "null")
                {
                    ((TextBlock)template.FindName(LightHelper.keyIndex[k], MainWindow._Window1.lightTemplate)).Background = light;
                }
                for (int i = 0; i < isoKeys.Length; i++)
                {
                    if (isoIndex[i] == k)
                    {
                        isoKeys[i].Background = light;
                    }
                }
            }
            return isOff;
        }

        public bool checkGamePicMode(int game)
        {
            return picture.SequenceEqual(gamePicture(game));
        }

        // Puts the game picked in the list (item i is game i + 1) into the picture.
        public bool setGamePicture()
        {
            int game = MainWindow._Window1.myGameList.combo_Game.SelectedIndex + 1;
            if (game < 1)
            {
                return false;
            }
            picture = gamePicture(game);
            MainWindow._Window1.isPictureOff = parsePictureMatrix();
            return true;
        }

        // Writes the picture to the slot of the current custom effect.
        public void switch2GameEffect()
        {
            if (!isOpen || effectCode < 51)
            {
                return;
            }
            KeyboardDevice.Write("picture" + (effectCode - 51), picture);
        }

        /// <summary>
        /// A key pressed on the light tab: the ripple starts on it, or it flashes or fades.
        /// </summary>
        public void showRippleAnimation(RAWINPUT rid, bool ripple)
        {
            // The caller passes key-ups too.
            if ((rid.Keyboard.Flags & 1) != 0)
            {
                return;
            }
            int k = Array.IndexOf(defaultHid, (byte)MapCodeMKandHW(false, scanCode(rid.Keyboard)));
            if (k < 0 || LightHelper.keyIndex[k] == "null")
            {
                return;
            }
            TextBlock key = (TextBlock)MainWindow._Window1.lightTemplate.Template.FindName(LightHelper.keyIndex[k], MainWindow._Window1.lightTemplate);
            if (ripple)
            {
                // The ellipses sit in the middle of rippleGrid.
                Point centre = key.TranslatePoint(new Point(key.ActualWidth / 2, key.ActualHeight / 2), MainWindow._Window1.rippleGrid);
                TranslateTransform move = new TranslateTransform(centre.X - MainWindow._Window1.rippleGrid.ActualWidth / 2, centre.Y - MainWindow._Window1.rippleGrid.ActualHeight / 2);
                MainWindow._Window1.rippleEllipse.RenderTransform = move;
                MainWindow._Window1.rippleEllipse1.RenderTransform = move;
                MainWindow._Window1.startRippleAni();
                return;
            }
            SolidColorBrush light = new SolidColorBrush(Bench.convert2Color(MainWindow._Window1.newColorPicked).Color);
            key.Background = light;
            DoubleAnimation fade = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(2));
            if (Bench.CheckLightType("flash on keypress"))
            {
                fade = new DoubleAnimation(0, 1, TimeSpan.FromSeconds(0.5));
                fade.AutoReverse = true;
            }
            light.BeginAnimation(Brush.OpacityProperty, fade);
        }

        /// <summary>
        /// Back to the default keys and a static red light at full brightness.
        /// </summary>
        public void recoveryData()
        {
            restoreDefaultKeyMatrix();
            MainWindow._Window1.myHelper.clearMainkeyboardUI();
            MainWindow._Window1.myHelper.parseKeyMatrix();
            MainWindow._Window1.stopStoryboard();
            MainWindow._Window1.myAnimationList.comboLightEffect.Text = "STATIC";
            MainWindow._Window1.myHelper.showHideLightControlItems("STATIC");
            applyLight(1, "Static", 1, 100, 50, 1);
            saveLight();
            MainWindow._Window1.beginLightStoryboard();
            MainWindow._Window1.closeFusionSetting();
        }

        // Brightness and speed are in the sliders' scale.
        private void applyLight(int code, string name, int color, int brightness, int speed, int direction)
        {
            effectCode = code;
            effectName = name;
            if (code > 50)
            {
                LoadPictureMatrixValue(code - 51);
            }
            sendLight(color, brightness, speed, direction);
            showLight();
        }

        // Sends the window's current settings to the keyboard, the registry and the profile.
        private void saveLight()
        {
            sendLight(MainWindow._Window1.newColorPicked, (int)MainWindow._Window1.s1Value.Value, (int)MainWindow._Window1.sSpeedValue.Value, MainWindow._Window1.tmpDirection);
            MainWindow._Window1.myHelper.writeLightEffect2Registry(effectName, MainWindow._Window1.newColorPicked + "|" + MainWindow._Window1.profileBrightness + "|" + MainWindow._Window1.profileSpeed + "|" + MainWindow._Window1.newDirection);
            XmlHelper.saveCurrentProfileLightEffect(MainWindow._Window1.myAnimationList.comboLightEffect.Text, MainWindow._Window1.newColorPicked, (byte)MainWindow._Window1.profileBrightness, (byte)MainWindow._Window1.profileSpeed, MainWindow._Window1.newDirection, MainWindow._Window1.currentProfile);
            showLight();
        }

        private void sendLight(int color, int brightness, int speed, int direction)
        {
            MainWindow._Window1.newEffect = (byte)effectCode;
            MainWindow._Window1.newColorPicked = color;
            MainWindow._Window1.newColor = (byte)color;
            MainWindow._Window1.profileBrightness = brightness;
            MainWindow._Window1.profileSpeed = speed;
            MainWindow._Window1.newLight = (byte)(brightness / 2);
            MainWindow._Window1.newSpeed = (byte)(speed / 10);
            MainWindow._Window1.tmpDirection = direction;
            MainWindow._Window1.newDirection = (byte)direction;
            if (isOpen)
            {
                KeyboardDevice.Write("light", new byte[] { (byte)effectCode, (byte)color, MainWindow._Window1.newLight, MainWindow._Window1.newSpeed, (byte)direction });
            }
        }

        // Shows the light state on the light tab: sliders, direction buttons, key colours and radio.
        private void showLight()
        {
            int direction = MainWindow._Window1.newDirection;
            MainWindow._Window1.s1Value.Value = MainWindow._Window1.profileBrightness;
            MainWindow._Window1.sSpeedValue.Value = MainWindow._Window1.profileSpeed;
            MainWindow._Window1.dirR.Source = direction == 1 ? MainWindow._Window1.dirRightOn : MainWindow._Window1.dirRightOff;
            MainWindow._Window1.dirL.Source = direction == 2 ? MainWindow._Window1.dirLeftOn : MainWindow._Window1.dirLeftOff;
            MainWindow._Window1.dirU.Source = direction == 3 ? MainWindow._Window1.dirUpOn : MainWindow._Window1.dirUpOff;
            MainWindow._Window1.dirD.Source = direction == 4 ? MainWindow._Window1.dirDownOn : MainWindow._Window1.dirDownOff;
            // doRotateAnimation turns clockwise for 1 and 3.
            MainWindow._Window1.dirCW.Source = direction == 1 || direction == 3 ? MainWindow._Window1.dirClockwiseOn : MainWindow._Window1.dirClockwiseOff;
            MainWindow._Window1.dirACW.Source = direction == 1 || direction == 3 ? MainWindow._Window1.dirAntiClockwiseOff : MainWindow._Window1.dirAntiClockwiseOn;
            if (effectCode > 50)
            {
                Bench.ChangeCustomUi();
                MainWindow._Window1.isPictureOff = parsePictureMatrix();
            }
            else if (effectCode == 1)
            {
                Bench.ChangeStaticUi();
            }

            MainWindow._Window1.changeOnGoing = true;
            if (effectCode > 50 ? MainWindow._Window1.isPictureOff : MainWindow._Window1.s1Value.Value == 0)
            {
                MainWindow._Window1.radioColorOff.IsChecked = true;
            }
            else if (MainWindow._Window1.newColorPicked == 8)
            {
                MainWindow._Window1.radioColorRandom.IsChecked = true;
            }
            else
            {
                MainWindow._Window1.radioColorOn.IsChecked = true;
            }
            MainWindow._Window1.changeOnGoing = false;
        }

        // The keys selected on the light tab take this colour, on the keyboard too.
        private void paintSelectedKeys(byte red, byte green, byte blue)
        {
            ControlTemplate template = MainWindow._Window1.lightTemplate.Template;
            List<int> keys = new List<int>();
            for (int i = 0; i < LightHelper.keyTitlesBorder.Length; i++)
            {
                if (((Border)template.FindName(LightHelper.keyTitlesBorder[i], MainWindow._Window1.lightTemplate)).Opacity == 1)
                {
                    keys.Add(LightHelper.keyTitlesBorderIndex[i]);
                }
            }
            // The ISO keys' borders sit on the window: Enter, #, left Shift and the backslash key.
            UIElement[] isoBorders = { MainWindow._Window1.boUkenter_1, MainWindow._Window1.boUksharp_1, MainWindow._Window1.boUkshift_1, MainWindow._Window1.boUkbackslash_1 };
            int[] isoIndex = { 92, 86, 7, 13 };
            for (int i = 0; i < isoBorders.Length; i++)
            {
                if (isoBorders[i].Opacity == 1)
                {
                    keys.Add(isoIndex[i]);
                }
            }
            foreach (int k in keys)
            {
                picture[k * 3] = red;
                picture[k * 3 + 1] = green;
                picture[k * 3 + 2] = blue;
            }
            switch2GameEffect();
        }

        private static byte[] gamePicture(int game)
        {
            byte[] preset = new byte[360];
            for (int g = 0; g < 4; g += 2)
            {
                foreach (int k in gameGroups[games[game - 1, g]])
                {
                    Array.Copy(presetRgb, (games[game - 1, g + 1] - 1) * 3, preset, k * 3, 3);
                }
            }
            return preset;
        }
        #endregion
    }
}
