/*
 * Button model whose title is published as an observable string.
 */
using System;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface ITextButtonViewModel : IButtonViewModel, IVisible
{
    IObservable<string> Title { get; }
}
