/*
 * Builds and stores keyboard macros, and maps a selection rectangle on an on-screen keyboard
 * picture to key names. savemacro2xml walks the entries in MainWindow._Window1._MacroDetails in
 * order and turns each one into hex text: a four-character header, then key, mouse, delay and
 * position records. Several length checks cap that text. It then passes the text to
 * WriteMacroXmlWithMode, which writes it into the matching macro element of MacroDB.xml.
 * getNewMacroNo reads the same file to find a free slot. The two getLightSelectPosButton methods
 * read the selection corners from the main window; the single form returns one name and the many
 * form returns every overlapped name joined together.
 */
namespace LormeDex
{
    using System;
    using System.Linq;
    using System.Xml;

    public partial class Helper
    {
        /// <summary>
        /// Encodes the window's current macro entries as one hex string and saves it under macroId.
        /// The result depends on the static options in Native (optionRun, optionTimePeriod,
        /// optionKeyboardMouse) and on realX/realY, so those must be set before the call. macroId
        /// must parse as an integer or Convert.ToInt32 throws.
        /// </summary>
        public void savemacro2xml(string macroName, string macroId)
        {
            string strInput = string.Empty;
            // Picks the four-character header from the run option: CYCLE gives "0101", while ONCE
            // and any other value give "0001". Every later length check counts these four
            // characters too.
            if (Native.optionRun == (int)RunMode.ONCE)
            {
                strInput = "0001";
            }
            else if (Native.optionRun == (int)RunMode.CYCLE)
            {
                strInput = "0101";
            }
            else
            {
                strInput = "0001";
            }
            // Mode written to the Enable element: ONCE and CYCLE both give 1, and any other run
            // option gives 2.
            int iMode = 1;
            if (Native.optionRun == (int)RunMode.ONCE)
            {
                iMode = 1;
            }
            else if (Native.optionRun == (int)RunMode.CYCLE)
            {
                iMode = 1;
            }
            else
            {
                iMode = 2;
            }

            // Count enumerates the whole collection once, before the loop. iter is raised at the
            // top of each pass, so iter == iterMax is true only for the last entry. Some release
            // branches use that test to finish the string differently.
            int iterMax = MainWindow._Window1._MacroDetails.Count();
            int iter = 0;
            // In timed mode this holds the four hex characters of the latest delay that has not
            // been written yet, so delays are written one entry late. An empty value means no
            // delay has been seen so far.
            string strMouseDelta = string.Empty;

            foreach (HotkeyMacro macroElement in MainWindow._Window1._MacroDetails)
            {
                iter++;
                // The branches are tested in this order and the first Title match wins. A Title
                // that holds several of the marker strings is encoded only by the earliest branch,
                // and the "X:" position test comes last.
                if (macroElement.Title.IndexOf(MainWindow._Window1.KeyboardStr[1]) > -1)
                {
                    // Lengths are counted in hex characters, two per byte, so 360 characters is
                    // 180 bytes. Press-type entries stop the whole loop at this point. Release
                    // entries have no such check, so a release can still follow a press written
                    // just below the limit.
                    if (strInput.Length >= 360)
                    {
                        break;
                    }

                    // Key-press prefix: "01" when no time period is set, otherwise "7F".
                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "01";
                    }
                    else
                    {
                        strInput += "7F";
                    }

                    // The entry's Id is parsed and mapped through getKeyCode to one byte.
                    // BitConverter.ToString on a one-byte array gives exactly two uppercase hex
                    // digits with no hyphen; for example, 0x04 becomes "04".
                    byte g_byKeyCode = getKeyCode(Convert.ToInt32(macroElement.Id));
                    byte[] arg_byKeyCode = new byte[1];
                    arg_byKeyCode[0] = g_byKeyCode;
                    strInput += BitConverter.ToString(arg_byKeyCode);
                }
                else if (macroElement.Title.IndexOf(MainWindow._Window1.KeyboardStr[2]) > -1)
                {
                    // Key-release prefix: "81" when no time period is set. In timed mode it is
                    // "FF" except on the very last entry, which still gets "81".
                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "81";
                    }
                    else if (iter == iterMax)
                    {
                        strInput += "81";
                    }
                    else
                    {
                        strInput += "FF";
                    }

                    byte g_byKeyCode = getKeyCode(Convert.ToInt32(macroElement.Id));
                    byte[] arg_byKeyCode = new byte[1];
                    arg_byKeyCode[0] = g_byKeyCode;
                    strInput += BitConverter.ToString(arg_byKeyCode);
                }
                else if (macroElement.Title.IndexOf(Native.TimeStr[1]) > -1)
                {
                    // Delays are allowed up to 370 characters, a little past the 360 used for
                    // presses. A delay written just under the limit can therefore still be added
                    // after the last press.
                    if (strInput.Length >= 370)
                    {
                        break;
                    }

                    // The Id is parsed and divided by ten with integer division, so 1500 becomes
                    // 150 and 1509 also becomes 150.
                    int tmpTimeDel = Convert.ToInt32(macroElement.Id);
                    tmpTimeDel /= 10;
                    if (tmpTimeDel < 65535)     // 0xFF*0x100 + 0xFF
                    {
                        // Splits the value into high and low bytes. For example, 300 gives high 1
                        // and low 44 (0x2C), written as "012C", and 150 gives "0096".
                        int TimeDelHi = tmpTimeDel / 0x100;
                        int TimeDelLo = tmpTimeDel % 0x100;

                        // The low byte is never written below 0x10. For example, an Id of 50
                        // becomes 5 and is then raised to 0x10, giving "0010". 0x105 becomes
                        // 0x110, giving "0110"; the high byte is kept.
                        if (TimeDelLo < 0x10)
                        {
                            TimeDelLo = 0x10;
                        }

                        byte[] TimeDelHiArray = new byte[1];
                        TimeDelHiArray[0] = (byte)TimeDelHi;

                        byte[] TimeDelLoArray = new byte[1];
                        TimeDelLoArray[0] = (byte)TimeDelLo;

                        // In timed mode the delay is written only under the four listed recording
                        // options. Under any other optionKeyboardMouse value the delay entry adds
                        // nothing at all.
                        if (Native.optionTimePeriod != (int)TimeInterval.NONE)
                        {
                            if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION || Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION || Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD || Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE)
                            {
                                // The first delay is written at once and also stored. Later delays
                                // go through the else branch instead.
                                if (strMouseDelta == string.Empty)
                                {
                                    strMouseDelta = BitConverter.ToString(TimeDelHiArray) + BitConverter.ToString(TimeDelLoArray);
                                    strInput += strMouseDelta;
                                }
                                else
                                {
                                    // Writes the stored previous delay and then stores this one.
                                    // For delays A, B and C this writes A, A, B; C is held and is
                                    // written only if the last entry is a mouse release.
                                    strInput += strMouseDelta;
                                    strMouseDelta = BitConverter.ToString(TimeDelHiArray) + BitConverter.ToString(TimeDelLoArray);
                                }
                            }
                        }
                        else
                        {
                            // Untimed mode writes each delay straight away, as four hex
                            // characters.
                            strInput += BitConverter.ToString(TimeDelHiArray) + BitConverter.ToString(TimeDelLoArray);   // add delay time
                        }
                    }
                    else
                    {
                        // Values from 65535 upward are not split into bytes; a fixed "0258" is
                        // written in their place.
                        strInput += "0258";
                    }
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[0]) > -1)
                {
                    // Mouse-press record for MouseString[0]: "01F0" untimed or "7FF0" timed. It
                    // has the same 360-character stop as a key press.
                    if (strInput.Length >= 360)
                    {
                        break;
                    }

                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "01F0";
                    }
                    else
                    {
                        strInput += "7FF0";
                    }
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[1]) > -1)
                {
                    // Matching release for MouseString[0] ("81F0" or "FFF0"), with no length
                    // check. In timed mode, if this is the last entry, the delay still held in
                    // strMouseDelta is added after it, so the final delay is not lost.
                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "81F0";
                    }
                    else
                    {
                        strInput += "FFF0";
                        if (iter == iterMax)
                        {
                            strInput += strMouseDelta;
                        }
                    }
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[2]) > -1)
                {
                    // Second mouse-button press: "01F1" untimed or "7FF1" timed, with the
                    // 360-character stop.
                    if (strInput.Length >= 360)
                    {
                        break;
                    }

                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "01F1";
                    }
                    else
                    {
                        strInput += "7FF1";
                    }
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[3]) > -1)
                {
                    // Release for the second button. It follows the same last-entry rule as the
                    // first button, adding the held delay in timed mode.
                    if (Native.optionTimePeriod == (int)TimeInterval.NONE)
                    {
                        strInput += "81F1";
                    }
                    else
                    {
                        strInput += "FFF1";
                        if (iter == iterMax)
                        {
                            strInput += strMouseDelta;
                        }
                    }
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[11]) > -1)
                {
                    // One entry here writes a full press-and-release pair of eight characters. It
                    // ignores the time-period option and is allowed up to 370 characters.
                    if (strInput.Length >= 370)
                    {
                        break;
                    }
                    strInput += "01F781F7";
                }
                else if (macroElement.Title.IndexOf(Native.MouseString[10]) > -1)
                {
                    // Same form as the entry above, but with the F8 code. It too writes the pair
                    // whatever the time option is.
                    if (strInput.Length >= 370)
                    {
                        break;
                    }
                    strInput += "01F881F8";
                }
                else if (macroElement.Title.IndexOf("X:") > -1)
                {
                    // Position entries are allowed up to 370 characters and add 12 characters
                    // each: "01F6" followed by the 4-digit X and 4-digit Y.
                    if (strInput.Length >= 370)
                    {
                        break;
                    }

                    // Screen size used to scale the position. A zero realX or realY makes the
                    // integer division below throw DivideByZeroException.
                    int real_x = Native.realX;
                    int real_y = Native.realY;
                    // Parsing expects a Title of the form "X:<x>,Y:<y>". X is read from index 2 up
                    // to the first comma, and Y from just after "Y:" to the end of the string. A
                    // Title without a comma makes Substring throw.
                    int indexX = macroElement.Title.IndexOf(",");
                    string tmpX = macroElement.Title.Substring(2, indexX - 2);
                    // Marker written ahead of the two scaled coordinates.
                    strInput += "01F6";

                    int intXPos = Convert.ToInt32(tmpX);

                    // Real Pos (canvas same as the real screen resolution) -> Absolute Pos (0~0x7FFF)
                    int xPos = intXPos * 0x7FFF / real_x;
                    // Example: X 960 on a 1920-wide screen gives 960 * 32767 / 1920 = 16383
                    // (0x3FFF), written high byte first as "3FFF". The product is computed in int
                    // before the division.
                    int xPosLo = xPos % 0x100;
                    int xPosHi = xPos / 0x100;

                    byte[] xPosHiArray = new byte[1];
                    xPosHiArray[0] = (byte)xPosHi;

                    byte[] xPosLoArray = new byte[1];
                    xPosLoArray[0] = (byte)xPosLo;

                    strInput += BitConverter.ToString(xPosHiArray) + BitConverter.ToString(xPosLoArray);

                    int indexY = macroElement.Title.IndexOf("Y:");
                    string tmpY = macroElement.Title.Substring(indexY + 2, macroElement.Title.Length - (indexY + 2));
                    // Y is scaled against realY in the same way. For example, Y 540 of 1080 also
                    // gives 16383, written "3FFF".
                    int intYPos = Convert.ToInt32(tmpY);

                    // Real Pos (canvas same as the real screen resolution) -> Absolute Pos (0~0x7FFF)
                    int yPos = intYPos * 0x7FFF / real_y;
                    int yPosLo = yPos % 0x100;
                    int yPosHi = yPos / 0x100;

                    byte[] yPosHiArray = new byte[1];
                    yPosHiArray[0] = (byte)yPosHi;

                    byte[] yPosLoArray = new byte[1];
                    yPosLoArray[0] = (byte)yPosLo;

                    strInput += BitConverter.ToString(yPosHiArray) + BitConverter.ToString(yPosLoArray);
                }

                // This is the hard stop after every entry, including the release and mouse
                // branches that have no check of their own. The loop ends once the string reaches
                // 380 characters.
                if (strInput.Length >= 380)
                {
                    break;
                }
            }

            // Saves the built string under the parsed macroId, with the mode worked out above. The
            // window's isEditMode flag decides whether the Created time is kept.
            WriteMacroXmlWithMode(strInput, Convert.ToInt32(macroId), macroName, iMode, MainWindow._Window1.isEditMode);
        }

        /// <summary>
        /// Finds the macro element whose ID matches macroIndexNo in MacroDB.xml and overwrites its
        /// Content, Name and Enable text. It also sets Created unless in edit mode, then saves the
        /// whole file back.
        /// </summary>
        public void WriteMacroXmlWithMode(string macroContent, int macroIndexNo, string macroName, int mode, bool isEditMode)
        {
            System.Xml.XmlDocument xmlFileRoot = new System.Xml.XmlDocument();
            // With a null resolver the load does not fetch external DTDs or entities that the file
            // refers to.
            xmlFileRoot.XmlResolver = null;
            // A relative path, so it resolves against the process's current directory. Load throws
            // if the file is missing or is not well-formed XML.
            xmlFileRoot.Load("MacroDB.xml");
            // Expects a root-level Company element whose children are the macro elements. If there
            // is none, SelectSingleNode returns null and the ChildNodes access throws.
            XmlNodeList Macros = xmlFileRoot.SelectSingleNode("Company").ChildNodes;

            foreach (XmlNode Macro in Macros)
            {
                XmlElement MacroElement = (XmlElement)Macro;

                // This is a plain string comparison against the integer's decimal text, so an
                // attribute such as "07" does not match 7.
                if (MacroElement.GetAttribute("ID") == macroIndexNo.ToString())
                {
                    XmlNodeList MacroChilds = MacroElement.ChildNodes;
                    foreach (XmlNode MacroChild in MacroChilds)
                    {
                        XmlElement MacroChildElement = (XmlElement)MacroChild;
                        // Children with any other name are left untouched, and a missing child is
                        // simply not written.
                        if (MacroChildElement.Name == "Content")
                        {
                            MacroChildElement.InnerText = macroContent;
                        }
                        else if (MacroChildElement.Name == "Name")
                        {
                            MacroChildElement.InnerText = macroName;
                        }
                        else if (MacroChildElement.Name == "Created")
                        {
                            if (!isEditMode)     // In edit mode, don't update the created time
                            {
                                // Local time written as 14 digits, from year through seconds, with
                                // no separators.
                                MacroChildElement.InnerText = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                            }
                        }
                        else if (MacroChildElement.Name == "Enable")
                        {
                            // Enable receives the mode number; savemacro2xml passes 1 or 2.
                            MacroChildElement.InnerText = mode.ToString();
                        }
                    }

                    // Only the first element with a matching ID is updated.
                    break;
                }
            }

            // The file is saved even when no ID matched, in which case it is written back with the
            // same content.
            xmlFileRoot.Save("MacroDB.xml");
        }

        /// <summary>
        /// Returns the ID of the first macro slot, in document order, whose Name child holds the
        /// literal text "null". Returns -1 when every slot has a real name. The ID attribute must
        /// parse as an integer.
        /// </summary>
        public int getNewMacroNo()
        {
            System.Xml.XmlDocument xmlFileRoot = new System.Xml.XmlDocument();
            xmlFileRoot.XmlResolver = null;
            xmlFileRoot.Load("MacroDB.xml");
            XmlNodeList Macros = xmlFileRoot.SelectSingleNode("Company").ChildNodes;

            foreach (XmlNode Macro in Macros)
            {
                XmlElement MacroElement = (XmlElement)Macro;
                string strId = MacroElement.GetAttribute("ID");
                XmlNodeList MacroChilds = MacroElement.ChildNodes;
                foreach (XmlNode MacroChild in MacroChilds)
                {
                    XmlElement MacroChildElement = (XmlElement)MacroChild;
                    // This matches the four-character word "null", not an empty or missing
                    // element.
                    if (MacroChildElement.Name == "Name" && MacroChildElement.InnerText.Equals("null"))
                    {
                        return Convert.ToInt32(strId);
                    }
                }
            }

            // -1 means there is no free slot in MacroDB.xml.
            return -1;
        }

        /// <summary>
        /// Maps the selection rectangle from the main window to one key-box name on the keyboard
        /// picture. Returns string.Empty when no box is hit. Unlike the many-key form, the corners
        /// are not put in order, so xBegin is treated as the left edge and yBegin as the top.
        /// </summary>
        public string getLightSelectPosButton()
        {
            string result = string.Empty;
            double xPos = MainWindow._Window1.xBegin;
            double xEndPos = MainWindow._Window1.xEnd;
            double yPos = MainWindow._Window1.yBegin;
            double yEndPos = MainWindow._Window1.yEnd;
            // UK keys are tested first, only for a UK device or for a UK window setting when no
            // device is found. These tests need the selection to lie strictly inside the box, and
            // they return at once, so they win over the general table.
            if (KeyboardDevice.isUK || (!KeyboardDevice.isExistIte && MainWindow._Window1.isUK))
            {
                // UK Enter has two boxes, an upper and a lower part. Lying inside either one
                // returns the same name.
                if (xPos > 927 && xEndPos < 1004)
                {
                    if (yPos > 260 && yEndPos < 305)
                        return "cusBdUkenter";
                }
                if (xPos > 952 && xEndPos < 1004)
                {
                    if (yPos > 305 && yEndPos < 365)
                        return "cusBdUkenter";
                }
                if (xPos > 888 && xEndPos < 941)
                {
                    if (yPos > 316 && yEndPos < 363)
                        return "cusBdUksharp";
                }
                if (xPos > 88 && xEndPos < 162)
                {
                    if (yPos > 374 && yEndPos < 422)
                        return "cusBdUkshift";
                }
                if (xPos > 173 && xEndPos < 222 && yPos > 373 && yEndPos < 420)
                {
                    return "cusBdUkbar";
                }
            }
            // The loop runs i from 0 to 104, but there are cases only up to 103, so the last pass
            // does nothing. result is overwritten on every hit, so when the rectangle overlaps
            // several boxes, the one with the highest case number wins.
            for (int i = 0; i < 105; i++)
            {
                switch (i)
                {
                    case 0:     // Esc
                        // Each test is an overlap test: the rectangle starts left of the box's
                        // right edge, ends right of its left edge, and does the same vertically.
                        // Example: (100,160) to (130,180) overlaps 90..140 by 154..187 and gives
                        // "cusBdEsc". A drag across F1 and F2 ends as "cusBdF2".
                        if (xPos < 140 && xEndPos > 90 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdEsc";
                        }
                        break;
                    case 1:     // F1
                        if (xPos < 202 && xEndPos > 151 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF1";
                        }
                        break;
                    case 2:     // F2
                        if (xPos < 264 && xEndPos > 213 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF2";
                        }
                        break;
                    case 3:     // F3
                        if (xPos < 325 && xEndPos > 274 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF3";
                        }
                        break;
                    case 4:     // F4
                        if (xPos < 388 && xEndPos > 337 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF4";
                        }
                        break;
                    case 5:     // F5
                        if (xPos < 451 && xEndPos > 400 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF5";
                        }
                        break;
                    case 6:     // F6
                        if (xPos < 511 && xEndPos > 460 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF6";
                        }
                        break;
                    case 7:     // F7
                        if (xPos < 574 && xEndPos > 523 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF7";
                        }
                        break;
                    case 8:     // F8
                        if (xPos < 636 && xEndPos > 585 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF8";
                        }
                        break;
                    case 9:     // F9
                        if (xPos < 698 && xEndPos > 647 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF9";
                        }
                        break;
                    case 10:     // F10
                        if (xPos < 760 && xEndPos > 709 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF10";
                        }
                        break;
                    case 11:     // F11
                        if (xPos < 822 && xEndPos > 771 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF11";
                        }
                        break;
                    case 12:     // F12
                        if (xPos < 884 && xEndPos > 833 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdF12";
                        }
                        break;
                    case 13:     // Pause
                        if (xPos < 946 && xEndPos > 895 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdPause";
                        }
                        break;
                    case 14:     // Del
                        if (xPos < 1008 && xEndPos > 957 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdDel";
                        }
                        break;
                    case 15:     // Home
                        if (xPos < 1071 && xEndPos > 1020 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdHome";
                        }
                        break;
                    case 16:     // Page Up
                        if (xPos < 1131 && xEndPos > 1080 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdPgUp";
                        }
                        break;
                    case 17:     // Page Down
                        if (xPos < 1193 && xEndPos > 1142 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdPgDn";
                        }
                        break;
                    case 18:     // End
                        if (xPos < 1255 && xEndPos > 1204 && yPos < 187 && yEndPos > 154)
                        {
                            result = "cusBdEnd";
                        }
                        break;
                    // The second row uses the same column edges as the function-key row, over y
                    // 198..247.
                    case 19:     // `
                        if (xPos < 140 && xEndPos > 90 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdGrave";
                        }
                        break;
                    case 20:     // 1
                        if (xPos < 202 && xEndPos > 151 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd1";
                        }
                        break;
                    case 21:     // 2
                        if (xPos < 264 && xEndPos > 213 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd2";
                        }
                        break;
                    case 22:     // 3
                        if (xPos < 325 && xEndPos > 274 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd3";
                        }
                        break;
                    case 23:     // 4
                        if (xPos < 388 && xEndPos > 337 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd4";
                        }
                        break;
                    case 24:     // 5
                        if (xPos < 451 && xEndPos > 400 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd5";
                        }
                        break;
                    case 25:     // 6
                        if (xPos < 511 && xEndPos > 460 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd6";
                        }
                        break;
                    case 26:     // 7
                        if (xPos < 574 && xEndPos > 523 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd7";
                        }
                        break;
                    case 27:     // 8
                        if (xPos < 636 && xEndPos > 585 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd8";
                        }
                        break;
                    case 28:     // 9
                        if (xPos < 698 && xEndPos > 647 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd9";
                        }
                        break;
                    case 29:     // 0
                        if (xPos < 760 && xEndPos > 709 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBd0";
                        }
                        break;
                    case 30:     // -
                        if (xPos < 822 && xEndPos > 771 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdHyphen";
                        }
                        break;
                    case 31:     // =
                        if (xPos < 884 && xEndPos > 833 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdEqual";
                        }
                        break;
                    case 32:     // Back
                        // Backspace spans two key widths, 895..1007.
                        if (xPos < 1007 && xEndPos > 895 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdBackspace";
                        }
                        break;
                    case 33:     // Back
                        // This repeats the box and name of the case above, so Backspace is matched
                        // twice with the same outcome.
                        if (xPos < 1007 && xEndPos > 895 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdBackspace";
                        }
                        break;
                    case 34:     // NmLk
                        if (xPos < 1071 && xEndPos > 1020 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdNumLk";
                        }
                        break;
                    case 35:     // /
                        if (xPos < 1131 && xEndPos > 1080 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdSlash";
                        }
                        break;
                    case 36:     // *
                        if (xPos < 1193 && xEndPos > 1142 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdAsterisk";
                        }
                        break;
                    case 37:     // -
                        if (xPos < 1255 && xEndPos > 1204 && yPos < 247 && yEndPos > 198)
                        {
                            result = "cusBdMinus";
                        }
                        break;
                    case 38:     // Tab
                        // Tab is wider, 89..172, so the letter columns of this row are shifted
                        // right of the number row.
                        if (xPos < 172 && xEndPos > 89 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdTab";
                        }
                        break;
                    case 39:     // Q
                        if (xPos < 235 && xEndPos > 184 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdQ0";
                        }
                        break;
                    case 40:     // W
                        if (xPos < 298 && xEndPos > 247 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdW0";
                        }
                        break;
                    case 41:     // E
                        if (xPos < 358 && xEndPos > 307 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdE0";
                        }
                        break;
                    case 42:     // R
                        if (xPos < 421 && xEndPos > 370 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdR0";
                        }
                        break;
                    case 43:     // T
                        if (xPos < 482 && xEndPos > 431 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdT0";
                        }
                        break;
                    case 44:     // Y
                        if (xPos < 545 && xEndPos > 494 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdY0";
                        }
                        break;
                    case 45:     // U
                        if (xPos < 608 && xEndPos > 557 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdU0";
                        }
                        break;
                    case 46:     // I
                        if (xPos < 669 && xEndPos > 618 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdI0";
                        }
                        break;
                    case 47:     // O
                        if (xPos < 729 && xEndPos > 678 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdO0";
                        }
                        break;
                    case 48:     // P
                        if (xPos < 792 && xEndPos > 741 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdP0";
                        }
                        break;
                    case 49:     // [
                        if (xPos < 853 && xEndPos > 802 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdLsquare";
                        }
                        break;
                    case 50:     // ]
                        if (xPos < 916 && xEndPos > 865 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdRsquare";
                        }
                        break;
                    case 51:     // |
                        // The backslash box spans 927..1007 and is tested with the overlap rule.
                        // In UK mode, the strict-inside UK Enter and sharp tests near this spot
                        // run first.
                        if (xPos < 1007 && xEndPos > 927 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdBackslash";
                        }
                        break;
                    case 52:     // 7
                        if (xPos < 1071 && xEndPos > 1020 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBd_7";
                        }
                        break;
                    case 53:     // 8
                        if (xPos < 1131 && xEndPos > 1080 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBd_8";
                        }
                        break;
                    case 54:     // 9
                        if (xPos < 1193 && xEndPos > 1142 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBd_9";
                        }
                        break;
                    case 55:     // +
                        // The keypad plus upper box covers only this row, 257..307. Case 72 covers
                        // the same column over two rows.
                        if (xPos < 1255 && xEndPos > 1204 && yPos < 307 && yEndPos > 257)
                        {
                            result = "cusBdPlus";
                        }
                        break;
                    case 56:     // Caps
                        // Caps spans 87..195, so the home-row letter boxes start at 202.
                        if (xPos < 195 && xEndPos > 87 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdCaps";
                        }
                        break;
                    case 57:     // A
                        if (xPos < 253 && xEndPos > 202 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdA0";
                        }
                        break;
                    case 58:     // S
                        if (xPos < 316 && xEndPos > 265 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdS0";
                        }
                        break;
                    case 59:     // D
                        if (xPos < 376 && xEndPos > 325 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdD0";
                        }
                        break;
                    case 60:     // F
                        if (xPos < 438 && xEndPos > 387 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdF0";
                        }
                        break;
                    case 61:     // G
                        if (xPos < 500 && xEndPos > 449 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdG0";
                        }
                        break;
                    case 62:     // H
                        if (xPos < 562 && xEndPos > 511 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdH0";
                        }
                        break;
                    case 63:     // J
                        if (xPos < 624 && xEndPos > 573 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdJ0";
                        }
                        break;
                    case 64:     // K
                        if (xPos < 686 && xEndPos > 635 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdK0";
                        }
                        break;
                    case 65:     // L
                        if (xPos < 749 && xEndPos > 698 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdL0";
                        }
                        break;
                    case 66:     // ;
                        if (xPos < 811 && xEndPos > 760 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdSemi";
                        }
                        break;
                    case 67:     // '
                        if (xPos < 873 && xEndPos > 822 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdApostrophe";
                        }
                        break;
                    case 68:     // Enter
                        // Enter spans 882..1007 on the home row.
                        if (xPos < 1007 && xEndPos > 882 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBdEnter";
                        }
                        break;
                    case 69:     // 4
                        if (xPos < 1071 && xEndPos > 1020 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBd_4";
                        }
                        break;
                    case 70:     // 5
                        if (xPos < 1131 && xEndPos > 1080 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBd_5";
                        }
                        break;
                    case 71:     // 6
                        if (xPos < 1193 && xEndPos > 1142 && yPos < 363 && yEndPos > 316)
                        {
                            result = "cusBd_6";
                        }
                        break;
                    case 72:     // +
                        // This box covers y 257..363, two rows, and fully contains the case-55
                        // box. Both give "cusBdPlus", so either hit yields the same name.
                        if (xPos < 1255 && xEndPos > 1204 && yPos < 363 && yEndPos > 257)
                        {
                            result = "cusBdPlus";
                        }
                        break;
                    case 73:     // L-Shf
                        // Left shift spans 88..223. The UK shift and bar boxes lie inside this
                        // range, and in UK mode they are tested first, but only for a selection
                        // strictly inside them.
                        if (xPos < 223 && xEndPos > 88 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdLshift";
                        }
                        break;
                    case 74:     // Z
                        if (xPos < 283 && xEndPos > 232 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdZ0";
                        }
                        break;
                    case 75:     // X
                        if (xPos < 345 && xEndPos > 294 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdX0";
                        }
                        break;
                    case 76:     // C
                        if (xPos < 407 && xEndPos > 356 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdC0";
                        }
                        break;
                    case 77:     // V
                        if (xPos < 469 && xEndPos > 418 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdV0";
                        }
                        break;
                    case 78:     // B
                        if (xPos < 530 && xEndPos > 479 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdB0";
                        }
                        break;
                    case 79:     // N
                        if (xPos < 592 && xEndPos > 541 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdN0";
                        }
                        break;
                    case 80:     // M
                        if (xPos < 654 && xEndPos > 603 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdM0";
                        }
                        break;
                    case 81:     // ,
                        if (xPos < 716 && xEndPos > 665 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdComma";
                        }
                        break;
                    case 82:     // .
                        if (xPos < 778 && xEndPos > 727 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdFullstop";
                        }
                        break;
                    case 83:     // /
                        if (xPos < 840 && xEndPos > 789 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBd_Slash";
                        }
                        break;
                    case 84:     // R-Shf
                        if (xPos < 949 && xEndPos > 848 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdRshift";
                        }
                        break;
                    case 85:     // Up
                        if (xPos < 1008 && xEndPos > 957 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdUp";
                        }
                        break;
                    case 86:     // 1
                        if (xPos < 1071 && xEndPos > 1020 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBd_1";
                        }
                        break;
                    case 87:     // 2
                        if (xPos < 1131 && xEndPos > 1080 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBd_2";
                        }
                        break;
                    case 88:     // 3
                        if (xPos < 1193 && xEndPos > 1142 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBd_3";
                        }
                        break;
                    case 89:     // Enter
                        // The keypad Enter upper box covers only 374..423. Case 103 covers the
                        // same column down to 480 and gives the same name.
                        if (xPos < 1255 && xEndPos > 1204 && yPos < 423 && yEndPos > 374)
                        {
                            result = "cusBdRenter";
                        }
                        break;
                    case 90:     // L-Ctrl
                        if (xPos < 160 && xEndPos > 87 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdLctrl";
                        }
                        break;
                    case 91:     // FN
                        if (xPos < 221 && xEndPos > 170 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdFn";
                        }
                        break;
                    case 92:     // Win
                        if (xPos < 283 && xEndPos > 232 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdWin";
                        }
                        break;
                    case 93:     // L-Alt
                        if (xPos < 346 && xEndPos > 295 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdLalt";
                        }
                        break;
                    case 94:     // Space
                        // Space is the widest box, 357..680. A selection touching any part of it
                        // gives "cusBdSpace" unless a later case also overlaps.
                        if (xPos < 680 && xEndPos > 357 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdSpace";
                        }
                        break;
                    case 95:     // R-Alt
                        if (xPos < 741 && xEndPos > 690 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdRalt";
                        }
                        break;
                    case 96:     // App
                        if (xPos < 803 && xEndPos > 752 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdApp";
                        }
                        break;
                    case 97:     // R-Ctrl
                        if (xPos < 884 && xEndPos > 812 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdRctrl";
                        }
                        break;
                    case 98:     // Left
                        if (xPos < 945 && xEndPos > 894 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdLeft";
                        }
                        break;
                    case 99:     // Down
                        if (xPos < 1007 && xEndPos > 956 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdDown";
                        }
                        break;
                    case 100:     // Right
                        if (xPos < 1069 && xEndPos > 1018 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBdRight";
                        }
                        break;
                    case 101:     // 0
                        if (xPos < 1132 && xEndPos > 1081 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBd_0";
                        }
                        break;
                    case 102:     // Del
                        if (xPos < 1194 && xEndPos > 1143 && yPos < 480 && yEndPos > 432)
                        {
                            result = "cusBd_Del";
                        }
                        break;
                    case 103:     // Enter
                        // The keypad Enter box spans two rows, 374..480, and is the last case
                        // tested. Any selection reaching into that column ends with "cusBdRenter".
                        if (xPos < 1256 && xEndPos > 1205 && yPos < 480 && yEndPos > 374)
                        {
                            result = "cusBdRenter";
                        }
                        break;
                }

            }
            // Empty when no box was overlapped; otherwise the name from the last matching case.
            return result;
        }

        /// <summary>
        /// The key boxes of getLightSelectPosButton in its case order, as left, right, top and
        /// bottom, and the name each one gives. Backspace, the keypad plus and the keypad Enter
        /// have two boxes each.
        /// </summary>
        private static readonly int[,] lightSelectBoxes = new int[,] {
            { 90, 140, 154, 187 }, { 151, 202, 154, 187 }, { 213, 264, 154, 187 }, { 274, 325, 154, 187 }, { 337, 388, 154, 187 }, { 400, 451, 154, 187 },
            { 460, 511, 154, 187 }, { 523, 574, 154, 187 }, { 585, 636, 154, 187 }, { 647, 698, 154, 187 }, { 709, 760, 154, 187 }, { 771, 822, 154, 187 },
            { 833, 884, 154, 187 }, { 895, 946, 154, 187 }, { 957, 1008, 154, 187 }, { 1020, 1071, 154, 187 }, { 1080, 1131, 154, 187 }, { 1142, 1193, 154, 187 },
            { 1204, 1255, 154, 187 }, { 90, 140, 198, 247 }, { 151, 202, 198, 247 }, { 213, 264, 198, 247 }, { 274, 325, 198, 247 }, { 337, 388, 198, 247 },
            { 400, 451, 198, 247 }, { 460, 511, 198, 247 }, { 523, 574, 198, 247 }, { 585, 636, 198, 247 }, { 647, 698, 198, 247 }, { 709, 760, 198, 247 },
            { 771, 822, 198, 247 }, { 833, 884, 198, 247 }, { 895, 1007, 198, 247 }, { 895, 1007, 198, 247 }, { 1020, 1071, 198, 247 }, { 1080, 1131, 198, 247 },
            { 1142, 1193, 198, 247 }, { 1204, 1255, 198, 247 }, { 89, 172, 257, 307 }, { 184, 235, 257, 307 }, { 247, 298, 257, 307 }, { 307, 358, 257, 307 },
            { 370, 421, 257, 307 }, { 431, 482, 257, 307 }, { 494, 545, 257, 307 }, { 557, 608, 257, 307 }, { 618, 669, 257, 307 }, { 678, 729, 257, 307 },
            { 741, 792, 257, 307 }, { 802, 853, 257, 307 }, { 865, 916, 257, 307 }, { 927, 1007, 257, 307 }, { 1020, 1071, 257, 307 }, { 1080, 1131, 257, 307 },
            { 1142, 1193, 257, 307 }, { 1204, 1255, 257, 307 }, { 87, 195, 316, 363 }, { 202, 253, 316, 363 }, { 265, 316, 316, 363 }, { 325, 376, 316, 363 },
            { 387, 438, 316, 363 }, { 449, 500, 316, 363 }, { 511, 562, 316, 363 }, { 573, 624, 316, 363 }, { 635, 686, 316, 363 }, { 698, 749, 316, 363 },
            { 760, 811, 316, 363 }, { 822, 873, 316, 363 }, { 882, 1007, 316, 363 }, { 1020, 1071, 316, 363 }, { 1080, 1131, 316, 363 }, { 1142, 1193, 316, 363 },
            { 1204, 1255, 257, 363 }, { 88, 223, 374, 423 }, { 232, 283, 374, 423 }, { 294, 345, 374, 423 }, { 356, 407, 374, 423 }, { 418, 469, 374, 423 },
            { 479, 530, 374, 423 }, { 541, 592, 374, 423 }, { 603, 654, 374, 423 }, { 665, 716, 374, 423 }, { 727, 778, 374, 423 }, { 789, 840, 374, 423 },
            { 848, 949, 374, 423 }, { 957, 1008, 374, 423 }, { 1020, 1071, 374, 423 }, { 1080, 1131, 374, 423 }, { 1142, 1193, 374, 423 }, { 1204, 1255, 374, 423 },
            { 87, 160, 432, 480 }, { 170, 221, 432, 480 }, { 232, 283, 432, 480 }, { 295, 346, 432, 480 }, { 357, 680, 432, 480 }, { 690, 741, 432, 480 },
            { 752, 803, 432, 480 }, { 812, 884, 432, 480 }, { 894, 945, 432, 480 }, { 956, 1007, 432, 480 }, { 1018, 1069, 432, 480 }, { 1081, 1132, 432, 480 },
            { 1143, 1194, 432, 480 }, { 1205, 1256, 374, 480 } };

        /// <summary>
        /// Parallel to lightSelectBoxes: entry i names box i, in the same case order as
        /// getLightSelectPosButton. There are 104 entries in each array. The loop below uses this
        /// array's length to index the boxes, so both arrays must keep the same length and order.
        /// Names that appear twice belong to keys with two boxes.
        /// </summary>
        private static readonly string[] lightSelectNames = new string[] {
            "cusBdEsc", "cusBdF1", "cusBdF2", "cusBdF3", "cusBdF4", "cusBdF5",
            "cusBdF6", "cusBdF7", "cusBdF8", "cusBdF9", "cusBdF10", "cusBdF11",
            "cusBdF12", "cusBdPause", "cusBdDel", "cusBdHome", "cusBdPgUp", "cusBdPgDn",
            "cusBdEnd", "cusBdGrave", "cusBd1", "cusBd2", "cusBd3", "cusBd4",
            "cusBd5", "cusBd6", "cusBd7", "cusBd8", "cusBd9", "cusBd0",
            "cusBdHyphen", "cusBdEqual", "cusBdBackspace", "cusBdBackspace", "cusBdNumLk", "cusBdSlash",
            "cusBdAsterisk", "cusBdMinus", "cusBdTab", "cusBdQ0", "cusBdW0", "cusBdE0",
            "cusBdR0", "cusBdT0", "cusBdY0", "cusBdU0", "cusBdI0", "cusBdO0",
            "cusBdP0", "cusBdLsquare", "cusBdRsquare", "cusBdBackslash", "cusBd_7", "cusBd_8",
            "cusBd_9", "cusBdPlus", "cusBdCaps", "cusBdA0", "cusBdS0", "cusBdD0",
            "cusBdF0", "cusBdG0", "cusBdH0", "cusBdJ0", "cusBdK0", "cusBdL0",
            "cusBdSemi", "cusBdApostrophe", "cusBdEnter", "cusBd_4", "cusBd_5", "cusBd_6",
            "cusBdPlus", "cusBdLshift", "cusBdZ0", "cusBdX0", "cusBdC0", "cusBdV0",
            "cusBdB0", "cusBdN0", "cusBdM0", "cusBdComma", "cusBdFullstop", "cusBd_Slash",
            "cusBdRshift", "cusBdUp", "cusBd_1", "cusBd_2", "cusBd_3", "cusBdRenter",
            "cusBdLctrl", "cusBdFn", "cusBdWin", "cusBdLalt", "cusBdSpace", "cusBdRalt",
            "cusBdApp", "cusBdRctrl", "cusBdLeft", "cusBdDown", "cusBdRight", "cusBd_0",
            "cusBd_Del", "cusBdRenter" };

        /// <summary>
        /// Many-key form of getLightSelectPosButton for a drag. The two drag points are put in
        /// order as multiLightSelect does, so a drag in any direction works, and the name of every
        /// key whose box the rectangle overlaps is added once, UK keys first. The result is the
        /// names run together, e.g. "cusBdQ0cusBdW0".
        /// </summary>
        public string getLightSelectPosButtonMany()
        {
            // Reads the same four window fields as the single-key form.
            string result = string.Empty;
            double rectL = MainWindow._Window1.xBegin;
            double rectR = MainWindow._Window1.xEnd;
            double rectU = MainWindow._Window1.yBegin;
            double rectD = MainWindow._Window1.yEnd;
            double a;
            // Swapping puts the left edge below the right edge and the top below the bottom. For
            // example, xBegin 260 and xEnd 190 become rectL 190 and rectR 260, so a right-to-left
            // or bottom-up drag gives the same rectangle.
            if (rectL > rectR)
            {
                a = rectL;
                rectL = rectR;
                rectR = a;
            }
            if (rectU > rectD)
            {
                a = rectU;
                rectU = rectD;
                rectD = a;
            }
            // Same UK condition as the single form. Here the UK boxes use the overlap test instead
            // of strict inside, and they do not stop the search, so general keys are added after
            // them.
            if (KeyboardDevice.isUK || (!KeyboardDevice.isExistIte && MainWindow._Window1.isUK))
            {
                // UK Enter's two boxes are joined by OR, so its name is added once even when both
                // parts are overlapped.
                if ((rectR > 927 && rectL < 1004 && rectD > 260 && rectU < 305) || (rectR > 952 && rectL < 1004 && rectD > 305 && rectU < 365))
                    result += "cusBdUkenter";
                if (rectR > 888 && rectL < 941 && rectD > 316 && rectU < 363)
                    result += "cusBdUksharp";
                if (rectR > 88 && rectL < 162 && rectD > 374 && rectU < 422)
                    result += "cusBdUkshift";
                if (rectR > 173 && rectL < 222 && rectD > 373 && rectU < 420)
                    result += "cusBdUkbar";
            }
            // Walks the tables in case order with the same overlap test as the single form, so
            // names come out in table order. Example: a drag from (260,300) to (190,270) overlaps
            // only Q (184..235) and W (247..298) in the 257..307 row, giving "cusBdQ0cusBdW0".
            for (int i = 0; i < lightSelectNames.Length; i++)
            {
                // A key with two boxes is added only once.
                if (rectR > lightSelectBoxes[i, 0] && rectL < lightSelectBoxes[i, 1] && rectD > lightSelectBoxes[i, 2] && rectU < lightSelectBoxes[i, 3]
                    && !result.Contains(lightSelectNames[i]))
                    result += lightSelectNames[i];
            }
            // Empty when nothing is overlapped; otherwise each matched name appears once, with no
            // separator.
            return result;
        }
    }
}
