/*
 * Base activity bound to a view model: a ViewModelHelper created with this activity as provider
 * supplies ViewModel, and OnStart sends it to analytics tracking each time the activity starts.
 * GetModelInstance returns default unless a subclass overrides it.
 */
using AndroidX.Lifecycle;
using Nornetix.Core.Presentation;
using static Nornetix.UI.Droid.Analytics.Tracking;

namespace Nornetix.UI.Droid.Activities.Base
{
    public abstract class BaseViewModelActivity<TViewModel> : BaseActivity, IViewModelProvider<TViewModel> where TViewModel : Core.Presentation.ViewModel
    {
        readonly ViewModelHelper<TViewModel> modelHelper;
        protected BaseViewModelActivity() : base()
        {
            modelHelper = new ViewModelHelper<TViewModel>(this);
        }
        public TViewModel ViewModel => modelHelper.ViewModel;

        protected override void OnStart()
        {
            base.OnStart();
            Track(ViewModel);
        }

        public virtual TViewModel GetModelInstance()
        {
            return default;
        }
    }
}
