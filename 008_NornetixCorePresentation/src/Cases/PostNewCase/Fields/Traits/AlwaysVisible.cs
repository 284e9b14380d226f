/*
 * Visibility that is always on: writes are discarded, and VisibilityChanged is a subject that
 * nothing in this class ever raises.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class AlwaysVisible : IVisibility
    {
        public IObservable<bool> VisibilityChanged { get; } = new Subject<bool>();
        
        public bool IsVisible
        {
            get => true;
            set { }
        }
    }
}
