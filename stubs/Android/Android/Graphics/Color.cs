// Stand-in of Android for this project: Android.Graphics.Color, an ARGB colour.
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color : IEquatable<Color>
    {
        readonly int argb;

        public Color(int argb) => this.argb = argb;

        public Color(int r, int g, int b) : this(Pack(255, r, g, b))
        {
        }

        public Color(byte r, byte g, byte b) : this(Pack(255, r, g, b))
        {
        }

        public Color(int r, int g, int b, int a) : this(Pack(a, r, g, b))
        {
        }

        static int Pack(int a, int r, int g, int b) => (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | b & 0xff;

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public int ToArgb() => argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(Pack(alpha, red, green, blue));

        public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);

        public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;

        public static int GetRedComponent(int color) => (color >> 16) & 0xff;

        public static int GetGreenComponent(int color) => (color >> 8) & 0xff;

        public static int GetBlueComponent(int color) => color & 0xff;

        // "#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB" or a colour name.
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith("#"))
            {
                var hex = colorString.Substring(1);
                // Android's ParseColor accepts only the 6- and 8-digit hex forms and throws on
                // "#RGB" and "#ARGB". This stub doubles each digit instead, so "#f80" becomes
                // "ff8800" and then 0xffff8800. It also knows fewer names: cyan, magenta or
                // lightgray throw here but parse on Android.
                if (hex.Length is 3 or 4)
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                    return new Color((int)(hex.Length == 6 ? value | 0xff000000 : value));
            }
            return colorString?.ToLowerInvariant() switch
            {
                "black" => Black, "white" => White, "red" => Red, "green" => Green, "blue" => Blue,
                "gray" or "grey" => Gray, "yellow" => Yellow, "transparent" => Transparent,
                _ => throw new Java.Lang.IllegalArgumentException("Unknown color"),
            };
        }

        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Transparent => new Color(0);
        public static Color Red => new Color(unchecked((int)0xffff0000));
        public static Color Green => new Color(unchecked((int)0xff00ff00));
        public static Color Blue => new Color(unchecked((int)0xff0000ff));
        public static Color Gray => new Color(unchecked((int)0xff888888));
        public static Color LightGray => new Color(unchecked((int)0xffcccccc));
        public static Color DarkGray => new Color(unchecked((int)0xff444444));
        public static Color Yellow => new Color(unchecked((int)0xffffff00));

        public static implicit operator int(Color color) => color.argb;

        public bool Equals(Color other) => argb == other.argb;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        public override int GetHashCode() => argb;

        public static bool operator ==(Color left, Color right) => left.argb == right.argb;

        public static bool operator !=(Color left, Color right) => left.argb != right.argb;

        public override string ToString() => $"#{(uint)argb:x8}";
    }
}
