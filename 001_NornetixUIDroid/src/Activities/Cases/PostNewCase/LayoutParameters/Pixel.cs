/*
 * Wraps an integer pixel count that converts implicitly to int, and adds an int extension that
 * creates one.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

public class Pixel
{
    public int Value { get; }

    public Pixel(int i) => Value = i;
    /// <summary>
    /// The cast truncates toward zero, so 2.9f stores 2 and -1.5f stores -1.
    /// </summary>
    public Pixel(float i) => Value = (int)i;

    public static implicit operator int(Pixel px) => px.Value;
}

public static class PixelExtensions
{
    public static Pixel Px(this int value) => new(value);
}
