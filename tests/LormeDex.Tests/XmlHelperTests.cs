using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LormeDex.tool;
using Xunit;

namespace LormeDex.Tests
{
    // The XmlHelper writers work on ProfileData.xml in the working directory; each test runs on a
    // copy of the shipped file in a temporary directory and restores the working directory.
    [Collection("WorkingDirectory")]
    public class XmlHelperTests
    {
        private static void InProfileCopy(System.Action test)
        {
            string oldDir = Directory.GetCurrentDirectory();
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProfileData.xml"), Path.Combine(dir, "ProfileData.xml"));
            try
            {
                Directory.SetCurrentDirectory(dir);
                test();
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
                Directory.Delete(dir, true);
            }
        }

        private static XElement Entry(XDocument doc, string id)
        {
            return doc.Root.Elements().Single(e => (string)e.Attribute("ID") == id);
        }

        // Deleting a profile frees its entry in place, so the first free entry -- the one
        // Helper.WriteProfileXml fills for the next new profile -- is the freed one again, with
        // the shipped light settings rather than the deleted profile's.
        [Fact]
        public void DeletedProfileFreesItsEntryForTheNextNewProfile()
        {
            InProfileCopy(() =>
            {
                XDocument doc = XDocument.Load("ProfileData.xml");
                Entry(doc, "2").Element("Name").Value = "Game";
                Entry(doc, "2").Element("Created").Value = "20240102030405";
                doc.Save("ProfileData.xml");
                XmlHelper.saveProfileLightEffect("2", "BREATHING", 4, 80, 30, 2);

                XmlHelper.DeleteProfileXml("2");

                doc = XDocument.Load("ProfileData.xml");
                Assert.Equal(5, doc.Root.Elements().Count());
                Assert.Equal("null", Entry(doc, "2").Element("Created").Value);
                Assert.Equal("2", (string)doc.Root.Elements().First(e => e.Element("Name").Value == "null").Attribute("ID"));
                Assert.Equal("Default", Entry(doc, "1").Element("Name").Value);
                string[] light = { "LightEffect", "Brightness", "Color", "Speed", "Direction" };
                Assert.Equal(light.Select(n => Entry(doc, "3").Element(n).Value), light.Select(n => Entry(doc, "2").Element(n).Value));
            });
        }

        // The light effect picked for a profile is written to that profile's entry only, in the
        // numeric text that LightAction.LoadProfileLightEffect reads back.
        [Fact]
        public void LightEffectIsSavedIntoTheProfilesOwnEntry()
        {
            InProfileCopy(() =>
            {
                string before = Entry(XDocument.Load("ProfileData.xml"), "1").ToString();

                XmlHelper.saveProfileLightEffect("3", "BREATHING", 4, 80, 30, 2);

                XDocument doc = XDocument.Load("ProfileData.xml");
                XElement entry = Entry(doc, "3");
                Assert.Equal("BREATHING", entry.Element("LightEffect").Value);
                Assert.Equal(new[] { 80, 4, 30, 2 }, new[] { "Brightness", "Color", "Speed", "Direction" }.Select(n => Convert.ToInt32(entry.Element(n).Value)));
                Assert.Equal(before, Entry(doc, "1").ToString());
            });
        }
    }
}
