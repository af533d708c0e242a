/*
 * Runs the window where a macro is recorded, trimmed, imported, exported and saved. Its shared
 * state is MainWindow._Window1._MacroDetails, which the list view shows through binding, and the
 * static Native fields, where the input mode, delay mode, run option and dialog positions are
 * written for other code to read. changePos prepares a new slot and must run before saving,
 * because saveRecordMacro_click writes to the slot number it stores. Starting and stopping a
 * recording goes through record_click and stopRecording. Stopping also schedules a trim of the
 * last few recorded entries, which is sized by the current input and delay modes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Management;
using System.Windows.Threading;


// A class that represents the Record Macro Window.
namespace LormeDex
{
    public partial class Record : Window
    {
        /// <summary>
        /// True between a start and a stop; MainWindow._Window1.isRecording is set and cleared at
        /// the same points.
        /// </summary>
        private bool isRecording;
        private Boolean isStopClick;
        /// <summary>
        /// Flips on each flash tick and picks the next colour of the record button.
        /// </summary>
        private Boolean bFlash;
        private System.Windows.Forms.Timer Timer_process;
        /// <summary>
        /// Blinks the record button while recording; it runs only between record_click and
        /// stopRecording.
        /// </summary>
        private System.Windows.Forms.Timer FlashRecordTimer;
        private System.Windows.Forms.Timer fadeTimer_process;
        private System.Windows.Forms.Timer XyTimer;
        /// <summary>
        /// One-shot timer: it opens the fixed-delay dialog 100 ms after that option is chosen, not
        /// inside the combo's change handler.
        /// </summary>
        private System.Windows.Forms.Timer comboxFixedTimer;
        /// <summary>
        /// One-shot timer: it trims the tail of the recorded list 600 ms after recording stops.
        /// </summary>
        private System.Windows.Forms.Timer RemoveItemsTimer;

        public int dataMoveIndex = -1;
        /// <summary>
        /// Every timer is created disabled and starts when Enabled is set. The one-shot timers turn
        /// themselves off on their first tick, so each start gives exactly one run.
        /// </summary>
        public Record()
        {
            InitializeComponent();

            FlashRecordTimer = new System.Windows.Forms.Timer();
            FlashRecordTimer.Interval = 600;
            FlashRecordTimer.Tick += new EventHandler(FlashRecordTimer_Tick);

            comboxFixedTimer = new System.Windows.Forms.Timer();
            comboxFixedTimer.Interval = 100;
            comboxFixedTimer.Tick += new EventHandler(comboxFixedTimer_Tick);

            RemoveItemsTimer = new System.Windows.Forms.Timer();
            RemoveItemsTimer.Interval = 600;
            RemoveItemsTimer.Tick += new EventHandler(RemoveItemsTimer_Tick);
        }
        /// <summary>
        /// Binding ItemsSource to the shared collection makes entries that other code adds or
        /// removes appear in the list view without copying.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            listViewMacrosDetails.ItemsSource = MainWindow._Window1._MacroDetails;
            isRecording = false;
         
		 // Native.realX/realY hold the primary screen size in device pixels. Example: 1536 DIP
		 // wide at a 1.25 scale (M11) gives 1920.
		 PresentationSource source = PresentationSource.FromVisual(MainWindow._Window1);
            Matrix m = source.CompositionTarget.TransformToDevice;
            Double dpiScaleX = m.M11;
            Double dpiScaleY = m.M22;
            Native.realX = (int)(SystemParameters.PrimaryScreenWidth * dpiScaleX);
            Native.realY = (int)(SystemParameters.PrimaryScreenHeight * dpiScaleY);

            // The two assignments to optionTimePeriod run in order and the later one wins, so the
            // window starts with NONE delay, isRecordPeriodTime false and keyboard-only input.
            Native.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.isRecordPeriodTime = false;
            Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD;
            Native.optionTimePeriod = (int)TimeInterval.NONE;
        }
        /// <summary>
        /// Resets the window for a new macro and places it 322 px right of and 50 px below
        /// Native.XPos/YPos. It returns false when getNewMacroNo has no slot left, and the caller
        /// must not show the window then.
        /// </summary>
        public bool changePos()
        {
            this.Top = Native.YPos + 50;
            this.Left = Native.XPos + 672 - 350;
            int currentMacroNo = MainWindow._Window1.myHelper.getNewMacroNo();
            MainWindow._Window1.isEditMode = false;
            // A negative number means no free macro slot. false then tells the caller not to show
            // the window.
            if (currentMacroNo < 0) {
                MessageBox.Show("Database has reached its maximum size limit", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            MainWindow._Window1.newAddMacroNo = currentMacroNo;
            // The label counts existing macros, not slots. With 3 macros it reads "M 4", whatever
            // slot number was assigned.
            macroNo.Text = "M " + (MainWindow._Window1._Macros.Count + 1).ToString();
            newMacroName.Text = "untitled";
            MainWindow._Window1._MacroDetails.Clear();
            btnDeleteAll.Visibility = Visibility.Collapsed;
            return true;
        }

        /// <summary>
        /// Toggles recording. The first click starts it: flags set, flashing on, service told. The
        /// next click stops it through stopRecording.
        /// </summary>
        private void record_click(object sender, RoutedEventArgs e)
        {

            if (!isRecording)
            {
                isRecording = true;
                isStopClick = false;
                txtRecord.Text = "Stop";
                recordBtnFlash.Background = System.Windows.Media.Brushes.Red;
                FlashRecordTimer.Enabled = true;
                MainWindow._Window1.isRecording = true;
                MainWindow._Window1.myService.startRecording();
              
               // Moves keyboard focus off the record button so keys typed while recording don't
               // reach it. Space or Enter on a focused button would click it and end the
               // recording.
               System.Windows.Input.Keyboard.Focus(btnNull);
            }
            else
            {
                stopRecording();
                if (listViewMacrosDetails.Items.Count > 0)
                {
                    btnDeleteAll.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Does nothing unless a recording is running, so close_click and saveRecordMacro_click can
        /// call it safely. It clears the shared flag, restores the button and starts the trim
        /// timer.
        /// </summary>
        private void stopRecording()
        {
            if (isRecording)
            {
                FlashRecordTimer.Enabled = false;
                isRecording = false;
                isStopClick = true;
                txtRecord.Text = "Record";
                MainWindow._Window1.isRecording = false;
                recordBtnFlash.Background = System.Windows.Media.Brushes.Black;

                if (listViewMacrosDetails.Items.Count > 0)
                {
                    btnDeleteAll.Visibility = Visibility.Visible;
                }
                // The trim runs on RemoveItemsTimer's tick, not here. saveRecordMacro_click runs
                // that tick at once when it can't wait.
                RemoveItemsTimer.Enabled = true;
            }
            
        }

        /// <summary>
        /// Drops the last entries of the recorded list. It removes 2 in the mouse and
        /// keyboard-mouse modes and 4 in the point modes, plus 2 more when a delay mode is set;
        /// keyboard-only removes nothing. Disabling the timer first also cancels a pending tick
        /// when this is called directly, so the trim happens once.
        /// </summary>
        private void RemoveItemsTimer_Tick(object sender, System.EventArgs e)
        {
            RemoveItemsTimer.Enabled = false;
            try
            {

                int delayEntries = 0;
                // Trailing entries are trimmed by two more when a delay is being recorded. Value 2
                // is "NO DELAY TIME".
                if (Native.optionTimePeriod != (int)TimeInterval.NONE)
                {
                    delayEntries = 2;
                }

                if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE)
                {//mouse only,mousedown,mouseup

                    // Example: KEYBOARD_MOUSE with AUTO delay and 10 entries gives count 9, and
                    // the loop removes indexes 9, 8, 7 and 6, leaving 6 entries.
                    int count = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = count; i > count - 2 - delayEntries; i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE)
                {//keyboard and mouse

                    int count = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = count; i > count - 2 - delayEntries; i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }

                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION)
                {//k+m+point

                    int count = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = count; i > count - 4 - delayEntries; i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION)
                {//mouse+point

                    int count = MainWindow._Window1._MacroDetails.Count() - 1;
                    for (int i = count; i > count - 4 - delayEntries; i--)
                    {
                        MainWindow._Window1._MacroDetails.RemoveAt(i);
                    }
                }
                
            }
            catch
            {

            }
        }

        /// <summary>
        /// Swaps gray and red every 600 ms, so one full blink takes 1.2 s.
        /// </summary>
        private void FlashRecordTimer_Tick(object sender, System.EventArgs e)
        {
            bFlash = !bFlash;
            recordBtnFlash.Background = bFlash ? System.Windows.Media.Brushes.Gray : System.Windows.Media.Brushes.Red;
        }
        /// <summary>
        /// Stops itself before opening the dialog, because ShowDialog blocks and a running timer
        /// would tick again.
        /// </summary>
        private void comboxFixedTimer_Tick(object sender, System.EventArgs e)
        {
            comboxFixedTimer.Enabled = false;
            comboxFixedTime();
        }


        /// <summary>
        /// Switches to CUSTOM delay on both the MainWindow and Native copies, then shows the
        /// DlgTime dialog modally. DlgTime is created on first use and kept.
        /// </summary>
        private void comboxFixedTime()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.CUSTOM;
            Native.optionTimePeriod = (int)TimeInterval.CUSTOM;
            Native.isRecordPeriodTime = true;
            Native.dropOption = 1;
            if (MainWindow._Window1.DlgTimeForm == null)
            {
                MainWindow._Window1.DlgTimeForm = new DlgTime();
            }
            MainWindow._Window1.getMainPosition();
            MainWindow._Window1.DlgTimeForm.changePos();
            MainWindow._Window1.DlgTimeForm.ShowDialog();
            // get the valid setting
            MainWindow._Window1.NewPeriodTime = Native.newTimeInterval.ToString();
            comboTime.SelectedIndex = 1;
            modifyTime.Opacity = 1;

        }

        /// <summary>
        /// Native.importFileName is cleared before the dialog opens, so an empty name afterwards
        /// means nothing was chosen and the current list is kept.
        /// </summary>
        private void ImportDataClick(object sender, EventArgs e)
        {
            string fileName = "";
            Native.importFileName = "";
            if (MainWindow._Window1.importForm == null)
            {
                MainWindow._Window1.importForm = new Import();
            }
            // The dialog's changePos reads these: 90 px left of and 50 px above this window.
            Native.XPos = this.Left - 90;
            Native.YPos = this.Top - 50;
            Native.DialogType = "";
            MainWindow._Window1.importForm.changePos();
            MainWindow._Window1.importForm.ShowDialog();

            if (Native.importFileName.Length < 1)
            {
                return;
            }
            else
            {
                fileName = Native.importFileName;
            }

            // The list is cleared only once a file is chosen; the service then fills the same
            // bound collection.
            MainWindow._Window1._MacroDetails.Clear();
            MainWindow._Window1.myService.ImportMacroDetails(fileName);
        }

        /// <summary>
        /// An empty list exports nothing. As with import, an empty Native.exportFileName after the
        /// dialog closes ends the call.
        /// </summary>
        private void ExportDataClick(object sender, EventArgs e)
        {
            if (listViewMacrosDetails.Items.Count < 1)
            {
                return;
            }
            Native.exportFileName = "";
            if (MainWindow._Window1.exportForm == null)
            {
                MainWindow._Window1.exportForm = new Export();
            }
            string fileName = "default.ini";
            Native.XPos = this.Left - 90;
            Native.YPos = this.Top - 50;
            Native.DialogType = "";
            MainWindow._Window1.exportForm.changePos();
            MainWindow._Window1.exportForm.ShowDialog();

            if (Native.exportFileName.Length < 1)
            {
                return;
            }
            else
            {
                fileName = Native.exportFileName;
            }
            MainWindow._Window1.myService.ExportMacroData(fileName);
        }

        private void imgImport_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgImport.Source = MainWindow._Window1.btnOff;
            txtImport.Foreground = System.Windows.Media.Brushes.Gray;
        }

        /// <summary>
        /// Hover effect used by all the image buttons here: btnOver image and an orange
        /// ARGB(255,255,119,0) label. Leaving restores btnOff and gray.
        /// </summary>
        private void imgImport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgImport.Source = MainWindow._Window1.btnOver;
            txtImport.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        private void imgExport_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgExport.Source = MainWindow._Window1.btnOff;
            txtExport.Foreground = System.Windows.Media.Brushes.Gray;
        }
        private void imgExport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgExport.Source = MainWindow._Window1.btnOver;
            txtExport.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }
        private void RecordTimeModeChanged(object sender, System.EventArgs args)
        {
            setRecordTimeMode();
        }

        /// <summary>
        /// Matches the combo text exactly. Text that matches none of the three options leaves the
        /// delay mode unchanged.
        /// </summary>
        private void setRecordTimeMode()
        {
            if (comboTime.Text == "AUTO DETECT DELAY TIME")
            {
                setAutoTimeMode();
                return;
            }
            if (comboTime.Text == "FIXED DELAY TIME")
            {
                // The fixed-delay path only starts the timer; comboxFixedTime does the work on its
                // tick.
                comboxFixedTimer.Enabled = true;
                return;
            }
            if (comboTime.Text == "NO DELAY TIME")
            {
                comboxNoneTime();
                return;
            }
        }

        /// <summary>
        /// Writes both the MainWindow and Native copies of the option; the two are set together in
        /// every delay-mode method.
        /// </summary>
        private void comboxNoneTime()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.NONE;
            Native.optionTimePeriod = (int)TimeInterval.NONE;
            Native.isRecordPeriodTime = false;
        }

        private void setAutoTimeMode()
        {
            MainWindow._Window1.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.optionTimePeriod = (int)TimeInterval.AUTO;
            Native.isRecordPeriodTime = true;
        }
        private void RecordModeChanged(object sender, System.EventArgs args)
        {
            setRecordMode();
        }

        /// <summary>
        /// Maps the combo text to Native.optionKeyboardMouse, then redraws the indicator opacities
        /// from that value: 1 for an active input, 0.3 for a dimmed one. Unmatched text keeps the
        /// previous mode but still redraws.
        /// </summary>
        private void setRecordMode()
        {
            if (comboRecordMode.Text == "KEYBOARD ONLY")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD;
            }
            else if (comboRecordMode.Text == "KEYBOARD MOUSE")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD_MOUSE;
            }
            else if (comboRecordMode.Text == "MOUSE ONLY")
            {
                Native.optionKeyboardMouse = (int)RecordInput.MOUSE;
            }
            else if (comboRecordMode.Text == "MOUSE POINT")
            {
                Native.optionKeyboardMouse = (int)RecordInput.MOUSE_LOCATION;
                // Both point modes select item 2 of comboTime and then set AUTO delay directly, so
                // the delay mode is AUTO whatever that selection triggers.
                comboTime.SelectedIndex = 2;
                setAutoTimeMode();
            }
            else if (comboRecordMode.Text == "KEYBOARD MOUSE POINT")
            {
                Native.optionKeyboardMouse = (int)RecordInput.KEYBOARD_MOUSE_LOCATION;
                comboTime.SelectedIndex = 2;
                setAutoTimeMode();
            }
            if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD)
            {
                modifyLeftMouse.Opacity = 0.3;
                modifyLeftMouseUp.Opacity = 0.3;
                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 0.3;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;
                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 0.3;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;
                modifyKeyboard.Opacity = 0.3;
                modifyKeyboardUp.Opacity = 0.3;
                modifyPoint.Opacity = 0.3;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.MOUSE_LOCATION)
            {//mouse +point
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;
                modifyKeyboard.Opacity = 0.3;
                modifyKeyboardUp.Opacity = 0.3;
                modifyPoint.Opacity = 1;
            }
            else if (Native.optionKeyboardMouse == (int)RecordInput.KEYBOARD_MOUSE_LOCATION)
            {
                modifyLeftMouse.Opacity = 1;
                modifyLeftMouseUp.Opacity = 1;
                modifyKeyboard.Opacity = 1;
                modifyKeyboardUp.Opacity = 1;
                modifyPoint.Opacity = 1;
            }

        }//end setRecordMode

        #region Option of execute macro
        /// <summary>
        /// The run options store 0, 1 or 2 in both MainWindow and Native.optionRun.
        /// </summary>
        private void comboxExeOnceclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 0;
            Native.optionRun = 0;
            if (listViewMacrosDetails.Items.Count > 0)
            {
                isStopClick = true;
            }
        }

        private void comboxExeLoopclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 1;
            Native.optionRun = 1;
            if (listViewMacrosDetails.Items.Count > 0)
            {
                isStopClick = true;
            }
        }

        private void comboxExeFireclick(object sender, EventArgs e)
        {
            MainWindow._Window1.optionRun = 2;
            Native.optionRun = 2;
            if (listViewMacrosDetails.Items.Count > 0)
            {
                isStopClick = true;
            }
        }
        #endregion End of option of execute macro

        /// <summary>
        /// Clearing the shared collection empties the bound list view too.
        /// </summary>
        private void click_removeAllMacros(object sender, RoutedEventArgs e)
        {
            MainWindow._Window1._MacroDetails.Clear();
            btnDeleteAll.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Nothing happens when the list is empty; that check comes before the button is disabled,
        /// so no re-enable is needed there.
        /// </summary>
        private void saveRecordMacro_click(object sender, System.EventArgs e)
        {           
            if (listViewMacrosDetails.Items.Count < 1) {
                return;
            }
            // Disabled for the duration of the save so a second click can't start another save.
            // Recording is stopped first so no new entries arrive while saving, and the entries
            // that the clicks ending it produced are trimmed now, before the save; a list left
            // empty is not saved.
            btnSave1macro.IsEnabled = false;
            if (isRecording)
            {
                stopRecording();
                RemoveItemsTimer_Tick(null, EventArgs.Empty);
                if (listViewMacrosDetails.Items.Count < 1) {
                    btnSave1macro.IsEnabled = true;
                    return;
                }
            }
            // A name left empty is saved as "untitled".
            string macroName = newMacroName.Text;
            if (macroName.Length < 1) {
                macroName = "untitled";
            }
            string addXmlId = MainWindow._Window1.newAddMacroNo.ToString();
            // The macro is written to XML under the slot chosen in changePos. Both macro
            // collections are then cleared and rebuilt from storage so they show the new entry.
            MainWindow._Window1.myHelper.savemacro2xml(macroName, addXmlId);
            MainWindow._Window1._Macros.Clear();
            MainWindow._Window1._Macros1.Clear();
            MainWindow._Window1.myHelper.PopulateMacros();
            // Reads the firmware content for the slot before the new one, then writes the new
            // slot. addXmlId must be a numeric string, which holds because it comes from an int.
            MainWindow._Window1.myService.ReadMacroContentFromFW(Convert.ToInt32(addXmlId)-1);
            MainWindow._Window1.myService.setMacroContentToFW(Convert.ToInt32(addXmlId));
            // Re-enabled before hiding, because the hidden window is reused for the next
            // recording.
            btnSave1macro.IsEnabled = true;
            Hide();
        }

        /// <summary>
        /// Hides instead of closing, so the same instance, its timers and its bindings stay alive
        /// for reuse; changePos clears the old contents.
        /// </summary>
        private void close_click(object sender, RoutedEventArgs e)
        {
            if (isRecording)
            {
                stopRecording();
            }
            Hide();
        }
        private void ListBox_Drop(object sender, DragEventArgs e)
        {

        }
        //Edit Macro Events
        private void ModifyOneMacroItem(object sender, MouseButtonEventArgs e)
        {
           
        }
        #region Prreview Mouse Down

        private void listViewMacros_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
   
        }

        #endregion End Prreview Mouse Down

        private void imgDeleteAll_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgDeleteAll.Source = MainWindow._Window1.btnOff;
            txtDeleteAll.Foreground = System.Windows.Media.Brushes.Gray;
        }

        private void imgDeleteAll_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgDeleteAll.Source = MainWindow._Window1.btnOver;
            txtDeleteAll.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        private void imgSaveRecord_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveRecord.Source = MainWindow._Window1.btnOff;
        }

        private void imgSaveRecord_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgSaveRecord.Source = MainWindow._Window1.btnOver;
        }

        private void imgCancelRecord_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelRecord.Source = MainWindow._Window1.btnOff;
            txtCancelRecord.Foreground = System.Windows.Media.Brushes.Gray;
        }

        private void imgCancelRecord_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            imgCancelRecord.Source = MainWindow._Window1.btnOver;
            txtCancelRecord.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 119, 0));
        }

        /// <summary>
        /// Collapses the KeyboardDialog element; this is exposed for other windows to call.
        /// </summary>
        public void setKeyboardDialogOff()
        {
            KeyboardDialog.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Scrolls to the last entry only when there are more than 5. Example: with 6 entries it
        /// scrolls to index 5, and with 5 or fewer it does nothing.
        /// </summary>
        public void setMacrosItemIntoFocus()
        {
            if (listViewMacrosDetails.Items.Count > 5)
            {
                listViewMacrosDetails.ScrollIntoView(listViewMacrosDetails.Items.GetItemAt(listViewMacrosDetails.Items.Count - 1));
            }
        }
    }//end
}
