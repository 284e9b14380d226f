/*
 * Enumerates whatever sequence the Source delegate returns at the moment GetEnumerator is called,
 * so the content can change between enumerations. A missing source, or one that throws when
 * called, gives an empty sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Data
{
    public class DynamicSourceEnumerable<T> : IEnumerable<T>
    {
        public Func<IEnumerable<T>> Source { get; set; }

        public IEnumerator<T> GetEnumerator()
        {
            if (Source == null)
            {
                return new List<T>().GetEnumerator();
            }

            // Only the Source call and GetEnumerator are guarded; exceptions raised later while
            // moving through the sequence reach the caller.
            try
            {
                return Source().GetEnumerator();
            }
            catch (Exception)
            {
                return Array.Empty<T>().ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
