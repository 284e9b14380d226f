/*
 * Lets any value act as an ILocalizable by pairing it with a function that turns it into text, and
 * that function runs again on every ToLocalizedString call.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using System;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class AdapterToLocalizable<T> : ILocalizable
    {
        T initialValue;
        Func<T, string> localizeMethod;
        
        public AdapterToLocalizable(T initialValue, Func<T, string> localizeMethod)
        {
            this.initialValue = initialValue;
            this.localizeMethod = localizeMethod;
        }
        
        public T InitialValue => initialValue;

        public string ToLocalizedString() => localizeMethod.Invoke(initialValue);
    }
}
