/*
 * Offers a read-only view over another timelapse: Current, CanUndo and enumeration forward to the
 * origin, while Subscribe and every mutating call throw NotAllowedException. It holds a reference
 * to the origin, not a copy of its states, so changes later made through the origin show up here.
 */
using System;
using System.Collections.Generic;
using Nornetix.CrossCutting.Exceptions;

namespace Nornetix.Core.Presentation.Skia.Timelapse;

public class TimelapseSnapshot<T> : ITimelapse<T>
{
	private readonly ITimelapse<T> origin;

	public TimelapseSnapshot(ITimelapse<T> origin)
	{
		this.origin = origin;
	}

	public IDisposable Subscribe(IObserver<ITimelapse<T>> observer) => throw new NotAllowedException("Method in snapshot is not allowed.");

	public T Current => origin.Current;

	public void Start(T current) => throw new NotAllowedException("Method in snapshot is not allowed.");

	public void Set(T current) => throw new NotAllowedException("Method in snapshot is not allowed.");

	public void Reset(T current) => throw new NotAllowedException("Method in snapshot is not allowed.");

	public void Undo() => throw new NotAllowedException("Method in snapshot is not allowed.");

	public bool CanUndo => origin.CanUndo;

	public IEnumerator<T> GetEnumerator() => origin.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
