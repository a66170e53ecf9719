/*
 * Draws a small anti-aliased circle, filled with one color and outlined with another, on a white
 * 10x10 bitmap, then samples three fixed pixels to return the resulting blended shades as a
 * ColorSet.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DayPilot.Utils.Colors {
    class Antialiasing {

        internal static ColorSet GetColorSet(Color border, Color fill) {

            int size = 6;
            int width = 10;
            int height = 10;
            int top = 0;
            int left = 0;

            Bitmap bitmap = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The white background means partly covered edge pixels blend the border and fill
            // colors with white.
            using (Brush white = new SolidBrush(Color.White)) graphics.FillRectangle(white, 0, 0, bitmap.Width, bitmap.Height);
            using (Brush brush = new SolidBrush(fill)) graphics.FillEllipse(brush, left, top, size, size);
            using (Pen pen = new Pen(border)) graphics.DrawEllipse(pen, left, top, size, size);
            graphics.Dispose();

            ColorSet set = new ColorSet();
            // These sample offsets are tied to the 6-pixel circle at the origin, so changing size,
            // left or top moves the samples.
            set.Color1 = bitmap.GetPixel(left + 5, top + 4);
            set.Color2 = bitmap.GetPixel(left + 6, top + 2);
            set.Color3 = bitmap.GetPixel(left + 6, top + 5);
            bitmap.Dispose();

            return set;

        }
    }
}
