// Stands in for the keyboard itself: it holds what the keyboard's memory holds (key matrix, macro
// slots, custom pictures, lighting state, firmware version, layout) and keeps it in
// KeyboardDevice.txt in the working folder (the program's own folder), so that it survives a
// restart as the keyboard's memory would. It only stores and returns; KeyboardService, its only
// caller, does all the logic.
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeDex
{
    public static class KeyboardDevice
    {
        // the keyboard has the ITE controller; an ITE keyboard with the ISO (UK) layout
        public static bool isExistIte, isUK;

        private const string MemoryFile = "KeyboardDevice.txt";
        private static Dictionary<string, byte[]> memory;

        /// <summary>
        /// Opens the keyboard. One never written holds the given key matrix, a static red light
        /// ("light": effect, colour, brightness 0..50, speed 0..10, direction), firmware 1.3.5 and
        /// the US layout ("layout": ITE 0/1, UK 0/1). KeyboardDevice.txt holds, one "name=hex" line
        /// a block, what was written since.
        /// </summary>
        public static bool Open(byte[] keyMatrix)
        {
            memory = new Dictionary<string, byte[]>();
            memory["matrix"] = keyMatrix;
            memory["light"] = new byte[] { 1, 1, 50, 5, 1 };
            memory["version"] = new byte[] { 1, 3, 5 };
            memory["layout"] = new byte[] { 0, 0 };
            if (File.Exists(MemoryFile))
            {
                foreach (string line in File.ReadAllLines(MemoryFile))
                {
                    string[] block = line.Split('=');
                    byte[] data = new byte[block[1].Length / 2];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = Convert.ToByte(block[1].Substring(i * 2, 2), 16);
                    }
                    memory[block[0]] = data;
                }
            }
            isExistIte = memory["layout"][0] == 1;
            isUK = isExistIte && memory["layout"][1] == 1;
            return true;
        }

        /// <summary>
        /// A copy of the block, or size zero bytes for a block never written.
        /// </summary>
        public static byte[] Read(string name, int size)
        {
            byte[] data;
            return memory.TryGetValue(name, out data) ? (byte[])data.Clone() : new byte[size];
        }

        public static void Write(string name, byte[] data)
        {
            memory[name] = (byte[])data.Clone();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, byte[]> block in memory)
            {
                lines.Add(block.Key + "=" + BitConverter.ToString(block.Value).Replace("-", ""));
            }
            File.WriteAllLines(MemoryFile, lines);
        }
    }
}
