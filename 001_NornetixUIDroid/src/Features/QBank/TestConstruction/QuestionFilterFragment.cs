/*
 * Wires the filter screen with MvvmLight bindings kept in Bindings. The load command's state
 * drives content.ShowStateOf, IsLoaded rebuilds the filter list, Total updates the count text, and
 * Reset and Next are bound to their commands. ShowFilters adds a name label and one check box per
 * option for each selection filter. It keeps the boxes in step with the selection through the
 * selection's Changed event.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Filterings;
using Nornetix.Core.Presentation.Common.Selections;
using Nornetix.Core.Presentation.QBank.TestConstruction;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.QBank.TestConstruction
{
    /// <summary>
    /// First step of a personal test: the question filters, one check box per option under each
    /// filter's name, the count of matching questions, Reset and Next (enabled while the count is
    /// above zero).
    /// </summary>
    [NavigatableFragment(typeof(QuestionFilterViewModel))]
    public class QuestionFilterFragment : BaseViewModelFragment2<QuestionFilterViewModel>, INavigationItemHost
    {
        private ViewGroup content;
        private LinearLayout filters;
        private TextView total;
        private Button reset;
        private Button next;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            content = (ViewGroup)inflater.Inflate(Resource.Layout.fragment_question_filter, container, false);
            filters = content.FindViewById<LinearLayout>(Resource.Id.question_filters);
            total = content.FindViewById<TextView>(Resource.Id.question_filter_total);
            reset = content.FindViewById<Button>(Resource.Id.question_filter_reset);
            next = content.FindViewById<Button>(Resource.Id.question_filter_next);
            reset.Text = Localizer.Localize("Reset");
            next.Text = Localizer.Localize("Next");
            return content;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Each WhenSourceChanges callback runs when its watched value changes. Keeping the
            // bindings in Bindings holds a reference to each one for as long as the fragment does.
            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                .WhenSourceChanges(ShowFilters));
            Bindings.Add(this.SetBinding(() => ViewModel.Total.Value)
                .WhenSourceChanges(ShowTotal));
            Bindings.Add(reset.SetCommandEx(ViewModel.Reset));
            Bindings.Add(next.SetCommandEx(ViewModel.Next));
        }

        private void ShowTotal()
        {
            var value = ViewModel.Total.Value;
            // Shows text only when the value is Ready. For example, Data 240 shows "240" followed
            // by the localized "Questions"; a null value or any other state shows nothing.
            total.Text = value?.State == DynamicValueState.Ready
                ? $"{value.Data} {Localizer.Localize("Questions")}"
                : string.Empty;
        }

        /// <summary>
        /// The filters exist once the view model has loaded; each selection filter gets its name and
        /// its options, checked as the selection holds them.
        /// </summary>
        private void ShowFilters()
        {
            // Clearing first means a repeated IsLoaded change rebuilds the list instead of
            // appending to it. While not loaded, the list stays empty.
            filters.RemoveAllViews();
            if (!ViewModel.IsLoaded)
                return;

            // Only selection-type filterings whose model is a Selection<Option> are shown; every
            // other filtering is skipped.
            foreach (var selection in ViewModel.Filterings.Where(x => x.Type == ContentFilteringType.Selection).Select(x => x.Model).OfType<Selection<Option>>())
            {
                filters.AddView(new TextView(Context) { Text = selection.Name });
                var boxes = selection.Items.Select(option =>
                {
                    // Options that are not selectable are shown but disabled.
                    var box = new CheckBox(Context) { Text = option.Title, Enabled = option.Selectable };
                    // The click only toggles the option in the selection. Check, run from Changed,
                    // then sets every box from IsSelected, so a box mirrors the selection rather
                    // than its own click.
                    box.Click += (sender, e) => selection.ToggleItem(option);
                    filters.AddView(box);
                    // Pairs each box with its option for Check. ToList runs the Select
                    // immediately, so the boxes are added here in option order.
                    return (box, option);
                }).ToList();

                void Check()
                {
                    foreach (var (box, option) in boxes)
                        box.Checked = selection.IsSelected(option);
                }

                // One handler per selection refreshes only that selection's boxes. The direct call
                // sets their initial states.
                selection.Changed += (sender, e) => Check();
                Check();
            }
        }
    }
}
