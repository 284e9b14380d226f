using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Fragments.Base
{
	/// <summary>
	/// A fragment holding the view model it is given (or restores itself), run while the fragment
	/// is started.
	/// </summary>
	public abstract class BaseViewModelFragment<T> : BaseFragment where T : ViewModel
	{
		public T ViewModel { get; protected set; }

		protected override ViewModel modelForGA => ViewModel;

		public override void OnStart()
		{
			base.OnStart();
			ViewModel?.Start();
		}

		public override void OnStop()
		{
			ViewModel?.Stop();
			base.OnStop();
		}
	}
}
