// Stand-in for Mono.Android's Android.Graphics value types: Color, Matrix, PointF.
using System;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int color;

        public Color(int argb) { color = argb; }
        public Color(int r, int g, int b) : this(unchecked((int)0xff000000) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff)) { }

        public int ToArgb() { return color; }

        public static Color Rgb(int red, int green, int blue) { return new Color(red, green, blue); }

        public static Color White { get { return new Color(255, 255, 255); } }

        public override string ToString() { return "#" + ((uint)color).ToString("x8"); }
    }

    /// <summary>Keeps only the translation part, which is all the app sets.</summary>
    public class Matrix : Java.Lang.Object
    {
        public float TranslateX { get; private set; }
        public float TranslateY { get; private set; }

        public bool PostTranslate(float dx, float dy)
        {
            TranslateX += dx;
            TranslateY += dy;
            return true;
        }
    }

    /// <summary>Only named by the gesture view's binding.</summary>
    public class PointF : Java.Lang.Object
    {
    }
}
