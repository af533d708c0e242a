/*
 * Highlights the keyboard key borders that a selection rectangle overlaps, reports which key is
 * lit, and clears all highlights. multiLightSelect reads the rectangle corners from
 * MainWindow._Window1, puts them in order, tests them against fixed key boxes, and writes a given
 * opacity to each key that overlaps. Most keys are Borders found by name in lightTemplate's
 * template through setKeyBorderOpacity. Four UK-layout borders are fields on the window and are
 * set directly. checkButtonFlash scans LightHelper.keyTitlesBorder for a border at opacity 1, lets
 * the UK borders take precedence, turns the name into a cusBd name and stores it in oldCusButton.
 * lightOffSelect sets all of these borders back to 0.
 */
using LormeDex.tool;
using System.Windows.Controls;



namespace LormeDex
{
    public partial class Helper
    {    


    /// <summary>
    /// Writes bOpacity to every key border whose box overlaps the rectangle spanned by the window's
    /// xBegin/xEnd and yBegin/yEnd. Keys outside the rectangle keep whatever opacity they already
    /// had, so this method never clears anything by itself. Each box test uses strict inequalities,
    /// so an edge that only touches a box does not count. For example, a rectangle from x 100 to
    /// 150 and y 160 to 170 meets Esc (x 90..140, y 154..187), because 150 &gt; 90, 100 &lt; 140,
    /// 170 &gt; 154 and 160 &lt; 187. Opacity is passed as an int, and checkButtonFlash treats
    /// exactly 1 as lit.
    /// </summary>
    public void multiLightSelect(int bOpacity)
    {

        // These are the two corners of the selection as stored on the window. Either corner may be
        // the start point, so at this stage they are not in any order.
        double rectL = MainWindow._Window1.xBegin;
        double rectR = MainWindow._Window1.xEnd;
        double rectU = MainWindow._Window1.yBegin;
        double rectD = MainWindow._Window1.yEnd;


        //兩點的座標反轉
        if (rectL > rectR)
        {
            // Swap so that rectL <= rectR. For example, a drag from x 300 back to x 200 gives
            // rectL 200 and rectR 300. Every box test below relies on this order, because it
            // compares rectR with a box's left edge and rectL with its right edge.
            double a;
            a = rectL;
            rectL = rectR;
            rectR = a;



        }
        if (rectU > rectD)
        {

            // Same swap for the vertical pair, so rectU is the smaller y and rectD the larger.
            // Without it, a bottom-to-top drag could miss keys that it covers.
            double a;
            a = rectU;
            rectU = rectD;
            rectD = a;

        }
        //end


        if (KeyboardDevice.isUK || (!KeyboardDevice.isExistIte && MainWindow._Window1.isUK))
        {



            // UK-only boxes. These borders are window fields set directly, not looked up through
            // the template. The UK Enter is tested as two boxes that share boUkenter_1: an upper
            // box at x 927..1004, y 260..305, and a narrower lower box at x 952..1004, y 305..365.
            // A rectangle that meets either box lights it.
            if (rectR > 927 && rectL < 1004)
            {
                if ((rectD > 260) && rectU < 305)
                {
                    MainWindow._Window1.boUkenter_1.Opacity = bOpacity;
                }


                // The sharp test in the else branch below runs when the rectangle crosses
                // 927..1004 but not 952..1004. The sharp test after this block runs on every UK
                // call, so a rectangle over both the sharp key and Enter lights both.
                if ((rectR > 952) && (rectL < 1004))
                {
                    // The lower Enter box starts at y 305, where the upper box's y range ends, so
                    // together the two boxes cover y 260..365 without a gap.
                    if ((rectD > 305) && rectU < 365)
                    {
                        MainWindow._Window1.boUkenter_1.Opacity = bOpacity;

                    }

                }
                else if ((rectR > 888) && rectL < 941)
                {
                    if ((rectD > 316) && rectU < 363)
                    {

                        MainWindow._Window1.boUksharp_1.Opacity = bOpacity;
                    }
                }
            }

            if (rectR > 888 && rectL < 941)
            {
                if ((rectD > 316) && rectU < 363)
                {

                    MainWindow._Window1.boUksharp_1.Opacity = bOpacity;
                }
            }
            // The UK shift box (x 88..162) is narrower than the US left shift box in case 73 (x
            // 88..223). This leaves room for the UK backslash box at x 173..222 beside it.
            if (rectR > 88 && rectL < 162)
            {

                // The UK shift box is tested on every UK call, whatever the tests above matched.
                if ((rectD > 374) && rectU < 422)
                {

                    MainWindow._Window1.boUkshift_1.Opacity = bOpacity;
                }


            }


            // The UK backslash test also runs on every UK call, whatever the tests above matched.
            if ((rectR > 173) && rectL < 222)
            {
                if ((rectD > 373) && rectU < 420)
                {

                    MainWindow._Window1.boUkbackslash_1.Opacity = bOpacity;
                }
            }

        }


        // Each value of row selects exactly one case, so each case's key box is tested once per
        // call. No state is carried between iterations, and every match writes the same bOpacity,
        // so the order of the cases does not change the result. The cases are grouped by shared y
        // ranges: 0..18 use y 154..187, 19..37 use 198..247, 38..55 use 257..307, 56..72 mostly
        // use 316..363, 73..89 use 374..423, and 90..103 mostly use 432..480.
        for (int row = 0; row < 105; row++)
        {
            switch (row)
            {
                // Boxes in this group are about 51 units wide, for example F1 at x 151..202 and F2
                // at x 213..264. A rectangle lying in the gap between two of them, such as x
                // 203..212, lights neither.
                case 0:
                    if (rectR > 90 && rectL < 140 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boEsc_1", bOpacity);
                    break;



                case 1:
                    if (rectR > 151 && rectL < 202 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF1_1", bOpacity);

                    break;

                case 2:
                    if (rectR > 213 && rectL < 264 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF2_1", bOpacity);

                    break;

                case 3:
                    if (rectR > 274 && rectL < 325 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF3_1", bOpacity);

                    break;

                case 4:
                    if (rectR > 337 && rectL < 388 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF4_1", bOpacity);

                    break;

                case 5:
                    if (rectR > 400 && rectL < 451 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF5_1", bOpacity);

                    break;

                case 6:
                    if (rectR > 460 && rectL < 511 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF6_1", bOpacity);

                    break;

                case 7:
                    if (rectR > 523 && rectL < 574 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF7_1", bOpacity);

                    break;

                case 8:
                    if (rectR > 585 && rectL < 636 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF8_1", bOpacity);

                    break;

                case 9:
                    if (rectR > 647 && rectL < 698 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF9_1", bOpacity);

                    break;

                case 10:
                    if (rectR > 709 && rectL < 760 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF10_1", bOpacity);

                    break;

                case 11:
                    if (rectR > 771 && rectL < 822 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF11_1", bOpacity);

                    break;

                case 12:
                    if (rectR > 833 && rectL < 884 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boF12_1", bOpacity);

                    break;

                case 13:
                    if (rectR > 895 && rectL < 946 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boPause_1", bOpacity);

                    break;

                case 14:
                    if (rectR > 957 && rectL < 1008 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boDel_1", bOpacity);

                    break;

                case 15:
                    if (rectR > 1020 && rectL < 1071 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boHome_1", bOpacity);

                    break;

                case 16:
                    if (rectR > 1080 && rectL < 1131 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boPgUp_1", bOpacity);

                    break;

                case 17:
                    if (rectR > 1142 && rectL < 1193 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boPgDn_1", bOpacity);

                    break;

                case 18:
                    if (rectR > 1204 && rectL < 1255 && rectD > 154 && rectU < 187)
                        setKeyBorderOpacity("boEnd_1", bOpacity);
                    break;




                case 19:
                    // This group starts the y 198..247 band and reuses the x ranges of the group
                    // above, so Grave sits under Esc and 1 sits under F1.
                    if (rectR > 90 && rectL < 140 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boGrave_1", bOpacity);

                    break;

                case 20:
                    if (rectR > 151 && rectL < 202 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo1_1", bOpacity);

                    break;

                case 21:
                    if (rectR > 213 && rectL < 264 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo2_1", bOpacity);

                    break;

                case 22:
                    if (rectR > 274 && rectL < 325 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo3_1", bOpacity);

                    break;

                case 23:
                    if (rectR > 337 && rectL < 388 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo4_1", bOpacity);

                    break;

                case 24:
                    if (rectR > 400 && rectL < 451 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo5_1", bOpacity);

                    break;

                case 25:
                    if (rectR > 460 && rectL < 511 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo6_1", bOpacity);

                    break;

                case 26:
                    if (rectR > 523 && rectL < 574 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo7_1", bOpacity);

                    break;

                case 27:
                    if (rectR > 585 && rectL < 636 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo8_1", bOpacity);

                    break;

                case 28:
                    if (rectR > 647 && rectL < 698 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo9_1", bOpacity);

                    break;

                case 29:
                    if (rectR > 709 && rectL < 760 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("bo0_1", bOpacity);

                    break;

                case 30:
                    if (rectR > 771 && rectL < 822 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boHyphen_1", bOpacity);

                    break;

                case 31:
                    if (rectR > 833 && rectL < 884 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boEqual_1", bOpacity);

                    break;

                case 32:
                    if (rectR > 895 && rectL < 1007 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boBackspace_1", bOpacity);

                    break;

                case 33:
                    if (rectR > 895 && rectL < 1007 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boBackspace_1", bOpacity);

                    break;

                case 34:
                    if (rectR > 1020 && rectL < 1071 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boNumLk_1", bOpacity);

                    break;

                case 35:
                    if (rectR > 1080 && rectL < 1131 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boSlash_1", bOpacity);

                    break;

                case 36:
                    if (rectR > 1142 && rectL < 1193 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boAsterisk_1", bOpacity);

                    break;

                case 37:
                    if (rectR > 1204 && rectL < 1255 && rectD > 198 && rectU < 247)
                        setKeyBorderOpacity("boMinus_1", bOpacity);
                    break;



                case 38:
                    // Tab's box (x 89..172) is wider than the letter boxes that follow it, so a
                    // rectangle anywhere over that wider stretch lights Tab.
                    if (rectR > 89 && rectL < 172 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boTab_1", bOpacity);

                    break;

                case 39:
                    if (rectR > 184 && rectL < 235 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boQ_1", bOpacity);

                    break;

                case 40:
                    if (rectR > 247 && rectL < 298 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boW_1", bOpacity);

                    break;

                case 41:
                    if (rectR > 307 && rectL < 358 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boE_1", bOpacity);

                    break;

                case 42:
                    if (rectR > 370 && rectL < 421 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boR_1", bOpacity);

                    break;

                case 43:
                    if (rectR > 431 && rectL < 482 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boT_1", bOpacity);

                    break;

                case 44:
                    if (rectR > 494 && rectL < 545 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boY_1", bOpacity);

                    break;

                case 45:
                    if (rectR > 557 && rectL < 608 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boU_1", bOpacity);

                    break;

                case 46:
                    if (rectR > 618 && rectL < 669 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boI_1", bOpacity);

                    break;

                case 47:
                    if (rectR > 678 && rectL < 729 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boO_1", bOpacity);

                    break;

                case 48:
                    if (rectR > 741 && rectL < 792 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boP_1", bOpacity);

                    break;

                case 49:
                    if (rectR > 802 && rectL < 853 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boLsquare_1", bOpacity);

                    break;

                case 50:
                    if (rectR > 865 && rectL < 916 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boRsquare_1", bOpacity);

                    break;

                case 51:
                    // This box (x 927..1007, y 257..307) overlaps the UK upper Enter box (x
                    // 927..1004, y 260..305). On a UK layout, one rectangle there therefore lights
                    // both boBackslash_1 and boUkenter_1.
                    if (rectR > 927 && rectL < 1007 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boBackslash_1", bOpacity);

                    break;

                case 52:
                    if (rectR > 1020 && rectL < 1071 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("bo_7_1", bOpacity);

                    break;

                case 53:
                    if (rectR > 1080 && rectL < 1131 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("bo_8_1", bOpacity);

                    break;

                case 54:
                    if (rectR > 1142 && rectL < 1193 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("bo_9_1", bOpacity);

                    break;

                case 55:
                    if (rectR > 1204 && rectL < 1255 && rectD > 257 && rectU < 307)
                        setKeyBorderOpacity("boPlus_1", bOpacity);

                    break;



                case 56:
                    // Caps spans x 87..195 in the y 316..363 band, more than twice the width of a
                    // letter box.
                    if (rectR > 87 && rectL < 195 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boCaps_1", bOpacity);

                    break;

                case 57:
                    if (rectR > 202 && rectL < 253 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boA_1", bOpacity);

                    break;

                case 58:
                    if (rectR > 265 && rectL < 316 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boS_1", bOpacity);

                    break;

                case 59:
                    if (rectR > 325 && rectL < 376 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boD_1", bOpacity);

                    break;

                case 60:
                    if (rectR > 387 && rectL < 438 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boF_1", bOpacity);

                    break;

                case 61:
                    if (rectR > 449 && rectL < 500 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boG_1", bOpacity);

                    break;

                case 62:
                    if (rectR > 511 && rectL < 562 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boH_1", bOpacity);

                    break;

                case 63:
                    if (rectR > 573 && rectL < 624 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boJ_1", bOpacity);

                    break;

                case 64:
                    if (rectR > 635 && rectL < 686 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boK_1", bOpacity);

                    break;

                case 65:
                    if (rectR > 698 && rectL < 749 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boL_1", bOpacity);

                    break;

                case 66:
                    if (rectR > 760 && rectL < 811 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boSemi_1", bOpacity);

                    break;

                case 67:
                    if (rectR > 822 && rectL < 873 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boApostrophe_1", bOpacity);

                    // On any layout with isUSkeyboard false, this also sets the UK sharp border,
                    // from a box at x 774..817, y 269..318. It does not depend on the UK test at
                    // the top of the method, which sets the same border from a different box.
                    // Either box can light it.
                    if (MainWindow._Window1.isUSkeyboard == false && rectR > 774 && rectL < 817 && rectD > 269 && rectU < 318)
                    {

                        MainWindow._Window1.boUksharp_1.Opacity = bOpacity;

                    }






                    break;

                case 68:
                    // Enter is tested here only on a US layout. If isUSkeyboard is false and the
                    // UK test at the top also fails, no Enter border is lit by this method.
                    if (MainWindow._Window1.isUSkeyboard == true && rectR > 882 && rectL < 1007 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("boEnter_1", bOpacity);

                    break;

                case 69:
                    if (rectR > 1020 && rectL < 1071 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("bo_4_1", bOpacity);

                    break;

                case 70:
                    if (rectR > 1080 && rectL < 1131 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("bo_5_1", bOpacity);

                    break;

                case 71:
                    if (rectR > 1142 && rectL < 1193 && rectD > 316 && rectU < 363)
                        setKeyBorderOpacity("bo_6_1", bOpacity);

                    break;



                case 72:
                    // boPlus is tested twice: in case 55 for y 257..307, and here for y 257..363.
                    // The box therefore spans two row heights in the same x range 1204..1255, and
                    // either match lights it.
                    if (rectR > 1204 && rectL < 1255 && rectD > 257 && rectU < 363)
                        setKeyBorderOpacity("boPlus_1", bOpacity);
                    break;



                case 73:
                    // Left shift is tested only on a US layout, with the box x 88..223. On a UK
                    // layout, that space is taken by the boUkshift_1 and boUkbackslash_1 boxes in
                    // the UK block.
                    if (MainWindow._Window1.isUSkeyboard == true)
                    {
                        if (rectR > 88 && rectL < 223 && rectD > 374 && rectU < 423)
                            setKeyBorderOpacity("boLshift_1", bOpacity);
                        break;
                    }
                    break;




                case 74:
                    if (rectR > 232 && rectL < 283 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boZ_1", bOpacity);

                    break;

                case 75:
                    if (rectR > 294 && rectL < 345 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boX_1", bOpacity);

                    break;

                case 76:
                    if (rectR > 356 && rectL < 407 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boC_1", bOpacity);

                    break;

                case 77:
                    if (rectR > 418 && rectL < 469 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boV_1", bOpacity);

                    break;

                case 78:
                    if (rectR > 479 && rectL < 530 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boB_1", bOpacity);

                    break;

                case 79:
                    if (rectR > 541 && rectL < 592 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boN_1", bOpacity);

                    break;

                case 80:
                    if (rectR > 603 && rectL < 654 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boM_1", bOpacity);

                    break;

                case 81:
                    if (rectR > 665 && rectL < 716 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boComma_1", bOpacity);

                    break;

                case 82:
                    if (rectR > 727 && rectL < 778 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boFullstop_1", bOpacity);

                    break;

                case 83:
                    if (rectR > 789 && rectL < 840 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("bo_Slash_1", bOpacity);

                    break;

                case 84:
                    // Right shift spans x 848..949, about twice a letter width, ending just before
                    // the Up box at 957.
                    if (rectR > 848 && rectL < 949 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boRshift_1", bOpacity);

                    break;

                case 85:
                    if (rectR > 957 && rectL < 1008 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boUp_1", bOpacity);

                    break;




                case 86:
                    if (rectR > 1020 && rectL < 1071 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("bo_1_1", bOpacity);

                    break;

                case 87:
                    if (rectR > 1080 && rectL < 1131 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("bo_2_1", bOpacity);

                    break;

                case 88:
                    if (rectR > 1142 && rectL < 1193 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("bo_3_1", bOpacity);
                    break;



                case 89:
                    if (rectR > 1204 && rectL < 1255 && rectD > 374 && rectU < 423)
                        setKeyBorderOpacity("boRenter_1", bOpacity);
                    break;



                case 90:
                    if (rectR > 87 && rectL < 160 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boLctrl_1", bOpacity);

                    break;

                case 91:
                    if (rectR > 170 && rectL < 221 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boFn_1", bOpacity);

                    break;

                case 92:
                    if (rectR > 232 && rectL < 283 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boWin_1", bOpacity);

                    break;

                case 93:
                    if (rectR > 295 && rectL < 346 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boLalt_1", bOpacity);

                    break;

                case 94:
                    // Space spans x 357..680, so any rectangle that crosses that stretch of the
                    // bottom band lights it, even a narrow one.
                    if (rectR > 357 && rectL < 680 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boSpace_1", bOpacity);

                    break;

                case 95:
                    if (rectR > 690 && rectL < 741 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boRalt_1", bOpacity);
                    break;

                case 96:
                    if (rectR > 752 && rectL < 803 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boApp_1", bOpacity);
                    break;

                case 97:
                    if (rectR > 812 && rectL < 884 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boRctrl_1", bOpacity);
                    break;




                case 98:
                    if (rectR > 894 && rectL < 945 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boLeft_1", bOpacity);

                    break;

                case 99:
                    if (rectR > 956 && rectL < 1007 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boDown_1", bOpacity);

                    break;

                case 100:
                    if (rectR > 1018 && rectL < 1069 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("boRight_1", bOpacity);
                    break;




                case 101:
                    if (rectR > 1081 && rectL < 1132 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("bo_0_1", bOpacity);

                    break;

                case 102:
                    if (rectR > 1143 && rectL < 1194 && rectD > 432 && rectU < 480)
                        setKeyBorderOpacity("bo_Del_1", bOpacity);

                    break;

                case 103:
                    // boRenter is also tested in case 89 for y 374..423. This case uses y
                    // 374..480, so the key is lit from two row heights, and both cases write the
                    // same value.
                    if (rectR > 1205 && rectL < 1256 && rectD > 374 && rectU < 480)
                        setKeyBorderOpacity("boRenter_1", bOpacity);
                    break;




            }


        }

    }


     /// <summary>
     /// Looks up keyName as a named part of lightTemplate's applied template and sets that part's
     /// opacity. If the name is not in the template, FindName returns null and the Opacity write
     /// throws NullReferenceException. Nothing here catches it, so the exception reaches
     /// multiLightSelect's caller. A part that is not a Border makes the cast throw instead.
     /// </summary>
     private void setKeyBorderOpacity(string keyName, int OpacityValue)
    {


        ControlTemplate template = MainWindow._Window1.lightTemplate.Template;
        Border KeyBorder = (Border)template.FindName(keyName, MainWindow._Window1.lightTemplate);
        KeyBorder.Opacity = OpacityValue;


    }


    /// <summary>
    /// Returns the cusBd name of the lit key, or an empty string when no border is at opacity
    /// exactly 1, and stores the same value in oldCusButton. Only the first lit entry in
    /// keyTitlesBorder order is used, so when several keys are lit, the rest are ignored.
    /// </summary>
    public string checkButtonFlash()
    { //-----------------------------Check which button opacity is 1

        string litKeyName = string.Empty;

        int keyBorderCount = LightHelper.keyTitlesBorder.Length;
        ControlTemplate template = MainWindow._Window1.lightTemplate.Template;
        Border KeyBorder = (Border)template.FindName("bo_0_1", MainWindow._Window1.lightTemplate);
        // Lookups use the same template as setKeyBorderOpacity, so each name in keyTitlesBorder
        // must resolve to a Border there. The comparison with 1 is exact, so a border at 0.5 does
        // not count as lit.
        for (int i = 0; i < keyBorderCount; i++)
        {

            KeyBorder = (Border)template.FindName(LightHelper.keyTitlesBorder[i], MainWindow._Window1.lightTemplate);
            if (KeyBorder.Opacity == 1)
            {

                // Example: "boF1_1" loses its trailing "_1" to give "boF1", then "bo" becomes
                // "cusBd", giving "cusBdF1". Only the trailing "_1" goes, so numpad 1's "bo_1_1"
                // gives "cusBd_1".
                litKeyName = LightHelper.keyTitlesBorder[i].Substring(0, LightHelper.keyTitlesBorder[i].Length - 2);
                litKeyName = litKeyName.Replace("bo", "cusBd");
                break;
            }



        }
        // The UK borders are checked after the loop, so a lit UK border replaces whatever the loop
        // found. Because this is an else-if chain, only the first lit one is reported, checked in
        // the order Enter, Sharp, Backslash, Shift.
        if (MainWindow._Window1.boUkenter_1.Opacity == 1)
        {
            litKeyName = "cusBdUkEnter";
        }
        else if (MainWindow._Window1.boUksharp_1.Opacity == 1)
        {
            litKeyName = "cusBdUkSharp";
        }
        else if (MainWindow._Window1.boUkbackslash_1.Opacity == 1)
        {
            litKeyName = "cusBdUkBackslash";
        }
        else if (MainWindow._Window1.boUkshift_1.Opacity == 1)
        {
            litKeyName = "cusBdUkLshift";

        }
        // The result is saved before returning, so oldCusButton is overwritten on every call, with
        // an empty string when nothing is lit.
        MainWindow._Window1.oldCusButton = litKeyName;
        return litKeyName;//---------------End
    }




    /// <summary>
    /// Sets every border named in keyTitlesBorder and the four UK borders to opacity 0.
    /// multiLightSelect only raises the keys it overlaps, so this is where earlier highlights are
    /// cleared. After it, checkButtonFlash returns an empty string until some border is set back to
    /// 1.
    /// </summary>
    public void lightOffSelect()
    {
        int keyBorderCount = LightHelper.keyTitlesBorder.Length;

        ControlTemplate template = MainWindow._Window1.lightTemplate.Template;
        Border KeyBorder = (Border)template.FindName("bo_0_1", MainWindow._Window1.lightTemplate);

        for (int i = 0; i < keyBorderCount; i++)
        {

            KeyBorder = (Border)template.FindName(LightHelper.keyTitlesBorder[i], MainWindow._Window1.lightTemplate);


            // If a name is not found, FindName gives null and the Opacity write throws. The empty
            // catch then skips that entry, and the loop goes on to clear the remaining borders.
            try
            {


                KeyBorder.Opacity = 0;
            }
            catch
            {
            }
        }

        // The UK borders are cleared separately because they are reached as window fields, not
        // through the template lookup in the loop above.
        MainWindow._Window1.boUkenter_1.Opacity = 0;
        MainWindow._Window1.boUkbackslash_1.Opacity = 0;
        MainWindow._Window1.boUksharp_1.Opacity = 0;
        MainWindow._Window1.boUkshift_1.Opacity = 0;


    }
}
}
