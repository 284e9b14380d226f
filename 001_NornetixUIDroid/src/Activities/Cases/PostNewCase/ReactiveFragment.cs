/*
 * Base class for view-model fragments that build their view in code. OnCreateView captures the
 * fragment's Context and Subscriptions, then returns whatever the subclass's CreateView builds.
 */
using Android.Views;
using Android.OS;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.Core.Presentation;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    public abstract class ReactiveFragment<T> : BaseViewModelFragment2<T> where T : ViewModel
    {
        public abstract View CreateView();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both captures run before CreateView, so anything built inside it that reads these
            // holders gets this fragment's values.
            CurrentContext.Capture(Context);
            ReactiveContext.Capture(Subscriptions);
            return CreateView();
        }

        private void TrackSubscriptions()
        {
        }
    }
}
