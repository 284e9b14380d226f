/*
 * Creates each T by resolving it from the shared ObjectFactory container.
 */
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation
{
    public class Factory<T> : IFactory<T>
    {
        public T Create()
        {
            return ObjectFactory.Instance.Get<T>();
        }
    }
}
