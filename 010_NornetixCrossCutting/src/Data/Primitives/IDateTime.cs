/*
 * Contract for objects that expose a single read-only DateTime value.
 */
using System;

namespace Nornetix.CrossCutting.Data.Primitives
{
    public interface IDateTime
    {
        DateTime DateTime { get; }
    }
}
