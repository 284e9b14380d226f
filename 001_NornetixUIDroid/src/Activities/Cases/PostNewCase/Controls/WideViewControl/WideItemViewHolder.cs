/*
 * Wraps a WideView, built for the given height, as a RecyclerView row and passes view-model
 * binding straight through to it.
 */
using System.Reactive.Disposables;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl
{
    public class WideItemViewHolder : RecyclerView.ViewHolder
    {
        public WideView View { get; }

        public WideItemViewHolder(Context context, DevicePoint height)
            : base(new WideView(context, height))
        {
            // ItemView is the WideView given to the base constructor, so this cast keeps a typed
            // reference to it.
            View = ItemView.CastTo<WideView>();
        }

        public void BindWith(IMainWithDetailsViewModel vm, CompositeDisposable subscriptions)
        {
            View.BindWith(vm, subscriptions);
        }
    }
}
