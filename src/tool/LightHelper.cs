/*
 * Paints one frame of a keyboard-lighting animation per call by setting the Background of named
 * TextBlocks inside the main window's lightTemplate control. Callers pass a step counter, plus a
 * colour counter for the rainbow effects. Each method maps that step onto a key order taken from
 * the static arrays at the end: keyTitles lists 101 keys row by row, and keyTitlesCircle gives a
 * ring order. Extra shapes on the window (txEnterUK_1/2, txUksharp_1, txLshiftUK_1, txUkbar_1) are
 * painted beside the key they go with. The rainbow methods form a chain: rows 1 to 5, on reaching
 * their final step, call doRainbowmarqueeThread2 to doRainbowmarqueeThread6.
 */
using LormeDex.tool;
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace LormeDex.tool
{
    /// <summary>
    /// Every member is static, and no method here writes a field, so the only state shared between
    /// calls is what is already painted on screen. Each method reads MainWindow._Window1 and its
    /// lightTemplate. The window must therefore exist and the template must already be applied; a
    /// name FindName cannot resolve gives null, and the Background assignment after it then throws.
    /// These methods set properties of WPF elements, so they must run on the thread that owns those
    /// elements, for example through the window's Dispatcher when a worker thread drives them.
    /// </summary>
    public static class LightHelper
    {
        /// <summary>
        /// Lights one randomly chosen key per call, in a colour picked by rainColorIndex. Nothing
        /// is cleared, so repeated calls build up coloured keys until another effect repaints them.
        /// The key is drawn from all of keyTitles, so any of the 101 keys can be hit, including one
        /// already lit, which just takes the new colour.
        /// </summary>
        public static void setUiAnimationRaindrop(int rainColorIndex)
        {
            // Stays Transparent for any rainColorIndex outside 0 to 6, so an out-of-range value
            // paints the chosen key clear rather than failing.
            SolidColorBrush backgroundBrush = Brushes.Transparent;
            // The mapping is 0 Red, 1 Green, 2 Blue, 3 Yellow, 4 LightBlue, 5 White, 6 Purple.
            // This order differs from rainbowBrush, where 2 is Yellow and 3 is Blue, so a colour
            // index means different colours in the two effects.
            if (rainColorIndex == 0)
            {
                backgroundBrush = Brushes.Red;
            }
            else if (rainColorIndex == 1)
            {
                backgroundBrush = Brushes.Green;
            }
            else if (rainColorIndex == 2)
            {
                backgroundBrush = Brushes.Blue;
            }
            else if (rainColorIndex == 3)
            {
                backgroundBrush = Brushes.Yellow;
            }
            else if (rainColorIndex == 4)
            {
                backgroundBrush = Brushes.LightBlue;
            }
            else if (rainColorIndex == 5)
            {
                backgroundBrush = Brushes.White;
            }
            else if (rainColorIndex == 6)
            {
                backgroundBrush = Brushes.Purple;
            }
            // A fresh Random is built for each call; no generator is kept between calls.
            Random ran = new Random();
            // Next's upper bound is exclusive, so with 101 keys RanKey lies in 6 to 106 and RanKey
            // - 6 in 0 to 100, always a valid keyTitles index. For example, RanKey 56 gives
            // keyTitles[50], txBackslash_1, which also colours the EnterUK shapes below. The
            // offset of 6 is added here and removed at every use, so it does not change which key
            // can be chosen.
            int RanKey = ran.Next(6, 6 + keyTitles.Length);
            // FindName on a ControlTemplate only resolves names inside that template as applied to
            // a given control, which is why lightTemplate is passed as the templated parent.
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            // The cast requires each named template part to be a TextBlock; an element of another
            // type would throw InvalidCastException here.
            tx = (TextBlock)ct.FindName(keyTitles[RanKey - 6], MainWindow._Window1.lightTemplate);
            tx.Background = backgroundBrush;
            // These shapes sit on the window rather than in the template, so they are reached
            // through MainWindow fields instead of FindName. Here they are only lit, never
            // cleared, matching how the key itself stays coloured.
            if (keyTitles[RanKey - 6] == "txBackslash_1")
            {
                MainWindow._Window1.txEnterUK_1.Background = backgroundBrush;
                MainWindow._Window1.txEnterUK_2.Background = backgroundBrush;
            }
            else if (keyTitles[RanKey - 6] == "txEnter_1")
            {
                // A drop on txEnter_1 also colours txUksharp_1, so the two always share a colour
                // after this call.
                MainWindow._Window1.txUksharp_1.Background = backgroundBrush;
            }
            else if (keyTitles[RanKey - 6] == "txLshift_1")
            {
                // A drop on txLshift_1 colours three shapes at once: the key, txLshiftUK_1 and
                // txUkbar_1.
                MainWindow._Window1.txLshiftUK_1.Background = backgroundBrush;
                MainWindow._Window1.txUkbar_1.Background = backgroundBrush;
            }
        }

        /// <summary>
        /// Moves one lit key along a snake path through keyTitles: row 1 left to right, row 2 right
        /// to left, row 3 left to right, row 4 right to left, row 5 left to right, row 6 right to
        /// left. Each call clears the key from the previous step (tempindex) and lights this step's
        /// key (tempindex2) with backgroundBrushMarquee. One lap is steps 0 to 100, one step per
        /// key, so the caller should wrap the counter after 100. Every constant below depends on
        /// the row boundaries in keyTitles: 0-18, 19-36, 37-54, 55-70, 71-86 and 87-100.
        /// </summary>
        public static void setUiAnimationMarquee(int marqueeIndex, SolidColorBrush backgroundBrushMarquee)
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            int tempindex = 0;
            int tempindex2 = 0;
            // Step 0 starts a new lap. The key lit at step 100 was keyTitles[87] (txLctrl_1, left
            // end of the bottom row), so that key is cleared before txEsc_1 is lit.
            if (marqueeIndex == 0)
            {
                tempindex = 87;
                tempindex2 = 0;
            }
            else if (marqueeIndex < 19)
            {
                tempindex = marqueeIndex - 1;
                tempindex2 = marqueeIndex;
            }
            else if (marqueeIndex == 19)
            {
                tempindex = 18;
                tempindex2 = 36;
            }
            else if (marqueeIndex < 37)
            {
                int tempint = marqueeIndex - 19;
                tempindex = 36 - tempint + 1;
                tempindex2 = 36 - tempint;
            }
            else if (marqueeIndex == 37)
            {
                tempindex = 19;
                tempindex2 = 37;
            }
            else if (marqueeIndex < 55)
            {
                int tempint = marqueeIndex - 37;
                tempindex = 37 + tempint - 1;
                tempindex2 = 37 + tempint;
            }
            else if (marqueeIndex == 55)
            {
                tempindex = 54;
                tempindex2 = 70;
            }
            else if (marqueeIndex < 71)
            {
                int tempint = marqueeIndex - 55;
                tempindex = 70 - tempint + 1;
                tempindex2 = 70 - tempint;
            }
            else if (marqueeIndex == 71)
            {
                tempindex = 55;
                tempindex2 = 71;
            }
            else if (marqueeIndex < 87)
            {
                int tempint = marqueeIndex - 71;
                tempindex = 71 + tempint - 1;
                tempindex2 = 71 + tempint;
            }
            else if (marqueeIndex == 87)
            {
                tempindex = 86;
                tempindex2 = 100;
            }
            else if (marqueeIndex < 101)
            {
                int tempint = marqueeIndex - 87;
                tempindex = 100 - tempint + 1;
                tempindex2 = 100 - tempint;
            }
            // Clearing comes before lighting, so when both indexes point at the same key, as for a
            // step above 100, the key ends up lit rather than blank.
            tx = (TextBlock)ct.FindName(keyTitles[tempindex], MainWindow._Window1.lightTemplate);
            tx.Background = Brushes.Transparent;
            tx = (TextBlock)ct.FindName(keyTitles[tempindex2], MainWindow._Window1.lightTemplate);
            tx.Background = backgroundBrushMarquee;
            // The window-level shapes travel with the snake for exactly one step. Each is lit
            // together with its partner key and cleared when the next key on the path is lit. For
            // the Enter shapes, step 50 lights txBackslash_1 and both txEnterUK parts, and step 51
            // lights tx_7_1 and clears them.
            if (keyTitles[tempindex2] == "txBackslash_1")
            {
                MainWindow._Window1.txEnterUK_1.Background = backgroundBrushMarquee;
                MainWindow._Window1.txEnterUK_2.Background = backgroundBrushMarquee;
            }
            else if (keyTitles[tempindex2] == "tx_7_1")
            {
                // tx_7_1 follows txBackslash_1 in row 3, so reaching it means the EnterUK shapes
                // belonged to the previous step.
                MainWindow._Window1.txEnterUK_1.Background = Brushes.Transparent;
                MainWindow._Window1.txEnterUK_2.Background = Brushes.Transparent;
            }
            else if (keyTitles[tempindex2] == "txEnter_1")
            {
                // Row 4 runs right to left, so txEnter_1 at step 58 is followed by txApostrophe_1
                // at step 59, which clears txUksharp_1 again.
                MainWindow._Window1.txUksharp_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitles[tempindex2] == "txApostrophe_1")
            {
                MainWindow._Window1.txUksharp_1.Background = Brushes.Transparent;
            }
            else if (keyTitles[tempindex2] == "txLshift_1")
            {
                // Step 71 lights txLshiftUK_1 along with txLshift_1. The Shift-row shapes then
                // take two consecutive steps: one shape for Left Shift and one for Z.
                MainWindow._Window1.txLshiftUK_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitles[tempindex2] == "txZ_1")
            {
                // At step 72 one shape is cleared and the next is lit in the same call, so only
                // one of the two Shift-row shapes is ever lit at a time.
                MainWindow._Window1.txLshiftUK_1.Background = Brushes.Transparent;
                MainWindow._Window1.txUkbar_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitles[tempindex2] == "txX_1")
            {
                // Step 73 (txX_1) clears txUkbar_1, ending the Shift-row shapes' part of the lap.
                MainWindow._Window1.txUkbar_1.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Runs a 206-step cycle over the 104 ring entries. Steps 0 to 103 paint entries 0 to 103
        /// in order with backgroundBrushMarquee and leave them lit, building a growing trail. Steps
        /// 104 to 205 walk back along the ring from entry 102 to entry 1, painting each one
        /// Transparent. The step is reduced modulo 206 first, so the caller can pass a counter that
        /// keeps rising.
        /// </summary>
        public static void setUiAnimationCircleMarquee(int marqueeIndex, SolidColorBrush backgroundBrushMarquee)
        {
            int tempIndex = marqueeIndex;
            // For example, marqueeIndex 310 gives 310 % 206 = 104, the first clearing step. C#'s %
            // keeps the sign of its left operand, so the counter must be non-negative for the
            // result to be a valid index.
            tempIndex = tempIndex % 206;
            // Mirrors the second half onto the ring: step 104 maps to 103 - 1 = 102, and step 205
            // to 103 - 102 = 1. Step 206 wraps to 0, so entry 0 (txEsc_1) is not cleared in the
            // second half. The next cycle's step 0 paints it with whatever brush is passed then.
            if (tempIndex > 103)
            {
                tempIndex = 103 - (tempIndex - 103);
                // Reassigning the parameter only changes this method's local reference, so the
                // caller's brush variable is not affected. The rest of the call, including the
                // entry-103 clear and the shape updates, uses Transparent.
                backgroundBrushMarquee = Brushes.Transparent;
            }
            
            // Every entry of keyTitlesCircle must name a TextBlock in the applied template, or the
            // lookup below yields null.
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName(keyTitlesCircle[tempIndex], MainWindow._Window1.lightTemplate);
            tx.Background = backgroundBrushMarquee;
            // The reflection never visits entry 103, so at step 104 of each cycle that last key is
            // cleared here along with entry 102. This uses the transparent brush already chosen
            // above.
            if (marqueeIndex % 206 == 104)
            {
                tx = (TextBlock)ct.FindName(keyTitlesCircle[103], MainWindow._Window1.lightTemplate);
                tx.Background = backgroundBrushMarquee;
            }

            // The window-level shapes use the same tempIndex and brush as the key. They are
            // therefore lit on the forward half and cleared when the reverse half reaches the same
            // entry. txLshift_1 appears twice in the ring (entries 35 and 72), as do txCaps_1 and
            // txTab_1, so those keys and txLshiftUK_1 are painted twice per half.
            if (keyTitlesCircle[tempIndex] == "txLshift_1")
            {
                MainWindow._Window1.txLshiftUK_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitlesCircle[tempIndex] == "txZ_1")
            {
                // Unlike the snake marquee, txUkbar_1 here follows txZ_1 rather than txLshift_1,
                // so it lights one entry after txLshiftUK_1 on the forward half.
                MainWindow._Window1.txUkbar_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitlesCircle[tempIndex] == "txEnter_1")
            {
                // txEnter_1 is ring entry 92. txUksharp_1 is lit at step 92 and cleared at step
                // 114, when the reverse half maps back to entry 92.
                MainWindow._Window1.txUksharp_1.Background = backgroundBrushMarquee;
            }
            else if (keyTitlesCircle[tempIndex] == "txBackslash_1")
            {
                // txBackslash_1 is ring entry 87, so both EnterUK parts are lit at step 87 and
                // cleared at step 119.
                MainWindow._Window1.txEnterUK_1.Background = backgroundBrushMarquee;
                MainWindow._Window1.txEnterUK_2.Background = backgroundBrushMarquee;
            }
        }

        /// <summary>
        /// Fills row 1 (txEsc_1 to txEnd_1, 19 keys) from the left as a rainbow wave. At step n,
        /// the first min(n, 18) + 1 keys are painted. The key at offset k gets
        /// MainWindow._Window1.rainbowBrush[rainbowIndex - k], with % 7 applied to some offsets.
        /// Raising rainbowIndex between calls shifts the colours one key to the right. Step 18, the
        /// first with the whole row filled, calls doRainbowmarqueeThread2 on the window; later
        /// steps repaint the full row without calling it again.
        /// </summary>
        public static void setUiAnimationRainbowMarquee(int rainbowmarqueeIndex, int rainbowIndex)
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            // Cases 0 to 6 index the main window's brush array with rainbowIndex - k directly, so
            // each such value must be a valid index of that array. Where % 7 is applied, the
            // result lands in 0 to 6 only if rainbowIndex - k is non-negative, because C#'s %
            // keeps the sign of its left operand. The switch spells out each prefix length as its
            // own case.
            switch (rainbowmarqueeIndex)
            {
                // Step 0 paints only txEsc_1, using rainbowIndex itself as the index.
                case 0:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        break;
                    }
                case 1:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        break;
                    }
                case 2:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        break;
                    }
                case 3:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        break;
                    }
                case 4:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        break;
                    }
                case 5:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        break;
                    }
                case 6:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        break;
                    }
                // From step 7, some offsets wrap with % 7 and the rest do not, so the unwrapped
                // terms must still be valid indexes on their own. Here rainbowIndex itself and
                // rainbowIndex - 7 wrap, while rainbowIndex - 1 to rainbowIndex - 6 are used as
                // they are.
                case 7:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        break;
                    }
                case 8:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        break;
                    }
                case 9:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                        break;
                    }
                case 10:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                        tx = (TextBlock)ct.FindName("txF10_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                        break;
                    }
                case 11:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 4) % 7];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                        tx = (TextBlock)ct.FindName("txF10_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                        tx = (TextBlock)ct.FindName("txF11_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                        break;
                    }
                case 12:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 4) % 7];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 5) % 7];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                        tx = (TextBlock)ct.FindName("txF10_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                        tx = (TextBlock)ct.FindName("txF11_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                        tx = (TextBlock)ct.FindName("txF12_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                        break;
                    }
                // Worked example with rainbowIndex 20: txEsc_1 gets 20 % 7 = 6 and txF1_1 gets 19
                // % 7 = 5. The pattern continues down to txPause_1 at offset 13, which gets 7 % 7
                // = 0, so consecutive keys step back through the seven colour slots.
                case 13:
                    {
                        tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                        tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 4) % 7];
                        tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 5) % 7];
                        tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 6) % 7];
                        tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                        tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                        tx = (TextBlock)ct.FindName("txF10_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                        tx = (TextBlock)ct.FindName("txF11_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                        tx = (TextBlock)ct.FindName("txF12_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                        tx = (TextBlock)ct.FindName("txPause_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                        break;
                    }
            }
            // Steps above 13 always paint the 15 keys from txEsc_1 to txDel_1 with wrapped
            // indexes, and the inner switch then adds txHome_1, txPgUp_1, txPgDn_1 and txEnd_1,
            // one per step. rainbowIndex only needs to be at least the largest offset painted: 14
            // at step 14, rising to 18 from step 18.
            if (rainbowmarqueeIndex > 13)
            {
                tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                tx = (TextBlock)ct.FindName("txF1_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                tx = (TextBlock)ct.FindName("txF2_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                tx = (TextBlock)ct.FindName("txF3_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                tx = (TextBlock)ct.FindName("txF4_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 4) % 7];
                tx = (TextBlock)ct.FindName("txF5_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 5) % 7];
                tx = (TextBlock)ct.FindName("txF6_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 6) % 7];
                tx = (TextBlock)ct.FindName("txF7_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                tx = (TextBlock)ct.FindName("txF8_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                tx = (TextBlock)ct.FindName("txF9_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                tx = (TextBlock)ct.FindName("txF10_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                tx = (TextBlock)ct.FindName("txF11_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                tx = (TextBlock)ct.FindName("txF12_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                tx = (TextBlock)ct.FindName("txPause_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                tx = (TextBlock)ct.FindName("txDel_1", MainWindow._Window1.lightTemplate);
                tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                switch (rainbowmarqueeIndex)
                {
                    // Step 14 adds nothing beyond txDel_1, which the block above has already
                    // painted.
                    case 14:
                        {
                            break;
                        }
                    case 15:
                        {
                            // txHome_1 sits at offset 15 from txEsc_1, so its index is
                            // rainbowIndex - 15; the offsets run on unbroken from the block above.
                            tx = (TextBlock)ct.FindName("txHome_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                            break;
                        }
                    case 16:
                        {
                            tx = (TextBlock)ct.FindName("txHome_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                            tx = (TextBlock)ct.FindName("txPgUp_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                            break;
                        }
                    case 17:
                        {
                            tx = (TextBlock)ct.FindName("txHome_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                            tx = (TextBlock)ct.FindName("txPgUp_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                            tx = (TextBlock)ct.FindName("txPgDn_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 17) % 7];
                            break;
                        }
                    // Step 18 is the first call with all 19 keys of row 1 painted, and the only
                    // step that calls doRainbowmarqueeThread2. Passing 18 again would call it
                    // again.
                    case 18:
                        {
                            tx = (TextBlock)ct.FindName("txHome_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                            tx = (TextBlock)ct.FindName("txPgUp_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                            tx = (TextBlock)ct.FindName("txPgDn_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 17) % 7];
                            tx = (TextBlock)ct.FindName("txEnd_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 18) % 7];
                            MainWindow._Window1.doRainbowmarqueeThread2();
                            break;
                        }
                    // Steps 19 and above repaint the whole row with colours shifted by the current
                    // rainbowIndex and call nothing, so this row keeps cycling after the next row
                    // has been triggered.
                    default:
                        {
                            tx = (TextBlock)ct.FindName("txHome_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                            tx = (TextBlock)ct.FindName("txPgUp_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                            tx = (TextBlock)ct.FindName("txPgDn_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 17) % 7];
                            tx = (TextBlock)ct.FindName("txEnd_1", MainWindow._Window1.lightTemplate);
                            tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 18) % 7];
                            break;
                        }
                }

            }
        }

        /// <summary>
        /// Fills row 2 from its right end leftwards: txMinus_1 first, then txAsterisk_1,
        /// tx_Slash_1, txNumLk_1, txBackspace_1, txEqual_1, txHyphen_1, tx0_1, and tx9_1 down to
        /// txGrave_1, 18 keys in all. Offset k from txMinus_1 gets
        /// MainWindow._Window1.rainbowBrush[rainbowIndex - k], as in the row 1 method. Step 17, the
        /// first with the row complete, calls doRainbowmarqueeThread3.
        /// </summary>
        public static void setUiAnimationRainbowMarquee2(int rainbowmarqueeIndex, int rainbowIndex)
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            switch (rainbowmarqueeIndex)
            {
                // Cases 0 to 6 index the brush array without % 7, so each rainbowIndex - k used in
                // them must already be a valid index of that array.
                case 0:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        break;
                    }

                case 1:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        break;
                    }
                case 2:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        break;
                    }
                case 3:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txNumLk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        break;
                    }
                case 4:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txNumLk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txBackspace_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        break;
                    }

                case 5:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txNumLk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txBackspace_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txEqual_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        break;
                    }
                case 6:
                    {
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 1];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 2];
                        tx = (TextBlock)ct.FindName("txNumLk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 3];
                        tx = (TextBlock)ct.FindName("txBackspace_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 4];
                        tx = (TextBlock)ct.FindName("txEqual_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 5];
                        tx = (TextBlock)ct.FindName("txHyphen_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[rainbowIndex - 6];
                        break;
                    }
                // The default branch catches both steps of 7 or more and negative steps. Since 0
                // to 6 have their own cases, the < 7 test can only be true here for a negative
                // value, and such a step paints nothing.
                default:
                    {
                        if (rainbowmarqueeIndex < 7)
                        {
                            break;
                        }
                        // Every step from 7 up paints the eight keys txMinus_1 to tx0_1 with
                        // wrapped indexes, and the inner switch then adds one more key per step
                        // from tx9_1 onward. For example, step 9 adds tx9_1 (offset 8) and tx8_1
                        // (offset 9).
                        tx = (TextBlock)ct.FindName("txMinus_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex) % 7];
                        tx = (TextBlock)ct.FindName("txAsterisk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 1) % 7];
                        tx = (TextBlock)ct.FindName("tx_Slash_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 2) % 7];
                        tx = (TextBlock)ct.FindName("txNumLk_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 3) % 7];
                        tx = (TextBlock)ct.FindName("txBackspace_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 4) % 7];
                        tx = (TextBlock)ct.FindName("txEqual_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 5) % 7];
                        tx = (TextBlock)ct.FindName("txHyphen_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 6) % 7];
                        tx = (TextBlock)ct.FindName("tx0_1", MainWindow._Window1.lightTemplate);
                        tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 7) % 7];
                        switch (rainbowmarqueeIndex)
                        {
                            // Step 7 ends at tx0_1, which the block above has already painted.
                            case 7:
                                {
                                    
                                    break;
                                }
                            case 8:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex  - 8) % 7];
                                    break;
                                }
                            case 9:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    break;
                                }
                            case 10:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    break;
                                }
                            case 11:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    break;
                                }
                            case 12:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    break;
                                }
                            case 13:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    break;
                                }
                            case 14:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    tx = (TextBlock)ct.FindName("tx3_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                                    break;
                                }
                            case 15:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    tx = (TextBlock)ct.FindName("tx3_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                                    tx = (TextBlock)ct.FindName("tx2_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                                    break;
                                }
                            case 16:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    tx = (TextBlock)ct.FindName("tx3_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                                    tx = (TextBlock)ct.FindName("tx2_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                                    tx = (TextBlock)ct.FindName("tx1_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                                    break;
                                }
                            case 17:
                                {
                                    // Step 17 paints the last key, txGrave_1 at offset 17, so
                                    // rainbowIndex must be at least 17 for that index to be
                                    // non-negative.
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    tx = (TextBlock)ct.FindName("tx3_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                                    tx = (TextBlock)ct.FindName("tx2_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                                    tx = (TextBlock)ct.FindName("tx1_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                                    tx = (TextBlock)ct.FindName("txGrave_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 17) % 7];
                                    // This call is made whenever the step is exactly 17, just as
                                    // the row 1 method calls on step 18.
                                    MainWindow._Window1.doRainbowmarqueeThread3();
                                    break;
                                }
                            // Steps 18 and above repaint all 18 keys without calling the next row
                            // again.
                            default:
                                {
                                    tx = (TextBlock)ct.FindName("tx9_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 8) % 7];
                                    tx = (TextBlock)ct.FindName("tx8_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 9) % 7];
                                    tx = (TextBlock)ct.FindName("tx7_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 10) % 7];
                                    tx = (TextBlock)ct.FindName("tx6_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 11) % 7];
                                    tx = (TextBlock)ct.FindName("tx5_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 12) % 7];
                                    tx = (TextBlock)ct.FindName("tx4_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 13) % 7];
                                    tx = (TextBlock)ct.FindName("tx3_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 14) % 7];
                                    tx = (TextBlock)ct.FindName("tx2_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 15) % 7];
                                    tx = (TextBlock)ct.FindName("tx1_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 16) % 7];
                                    tx = (TextBlock)ct.FindName("txGrave_1", MainWindow._Window1.lightTemplate);
                                    tx.Background = MainWindow._Window1.rainbowBrush[(rainbowIndex - 17) % 7];
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills row 3, keyTitles[37] (txTab_1) to keyTitles[54] (txPlus_1), left to right, looping
        /// over keyTitles instead of naming each key. Unlike the row 1 and row 2 methods, it reads
        /// this class's rainbowBrush, so its colours are the seven listed there.
        /// </summary>
        public static void setUiAnimationRainbowMarquee3(int rainbowmarqueeIndex3, int rainbowIndex)//第三排
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            // Clamping at 17 keeps 37 + i3 within row 3 (at most 54), so any later step simply
            // repaints the full row.
            if (rainbowmarqueeIndex3 > 17)
            {
                rainbowmarqueeIndex3 = 17;
            }
            // The loop paints step + 1 keys; a negative step runs no iterations and paints
            // nothing.
            for (int i3 = 0; i3 < rainbowmarqueeIndex3+1;i3++ )
            {
                tx = (TextBlock)ct.FindName(keyTitles[37+i3], MainWindow._Window1.lightTemplate);
                // Key i3 gets rainbowBrush[(rainbowIndex - i3) % 7]. With rainbowIndex 10 and step
                // 2: txTab_1 gets 10 % 7 = 3 (Blue), txQ_1 gets 9 % 7 = 2 (Yellow), and txW_1 gets
                // 8 % 7 = 1 (Green). Because % keeps the sign, rainbowIndex must be at least the
                // clamped step (up to 17) for every index to be valid.
                tx.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                // txBackslash_1 is keyTitles[50], reached at i3 = 13, and both EnterUK shapes take
                // its colour.
                if (keyTitles[37 + i3] == "txBackslash_1")
                {
                    MainWindow._Window1.txEnterUK_1.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                    MainWindow._Window1.txEnterUK_2.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                }
                // The check sits inside the loop, so on a step clamped to 17 it runs on every
                // iteration. The call is made only while the window's rainbowmarqueeThread4 is
                // null, and steps below 17 never make it.
                if ((rainbowmarqueeIndex3 == 17) && (MainWindow._Window1.rainbowmarqueeThread4 == null))
                {
                    MainWindow._Window1.doRainbowmarqueeThread4();
                }
            }
        }

        /// <summary>
        /// Fills row 4 from its right end leftwards: keyTitles[70] (tx_6_1) down to keyTitles[55]
        /// (txCaps_1), 16 keys. The step is clamped at 15 so that 70 - i3 never drops below 55.
        /// Colours follow the same (rainbowIndex - i3) % 7 rule over this class's rainbowBrush, and
        /// rainbowIndex must be at least the clamped step.
        /// </summary>
        public static void setUiAnimationRainbowMarquee4(int rainbowmarqueeIndex4, int rainbowIndex)//第四排
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            if (rainbowmarqueeIndex4 > 15)
            {
                rainbowmarqueeIndex4 = 15;
            }
            for (int i3 = 0; i3 < rainbowmarqueeIndex4 + 1; i3++)
            {
                tx = (TextBlock)ct.FindName(keyTitles[70 - i3], MainWindow._Window1.lightTemplate);
                // With rainbowIndex 9 and step 2: tx_6_1 gets 9 % 7 = 2 (Yellow), tx_5_1 gets 1
                // (Green), and tx_4_1 gets 0 (Red).
                tx.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                // txEnter_1 is keyTitles[67], reached at i3 = 3; txUksharp_1 takes the same
                // colour.
                if (keyTitles[70 - i3] == "txEnter_1")
                {
                    MainWindow._Window1.txUksharp_1.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                }
                // On a step clamped to 15, calls doRainbowmarqueeThread5 while the window's
                // rainbowmarqueeThread5 is null. The check runs on each loop iteration.
                if ((rainbowmarqueeIndex4 == 15) && (MainWindow._Window1.rainbowmarqueeThread5 == null))
                {
                    MainWindow._Window1.doRainbowmarqueeThread5();
                }
            }
        }

        /// <summary>
        /// Fills row 5 left to right: keyTitles[71] (txLshift_1) to keyTitles[86] (tx_3_1), 16
        /// keys. The step is clamped at 15 so that 71 + i3 stays within the row. Colouring uses the
        /// same (rainbowIndex - i3) % 7 rule over this class's rainbowBrush.
        /// </summary>
        public static void setUiAnimationRainbowMarquee5(int rainbowmarqueeIndex5, int rainbowIndex)//第五排
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            if (rainbowmarqueeIndex5 > 15)
            {
                rainbowmarqueeIndex5 = 15;
            }
            for (int i3 = 0; i3 < rainbowmarqueeIndex5 + 1; i3++)
            {
                tx = (TextBlock)ct.FindName(keyTitles[71 + i3], MainWindow._Window1.lightTemplate);
                // With rainbowIndex 20 and step 2: txLshift_1 gets 20 % 7 = 6 (White), txZ_1 gets
                // 5 (Purple), and txX_1 gets 4 (Orange).
                tx.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                // txLshift_1 is the row's first key (i3 = 0), so both Shift-row shapes take the
                // colour rainbowIndex % 7 as soon as the row starts.
                if (keyTitles[71 + i3] == "txLshift_1")
                {
                    MainWindow._Window1.txLshiftUK_1.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                    MainWindow._Window1.txUkbar_1.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                }
                // On a step clamped to 15, calls doRainbowmarqueeThread6 while the window's
                // rainbowmarqueeThread6 is null.
                if ((rainbowmarqueeIndex5 == 15) && (MainWindow._Window1.rainbowmarqueeThread6 == null))
                {
                    MainWindow._Window1.doRainbowmarqueeThread6();
                }
            }
        }

        /// <summary>
        /// Fills row 6, the last row, from its right end: keyTitles[100] (txRenter_1) down to
        /// keyTitles[87] (txLctrl_1), 14 keys, clamped at step 13. It calls no further method, so
        /// the chain of rainbow rows ends here, while this row keeps repainting on later steps.
        /// </summary>
        public static void setUiAnimationRainbowMarquee6(int rainbowmarqueeIndex6, int rainbowIndex)//第六排
        {
            ControlTemplate ct = MainWindow._Window1.lightTemplate.Template;
            TextBlock tx;
            tx = (TextBlock)ct.FindName("txEsc_1", MainWindow._Window1.lightTemplate);
            if (rainbowmarqueeIndex6 > 13)
            {
                rainbowmarqueeIndex6 = 13;
            }
            for (int i3 = 0; i3 < rainbowmarqueeIndex6 + 1; i3++)
            {
                // For example, step 13 with rainbowIndex 13 paints txRenter_1 with 13 % 7 = 6
                // (White), and txLctrl_1 at i3 = 13 with 0 (Red).
                tx = (TextBlock)ct.FindName(keyTitles[100 - i3], MainWindow._Window1.lightTemplate);
                if (i3 < 7)
                {
                    tx.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                }
                else
                {
                    tx.Background = rainbowBrush[(rainbowIndex - i3) % 7];
                }
            }
        }


        /// <summary>
        /// Seven colours read by the row 3 to row 6 rainbow methods through index % 7, so the
        /// pattern repeats every seven keys: 0 Red, 1 Green, 2 Yellow, 3 Blue, 4 Orange, 5 Purple,
        /// 6 White. The % 7 arithmetic assumes exactly seven entries, so the length must stay at
        /// seven.
        /// </summary>
        public static SolidColorBrush[] rainbowBrush = new SolidColorBrush[] { Brushes.Red, Brushes.Green, Brushes.Yellow, Brushes.Blue, Brushes.Orange, Brushes.Purple, Brushes.White};
        /// <summary>
        /// Names of the 101 key TextBlocks in lightTemplate, grouped by row: 0-18 (txEsc_1 to
        /// txEnd_1), 19-36 (txGrave_1 to txMinus_1), 37-54 (txTab_1 to txPlus_1), 55-70 (txCaps_1
        /// to tx_6_1), 71-86 (txLshift_1 to tx_3_1) and 87-100 (txLctrl_1 to txRenter_1). The snake
        /// marquee and the row 3 to row 6 rainbow methods hard-code these boundaries, and the
        /// raindrop draws from the whole array. Inserting or reordering entries therefore shifts
        /// all of them.
        /// </summary>
        public static string[] keyTitles = new string[] { "txEsc_1", "txF1_1", "txF2_1", "txF3_1", "txF4_1", "txF5_1", "txF6_1", "txF7_1", "txF8_1", "txF9_1", "txF10_1",
            "txF11_1", "txF12_1", "txPause_1", "txDel_1", "txHome_1", "txPgUp_1", "txPgDn_1", "txEnd_1", "txGrave_1", "tx1_1", "tx2_1", "tx3_1", "tx4_1",
            "tx5_1", "tx6_1", "tx7_1", "tx8_1", "tx9_1", "tx0_1", "txHyphen_1", "txEqual_1", "txBackspace_1", "txNumLk_1", "tx_Slash_1", "txAsterisk_1",
            "txMinus_1", "txTab_1", "txQ_1", "txW_1", "txE_1", "txR_1", "txT_1", "txY_1", "txU_1", "txI_1", "txO_1", "txP_1", "txLsquare_1", "txRsquare_1",
            "txBackslash_1", "tx_7_1", "tx_8_1", "tx_9_1", "txPlus_1", "txCaps_1", "txA_1", "txS_1", "txD_1", "txF_1", "txG_1", "txH_1", "txJ_1", "txK_1",
            "txL_1", "txSemi_1", "txApostrophe_1", "txEnter_1", "tx_4_1", "tx_5_1", "tx_6_1", "txLshift_1", "txZ_1", "txX_1", "txC_1", "txV_1", "txB_1",
            "txN_1", "txM_1", "txComma_1", "txFullstop_1", "txSlash_1", "txRshift_1", "txUp_1", "tx_1_1", "tx_2_1", "tx_3_1", "txLctrl_1", "txFn_1", "txWin_1",
            "txLalt_1", "txSpace_1", "txRalt_1", "txApp_1", "txRctrl_1", "txLeft_1", "txDown_1", "txRight_1", "tx_0_1", "tx_Del_1", "txRenter_1"   };

        /// <summary>
        /// Maps a numeric position to a key name; positions with no key hold the literal string
        /// "null", not a null reference. The 120 positions come in groups of six, each group
        /// listing one column from the bottom row up. Positions 6 to 11 are txLctrl_1, txLshift_1,
        /// txCaps_1, txTab_1, txGrave_1 and txEsc_1, and 12 to 17 are txFn_1, "null", txA_1, txQ_1,
        /// tx1_1 and txF1_1.
        /// </summary>
        public static string[] keyIndex = new string[]{"null","null","null","null","null","null","txLctrl_1","txLshift_1","txCaps_1","txTab_1","txGrave_1","txEsc_1","txFn_1","null",
        "txA_1","txQ_1","tx1_1","txF1_1","txWin_1","txZ_1","txS_1","txW_1","tx2_1","txF2_1","txLalt_1","txX_1","txD_1","txE_1","tx3_1","txF3_1",
        "null","txC_1","txF_1","txR_1","tx4_1","txF4_1","null","txV_1","txG_1","txT_1","tx5_1","txF5_1","txSpace_1","txB_1","txH_1","txY_1",
        "tx6_1","txF6_1","null","txN_1","txJ_1","txU_1","tx7_1","txF7_1","null","txM_1","txK_1","txI_1","tx8_1","txF8_1","txRalt_1","txComma_1",
        "txL_1","txO_1","tx9_1","txF9_1","txApp_1","txFullstop_1","txSemi_1","txP_1","tx0_1","txF10_1","txRctrl_1","txSlash_1","txApostrophe_1",
        "txLsquare_1","txHyphen_1","txF11_1","null","null","null","txRsquare_1","txEqual_1","txF12_1","txLeft_1","txRshift_1","null","txBackslash_1",
        "null","txPause_1","txDown_1","txUp_1","txEnter_1","null","txBackspace_1","txDel_1","txRight_1","tx_1_1","tx_4_1","tx_7_1","txNumLk_1","txHome_1",
        "tx_0_1","tx_2_1","tx_5_1","tx_8_1","tx_Slash_1","txPgUp_1","tx_Del_1","tx_3_1","tx_6_1","tx_9_1","txAsterisk_1","txPgDn_1","txRenter_1","null",
        "txPlus_1","null","txMinus_1","txEnd_1"};

        /// <summary>
        /// Ring order for the circle marquee: top row, right column down, bottom row right to left,
        /// then up and round the inner keys. There are 104 entries, and the 103/104/206 constants
        /// in setUiAnimationCircleMarquee depend on that count.
        /// </summary>
        public static string[] keyTitlesCircle = new string[]{"txEsc_1","txF1_1","txF2_1","txF3_1","txF4_1","txF5_1","txF6_1","txF7_1","txF8_1","txF9_1","txF10_1",
        "txF11_1","txF12_1","txPause_1","txDel_1","txHome_1","txPgUp_1","txPgDn_1","txEnd_1","txMinus_1","txPlus_1","txRenter_1",
        "tx_Del_1","tx_0_1","txRight_1","txDown_1","txLeft_1",
        "txRctrl_1","txApp_1","txRalt_1","txSpace_1","txLalt_1",
        "txWin_1","txFn_1","txLctrl_1","txLshift_1","txCaps_1","txTab_1","txGrave_1","tx1_1","tx2_1","tx3_1","tx4_1","tx5_1",
        "tx6_1","tx7_1","tx8_1","tx9_1","tx0_1","txHyphen_1","txEqual_1","txBackspace_1",
        "txNumLk_1","tx_Slash_1","txAsterisk_1",
        "tx_9_1","tx_6_1","tx_3_1","tx_2_1","tx_1_1","txUp_1","txRshift_1","txSlash_1","txFullstop_1","txComma_1","txM_1","txN_1","txB_1",
        "txV_1","txC_1","txX_1","txZ_1","txLshift_1","txCaps_1","txTab_1","txQ_1","txW_1","txE_1","txR_1","txT_1","txY_1",
        "txU_1","txI_1","txO_1","txP_1","txLsquare_1","txRsquare_1",
        "txBackslash_1","tx_7_1","tx_8_1",
        "tx_5_1",
        "tx_4_1","txEnter_1","txApostrophe_1","txSemi_1","txL_1","txK_1","txJ_1","txH_1","txG_1","txF_1","txD_1","txS_1","txA_1" };

        /// <summary>
        /// A second list of 101 names, each starting with bo, in the same order as keyTitles up to
        /// entry 86. It then puts boRenter_1 at entry 87 and the bottom row, boLctrl_1 to bo_Del_1,
        /// at 88 to 100, whereas keyTitles keeps txRenter_1 last at 100. Pairing this array with
        /// keyTitles by index lines up only for entries 0 to 86.
        /// </summary>
        public static string[] keyTitlesBorder = new string[]{"boEsc_1","boF1_1","boF2_1","boF3_1","boF4_1","boF5_1","boF6_1","boF7_1","boF8_1","boF9_1","boF10_1",
        "boF11_1","boF12_1","boPause_1","boDel_1","boHome_1","boPgUp_1","boPgDn_1","boEnd_1","boGrave_1","bo1_1","bo2_1","bo3_1","bo4_1",
        "bo5_1","bo6_1","bo7_1","bo8_1","bo9_1","bo0_1","boHyphen_1","boEqual_1","boBackspace_1","boNumLk_1","boSlash_1","boAsterisk_1",
        "boMinus_1","boTab_1","boQ_1","boW_1","boE_1","boR_1","boT_1","boY_1","boU_1","boI_1","boO_1","boP_1","boLsquare_1",
        "boRsquare_1","boBackslash_1","bo_7_1","bo_8_1","bo_9_1","boPlus_1","boCaps_1","boA_1",
        "boS_1","boD_1","boF_1","boG_1","boH_1","boJ_1","boK_1","boL_1","boSemi_1","boApostrophe_1",
        "boEnter_1","bo_4_1","bo_5_1","bo_6_1",
        "boLshift_1","boZ_1","boX_1","boC_1","boV_1","boB_1","boN_1","boM_1","boComma_1","boFullstop_1","bo_Slash_1","boRshift_1",
        "boUp_1","bo_1_1","bo_2_1","bo_3_1",
        "boRenter_1","boLctrl_1","boFn_1","boWin_1","boLalt_1","boSpace_1","boRalt_1","boApp_1","boRctrl_1","boLeft_1","boDown_1","boRight_1","bo_0_1","bo_Del_1"};
        /// <summary>
        /// The keyIndex position for each entry of keyTitlesBorder, in the same order and also 101
        /// long. Entry 0 gives 11 (txEsc_1), entry 19 gives 10 (txGrave_1), entry 87 gives 114
        /// (txRenter_1) and entry 100 gives 108 (tx_Del_1). Across the first group the values rise
        /// by 6 from 11 to 119, moving one six-position column at a time along the top row of
        /// keyIndex.
        /// </summary>
        public static int[] keyTitlesBorderIndex = new int[] { 11, 17, 23, 29, 35, 41, 47, 53, 59, 65, 71, 77, 83, 89, 95, 101, 107, 113, 119, 
            10, 16, 22, 28, 34, 40, 46, 52, 58, 64, 70, 76, 82, 94, 100, 106, 112, 118, 
            9, 15, 21, 27, 33, 39, 45, 51, 57, 63, 69, 75, 81, 87, 99, 105, 111, 116, 
            8, 14, 20, 26, 32, 38, 44, 50, 56, 62, 68, 74, 92, 98, 104, 110, 
            7, 19, 25, 31, 37, 43, 49, 55, 61, 67, 73, 85, 91, 97, 103, 109, 114, 
            6, 12, 18, 24, 42, 60, 66, 72, 84, 90, 96, 102, 108 };
        
    }
}
