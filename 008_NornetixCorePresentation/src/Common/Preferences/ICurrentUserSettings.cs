/*
 * Holds the user settings and is itself observable, pushing ICurrentUserSettings values to its
 * subscribers.
 */
using Nornetix.Core.BusinessLogic;
using System;

namespace Nornetix.Core.Presentation.Common.Preferences
{
    public interface ICurrentUserSettings: IObservable<ICurrentUserSettings>
    {
        IUserSettings Settings { get; }
    }
}
