/*
 * Packs a colour into one 32-bit value whose four bytes are also readable as blue, green, red and
 * alpha channels, so on little-endian platforms Value reads as 0xAARRGGBB. Channels can be set
 * from bytes, 0–1 floats or several string formats. Each public From/TryParse pair shares one
 * internal parser with a throws flag, so both accept exactly the same input and differ only in
 * exception versus false. BlendAlpha flattens a translucent colour onto a background.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Nornetix.CrossCutting.Colors;

[StructLayout(LayoutKind.Explicit)]
public partial struct Color
{
	/// <summary>
	/// Used only by FromHexString: when the optional fourth pair is present, the first pair is
	/// alpha, giving #AARRGGBB.
	/// </summary>
	public static readonly Regex HexColorPattern = new Regex("^#([0-9a-z]{2})([0-9a-z]{2})([0-9a-z]{2})([0-9a-z]{2})?$", RegexOptions.IgnoreCase);

	/// <summary>
	/// Overlaps all four byte fields, so writing value rewrites every channel and writing a channel
	/// changes value.
	/// </summary>
	[FieldOffset(0)]
	private uint value;

	[FieldOffset(0)]
	private byte b;

	[FieldOffset(1)]
	private byte g;

	[FieldOffset(2)]
	private byte r;

	[FieldOffset(3)]
	private byte a;

	public uint Value => value;

	public byte R => r;

	public byte G => g;

	public byte B => b;

	public byte A => a;


	public static readonly Color Clear = new Color(0u);

	/// <summary>
	/// Chaining zeroes every field first so the struct is fully assigned; the uint assignment then
	/// sets all channels at once.
	/// </summary>
	public Color(uint value)
		: this(0, 0, 0, 0)
	{
		this.value = value;
	}

	public Color(byte r, byte g, byte b)
		: this(r, g, b, 255)
	{
	}

	/// <summary>
	/// Floats are scaled by 255 and truncated, so 0.5 becomes 127, not 128.
	/// </summary>
	public Color(float r, float g, float b, float a)
		: this((byte)(r * 255f), (byte)(g * 255f), (byte)(b * 255f), (byte)(a * 255f))
	{
	}

	public Color(byte r, byte g, byte b, byte a)
	{
		// Clears the overlaid word so the struct is definitely assigned before the byte writes
		// fill it in.
		value = 0u;
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	/// <summary>
	/// Returns a modified copy; this instance is unchanged. An alpha of 0.5 gives 127.
	/// </summary>
	public Color WithAlpha(float alpha)
	{
		Color result = this;
		result.a = (byte)(255f * alpha);
		return result;
	}

	public Color BlendAlpha()
	{
		return BlendAlpha(new Color(255, 255, 255));
	}

	/// <summary>
	/// Composites this colour over background and always returns an opaque colour. A translucent
	/// background is first flattened onto white.
	/// </summary>
	public Color BlendAlpha(Color background)
	{
		float red;
		float green;
		float blue;
		float alpha;
		GetRGBA(out red, out green, out blue, out alpha);
		float red2;
		float green2;
		float blue2;
		float alpha2;
		background.GetRGBA(out red2, out green2, out blue2, out alpha2);
		if (alpha2 < 1f)
		{
			red2 = MixComponent(1f, red2, alpha2);
			green2 = MixComponent(1f, green2, alpha2);
			blue2 = MixComponent(1f, blue2, alpha2);
		}
		return FromRGBA(MixComponent(red2, red, alpha), MixComponent(green2, green, alpha), MixComponent(blue2, blue, alpha), 1f);
	}

	/// <summary>
	/// Puts alpha first (#AARRGGBB) only when it is not 255, the layout FromHexString reads back.
	/// </summary>
	public string ToHexString()
	{
		if (a != 255)
		{
			return $"#{a:X2}{r:X2}{g:X2}{b:X2}";
		}
		return $"#{r:X2}{g:X2}{b:X2}";
	}

	public void GetRGBA(out float red, out float green, out float blue, out float alpha)
	{
		red = r / 255f;
		green = g / 255f;
		blue = b / 255f;
		alpha = a / 255f;
	}

	public static Color FromRGBA(float r, float g, float b, float a)
	{
		Color result = default(Color);
		result.r = (byte)(r * 255f);
		result.g = (byte)(g * 255f);
		result.b = (byte)(b * 255f);
		result.a = (byte)(a * 255f);
		return result;
	}

	public static Color FromHexString(string hex)
	{
		if (string.IsNullOrEmpty(hex))
		{
			throw new FormatException("String is null or empty.");
		}
		Match match = HexColorPattern.Match(hex.Trim());
		if (!match.Success)
		{
			throw new FormatException("String '" + hex + "' is not of expected format: #AARRGGBB or #RRGGBB.");
		}
		// Group 0 is the whole match and is skipped; the unmatched optional group is dropped,
		// leaving three or four bytes.
		byte[] array = Enumerable.ToArray(Enumerable.Select(Enumerable.Where(Enumerable.Skip(Enumerable.OfType<Group>(match.Groups), 1), (Group g) => g.Success), (Group g) => System.Convert.ToByte(g.Value, 16)));
		if (array.Length == 3)
		{
			return new Color(array[0], array[1], array[2], 255);
		}
		return new Color(array[1], array[2], array[3], array[0]);
	}

	/// <summary>
	/// The HTML parsers accept #RRGGBB, #RRGGBBAA with alpha last, or rgba(r, g, b, a) with a 0–1
	/// alpha.
	/// </summary>
	public static Color FromHtmlColorString(string value)
	{
		Color color;
		if (TryParseHtmlColorStringInternal(value, out color, throws: true))
		{
			return color;
		}
		throw new FormatException("Input string is of invalid format");
	}

	public static bool TryParseHtmlColorString(string value, out Color color)
	{
		return TryParseHtmlColorStringInternal(value, out color, throws: false);
	}

	public static Color FromHtmlColorHexString(string value)
	{
		Color color;
		if (TryParseHtmlColorHexStringInternal(value, out color, throws: true))
		{
			return color;
		}
		throw new FormatException("Input string is of invalid format");
	}

	public static bool TryParseHtmlColorHexString(string value, out Color color)
	{
		return TryParseHtmlColorHexStringInternal(value, out color, throws: false);
	}

	public static Color FromHtmlRgbaString(string value)
	{
		Color color;
		if (TryParseHtmlRgbaStringInternal(value, out color, throws: true))
		{
			return color;
		}
		throw new FormatException("Input string is of invalid format");
	}

	public static bool TryParseHtmlRgbaString(string value, out Color color)
	{
		return TryParseHtmlRgbaStringInternal(value, out color, throws: false);
	}

	private static bool TryParseHtmlRgbaStringInternal(string value, out Color color, bool throws)
	{
		color = default(Color);
		value = value?.Trim();
		if (string.IsNullOrEmpty(value))
		{
			if (!throws)
			{
				return false;
			}
			throw new FormatException("String is null or empty.");
		}
		Match match = HtmlRgbaColorPattern().Match(value);
		if (!match.Success)
		{
			if (!throws)
			{
				return false;
			}
			throw new FormatException("String '" + value + "' is not of expected format: #RRGGBB or #RRGGBBAA.");
		}
		// The repeated group keeps every capture in order: red, green, then blue. Values above 255
		// make Convert.ToByte throw OverflowException from the throwing methods; the Try methods return false.
		if (!throws && Enumerable.Any(Enumerable.OfType<Capture>(match.Groups[1].Captures), (Capture c) => !byte.TryParse(c.Value, out _)))
		{
			return false;
		}
		byte red = System.Convert.ToByte(match.Groups[1].Captures[0].Value, 10);
		byte green = System.Convert.ToByte(match.Groups[1].Captures[1].Value, 10);
		byte blue = System.Convert.ToByte(match.Groups[1].Captures[2].Value, 10);
		// The alpha fraction is parsed with the invariant culture so the dot is the separator;
		// "0.5" yields 127.
		byte alpha = (byte)(255.0 * System.Convert.ToDouble(match.Groups[2].Captures[0].Value, System.Globalization.CultureInfo.InvariantCulture));
		color = new Color(red, green, blue, alpha);
		return true;
	}

	private static bool TryParseHtmlColorStringInternal(string value, out Color color, bool throws)
	{
		color = default(Color);
		value = value?.Trim();
		if (string.IsNullOrEmpty(value))
		{
			if (!throws)
			{
				return false;
			}
			throw new FormatException("String is null or empty.");
		}
		if (value[0] == '#')
		{
			// Delegates to the non-throwing public parsers, so an invalid nested string makes
			// FromHtmlColorString throw its generic message.
			return TryParseHtmlColorHexString(value, out color);
		}
		if (value.StartsWith("rgba"))
		{
			return TryParseHtmlRgbaString(value, out color);
		}
		if (!throws)
		{
			return false;
		}
		throw new FormatException("String '" + value + "' is not of expected format");
	}

	private static bool TryParseHtmlColorHexStringInternal(string value, out Color color, bool throws)
	{
		color = default(Color);
		value = value?.Trim();
		if (string.IsNullOrEmpty(value))
		{
			if (!throws)
			{
				return false;
			}
			throw new FormatException("String is null or empty.");
		}
		Match match = HtmlHexColorPattern().Match(value);
		if (!match.Success)
		{
			if (!throws)
			{
				return false;
			}
			throw new FormatException("String '" + value + "' is not of expected format: #RRGGBB or #RRGGBBAA.");
		}
		// Alpha defaults to 255 when only three pairs match; "#FF000080" fills red 255, green 0,
		// blue 0, alpha 128.
		Span<byte> span = new byte[] { 0, 0, 0, 255 };
		CaptureCollection captures = match.Groups[1].Captures;
		// The regex already limits matches to three or four pairs; the Min also stops the loop
		// from writing past the four-byte span.
		int num = System.Math.Min(captures.Count, 4);
		for (int i = 0; i < num; i++)
		{
			span[i] = System.Convert.ToByte(captures[i].Value, 16);
		}
		color = new Color(span[0], span[1], span[2], span[3]);
		return true;
	}

	/// <summary>
	/// Linear interpolation clamped to 0–1: background 1, colour 0 and alpha 0.25 give 0.75.
	/// </summary>
	private static float MixComponent(float background, float color, float alpha)
	{
		return System.Math.Min(1f, System.Math.Max(0f, background * (1f - alpha) + color * alpha));
	}

	[GeneratedRegex("^#([0-9a-fA-F]{2}){3,4}$")]
	private static partial Regex HtmlHexColorPattern();

	/// <summary>
	/// Group 1 repeats three times and keeps a capture for each of red, green and blue; group 2
	/// holds alpha.
	/// </summary>
	[GeneratedRegex("^rgba\\((?:(\\d+)\\s*,\\s*){3}([0|1](?:.\\d+)?)\\)$")]
	private static partial Regex HtmlRgbaColorPattern();
}
