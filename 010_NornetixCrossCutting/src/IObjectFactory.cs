/*
 * Contract for getting objects by generic or runtime type, either one object or a sequence of
 * them.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.CrossCutting;

public interface IObjectFactory
{
    T Get<T>();

    T TryGet<T>();

    object Get(Type type);

    IEnumerable<T> GetAll<T>();

    IEnumerable<object> GetAll(Type type);
}
