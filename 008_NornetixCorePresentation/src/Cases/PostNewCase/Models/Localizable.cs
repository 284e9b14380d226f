namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// A value with the text a picker shows for it. Undefined is the shared "nothing chosen" item.
/// </summary>
public class Localizable<T> : ILocalizable
{
    private readonly string text;

    public static Localizable<T> Undefined { get; } = new(default, string.Empty);

    public Localizable(T value, string text)
    {
        Value = value;
        this.text = text;
    }

    public T Value { get; }

    public string ToLocalizedString() => text;

    public override string ToString() => text;
}
