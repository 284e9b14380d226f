/*
 * Presents a breakdown filter editor as an untitled dialog that edits a filter taken from its
 * parent fragment. OnCreate takes the filter from the host, and OnCreateView builds a padded white
 * BreakdownFilterView that fills the dialog. OnViewCreated binds that view to the filter, and
 * OnDestroyView clears the binding so it does not outlive the view.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Features.Breakdown;
using Nornetix.UI.Droid.Framework;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    public class BreakdownFilterDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Any fragment that opens this dialog as a child must implement this, because OnCreate
        /// reads the filter through it.
        /// </summary>
        public interface IFilterHost
        {
            BreakdownFilter Filter { get; } 
        }
            
        private readonly Bindings bindings = new Bindings();
        
        private BreakdownFilter filter;

        private BreakdownFilterView filterView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The cast throws if the parent does not implement IFilterHost, and a missing parent
            // fails on the next line.
            var host = (IFilterHost)ParentFragment;
            filter = host.Filter;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Android requires the no-title feature to be requested before the dialog gets its
            // content, which happens after this method returns.
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var context = Context;
            {
                var padding = context.GetPx(8);
                filterView = new BreakdownFilterView(context);
                filterView.SetPadding(padding, padding, padding, padding);
                filterView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                var view = filterView;
                view.SetBackgroundColor(Color.White);
                return view;
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            bindings.Add(new BreakdownFilterView.Binding(filterView, filter));
        }

        public override void OnDestroyView()
        {
            // Clearing here detaches the binding as filterView goes away. A recreated view gets a
            // fresh binding in OnViewCreated.
            bindings.Clear();
            base.OnDestroyView();
        }
    }
}
