using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Content with a loading view laid over it: the loading view shows while the bound view model
    /// is busy and is gone once it is idle.
    /// </summary>
    public class LoadableContentView : FrameLayout, IBindable<LoadableContentView, ILoadable>
    {
        private readonly View loading;

        public LoadableContentView(Context context, View loading, View content) : base(context)
        {
            this.loading = loading;

            AddView(content, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            AddView(loading, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public BehaviorSet<ILoadable, LoadableContentView> BehaviorFor(ILoadable viewModel)
        {
            return new BehaviorSet<ILoadable, LoadableContentView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    vm.IsBusy
                        .Subscribe(isBusy => v.loading.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone)
                        .InScopeOf(s);
                });
        }
    }
}
