/*
 * Holds a comment count that reads 0 until set. Defaults apply only while it is unset, and
 * CountChanged fires only after a real change.
 */
using System;
using Microsoft.Toolkit.Mvvm.ComponentModel;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentCount : ObservableObject
{
    private int? count;

    public event EventHandler CountChanged;

    public int Count => count ?? 0;

    public void SetDefaultCount(int value)
    {
        if (count is null)
        {
            SetCount(value);
        }
    }

    internal void SetCount(int value)
    {
        if (this.SetAndRaiseIfChanged(ref count, value, nameof(Count)))
        {
            CountChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    internal void UpdateCount(int delta)
    {
        // An unset count adds as 0, so delta 1 stores 1.
        var value = Count + delta;
        SetCount(value);
    }
}
