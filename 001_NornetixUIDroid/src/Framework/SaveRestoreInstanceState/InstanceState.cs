/*
 * Base for views that keep extra saved state. The base view's state is nested in a Bundle under a
 * fixed key, next to the values the subclass writes in Save. On restore, Restore reads those
 * values first, and then the nested state is handed on to the base method.
 */
using System;
using Android.OS;
using Android.Views;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState
{
    public abstract class InstanceState : IInstanceState
    {
        private const string KEY_SUPER_STATE = "superState";

        protected InstanceState(View view)
        {
            // Android keys saved view state by view id, so a view without an id (0) is rejected
            // here.
            if (view.Id == 0)
            {
                throw new RalvatiaException("Static id must be assigned.");
            }

            view.SaveEnabled = true;
            view.SaveFromParentEnabled = true;
        }

        public IParcelable OnSaveInstanceState(Func<IParcelable> baseOnSaveInstanceState)
        {
            var state = new Bundle();
            state.PutParcelable(KEY_SUPER_STATE, baseOnSaveInstanceState());
            Save(state);
            return state;
        }

        public void OnRestoreInstanceState(IParcelable state, Action<IParcelable> baseOnRestoreInstanceState)
        {
            // A state that is not a Bundle did not come from OnSaveInstanceState above, so it is
            // forwarded untouched.
            if (state is Bundle bundle)
            {
                Restore(bundle);
                baseOnRestoreInstanceState(bundle.GetParcelable(KEY_SUPER_STATE).CastTo<IParcelable>());
            }
            else
            {
                baseOnRestoreInstanceState(state);
            }
        }

        protected abstract void Save(Bundle bundle);

        protected abstract void Restore(Bundle bundle);
    }
}
