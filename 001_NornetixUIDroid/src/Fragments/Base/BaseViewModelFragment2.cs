/*
 * Base fragments that own a view model. One reaches its model through a helper and binds title,
 * subtitle and bar color into the navigation item once the view exists. Another takes its model
 * from a constructor or, on first start, from its parent. The payload variants keep the model
 * across recreation: they write it as a string into the saved-state bundle and rebuild it on
 * create. The start and create hooks here fill the model only while it is null.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Serialization.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Extensions;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Content;

namespace Nornetix.UI.Droid.Fragments.Base
{
	public abstract class BaseViewModelFragment2<T> : BaseFragment, IViewModelHost<T>, IWithParametersByReference where T : ViewModel
	{
		/// <summary>
		/// Built in the constructor with this fragment as host; both ViewModel and
		/// SetParametersReference go through it.
		/// </summary>
		private readonly ViewModelHelper<T> modelHelper;

		protected BaseViewModelFragment2()
		{
			modelHelper = new ViewModelHelper<T>(this);
		}

		public T ViewModel => modelHelper.ViewModel;

		protected override ViewModel modelForGA => ViewModel;

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// A modal screen that its activity hosts (itself, or as the body of the dialog it shows)
			// closes by finishing that activity, unless it was given a handle.
			if ((ParentFragment == null || ParentFragment is AndroidX.Fragment.App.DialogFragment { ParentFragment: null }) && Activity is FragmentHostActivity && ViewModel is IModalViewModel { ModalHandle: null } modal)
				modal.ModalHandle = new Core.Presentation.Settings.ActionModalHandle(() => Activity?.Finish());

			// Binding of the screen title to the activity title.
			if (this is INavigationItemHost host)
			{
				// These bindings push model values into the navigation item. A subtitle is bound
				// only when the model also supplies a title.
				if (ViewModel is ITitleProvider titleProvider)
				{
					Bindings.Add(new Binding<string, string>(titleProvider, () => titleProvider.Title, host, () => host.NavigationItem.Title));

					if (ViewModel is ISubtitleProvider subtitleProvider)
						Bindings.Add(new Binding<string, string>(subtitleProvider,
							() => subtitleProvider.Subtitle, host,
							() => host.NavigationItem.Subtitle));
				}

				if (ViewModel is INavigationBarStyleProvider styleProvider)
				{
					// The core color goes through AndroidColor before it reaches the item's
					// background.
					Bindings.Add(new Binding<CrossCutting.Colors.Color, Android.Graphics.Color>(styleProvider,
						() => styleProvider.NavigationBarStyle.Color,
						host,
						() => host.NavigationItem.BackgrounColor)
						.ConvertSourceToTarget(x => x.AndroidColor()));
				}
			}
		}

		/// <summary>
		/// These defaults return no model; derived fragments override them.
		/// </summary>
		public virtual T GetModelInstance() => null;

		public virtual T CreateModelInstance() => null;

		public void SetParametersReference(object reference)
		{
			modelHelper.SetParametersReference(reference);
		}
	}

	public abstract class ParentControlledViewmodelFragment<T> : BaseViewModelFragment<T> where T : ViewModel
	{
        public ParentControlledViewmodelFragment()
        {
        }

        public ParentControlledViewmodelFragment(T viewModel) => ViewModel = viewModel;

        protected abstract T GetModelFromParent();

		/// <summary>
		/// The parent is asked only when no model came through the constructor. This runs before
		/// base.OnStart, so the model is in place when the base start runs.
		/// </summary>
		public override void OnStart()
		{
			if(ViewModel==null)
				ViewModel=GetModelFromParent();
			base.OnStart();
		}
	}

	public abstract class PayloadedViewModelFragment<T> : BaseViewModelFragment<T> where T : ViewModel
	{
		private const string ViewModelKey = "viewmodel.payload";

		protected abstract T GetModel(string payload);

		protected abstract string GetSerializedPayload();

        public PayloadedViewModelFragment()
        {
        }

        public PayloadedViewModelFragment(T viewModel) => ViewModel = viewModel;

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A model passed to the constructor wins over saved state. On a fresh start the bundle
            // is null and the model stays unset.
            if (ViewModel == null && bundle != null && bundle.ContainsKey(ViewModelKey))
            {
                var payload = bundle.GetString(ViewModelKey);
                ViewModel = GetModel(payload);
            }
        }

        public override void OnSaveInstanceState(Bundle bundle)
		{
			base.OnSaveInstanceState(bundle);
			// Nothing is written without a model, so a later restore finds no key and leaves the
			// model null.
			if (ViewModel != null)
			{
				var payload = GetSerializedPayload();
				bundle.PutString(ViewModelKey, payload);
			}
		}
	}

	public class PayloadedViewModelFragment1<T> : PayloadedViewModelFragment<T> where T : ViewModel, IHasPayload
	{
        public PayloadedViewModelFragment1()
        {
        }

        public PayloadedViewModelFragment1(T viewModel) : base(viewModel)
        {
        }

		/// <summary>
		/// The string that GetPayloadString writes is what the factory turns back into a model.
		/// </summary>
		protected override T GetModel(string payload) => ViewModelFactory.Instance.FromPayload<T>(payload);

		protected override string GetSerializedPayload() => ViewModel.GetPayloadString();
	}
}
