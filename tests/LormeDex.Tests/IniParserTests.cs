/*
 * Checks that the INI reader looks keys up case-insensitively within their own section, returns
 * null for an absent key or file, and that the shipped string files keep macro step titles from
 * being mistaken for one another.
 */
using System;
using System.IO;
using System.Linq;
using LormeDex;
using Xunit;

namespace LormeDex.Tests
{
    public class IniParserTests
    {
        [Fact]
        public void KeysAreFoundInTheirOwnSectionWhateverTheirCase()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The leading comment line and the same key in two sections check that comments
                // are skipped and sections stay apart, and the spaces around "=" must not reach
                // the value.
                File.WriteAllLines(path, new[] { "; comment", "[ButtonHint]", "Error = Cannot connect", "[Other]", "Error=other" });
                IniParser ini = new IniParser(path);

                Assert.Equal("Cannot connect", ini.GetSetting("buttonhint", "ERROR"));
                Assert.Equal("other", ini.GetSetting("Other", "Error"));
                Assert.Null(ini.GetSetting("ButtonHint", "already"));
                // A file that does not exist must not throw; every lookup simply yields null.
                Assert.Null(new IniParser(path + ".missing").GetSetting("ButtonHint", "Error"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // savemacro2xml (Helper.MacroSavingAndKeyPicking.cs) tells a step's kind by finding these texts in its title, in
        // this order; an empty text, or a mouse or delay text that holds a key text, breaks it.
        [Theory]
        [InlineData("ICONdefault.ini")]
        [InlineData("ICON1028.ini")]
        public void ShippedStringsKeepStepTitlesApart(string file)
        {
            IniParser ini = new IniParser(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
            string[] keys = { "Down", "Up", "MS", "LD", "LU", "RD", "RU", "WU", "WD", "Time", "TimeEdit", "MouseInput", "KeyboardInput" };
            string[] texts = keys.Select(k => ini.GetSetting("MacroList1String", k)).ToArray();

            Assert.All(texts, t => Assert.False(string.IsNullOrEmpty(t)));
            // Indices 2 to 9 are MS through Time, the mouse and delay texts, so none of them may
            // hold the Down or Up text.
            for (int i = 2; i < 10; i++)
            {
                Assert.DoesNotContain(texts[0], texts[i]);
                Assert.DoesNotContain(texts[1], texts[i]);
            }
            // A key-up title built as the Up text, a space and a key name must not hold the Down
            // text, even for key names that themselves say Up or Down.
            Assert.All(new[] { "Down", "Up", "Page Up", "Page Down" }, name => Assert.DoesNotContain(texts[0], texts[1] + " " + name));
            // All 41 List entries, 0 through 40, must be present.
            Assert.All(Enumerable.Range(0, 41), i => Assert.NotNull(ini.GetSetting("List", i.ToString())));
        }
    }
}
