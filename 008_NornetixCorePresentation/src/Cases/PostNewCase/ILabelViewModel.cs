/*
 * Visible label whose title arrives as an observable string.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface ILabelViewModel : IVisible
{
    IObservable<string> Title { get; }
}
