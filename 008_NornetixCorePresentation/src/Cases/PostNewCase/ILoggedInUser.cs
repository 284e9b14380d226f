/*
 * Logged-in user data, available both as an observable stream and as a current snapshot.
 */
using System;
using System.Reactive.Linq;
using Nornetix.Core.BusinessLogic.Account;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public interface ILoggedInUser
{
    IObservable<User> UserData { get; }
    User CurrentUserData { get; }
}
