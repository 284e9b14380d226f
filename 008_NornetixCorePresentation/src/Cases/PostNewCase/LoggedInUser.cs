/*
 * Mirrors the user of the application session as an observable stream plus a snapshot of the
 * latest value. The constructor captures App.Session, subscribes to its UserChanged event and
 * seeds the stream if a user is already present. Later changes go through the same handler, and a
 * null user is never published.
 */
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class LoggedInUser : ILoggedInUser
{
    private readonly Session session;

    private readonly ILogger logger = ObjectFactory.Instance
                                                   .Get<ILogger>();

    /// <summary>
    /// It replays one value, so a subscriber that joins after a change still gets the most recent
    /// user right away.
    /// </summary>
    private readonly ReplaySubject<User> user = new(1);

    public LoggedInUser()
    {
        session = App.Session;

        // The handler is attached before the current user is read. A user set by the session after
        // this check still reaches the stream through the event.
        session.UserChanged += SessionOnUserChangedOrUpdated;

        // When the session has no user yet, the stream stays empty and CurrentUserData stays null
        // until the first UserChanged.
        if(session.User is not null)
        {
            logger.DebugOnly(() => $"Current user init with {session.User.Id}.");
            
            CurrentUserData = session.User;

            user.OnNext(session.User);
        }
    }

    private void SessionOnUserChangedOrUpdated(object? sender, EventArgs e)
    {
        // If the session user becomes null, this handler does nothing, so CurrentUserData and the
        // stream keep the last non-null user.
        if(session.User is not null)
        {
            logger.DebugOnly(() => $"Current user is changed to {session.User.Id}.");
            
            CurrentUserData = session.User;

            user.OnNext(session.User);
        }
    }

    public IObservable<User> UserData => user;

    public User? CurrentUserData { get; private set; }
}
