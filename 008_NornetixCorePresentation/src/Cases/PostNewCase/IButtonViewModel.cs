/*
 * Visible button model with an operation to run and an observable enabled flag.
 */
using System;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface IButtonViewModel : IVisible
{
    IAsyncOperation Operation { get; }
    IObservable<bool> IsEnabled { get; }
}
