/*
 * Holds an integer rectangle made of a top and left edge plus a height and width. These are either
 * given directly or derived from a center point and a size, with fractions truncated by the int
 * casts.
 */
using Microsoft.Msagl.Core.Geometry;

namespace ExcelToEcore.Graph
{
    public class UnmaskingValues
    {
        public int TopLimit { get; set; }
        public int LeftLimit { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }

        public UnmaskingValues(int top, int left, int h, int w)
        {
            TopLimit = top;
            LeftLimit = left;
            Height = h;
            Width = w;
        }

        public UnmaskingValues(Point center, double w, double h)
        {
            // Half of each size is subtracted from the center. For example, a center of (100, 50)
            // with width 300 and height 150 gives top -25 and left -50.
            TopLimit = (int)(center.Y - h * 0.5);
            LeftLimit = (int)(center.X - w * 0.5);
            Height = (int)h;
            Width = (int)w;
        }
    }
}
