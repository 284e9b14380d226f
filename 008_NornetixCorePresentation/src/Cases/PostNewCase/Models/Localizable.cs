namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// A value with the text that shows it to the user.
/// </summary>
public class Localizable<T> : ILocalizable
{
    private readonly string text;

    public Localizable(T value, string text)
    {
        Value = value;
        this.text = text;
    }

    /// <summary>
    /// The placeholder for no selection; for enums its value is cast from -1, outside the listed
    /// members.
    /// </summary>
    public static Localizable<T> Undefined { get; } = new(
        typeof(T).IsEnum ? (T)System.Enum.ToObject(typeof(T), -1) : default!,
        string.Empty);

    public T Value { get; }

    public virtual string ToLocalizedString() => text;

    public override string ToString() => ToLocalizedString();
}
