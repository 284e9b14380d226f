/*
 * Loading state fixed at true; IsBusy is a BehaviorSubject seeded with true, so each new
 * subscriber immediately receives true.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class AlwaysLoading : ILoading
    {
        public IObservable<bool> IsBusy { get; } = new BehaviorSubject<bool>(true);
    
        public bool IsLoading
        {
            get => true;
            set { }
        }
    }
}
