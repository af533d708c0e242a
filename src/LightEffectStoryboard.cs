using System;
using System.Windows.Media;

namespace LormeDex
{
    /// <summary>
    /// This class contains methods to play the corresponding animation based on the enum value of "FusionLightEffect"
    /// </summary>
    public class LightEffectStoryboard
    {
        // Variables related to Wave Light
        System.Threading.Thread waveThread;
        /// <summary>
        /// Sleep interval in milliseconds between wave steps; rain also reuses this field for its
        /// own delay.
        /// </summary>
        int waveSpeed = 500;

        // Variables related to RainDrop Light
        System.Threading.Thread rainThread;
        /// <summary>
        /// Position in the raindrop colour cycle, kept between 0 and 6 by the rain thread.
        /// </summary>
        int rainColorIndex = 0;

        // Variables related to Marquee Light
        System.Threading.Thread marqueeThread;
        /// <summary>
        /// Delay in milliseconds between marquee steps; it only changes while the combo box shows
        /// "MARQUEE".
        /// </summary>
        int marqueeSpeed = 250;
        /// <summary>
        /// Marquee frame counter. It runs from 0 to 100 and then wraps back to 0.
        /// </summary>
        int marqueeIndex = 0;
        /// <summary>
        /// Colour slot used by the random marquee mode. It advances once for each full 0 to 100
        /// pass.
        /// </summary>
        int marqueeRandomIndex = 0;

        /// <summary>
        /// Play the corresponding animation method based on the value of enum FusionLightEffect, which is passed as input.
        /// </summary>
        /// <param name="type"></param>
        public void doStoryboard(FusionLightEffect type)
        {
            // Wave
            if (type == FusionLightEffect.Wave)
            {
                // This only starts a new thread if no wave thread exists yet. Calling it again
                // just updates waveSpeed, and the running loop picks up the new value on its next
                // sleep.
                doWaveAnimation();
            }
            // Raining
            else if (type == FusionLightEffect.Raindrop)
            {
                // Rain shares waveSpeed, so starting rain changes the wave interval too.
                doRainAnimation();
            }
            // Marquee
            else if (type == FusionLightEffect.Marquee)
            {
                // The marquee colour and speed are refreshed on every call, even if the thread is
                // already running.
                doMarqueeThread();
            }
        }

