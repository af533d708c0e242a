/*
 * Defines an empty class and a POINT value type holding integer X and Y coordinates.
 */
namespace LormeDex
{
    class Enums_and_Structs
    {
    }

    // Points struct
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
