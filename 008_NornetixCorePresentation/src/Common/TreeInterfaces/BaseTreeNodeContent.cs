/*
 * Wraps one value as tree node content and hands it back through GetData<T>, returning default(T)
 * when the value is null or not a T; for example, string data requested as int gives 0.
 */
using System;

namespace Nornetix.Core.Presentation.Common.TreeInterfaces
{
    public class BaseTreeNodeContent<S> : ITreeNodeContent
    {
        private readonly S _data;

        public BaseTreeNodeContent(S data)
        {
            _data = data;
        }

        public T GetData<T>()
        {
            if (_data is T)
            {
                if (_data is IConvertible)
                {
                    return (T)Convert.ChangeType(_data, typeof(T));
                }

                return (T)(object)_data;
            }

            return default(T);
        }
    }
}