        /// <summary>
        /// Wave Animation Method
        /// </summary>
        public void doWaveAnimation()
        {
            // Determine wave speed based on user input (10% - 100%)
            int speedVal = (int)(MainWindow._Window1.sSpeedValue.Value / 10);
            // The slider value is divided by 10 and truncated, so 0-9 gives 0 and 100 gives 10.
            // Any value outside 0-10 matches no case and leaves waveSpeed unchanged. For example,
            // 45 gives 4, which means 240 ms.
            switch (speedVal)
            {
                case 0:
                    waveSpeed = 400;
                    break;
                case 1:
                    waveSpeed = 350;
                    break;
                case 2:
                    waveSpeed = 320;
                    break;
                case 3:
                    waveSpeed = 280;
                    break;
                case 4:
                    waveSpeed = 240;
                    break;
                case 5:
                    waveSpeed = 200;
                    break;
                case 6:
                    waveSpeed = 180;
                    break;
                case 7:
                    waveSpeed = 140;
                    break;
                case 8:
                    waveSpeed = 100;
                    break;
                case 9:
                    waveSpeed = 85;
                    break;
                case 10:
                    waveSpeed = 70;
                    break;
            }

            // Any failure to create or start the thread is swallowed, and waveThread may then stay
            // set to a thread that never ran.
            try
            {
                // A null waveThread means no wave is running; stopWave sets it back to null.
                if (waveThread == null)
                {
                    waveThread = new System.Threading.Thread(waveThreadMain);
                    waveThread.Name = "MyNewThreadWave";
                    // A background thread, so it ends with the program even if stopWave never
                    // aborts it.
                    waveThread.IsBackground = true;
                    waveThread.Start();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// This is the main thread for Wave Animation.
        /// This thread will "invoke" to UI thread to update the UI so it will show animation on UI
        /// </summary>
        private void waveThreadMain()
        {
            // The loop only ends when Thread.Abort is called from stopWave.
            while (true)
            {
                // Update UI
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    // UI
                    try
                    {
                        // Left to right
                        if (MainWindow._Window1.newDirection == 4)
                        {
                            // The horizontal brush is created on first use. The vertical branches
                            // have no such check, so wavebrush1 must already exist.
                            if (MainWindow._Window1.wave_brush2 == null)
                            {
                                MainWindow._Window1.doWave_Brush(2);
                            }
                            // The first colour is saved before the shift overwrites it, so it can
                            // be moved to the end. For example, [A,B,C] becomes [B,C,A].
                            Color lastColor = MainWindow._Window1.colors2[0];
                            // colors2 must be at least as long as the GradientStops count, or this
                            // throws and the step is skipped.
                            for (int i = 0; i < MainWindow._Window1.wave_brush2.GradientStops.Count; i++)
                            {
                                // Set the first color to be the last color, other wise keep index forward
                                if (i == MainWindow._Window1.wave_brush2.GradientStops.Count - 1)
                                {
                                    MainWindow._Window1.colors2[i] = lastColor;
                                }
                                else
                                {
                                    MainWindow._Window1.colors2[i] = MainWindow._Window1.colors2[i + 1];
                                }
                                // Assign new color
                                MainWindow._Window1.wave_brush2.GradientStops[i].Color = MainWindow._Window1.colors2[i];
                            }
                        }
                        // Right to left
                        else if (MainWindow._Window1.newDirection == 3)
                        {
                            if (MainWindow._Window1.wave_brush2 == null)
                            {
                                MainWindow._Window1.doWave_Brush(2);
                            }
                            // The last colour is saved before the backward shift overwrites it.
                            // For example, [A,B,C] becomes [C,A,B].
                            Color lastColor = MainWindow._Window1.colors2[MainWindow._Window1.wave_brush2.GradientStops.Count - 1];
                            // The loop runs from high to low so that each colour is read before
                            // the index it comes from is overwritten.
                            for (int i = MainWindow._Window1.wave_brush2.GradientStops.Count - 1; i >= 0; i--)
                            {
                                // Set the first color to be the last color, other wise keep index forward
                                if (i == 0)
                                {
                                    MainWindow._Window1.colors2[i] = lastColor;
                                }
                                else
                                {
                                    MainWindow._Window1.colors2[i] = MainWindow._Window1.colors2[i - 1];
                                }
                                // Assign new color
                                MainWindow._Window1.wave_brush2.GradientStops[i].Color = MainWindow._Window1.colors2[i];
                            }
                        }
                        // Up to down 
                        else if (MainWindow._Window1.newDirection == 2)
                        {
                            // The same rotation as left to right, applied to colors1 and
                            // wavebrush1. [A,B,C] becomes [B,C,A].
                            Color lastColor = MainWindow._Window1.colors1[0];
                            for (int i = 0; i < MainWindow._Window1.wavebrush1.GradientStops.Count; i++)
                            {
                                // Set the first color to be the last color, other wise keep index forward
                                if (i == MainWindow._Window1.wavebrush1.GradientStops.Count - 1)
                                {
                                    MainWindow._Window1.colors1[i] = lastColor;
                                }
                                else
                                {
                                    MainWindow._Window1.colors1[i] = MainWindow._Window1.colors1[i + 1];
                                }
                                // Assign new color
                                MainWindow._Window1.wavebrush1.GradientStops[i].Color = MainWindow._Window1.colors1[i];
                            }
                        }
                        // down to up
                        else if (MainWindow._Window1.newDirection == 1)
                        {
                            // The same backward rotation on colors1. [A,B,C] becomes [C,A,B].
                            Color lastColor = MainWindow._Window1.colors1[MainWindow._Window1.wavebrush1.GradientStops.Count - 1];
                            for (int i = MainWindow._Window1.wavebrush1.GradientStops.Count - 1; i >= 0; i--)
                            {
                                // Set the first color to be the last color, other wise keep index forward
                                if (i == 0)
                                {
                                    MainWindow._Window1.colors1[i] = lastColor;
                                }
                                else
                                {
                                    MainWindow._Window1.colors1[i] = MainWindow._Window1.colors1[i - 1];
                                }
                                // Assign new color
                                MainWindow._Window1.wavebrush1.GradientStops[i].Color = MainWindow._Window1.colors1[i];
                            }
                        }
                    }
                    catch { }
                }));

                // waveSpeed is read fresh on each pass, so changing the speed takes effect without
                // restarting the thread.
                System.Threading.Thread.Sleep(waveSpeed);
            }
        }

