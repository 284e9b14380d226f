// Stand-in for the device's push-notification registration (Firebase Cloud Messaging on a phone),
// which this host has not: RegisterForRemoteNotifications only records the request, and no push
// token ever comes, so the server is never given one.
using System;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.RemoteNotification;

namespace Nornetix.UI.Droid.Services
{
    public class PushDevice : IDevice
    {
        private readonly ReplaySubject<string> token = new(1);

        public IObservable<string> Token => token;

        public bool Registered { get; private set; }

        public void RegisterForRemoteNotifications() => Registered = true;

        public void UnregisterForRemoteNotifications() => Registered = false;
    }
}
