#pragma warning disable 1591

namespace LormeDex.Parts {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// Interaction logic for GameList.xaml
    /// </summary>

    public partial class GameList : System.Windows.Controls.UserControl {
        /// <summary>
        /// Initializes a new instance of the GameList class.
        /// </summary>
        public GameList()
            : base() {
            this.InitializeComponent();
        }
        #region event

        void gameTypeChanged(object sender, EventArgs args)
        {
            if (MainWindow._Window1.myService.setGamePicture())
            {
                // changeOnGoing is true only while IsChecked is assigned, so code run by the
                // resulting Checked event can tell the change is programmatic.
                MainWindow._Window1.changeOnGoing = true;
                MainWindow._Window1.radioColorOn.IsChecked = true;
                MainWindow._Window1.changeOnGoing = false;

                // The colour's ToString text with the fixed suffix appended, for example "X"
                // becomes "X|100|50|1".
                string result = MainWindow._Window1.newColorPicked.ToString() + "|100|50|1";
                // Exact match on the combo text; any other selection writes nothing to the
                // registry but still goes on to switch the effect.
                if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "CUSTOM 1")
                {
                    MainWindow._Window1.myHelper.writeLightEffect2Registry("Custom1", result);
                }
                else if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "CUSTOM 2")
                {
                    MainWindow._Window1.myHelper.writeLightEffect2Registry("Custom2", result);
                }
                else if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "CUSTOM 3")
                {
                    MainWindow._Window1.myHelper.writeLightEffect2Registry("Custom3", result);
                }
                else if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "CUSTOM 4")
                {
                    MainWindow._Window1.myHelper.writeLightEffect2Registry("Custom4", result);
                }
                else if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "CUSTOM 5")
                {
                    MainWindow._Window1.myHelper.writeLightEffect2Registry("Custom5", result);
                }
            }
            else
                return;
            // Process.Start sits outside the try, so an exception from it, such as a missing
            // savingbar.exe, leaves the handler before switch2GameEffect.
            MainWindow._Window1.LoadingProcess = Process.Start("savingbar.exe");
            MainWindow._Window1.myService.switch2GameEffect();
            // The kill runs only after switch2GameEffect returns, so the process runs for the
            // whole switch; the empty catch discards any exception from Kill, such as the process
            // having already exited.
            try
            {
                if (MainWindow._Window1.LoadingProcess != null)
                    MainWindow._Window1.LoadingProcess.Kill();
            }
            catch { }
        }
        #endregion
    }
}
