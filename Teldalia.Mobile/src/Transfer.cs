/*
 * Converts fonts and rectangles to and from comma-separated strings and measures text through the
 * Graphics of a scratch 1×1 bitmap. ToFont reads the "name,size,style" form that ToString(Font)
 * writes, and ToRectangle reads the "x,y,width,height" form of ToString(Rectangle), so each pair
 * round-trips. The multi-line GetTextSize estimates wrapped height as a count of text rows.
 */
using System;
using System.Drawing;

namespace Teldalia.Mobile
{
    public enum Sort{
        Descend,
        Ascend
    }
    public class Transfer
    {
        /// <summary>
        /// An empty string gives a 9-point regular font with an empty family name; any other input
        /// needs at least three comma-separated parts.
        /// </summary>
        public static Font ToFont(string NameSizeStyle) {
            if (NameSizeStyle == "")
                return new Font("", 9, FontStyle.Regular);
            String[] tmp = NameSizeStyle.Split(',');
            // The size may be fractional, as ToString(Font) writes it (e.g. "Tahoma,8.25,0").
            return new Font(tmp[0],
                Convert.ToSingle(tmp[1]),
                (FontStyle)Convert.ToInt32(tmp[2]));
        }
        /// <summary>
        /// An empty string gives Rectangle.Empty; "10,20,30,40" gives X 10, Y 20, width 30, height
        /// 40.
        /// </summary>
        public static Rectangle ToRectangle(string XYWH){
            if (XYWH == "")
                return Rectangle.Empty;
            String[] tmp = XYWH.Split(',');
            return new Rectangle(
                Convert.ToInt32(tmp[0]),
                Convert.ToInt32(tmp[1]),
                Convert.ToInt32(tmp[2]),
                Convert.ToInt32(tmp[3]));
        }

        /// <summary>
        /// Builds the rectangle spanned by two opposite corners in either order: A (5,8) and B
        /// (2,3) give X 2, Y 3, width 3, height 5.
        /// </summary>
        public static Rectangle NewRectangle(Point A, Point B)
        {
            int X = Math.Min(A.X, B.X);
            int Y = Math.Min(A.Y, B.Y);
            int Width = Math.Abs(A.X-B.X);
            int Height = Math.Abs(A.Y - B.Y);
            return new Rectangle(X,Y,Width,Height);
        }


        public static Size GetTextSize(string Text, Font font) {
            using (Bitmap b = new Bitmap(1,1))
            using (Graphics g = Graphics.FromImage(b)) {
                Size tmp = g.MeasureString(Text, font).ToSize();
                // ToSize truncates the measured fractions, and one pixel is added to each side.
                tmp = new Size(tmp.Width+1, tmp.Height+1);
                return tmp;
            }
        }
        //应用于多行文字的情况，指定最大宽度，从而得到总高度
        public static Size GetTextSize(string Text, Font font, int MaxWidth, int UnitHeight) {
            // Carriage returns are dropped so "\r\n" and "\n" both end a line.
            String[] txts =
                Text.Replace("\r", "").Split('\n');

            Size[] sizes = new Size[txts.Length];
            int h = 0;//业的高度，这个高度会微微比单个字符的高度偏多
            int w = 0;//最宽的行，本来自带带AutoGrow的，但这里指定了最宽，如此总宽就固定了
            using (Bitmap b = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(b)) {
                for (int i = 0; i < txts.Length; i++) {
                    sizes[i] = g.MeasureString(txts[i], font).ToSize();
                    w = Math.Max(sizes[i].Width, w);
                }
                w = Math.Min(w, MaxWidth);//避免因为长汉字所导致的那一个反复重绘而无法定位
                if (w == 0)
                    w = 1;//如果宽度为0，则会使下面分母为0， 不过这种情况基本不存在了
                for (int i = 0; i < sizes.Length; i++) {
                    h += sizes[i].Width / w + 1;//防止汉字变长后导致的那一个反复重绘而无法定位
                }
            }
            // The row count is scaled by UnitHeight, so 4 rows with UnitHeight 15 give a height of
            // 60.
            return new Size(w, h * UnitHeight);
        }

        public static string ToString(Rectangle rectangle) {
            return string.Format("{0},{1},{2},{3}",
                 rectangle.X,
                 rectangle.Y,
                 rectangle.Width,
                 rectangle.Height);
        }
        /// <summary>
        /// A null font is replaced by the same 9-point regular font that ToFont builds for an empty
        /// string; the style is written as its integer flags.
        /// </summary>
        public static string ToString(Font font) {
            if (font == null)
                font = new Font("", 9, FontStyle.Regular);
            return string.Format("{0},{1},{2}",
                 font.Name,
                 font.Size,
                 (int)font.Style);
        }
    }
}
