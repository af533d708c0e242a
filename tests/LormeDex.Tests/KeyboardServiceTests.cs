/*
 * Drives KeyboardService through a keyboard that is reopened between steps, so each assertion
 * reads what was written rather than what sits in memory. Assignments go into a key matrix of four
 * bytes per key, starting at key * 4, and SetKeyMatrixValue writes them out. The tests also cover
 * erasing, profile files, macro content from MacroDB.xml, scan-code mapping and a service that
 * never found a keyboard.
 */
using System;
using System.IO;
using LormeDex;
using Xunit;

namespace LormeDex.Tests
{
    // The service and the keyboard stand-in keep their files in the working folder, so each test
    // runs in a fresh one.
    [Collection("WorkingDirectory")]
    public class KeyboardServiceTests : IDisposable
    {
        private readonly string oldFolder = Directory.GetCurrentDirectory();
        /// <summary>
        /// A random name under the temp folder, so no test sees files left by another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public KeyboardServiceTests()
        {
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // The old folder is restored first, so the test folder is no longer current when it is
            // deleted with its contents.
            Directory.SetCurrentDirectory(oldFolder);
            Directory.Delete(folder, true);
        }

        // the keyboard opened and its key matrix read, as at start-up
        private static KeyboardService Open()
        {
            KeyboardService service = new KeyboardService();
            service.findKeyboard();
            service.LoadKeyMatrixValue();
            return service;
        }

        // a key's four bytes in the hex setKeyBtnMacroLight hands to realtip
        private static string Entry(KeyboardService service, int key)
        {
            // Bytes 0x03, 0x00, 0xCD, 0x00 at key * 4 onward give "0300CD00".
            string hex = "";
            for (int i = 0; i < 4; i++)
                hex += service.GetByteInKeyMatrix(key * 4 + i).ToString("X2");
            return hex;
        }

        [Fact]
        public void AssignedKeysReachTheKeyboardAsRealtipDecodesThem()
        {
            KeyboardService service = Open();
            service.Macrokey2GroupMatrixWithMode(4, 1, 14);
            service.BasicHotkey2Matrix(1, 108, 15);
            service.BasicHotkey2Matrix(9, 100, 16);
            service.BasicHotkey2Matrix(12, 100, 17);
            service.Appkey2Matrix_Vender(2, 19);
            // Nothing reaches the keyboard until this write; the checks below read it back through
            // a second service.
            service.SetKeyMatrixValue();

            KeyboardService restarted = Open();
            // realtip: "04" anywhere -> number in byte 2 (MacroName or a built-in), media keys by the
            // whole string, "0A" -> number in byte 3 (modes 37-40, else appName[number - 16])
            Assert.StartsWith("04", Entry(restarted, 14));
            // Byte 2 of key 14, at index 58, holds the macro number 4.
            Assert.Equal(4, restarted.GetByteInKeyMatrix(14 * 4 + 2));
            Assert.StartsWith("04", Entry(restarted, 15));
            Assert.Equal(108, restarted.GetByteInKeyMatrix(15 * 4 + 2));
            Assert.Equal("0300CD00", Entry(restarted, 16));
            // Byte 3 is 0x25, which is 37, the first of the modes realtip reads from that byte.
            Assert.Equal("0A000025", Entry(restarted, 17));
            // App 2 gives 0x12, which is 18, and realtip reads appName[18 - 16], which is
            // appName[2].
            Assert.Equal("0A000012", Entry(restarted, 19));
        }

        [Fact]
        public void ErasingAMacroOrAnAppReturnsOnlyItsKeysToTheirDefaults()
        {
            KeyboardService service = Open();
            service.Macrokey2GroupMatrixWithMode(6, 1, 14);
            service.Macrokey2GroupMatrixWithMode(6, 2, 20);
            service.Appkey2Matrix_Vender(6, 26);

            // No key holds macro 3, so nothing changes and hasModified stays false.
            service.EraseMacros_SetDefaultKey(3);
            Assert.False(service.hasModified);

            service.EraseMacros_SetDefaultKey(6);
            Assert.True(service.hasModified);
            Assert.Equal("00000400", Entry(service, 14));
            Assert.Equal("00001600", Entry(service, 20));
            // The app assignment on key 26 survives a plain erase of number 6.
            Assert.Equal("0A000016", Entry(service, 26));

            // With the flag set, the app assigned to number 6 is reset as well.
            service.EraseMacros_SetDefaultKey(6, true);
            Assert.Equal("00000700", Entry(service, 26));
        }

        [Fact]
        public void AProfilesKeyMatrixSavedToItsFileLoadsBackOntoTheKeyboard()
        {
            KeyboardService service = Open();
            service.BasicHotkey2Matrix(10, 100, 92);
            service.SaveKeyMatrixToFile("profileMatrix2.txt");
            // The reset reaches the keyboard, which the freshly opened service confirms before the
            // file is loaded back.
            service.restoreDefaultKeyMatrix();
            Assert.Equal("00002800", Entry(Open(), 92));

            service.LoadKeyMatrixFromFile("profileMatrix2.txt");
            Assert.Equal("0300B600", Entry(Open(), 92));
        }

        [Fact]
        public void AMacrosContentInMacroDBReachesItsSlotByteForByte()
        {
            File.WriteAllText("MacroDB.xml", "<Company><Macro ID=\"2\"><Content>null</Content></Macro>"
                + "<Macro ID=\"3\"><Content>000101E2012C01118111812C81E2</Content></Macro></Company>");
            // The content is written from entry ID 3 and read back below with
            // ReadMacroContentFromFW(2).
            Open().setMacroContentToFW(3);

            // read back as saveAssignMacro reads it: up to the first 00 00 pair
            KeyboardService restarted = Open();
            restarted.ReadMacroContentFromFW(2);
            string content = "";
            // The leading 00 is followed by 01, so reading goes on until the first 00 00 pair, or
            // stops at 192 bytes.
            for (int i = 0; i < 192 && !(restarted.GetByteInMacroContent(i) == 0 && restarted.GetByteInMacroContent(i + 1) == 0); i++)
                content += restarted.GetByteInMacroContent(i).ToString("X2");
            Assert.Equal("000101E2012C01118111812C81E2", content);
            // The byte just past the 192 that are read must be zero.
            Assert.Equal(0, restarted.GetByteInMacroContent(192));
        }

        [Fact]
        public void ExtendedKeysCarryTheE0PrefixBothWays()
        {
            // No keyboard is opened, so the mapping needs no device.
            KeyboardService service = new KeyboardService();
            Assert.Equal(0xE04B, service.MapCodeMKandHW(true, 0x50));
            Assert.Equal(0x4B, service.MapCodeMKandHW(true, 0x5C));
            Assert.Equal(0xE01D, service.MapCodeMKandHW(true, 0xE4));
            Assert.Equal(0x50, service.MapCodeMKandHW(false, 0xE04B));
            Assert.Equal(0x5C, service.MapCodeMKandHW(false, 0x4B));
        }

        [Fact]
        public void WithoutAKeyboardNothingIsWrittenOrSaved()
        {
            // findKeyboard is never called, so the reset, the macro write and the save must all do
            // nothing.
            KeyboardService service = new KeyboardService();
            service.restoreDefaultKeyMatrix();
            service.setMacroContentToFW(1);
            service.SaveKeyMatrixToFile("profileMatrix1.Txt");
            Assert.False(File.Exists("profileMatrix1.Txt"));
            Assert.False(File.Exists("KeyboardDevice.txt"));
        }
    }
}