        public void stopWave()
        {
            try
            {
                // Abort throws if the thread is null, for example when stop is called before
                // start. The catch then skips the reset to null.
                waveThread.Abort();
                waveThread = null;
            }
            catch {}
        }

        public void doRainAnimation()
        {
            // Determine rain speed based on user input (10% - 100%)
            int speedVal = (int)(MainWindow._Window1.sSpeedValue.Value / 10);
            // This uses the same slider-to-step mapping as the wave, but with much shorter delays:
            // from 55 ms down to 5 ms.
            switch (speedVal)
            {
                case 0:
                    waveSpeed = 55;
                    break;
                case 1:
                    waveSpeed = 50;
                    break;
                case 2:
                    waveSpeed = 45;
                    break;
                case 3:
                    waveSpeed = 40;
                    break;
                case 4:
                    waveSpeed = 35;
                    break;
                case 5:
                    waveSpeed = 30;
                    break;
                case 6:
                    waveSpeed = 25;
                    break;
                case 7:
                    waveSpeed = 20;
                    break;
                case 8:
                    waveSpeed = 15;
                    break;
                case 9:
                    waveSpeed = 10;
                    break;
                case 10:
                    waveSpeed = 5;
                    break;
            }

            try
            {
                // The rain thread handle is stored on the window, not in this class, unlike the
                // wave and marquee threads.
                if (MainWindow._Window1.rainThread == null)
                {
                    MainWindow._Window1.rainThread = new System.Threading.Thread(rainThreadMain);
                    MainWindow._Window1.rainThread.Name = "MyNewThreadRain";
                    MainWindow._Window1.rainThread.IsBackground = true;
                    // This flag must be true before Start, or the loop condition fails at once and
                    // the thread exits.
                    MainWindow._Window1.doRaindrop = true;
                    MainWindow._Window1.rainThread.Start();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// This is the main thread for Rain Animation.
        /// This thread will "invoke" to UI thread to update the UI so it will show animation on UI
        /// </summary>
        private void rainThreadMain()
        {
            // The loop runs while doRaindrop is true, so clearing the flag also ends it, not just
            // Abort.
            while (MainWindow._Window1.doRaindrop)
            {
                // Update UI
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    //UI
                    try
                    {
                        // Rain color index 0 to 6
                        LormeDex.tool.LightHelper.setUiAnimationRaindrop(rainColorIndex);
                    }
                    catch { }
                    // The index advances even when the UI update throws, so one bad frame does not
                    // stall the cycle.
                    rainColorIndex++;
                    // Reset index
                    if (rainColorIndex > 6)
                    {
                        // This wraps after 6, giving seven colour steps (0 to 6) per cycle.
                        rainColorIndex = 0;
                    }
                }));
                // This sleeps for waveSpeed, which doRainAnimation set. Starting a wave afterwards
                // changes the rain interval too.
                System.Threading.Thread.Sleep(waveSpeed);
            }
        }

        public void stopRain()
        {
            try
            {
                // If the thread was never started, this throws and the reference is left as it
                // was.
                MainWindow._Window1.rainThread.Abort();
                MainWindow._Window1.rainThread = null;
            }
            catch {}
        }

