/*
 * Hands the bundle given to Save and Restore to the two delegates passed to the constructor, for
 * views that need just one save step and one restore step.
 */
using System;
using Android.OS;
using Android.Views;

namespace Nornetix.UI.Droid.Framework.SaveRestoreInstanceState
{
    public class ViewInstanceState : InstanceState
    {
        private readonly Action<Bundle> onSave;
        private readonly Action<Bundle> onRestore;

        public ViewInstanceState(View view, Action<Bundle> onSave, Action<Bundle> onRestore) : base(view)
        {
            // Both delegates are called without a null check, so each one must be supplied.
            this.onSave = onSave;
            this.onRestore = onRestore;
        }

        protected override void Save(Bundle bundle) => onSave(bundle);

        protected override void Restore(Bundle bundle) => onRestore(bundle);
    }
}
