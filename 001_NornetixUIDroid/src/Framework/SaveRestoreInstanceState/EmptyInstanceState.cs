/*
 * Pass-through instance-state handler. Saving returns the base view's state unchanged, and
 * restoring hands the given state straight to the base method.
 */
using System;
using Android.OS;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState
{
    public class EmptyInstanceState : IInstanceState
    {
        public IParcelable OnSaveInstanceState(Func<IParcelable> baseOnSaveInstanceState)
        {
            return baseOnSaveInstanceState();
        }

        public void OnRestoreInstanceState(IParcelable state, Action<IParcelable> baseOnRestoreInstanceState)
        {
            baseOnRestoreInstanceState(state);
        }
    }
}
