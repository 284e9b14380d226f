namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

/// <summary>
/// A share of the parent's size, given as a fraction: 0.5 is half.
/// </summary>
public readonly struct Percent
{
    public Percent(float fraction) => Fraction = fraction;

    public Percent(double fraction) => Fraction = (float)fraction;

    public float Fraction { get; }
}

public static class PercentExtensions
{
    public static Percent Fraction(this float value) => new(value);
}
