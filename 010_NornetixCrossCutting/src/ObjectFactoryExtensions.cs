namespace Nornetix.CrossCutting;

public static class ObjectFactoryExtensions
{
    /// <summary>
    /// Returns the given instance, or resolves one from ObjectFactory.Instance when it is null.
    /// </summary>
    public static T SelfOrResolve<T>(this T self) where T : class => self ?? ObjectFactory.Instance.Get<T>();
}