        public void doMarqueeThread()
        {
            // Determine marquee speed based on user input (10% - 100%)
            int speedVal = (int)(MainWindow._Window1.sSpeedValue.Value / 10);
            // Marquee animation will set speed only when the user has selected marquee as the type of light   
            if (MainWindow._Window1.myAnimationList.comboLightEffect.Text == "MARQUEE")
            {
                // Slow to fast speed
                switch (speedVal)
                {
                    // The marquee mapping goes from 250 ms at the lowest setting down to 60 ms at
                    // 100%.
                    case 0:
                        marqueeSpeed = 250;
                        break;
                    case 1:
                        marqueeSpeed = 180;
                        break;
                    case 2:
                        marqueeSpeed = 160;
                        break;
                    case 3:
                        marqueeSpeed = 140;
                        break;
                    case 4:
                        marqueeSpeed = 130;
                        break;
                    case 5:
                        marqueeSpeed = 120;
                        break;
                    case 6:
                        marqueeSpeed = 110;
                        break;
                    case 7:
                        marqueeSpeed = 100;
                        break;
                    case 8:
                        marqueeSpeed = 90;
                        break;
                    case 9:
                        marqueeSpeed = 80;
                        break;
                    case 10:
                        marqueeSpeed = 60;
                        break;
                }
                // Re-selecting marquee restarts the sweep at frame 0.
                marqueeIndex = 0;
            }
            // Change color to newest selection. 1 = Red, 2 = Green, 3 = Yellow, 4 = Blue, 5 = Orange, 6 = Purple, 7 = White, 8 = Random
            switch (MainWindow._Window1.newColorPicked)
            {
                // Values outside 1-7, including 8 for random, keep the current brush. Random
                // colours are then set by the thread after each full pass.
                case 1:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Red;
                    break;
                case 2:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Green;
                    break;
                case 3:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Yellow;
                    break;
                case 4:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Blue;
                    break;
                case 5:
                    MainWindow._Window1.backgroundBrushMarquee = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 113, 0));
                    break;
                case 6:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Purple;
                    break;
                case 7:
                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.White;
                    break;
            }

            // As with the wave, the thread is only created once. Later calls just change the speed
            // and colour fields it reads.
            try
            {
                if (marqueeThread == null)
                {
                    marqueeThread = new System.Threading.Thread(marqueeThreadMain);
                    marqueeThread.Name = "MyNewThread3";
                    marqueeThread.IsBackground = true;
                    marqueeThread.Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// This is the main thread for Marquee Animation.
        /// This thread will "invoke" to UI thread to update the UI so it will show animation on UI
        /// </summary>
        private void marqueeThreadMain()
        {
            // The loop only ends when stopMarquee aborts the thread.
            while (true)
            {
                // Update UI
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    //UI
                    try
                    {
                        // Update animation on UI based on the index vaue on 0 to 100
                        LormeDex.tool.LightHelper.setUiAnimationMarquee(marqueeIndex, MainWindow._Window1.backgroundBrushMarquee);
                    }
                    catch { }
                    // This is incremented outside the try block, so a failed UI update still moves
                    // the marquee forward.
                    marqueeIndex++;
                    // reset index to 0 - 100
                    if (marqueeIndex > 100)
                    {
                        // Frames 0 to 100 make 101 steps per pass before wrapping.
                        marqueeIndex = 0;
                        // When random color is selected, change to a new color after each completed loop
                        if (MainWindow._Window1.newColorPicked == 8)
                        {
                            // Change to next random color
                            marqueeRandomIndex++;
                            // Index. 1 = Red, 2 = Green, 3 = Yellow, 4 = Blue, 5 = Orange, 6 = Purple, 7 = White
                            if (marqueeRandomIndex > 7)
                            {
                                // This wraps to 0, which matches no case. So one pass in eight
                                // keeps the previous colour before Red comes back.
                                marqueeRandomIndex = 0;
                            }
                            switch (marqueeRandomIndex)
                            {
                                case 1:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Red;
                                    break;
                                case 2:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Green;
                                    break;
                                case 3:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Yellow;
                                    break;
                                case 4:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Blue;
                                    break;
                                case 5:
                                    MainWindow._Window1.backgroundBrushMarquee = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 113, 0));
                                    break;
                                case 6:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.Purple;
                                    break;
                                case 7:
                                    MainWindow._Window1.backgroundBrushMarquee = System.Windows.Media.Brushes.White;
                                    break;
                            }
                        }
                    }
                }));

                // marqueeSpeed is re-read on each pass, so a new speed takes effect without
                // restarting the thread.
                System.Threading.Thread.Sleep(marqueeSpeed);
            }
        }

        public void stopMarquee()
        {
            try
            {
                // If no thread exists, Abort throws on null and the catch leaves marqueeThread as
                // it was.
                marqueeThread.Abort();
                marqueeThread = null;
            }
            catch { }
        }
    }
}
