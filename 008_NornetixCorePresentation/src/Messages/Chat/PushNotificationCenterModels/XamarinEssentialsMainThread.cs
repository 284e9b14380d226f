/*
 * Implements IMainThread by queuing the action on the MAUI main thread through
 * MainThread.BeginInvokeOnMainThread.
 */
using System;
using Microsoft.Maui.ApplicationModel;

namespace Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

public class XamarinEssentialsMainThread : IMainThread
{
    public void BeginInvoke(Action action)
    {
        MainThread.BeginInvokeOnMainThread(action);
    }
}
