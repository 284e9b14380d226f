/*
 * Async method that also exposes a typed Result.
 */
namespace Nornetix.Core.Presentation.Common.Methods;

public interface IAsyncMethod<T> : IAsyncMethod
{
    T Result { get; }
}
