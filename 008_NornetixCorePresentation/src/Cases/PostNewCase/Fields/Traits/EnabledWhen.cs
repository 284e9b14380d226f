/*
 * Enability driven entirely by a supplied boolean observable: EnabledChanged is that stream,
 * IsEnabled reads its latest value through GetOrDefault, and writes to IsEnabled are ignored.
 */
using System;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits
{
    public class EnabledWhen : IEnability
    {
        private readonly IObservable<bool> isEnabled;

        public EnabledWhen(IObservable<bool> isEnabled)
        {
            this.isEnabled = isEnabled;
        }
        
        public IObservable<bool> EnabledChanged => this.isEnabled;
    
        public bool IsEnabled
        {
            get => this.isEnabled.GetOrDefault();
            set {}
        }
    }
}
