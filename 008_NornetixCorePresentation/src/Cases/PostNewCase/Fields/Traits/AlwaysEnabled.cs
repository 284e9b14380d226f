/*
 * Enability that is always on: the setter discards writes, and EnabledChanged is a subject that
 * nothing in this class ever raises.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class AlwaysEnabled : IEnability
    {
        public IObservable<bool> EnabledChanged { get; } = new Subject<bool>();
        
        public bool IsEnabled
        {
            get => true;
            set { }
        }
    }
}
