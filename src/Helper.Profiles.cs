/*
 * Manages the main window's five profile slots: switching between them, creating a profile the
 * first time an empty slot is chosen, renaming and deleting, and finding each slot's key-matrix
 * file. State is shared through MainWindow._Window1: currentProfile holds the active slot number,
 * the txtPro1 to txtPro5 captions show the names, and profileAction carries the result of the
 * modal profileCaution and modifyProfileName dialogs. A slot number is not the stored profile id,
 * so every file or XML lookup first passes it through XmlHelper.getProfileId. A switch saves the
 * outgoing profile's key matrix before currentProfile changes, then loads the new matrix file or
 * the defaults, clears and refreshes the keyboard UI, and records the slot through
 * writeProfileUsed. ProfileData.xml holds one entry per profile with ID, Name and Created, and
 * Hotkey.xml entries refer to profiles by id in a Profile child.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

using System.IO;


using Microsoft.Win32;

using System.Security.Principal;

using System.Threading;


using LormeDex.tool;

namespace LormeDex
{
    public partial class Helper
    {
        /// <summary>
        /// Slot 1 has no add-caption check and is always treated as an existing profile. If it is
        /// already active, the method returns at once, and nothing is saved, reloaded or recorded.
        /// </summary>
        public void switchProfile1()
        {
            if (MainWindow._Window1.currentProfile == 1) return;

            // The highlight moves to slot 1 and the other four slots are dimmed before any profile
            // data is saved or loaded.
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOff;

            MainWindow._Window1.txtPro1.Foreground = Brushes.White;
            MainWindow._Window1.txtPro2.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro3.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.Gray;

            // The early return above makes this always true, so the block runs only when another
            // slot was active.
            if (MainWindow._Window1.currentProfile != 1)
            {
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;
                // The outgoing key matrix is saved under the old slot number, so this call must
                // come before currentProfile is reassigned; in the other order it would be given 1
                // instead of the slot being left.
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);

                MainWindow._Window1.currentProfile = 1;
                // The view returns to the first tab and the menu icons are set to match it,
                // whichever tab was open in the old profile.
                MainWindow._Window1.tab_Main.SelectedIndex = 0;
                MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
                MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;

                // The file name follows the stored profile id, not the slot number, so slot 1 can
                // read a file other than profileMatrix1 if its id differs.
                string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);
                
                // With no file for this id, the default matrix is restored, so the outgoing
                // profile's matrix is not carried into this slot.
                if (File.Exists(selectProfileName))
                {
                    MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
                }
                else
                {
                    MainWindow._Window1.myService.restoreDefaultKeyMatrix();
                }



                // The old profile's dot colours, tooltips and label backgrounds are wiped before
                // the new profile's light effect and key matrix are applied, so nothing from the
                // previous slot remains on screen.
                clearMainkeyboardUI();
                MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);
                parseKeyMatrix();
                MainWindow._Window1.doLightControl();
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
            }
            // The slot number is passed as text, and this runs on every call that gets past the
            // early return.
            writeProfileUsed("1");
        }


        /// <summary>
        /// As renameProfile2, for slot 1.
        /// </summary>
        public void renameProfile1()
        {
            if (renameProfileForm == null)
            {
                renameProfileForm = new modifyProfileName();
            }
            MainWindow._Window1.getMainPosition();
            renameProfileForm.changePos(1);
            renameProfileForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            if (MainWindow._Window1.profileAction.Length > 0)
            {
                MainWindow._Window1.txtPro1.Text = MainWindow._Window1.profileAction;
                saveNewProfileName(1, MainWindow._Window1.profileAction);
            }

        }


        /// <summary>
        /// Opens the shared rename dialog for slot 2 and, once it closes, reads the outcome from
        /// profileAction: "cancel" leaves everything unchanged, an empty string also changes
        /// nothing, and any other text becomes the new caption and is written to ProfileData.xml.
        /// </summary>
        public void renameProfile2()
        {
            // One dialog instance is created on first use and then reused for every slot and every
            // later rename.
            if (renameProfileForm == null)
            {
                renameProfileForm = new modifyProfileName();
            }
            MainWindow._Window1.getMainPosition();
            // changePos is given the slot number, the only part of the call that differs between
            // the five rename methods.
            renameProfileForm.changePos(2);
            renameProfileForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            // An empty result is not replaced with "untitled" here, unlike profile creation; the
            // name simply stays as it was.
            if (MainWindow._Window1.profileAction.Length > 0)
            {
                MainWindow._Window1.txtPro2.Text = MainWindow._Window1.profileAction;
                // The caption is updated first and the XML afterwards; saveNewProfileName converts
                // slot 2 to its stored id to find the entry.
                saveNewProfileName(2, MainWindow._Window1.profileAction);
            }

        }


        /// <summary>
        /// Makes slot 2 active; if the slot still shows its add caption, a profile is first created
        /// for it after confirmation. Otherwise it follows the same save, load and refresh sequence
        /// as switchProfile1.
        /// </summary>
        public void switchProfile2()
        {
            if (MainWindow._Window1.currentProfile == 2) return;
            
            // The add caption that setupProfileData gives an unused slot ("+ Profile" here, "+"
            // for slots 3 to 5) marks it, and switching to it creates a profile after a
            // confirmation dialog. A profile name that only contains "+" is not taken for it.
            // profileAction is set to "create" before ShowDialog and read back afterwards.
            // "cancel" abandons the switch before anything is saved or written.
            if (MainWindow._Window1.txtPro2.Text == "+ Profile")
            {
                if (noticeForm == null)
                {
                    noticeForm = new profileCaution();
                }
                MainWindow._Window1.profileAction = "create";
                MainWindow._Window1.getMainPosition();
                noticeForm.changePos();
                noticeForm.ShowDialog();

                if (MainWindow._Window1.profileAction == "cancel")
                {
                    return;
                }
            }
            

            //保存前profile設定
            MainWindow._Window1.keepPosition();
            // The caption is tested again because it still holds the add caption until it is
            // replaced here.
            // The new caption comes from newProfileName, and an empty name becomes "untitled".
            if (MainWindow._Window1.txtPro2.Text == "+ Profile")
            {
                MainWindow._Window1.txtPro2.Text = MainWindow._Window1.newProfileName;

                if (MainWindow._Window1.txtPro2.Text.Length < 1) MainWindow._Window1.txtPro2.Text = "untitled";

                // Showing slot 3's button lets profiles be added one slot after another; slot 3
                // stays hidden until slot 2 holds a profile.
                MainWindow._Window1.btnP3.Visibility = Visibility.Visible;

                // WriteProfileXml fills the first entry in ProfileData.xml whose Name is "null",
                // chosen by document order rather than by this slot number.
                WriteProfileXml(MainWindow._Window1.txtPro2.Text);
                // The slots are rebuilt from the file that was just saved before the highlight
                // below moves to slot 2.
                setupProfileData();
            }

            // Reached both for an existing profile and for one created just above, so the
            // highlight always ends on slot 2 after the dialog was confirmed or skipped.
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOff;

            MainWindow._Window1.txtPro1.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro2.Foreground = Brushes.White;
            MainWindow._Window1.txtPro3.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.Gray;

            if (MainWindow._Window1.currentProfile != 2)
            {
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;
                // As in switchProfile1, the outgoing matrix is saved under the old number before
                // currentProfile becomes 2.
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);

                MainWindow._Window1.currentProfile = 2;
                MainWindow._Window1.tab_Main.SelectedIndex = 0;
                MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
                MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;

                // The new profile id decides the file; a newly created profile usually has no file
                // yet, so the defaults are loaded.
                string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);

                if (File.Exists(selectProfileName))
                {
                    MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
                }
                else
                {
                    MainWindow._Window1.myService.restoreDefaultKeyMatrix();
                }

                clearMainkeyboardUI();

                MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);

                parseKeyMatrix();
                MainWindow._Window1.doLightControl();

                MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
            }
            writeProfileUsed("2");
        }


        /// <summary>
        /// Same flow as renameProfile2, with the dialog placed for slot 3 and the result written to
        /// txtPro3.
        /// </summary>
        public void renameProfile3()
        {
            if (renameProfileForm == null)
            {
                renameProfileForm = new modifyProfileName();
            }
            MainWindow._Window1.getMainPosition();
            renameProfileForm.changePos(3);
            renameProfileForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            if (MainWindow._Window1.profileAction.Length > 0)
            {
                MainWindow._Window1.txtPro3.Text = MainWindow._Window1.profileAction;
                saveNewProfileName(3, MainWindow._Window1.profileAction);
            }

        }


        /// <summary>
        /// Same flow as switchProfile2 for slot 3; here the add caption is a bare "+" and creation
        /// reveals slot 4's button.
        /// </summary>
        public void switchProfile3()
        {
            if (MainWindow._Window1.currentProfile == 3) return;
            

            // The test needs an exact match, so a profile actually named "+" would also be taken
            // for an empty slot.
            if (MainWindow._Window1.txtPro3.Text == "+")
            {
                if (noticeForm == null)
                {
                    noticeForm = new profileCaution();
                }
                MainWindow._Window1.profileAction = "create";
                MainWindow._Window1.getMainPosition();
                noticeForm.changePos();
                noticeForm.ShowDialog();

                if (MainWindow._Window1.profileAction == "cancel")
                {
                    return;
                }
            }
            

            //保存前profile設定
            MainWindow._Window1.keepPosition();
            if (MainWindow._Window1.txtPro3.Text == "+")
            {
                MainWindow._Window1.txtPro3.Text = MainWindow._Window1.newProfileName;

                if (MainWindow._Window1.txtPro3.Text.Length < 1) MainWindow._Window1.txtPro3.Text = "untitled";

                // Reveals slot 4's button so that the next empty slot can be chosen.
                MainWindow._Window1.btnP4.Visibility = Visibility.Visible;

                WriteProfileXml(MainWindow._Window1.txtPro3.Text);
                setupProfileData();
            }

            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOff;

            MainWindow._Window1.txtPro1.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro3.Foreground = Brushes.White;
            MainWindow._Window1.txtPro2.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.Gray;

            if (MainWindow._Window1.currentProfile != 3)
            {
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;
                // The outgoing matrix is saved under the old number before currentProfile is set
                // to 3.
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);
                MainWindow._Window1.currentProfile = 3;
                MainWindow._Window1.tab_Main.SelectedIndex = 0;
                MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
                MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;


                // For example, if slot 3 maps to id 5, the file read is profileMatrix5.txt.
                string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);

                if (File.Exists(selectProfileName))
                {
                    MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
                }
                else
                {
                    MainWindow._Window1.myService.restoreDefaultKeyMatrix();
                }

                clearMainkeyboardUI();

                MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);
                parseKeyMatrix();
                MainWindow._Window1.doLightControl();
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
            }
            writeProfileUsed("3");
        }


        /// <summary>
        /// Same flow as renameProfile2, with the dialog placed for slot 4 and the result written to
        /// txtPro4.
        /// </summary>
        public void renameProfile4()
        {
            if (renameProfileForm == null)
            {
                renameProfileForm = new modifyProfileName();
            }
            MainWindow._Window1.getMainPosition();
            renameProfileForm.changePos(4);
            renameProfileForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            if (MainWindow._Window1.profileAction.Length > 0)
            {
                MainWindow._Window1.txtPro4.Text = MainWindow._Window1.profileAction;
                saveNewProfileName(4, MainWindow._Window1.profileAction);
            }

        }


        /// <summary>
        /// Same flow as switchProfile2 for slot 4, with "+" as the add caption and slot 5's button
        /// revealed on creation.
        /// </summary>
        public void switchProfile4()
        {
            if (MainWindow._Window1.currentProfile == 4) return;
            
            if (MainWindow._Window1.txtPro4.Text == "+")
            {
                if (noticeForm == null)
                {
                    noticeForm = new profileCaution();
                }
                MainWindow._Window1.profileAction = "create";
                MainWindow._Window1.getMainPosition();
                noticeForm.changePos();
                noticeForm.ShowDialog();

                if (MainWindow._Window1.profileAction == "cancel")
                {
                    return;
                }
            }
            

            //保存前profile設定
            MainWindow._Window1.keepPosition();
            if (MainWindow._Window1.txtPro4.Text == "+")
            {
                MainWindow._Window1.txtPro4.Text = MainWindow._Window1.newProfileName;

                if (MainWindow._Window1.txtPro4.Text.Length < 1) MainWindow._Window1.txtPro4.Text = "untitled";

                // Reveals slot 5's button, the last slot that can receive a new profile.
                MainWindow._Window1.btnP5.Visibility = Visibility.Visible;

                WriteProfileXml(MainWindow._Window1.txtPro4.Text);
                setupProfileData();
            }

            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOff;

            MainWindow._Window1.txtPro1.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.White;
            MainWindow._Window1.txtPro3.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro2.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.Gray;

            if (MainWindow._Window1.currentProfile != 4)
            {
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;
                // The outgoing matrix is saved under the old number before currentProfile is set
                // to 4.
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);

                MainWindow._Window1.currentProfile = 4;
                MainWindow._Window1.tab_Main.SelectedIndex = 0;
                MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
                MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;


                string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);

                if (File.Exists(selectProfileName))
                {
                    MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
                }
                else
                {
                    MainWindow._Window1.myService.restoreDefaultKeyMatrix();
                }




                clearMainkeyboardUI();

                MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);
                parseKeyMatrix();
                MainWindow._Window1.doLightControl();
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
            }
            writeProfileUsed("4");
        }


        /// <summary>
        /// Same flow as renameProfile2, with the dialog placed for slot 5 and the result written to
        /// txtPro5.
        /// </summary>
        public void renameProfile5()
        {
            if (renameProfileForm == null)
            {
                renameProfileForm = new modifyProfileName();
            }
            MainWindow._Window1.getMainPosition();
            renameProfileForm.changePos(5);
            renameProfileForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            if (MainWindow._Window1.profileAction.Length > 0)
            {
                MainWindow._Window1.txtPro5.Text = MainWindow._Window1.profileAction;
                saveNewProfileName(5, MainWindow._Window1.profileAction);
            }

        }



        /// <summary>
        /// Same flow as switchProfile2 for slot 5, with "+" as the add caption; no further button
        /// is revealed because there are only five slots.
        /// </summary>
        public void switchProfile5()
        {
            if (MainWindow._Window1.currentProfile == 5) return;
            

            if (MainWindow._Window1.txtPro5.Text == "+")
            {

                if (noticeForm == null)
                {
                    noticeForm = new profileCaution();
                }
                MainWindow._Window1.profileAction = "create";
                MainWindow._Window1.getMainPosition();
                noticeForm.changePos();
                noticeForm.ShowDialog();

                if (MainWindow._Window1.profileAction == "cancel")
                {
                    return;
                }
            }
            

            //保存前profile設定
            MainWindow._Window1.keepPosition();
            if (MainWindow._Window1.txtPro5.Text == "+")
            {
                MainWindow._Window1.txtPro5.Text = MainWindow._Window1.newProfileName;

                // An empty newProfileName becomes "untitled" here, as in the other switch methods.
                if (MainWindow._Window1.txtPro5.Text.Length < 1) MainWindow._Window1.txtPro5.Text = "untitled";
                
                WriteProfileXml(MainWindow._Window1.txtPro5.Text);
                setupProfileData();
            }

            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOff;

            MainWindow._Window1.txtPro1.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.White;
            MainWindow._Window1.txtPro3.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro2.Foreground = Brushes.Gray;

            if (MainWindow._Window1.currentProfile != 5)
            {
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;
                // The outgoing matrix is saved under the old number before currentProfile is set
                // to 5.
                MainWindow._Window1.myService.saveCurrentProfileKeyMatrix(MainWindow._Window1.currentProfile);

                MainWindow._Window1.currentProfile = 5;
                MainWindow._Window1.tab_Main.SelectedIndex = 0;
                MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
                MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
                MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;


                string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);

                if (File.Exists(selectProfileName))
                {
                    MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
                }
                else
                {
                    MainWindow._Window1.myService.restoreDefaultKeyMatrix();
                }





                clearMainkeyboardUI();

                MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);
                parseKeyMatrix();
                MainWindow._Window1.doLightControl();
                MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
            }
            writeProfileUsed("5");
        }


        /// <summary>
        /// Deletes the profile in slot removeId after confirmation, clearing its XML entry, its
        /// matrix file and the hotkeys that point to it, and then forces slot 1 to be active.
        /// </summary>
        public void removeProfile(int removeId)
        {
            if (noticeForm == null)
            {
                noticeForm = new profileCaution();
            }

            // Setting "delete" before the shared caution dialog opens tells it which prompt this
            // is; a "cancel" read back afterwards stops the removal before anything is touched.
            MainWindow._Window1.profileAction = "delete";
            MainWindow._Window1.getMainPosition();
            noticeForm.changePos();
            noticeForm.ShowDialog();

            if (MainWindow._Window1.profileAction == "cancel")
            {
                return;
            }

            // The overlay stays up through the file work and the reload and is hidden only at the
            // end.
            MainWindow._Window1.blockGlobal.Visibility = Visibility.Visible;


            // If removeId is past the end of _Profiles, the loop never matches and profileId
            // keeps "1".
            string profileId = XmlHelper.getProfileId(removeId);

            // Deletion works by stored id, so the removed entry is the one the slot maps to, not
            // the slot position.
            XmlHelper.DeleteProfileXml(profileId);


            try
            {
                // Id 1 has no branch, so its matrix file is never deleted here; ids 2 to 5 map to
                // their own files.
                if (profileId == "2")
                {
                    // File.Delete does not throw for a missing file, so the empty catch only
                    // absorbs other I/O errors such as a locked file or a denied path; a relative
                    // path resolves against the current working directory.
                    System.IO.File.Delete("profileMatrix2.txt");
                }
                else if (profileId == "3")
                {
                    System.IO.File.Delete("profileMatrix3.txt");
                }
                else if (profileId == "4")
                {
                    System.IO.File.Delete("profileMatrix4.txt");
                }
                else if (profileId == "5")
                {
                    System.IO.File.Delete("profileMatrix5.txt");
                }
            }
            catch
            {
            }



            // Hotkeys that named the deleted id are cleared so they no longer point at a profile
            // that may be recreated with the same id.
            setProfileNull_hotkeyXml(profileId);



            // The slots are rebuilt from the updated ProfileData.xml before slot 1 is loaded, so
            // the freed slot shows its add caption again.
            setupProfileData();//Helper
            // gotoProfile1 skips saving the current matrix, so nothing of the profile being
            // removed is written back after its file is deleted.
            gotoProfile1();


            // The timer is enabled only after the hotkey file and profile state have been updated,
            // so its handler sees the result of the deletion.
            MainWindow._Window1.synchNorranoShortcutTimer.Enabled = true;
            MainWindow._Window1.blockGlobal.Visibility = Visibility.Hidden;
        }



        /// <summary>
        /// Rewrites Hotkey.xml so that every hotkey whose Profile child holds profileId holds the
        /// text "null" instead; entries pointing to other ids keep their value.
        /// </summary>
        public void setProfileNull_hotkeyXml(string profileId)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("Hotkey.xml");

            // Each child of the Company root is one hotkey entry; a missing root makes
            // SelectSingleNode return null and the ChildNodes call throw.
            XmlNodeList xnl = doc.SelectSingleNode("Company").ChildNodes;

            foreach (XmlNode node in xnl)
            {
                XmlElement xe = (XmlElement)node;
                // Every entry needs a numeric ID attribute, because a missing attribute gives an
                // empty string and Convert.ToInt32 throws a FormatException on it.
                int Id = Convert.ToInt32(xe.GetAttribute("ID"));
                XmlNodeList childXnl = xe.ChildNodes;
                foreach (XmlNode childNode in childXnl)
                {
                    XmlElement childXe = (XmlElement)childNode;
                    if (childXe.Name == "Profile")
                    {
                        // The comparison is on exact text, so "2" matches only "2" and not " 2" or
                        // "02".
                        if (childXe.InnerText == profileId)
                        {
                            childXe.InnerText = "null";
                        }
                    }
                }
            }
            // The file is written back even when no entry matched.
            doc.Save("Hotkey.xml");
        }


        /// <summary>
        /// Activates slot 1 without saving the current profile's matrix and without the early
        /// return or overlay of switchProfile1; removeProfile relies on this after deleting a
        /// profile.
        /// </summary>
        public void gotoProfile1()
        {
            MainWindow._Window1.imgPro1.Source = MainWindow._Window1.profileOn;
            MainWindow._Window1.imgPro2.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro3.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro4.Source = MainWindow._Window1.profileOff;
            MainWindow._Window1.imgPro5.Source = MainWindow._Window1.profileOff;


            MainWindow._Window1.txtPro1.Foreground = Brushes.White;
            MainWindow._Window1.txtPro2.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro3.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro4.Foreground = Brushes.Gray;
            MainWindow._Window1.txtPro5.Foreground = Brushes.Gray;


            // currentProfile is set before getRealProfileMatrixName, which reads it, so the file
            // looked up is slot 1's.
            MainWindow._Window1.currentProfile = 1;
            MainWindow._Window1.tab_Main.SelectedIndex = 0;
            MainWindow._Window1.myTab.imgMenuAction.Source = MainWindow._Window1.menuIconOn;
            MainWindow._Window1.myTab.imgMenuLightControl.Source = MainWindow._Window1.menuIconOff;
            MainWindow._Window1.myTab.imgMenuSetting.Source = MainWindow._Window1.menuIconOff;
            // Blocks the calling thread for 60 ms before the matrix file is read.
            System.Threading.Thread.Sleep(60);

            string selectProfileName = getRealProfileMatrixName(MainWindow._Window1.currentProfile);

            if (File.Exists(selectProfileName))
            {
                MainWindow._Window1.myService.LoadKeyMatrixFromFile(selectProfileName);
            }
            else
            {
                MainWindow._Window1.myService.restoreDefaultKeyMatrix();
            }





            clearMainkeyboardUI();

            MainWindow._Window1.LoadProfileLightEffect(MainWindow._Window1.currentProfile);

            parseKeyMatrix();
            MainWindow._Window1.doLightControl();

            // As in switchProfile1, slot 1 is recorded as used.
            writeProfileUsed("1");
        }


        /// <summary>
        /// Removes the local ToolTip value from every button named in keyActionButtons; each name
        /// must resolve to a Button in gridAction, since a null from FindName makes ClearValue
        /// throw.
        /// </summary>
        public void clearTooltips()
        {
            //清除ToolTip
            for (int i = 0; i < keyActionButtons.Length; i++)
            {
                // Get a reference to the Button
                Button abtn = (Button)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i]);

                //重置tooltip
                abtn.ClearValue(FrameworkElement.ToolTipProperty);
            }
        }

        /// <summary>
        /// Resets the keyboard view: all 120 LED dots become transparent, every action button loses
        /// its tooltip, and every button's label loses its background.
        /// </summary>
        public void clearMainkeyboardUI()
        {
            //清除LED 背景
            for (int i = 0; i < 120; i++)
            {
                // Indices 0 to 119 are passed to setDot_Macro, one call per dot.
                setDot_Macro(i, System.Windows.Media.Brushes.Transparent);
            }

            //清除ToolTip
            for (int i = 0; i < keyActionButtons.Length; i++)
            {
                // Get a reference to the Button
                Button abtn = (Button)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i]);


                //重置tooltip
                abtn.ClearValue(FrameworkElement.ToolTipProperty);
            }

            //重置label底色
            for (int i = 0; i < keyActionButtons.Length; i++)
            {
                try
                {
                    // A label's name is derived from its button's name by replacing "btn" with
                    // "tx", for example "btnA" gives "txA"; a missing label throws inside the try
                    // and is skipped, so one gap does not stop the loop.
                    TextBlock txt = (TextBlock)MainWindow._Window1.myActionTab.gridAction.FindName(keyActionButtons[i].Replace("btn", "tx"));
                    txt.Background = Brushes.Transparent;
                }
                catch
                {
                }
            }
            
                        // These two labels are cleared by field rather than through the
                        // keyActionButtons list.
                        MainWindow._Window1.myActionTab.txEnterUK.Background = Brushes.Transparent;
                        MainWindow._Window1.myActionTab.txEnterUK1.Background = Brushes.Transparent;
        }


        /// <summary>
        /// Converts a slot number into its matrix file name: the slot is mapped to a stored id, ids
        /// 2 to 5 give profileMatrix2.txt to profileMatrix5.txt, and any other id keeps the slot 1
        /// name.
        /// </summary>
        public string getRealProfileMatrixName(int nowProfile)
        {
            // This name is returned for id 1 and for any id outside 2 to 5.
            string selectProfileName = "profileMatrix1.Txt";

            // The stored id must be numeric text, or Convert.ToInt32 throws a FormatException
            // before any name is chosen.
            int showId = Convert.ToInt32(XmlHelper.getProfileId(nowProfile));

            // For example, slot 4 mapped to id 3 returns profileMatrix3.txt, while an id of 7
            // falls through every branch and returns the default name.
            if (showId != 1)
            {
                if (showId == 2)
                {
                    selectProfileName = "profileMatrix2.txt";
                }
                else if (showId == 3)
                {
                    selectProfileName = "profileMatrix3.txt";
                }
                else if (showId == 4)
                {
                    selectProfileName = "profileMatrix4.txt";
                }
                else if (showId == 5)
                {
                    selectProfileName = "profileMatrix5.txt";
                }

            }

            return selectProfileName;
        }


        #region------------------------新增Profile--------------------------
        /// <summary>
        /// 修改ProfileData.xml
        /// </summary>
        /// <param name="profileName"></param>
        private void WriteProfileXml(string profileName)
        {
            // Claims the first ProfileData.xml entry whose Name child holds the text "null" for a
            // new profile, giving it profileName and the current time as Created.
            XmlDocument doc = new XmlDocument();
            doc.Load("ProfileData.xml");

            XmlNodeList xnl = doc.SelectSingleNode("Company").ChildNodes;
            bool isMatch = false;
            foreach (XmlNode node in xnl)//取得大項目 node
            {
                XmlElement xe = (XmlElement)node;
                XmlNodeList childXnl = xe.ChildNodes;

                foreach (XmlNode childNode in childXnl)//取得小項目
                {
                    XmlElement childXe = (XmlElement)childNode;
                    // "null" as text marks a free entry; the inner break stops at the first Name
                    // that matches.
                    if (childXe.Name == "Name" && childXe.InnerText == "null")
                    {
                        isMatch = true;
                        break;
                    }
                }

                // isMatch is checked after each entry's scan, so only the first free entry in
                // document order is changed.
                if (isMatch)
                {
                    foreach (XmlNode childNode in childXnl)//取得小項目
                    {
                        XmlElement childXe = (XmlElement)childNode;
                        if (childXe.Name == "Name")
                        {
                            childXe.InnerText = profileName;
                        }
                        else if (childXe.Name == "Created")
                        {
                            // The format gives 14 digits with a 24-hour clock, year first, so the
                            // stamps sort as text in time order.
                            childXe.InnerText = DateTime.Now.ToString("yyyyMMddHHmmss");
                        }
                    }


                    // Stopping here means a single call fills exactly one entry even when several
                    // are free.
                    break;
                }
            }

            // The file is saved whether or not a free entry was found; with none, it is written
            // back unchanged.
            doc.Save("ProfileData.xml");
        }

        /// <summary>
        /// Writes newName into the Name child of the ProfileData.xml entry whose ID attribute
        /// matches the stored id of slot nowProfileButton.
        /// </summary>
        public void saveNewProfileName(int nowProfileButton, string newName)
        {


            // The round trip through int means an id stored as "02" is compared as "2" below.
            int showId = Convert.ToInt32(XmlHelper.getProfileId(nowProfileButton));




            XmlDocument doc = new XmlDocument();
            doc.Load("ProfileData.xml");
            XmlNodeList xnl = doc.SelectSingleNode("Company").ChildNodes;

            bool isOk = false;
            foreach (XmlNode node in xnl)
            {
                XmlElement xe = (XmlElement)node;
                string myID = xe.GetAttribute("ID");

                // For example, slot 2 mapped to id "4" changes only the entry with ID="4"; if no
                // ID matches, nothing changes.
                if (myID == showId.ToString())
                {
                    XmlNodeList childXnl = xe.ChildNodes;
                    foreach (XmlNode childNode in childXnl)
                    {
                        XmlElement childXe = (XmlElement)childNode;
                        // Only the first Name child of the matched entry is changed; Created and
                        // any other children keep their values.
                        if (childXe.Name == "Name")
                        {
                            childXe.InnerText = newName;
                            isOk = true;
                            break;
                        }
                    }

                }

                // The outer loop stops once a name has been written, so a duplicated ID later in
                // the file is left alone.
                if (isOk)
                {
                    break;
                }
            }

            // The file is saved even when no entry matched.
            doc.Save("ProfileData.xml");
        }
        #endregion
    }
}
