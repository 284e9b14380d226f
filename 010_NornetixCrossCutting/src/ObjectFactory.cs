namespace Nornetix.CrossCutting;

/// <summary>
/// Holds the application's object factory; the host sets Instance at start-up.
/// </summary>
public static class ObjectFactory
{
    public static IObjectFactory Instance { get; set; }
}
