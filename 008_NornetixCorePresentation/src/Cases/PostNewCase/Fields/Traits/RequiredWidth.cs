/*
 * Width in device points that counts as set after any assignment but notifies only when the value
 * changes; ReplaySubject(1) replays the latest change, so assigning 0 first sets IsSet without
 * emitting.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class RequiredWidth : IRequiredWidth
{
    public IObservable<int> Changed => changed;

    public bool IsSet { get; private set; } = false;

    public int DevicePoints
    {
        get => width;
        set
        {
            IsSet = true;
            if (value != width)
            {
                width = value;
                changed.OnNext(value);
            }
        }
    }

    private int width = 0;
    private readonly ReplaySubject<int> changed = new(1);
}
