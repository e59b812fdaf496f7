/*
 * Stores a rectangle as integer edges, truncating position and size toward zero.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.Common.Fragments
{
    public struct Clip
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Clip(double x, double y, double width, double height)
        {
            Left = (int)x;
            Top = (int)y;
            // Far edges add the truncated size to the truncated start: x 1.7 and width 3.9 give
            // Left 1 and Right 4.
            Right = (int)width + Left;
            Bottom = (int)height + Top;
        }
    }
}
