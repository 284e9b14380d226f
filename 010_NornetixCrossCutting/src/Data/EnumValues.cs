/*
 * Enumerates every value declared on the enum type T, in the order Enum.GetValues returns them. If
 * T is not an enum, GetValues throws once enumeration begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data
{
    public class EnumValues<T> : IEnumerable<T>
    {
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var value in Enum.GetValues(typeof(T)))
            {
                yield return (T) value;
            }
        }
    }
}
