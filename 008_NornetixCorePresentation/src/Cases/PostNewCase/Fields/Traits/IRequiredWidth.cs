/*
 * Width trait: Changed streams widths, IsSet reports whether a width was given, and DevicePoints
 * can only be written.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IRequiredWidth
{
    IObservable<int> Changed { get; }
    bool IsSet { get; }
    int DevicePoints { set; } 
}
