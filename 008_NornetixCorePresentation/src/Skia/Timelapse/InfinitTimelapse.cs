/*
 * Keeps an unbounded history of states for undo: Start clears it down to one state, Set appends,
 * Undo drops the newest but never the first, and Current is the last entry. Current throws if
 * neither Start nor Set ran, and Subscribe is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Skia.Timelapse;

public class InfinitTimelapse<T> : ITimelapse<T>
{
	private readonly List<T> sequence = [];

	public IDisposable Subscribe(IObserver<ITimelapse<T>> observer) => throw new NotSupportedException();

	public T Current => sequence.Last();

	public void Start(T current)
	{
		sequence.Clear();
		sequence.Add(current);
	}

	public void Set(T current)
	{
		sequence.Add(current);
	}

	public void Reset(T current)
	{
		// With only one entry, Undo does nothing, so Reset appends rather than replaces.
		Undo();
		Set(current);
	}

	public void Undo()
	{
		if (CanUndo)
		{
			sequence.RemoveAt(sequence.Count - 1);
		}
	}

	public bool CanUndo => sequence.Count > 1;

	public IEnumerator<T> GetEnumerator() => sequence.GetEnumerator();

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
