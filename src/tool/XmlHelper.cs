using System.Xml;

namespace LormeDex.tool
{
    /// <summary>
    /// Writes the profile entries of ProfileData.xml (root Company, one child per profile with a
    /// numeric ID attribute). Every child is cast to XmlElement, as the readers do.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Frees the entry with this ID: Name and Created become "null", the free marker that
        /// Helper.WriteProfileXml fills again, and the light settings go back to the shipped
        /// defaults, the keyboard's first state, so a profile created later starts from them.
        /// </summary>
        public static void DeleteProfileXml(string profileId)
        {
            writeProfileEntry(profileId, new string[] { "Name", "Created", "LightEffect", "Brightness", "Color", "Speed", "Direction" },
                new string[] { "null", "null", "STATIC", "100", "1", "50", "1" });
        }

        /// <summary>
        /// nowProfile is a slot position and is mapped to a profile Id through _Profiles with
        /// getProfileId, as LightAction.LoadProfileLightEffect does (no match gives Id "1").
        /// </summary>
        public static void saveCurrentProfileLightEffect(string effect, int color, byte brightness, byte speed, byte direction, int nowProfile)
        {
            saveProfileLightEffect(getProfileId(nowProfile), effect, color, brightness, speed, direction);
        }

        /// <summary>
        /// The Id of the profile at this slot position of _Profiles, or "1" when there is none.
        /// </summary>
        public static string getProfileId(int nowProfile)
        {
            int cursor = 1;
            string actualNumber = "1";

            foreach (HotkeyMacroDateTime setting in MainWindow._Window1._Profiles)
            {
                if (cursor == nowProfile)
                {
                    actualNumber = setting.Id;
                    break;
                }
                cursor++;
            }
            return actualNumber;
        }

        /// <summary>
        /// Writes LightEffect, Brightness, Color, Speed and Direction of the entry with this ID, as
        /// LightAction.LoadProfileLightEffect reads them back.
        /// </summary>
        public static void saveProfileLightEffect(string profileId, string effect, int color, byte brightness, byte speed, byte direction)
        {
            writeProfileEntry(profileId, new string[] { "LightEffect", "Brightness", "Color", "Speed", "Direction" },
                new string[] { effect, brightness.ToString(), color.ToString(), speed.ToString(), direction.ToString() });
        }

        // sets the named children of the entry with this ID and saves the file
        private static void writeProfileEntry(string profileId, string[] names, string[] values)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("ProfileData.xml");

            XmlNodeList xnl = doc.SelectSingleNode("Company").ChildNodes;
            foreach (XmlNode node in xnl)
            {
                XmlElement xe = (XmlElement)node;
                if (xe.GetAttribute("ID") == profileId)
                {
                    foreach (XmlNode childNode in xe.ChildNodes)
                    {
                        XmlElement childXe = (XmlElement)childNode;
                        int i = System.Array.IndexOf(names, childXe.Name);
                        if (i >= 0)
                        {
                            childXe.InnerText = values[i];
                        }
                    }
                    break;
                }
            }

            doc.Save("ProfileData.xml");
        }
    }
}
