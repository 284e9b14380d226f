/*
 * Contract that lets a view hand off saving and restoring its state, with the base implementation
 * passed in as a callback to wrap or forward.
 */
using System;
using Android.OS;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState
{
    public interface IInstanceState
    {
        public static IInstanceState Empty = new EmptyInstanceState();

        IParcelable OnSaveInstanceState(Func<IParcelable> baseOnSaveInstanceState);

        void OnRestoreInstanceState(IParcelable state, Action<IParcelable> baseOnRestoreInstanceState);
    }
}
