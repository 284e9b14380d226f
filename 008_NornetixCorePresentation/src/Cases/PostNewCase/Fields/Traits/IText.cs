/*
 * Settable text string, plus an observable of text changes.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public interface IText
{
    IObservable<string> TextChanged { get; }
    string Text { get; set; }
}
