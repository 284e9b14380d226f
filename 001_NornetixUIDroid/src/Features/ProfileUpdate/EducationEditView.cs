/*
 * Builds a vertical Android form for editing one education entry, choosing its fields from the
 * view model's EducationType. The constructor picks a localized hint and a search field bound to
 * the matching view-model list. It then stacks a name text field, a checkbox and that search
 * field, adding a graduation-year drop-down only for a medical professional school. Each control
 * is handed the caller's CompositeDisposable along with the view-model property it binds to.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using LinearLayoutParameters = Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.LinearLayoutParameters;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.UI.Droid.Features.ProfileUpdate
{
    public class EducationEditView : LinearLayout
    {
        /// <summary>
        /// The view model whose EducationType chooses the fields and whose properties the controls
        /// are bound to.
        /// </summary>
        private readonly UpdateEducationViewModel viewModel;

        public EducationEditView(Context context, FragmentActivity activity, UpdateEducationViewModel viewModel, CompositeDisposable subscriptions) : base(context)
        {
            Orientation = Android.Widget.Orientation.Vertical;
            
            this.viewModel = viewModel;
            
            // If EducationType matches none of the five cases below, hintTitle stays empty and
            // searchView stays null, and that null is still placed in the item list.
            string hintTitle = string.Empty;
            View searchView = null;

            // The cases differ only in the localization key and the view-model list they pass, and
            // each passes the same selector reading an item's Logo.
            switch (viewModel.EducationType)
            {
                case EducationType.Fellowship:
                    hintTitle = Localizer.Localize("Fellowship");
                    searchView = UIHelper.CreateSearchFieldViewWithCustomDescription(context, viewModel.Fellowships, hintTitle, (info) => info.Logo, FormItemStyle.OptionalInput, subscriptions);
                    break;
                case EducationType.Residency:
                    hintTitle = Localizer.Localize("Residency");
                    searchView = UIHelper.CreateSearchFieldViewWithCustomDescription(context, viewModel.Residency, hintTitle, (info) => info.Logo, FormItemStyle.OptionalInput, subscriptions);
                    break;
                case EducationType.Internship:
                    hintTitle = Localizer.Localize("Internship");
                    searchView = UIHelper.CreateSearchFieldViewWithCustomDescription(context, viewModel.Internships, hintTitle, (info) => info.Logo, FormItemStyle.OptionalInput, subscriptions);
                    break;
                case EducationType.MedicalProffessionalSchool:
                    hintTitle = Localizer.Localize("MedicalProfessionalSchool");
                    searchView = UIHelper.CreateSearchFieldViewWithCustomDescription(context, viewModel.MedicalProffessionalSchools, hintTitle, (info) => info.Logo, FormItemStyle.OptionalInput, subscriptions);
                    break;
                case EducationType.Undergraduate:
                    hintTitle = Localizer.Localize("Undergraduate");
                    searchView = UIHelper.CreateSearchFieldViewWithCustomDescription(context, viewModel.Undergraduate, hintTitle, (info) => info.Logo, FormItemStyle.OptionalInput, subscriptions);
                    break;
            }

            // For example, a Residency entry yields three items, while a
            // MedicalProffessionalSchool entry yields four because of the drop-down added below.
            var isMedicalSchool = viewModel.EducationType == EducationType.MedicalProffessionalSchool;

            // The order of this list is the top-to-bottom order on screen, and the name field
            // reuses hintTitle, so for a residency it carries the same "Residency" label as the
            // search field.
            var views = new List<View>()
            {
                UIHelper.CreateEditTextWithCustomDescription(Context, viewModel.EducationName, hintTitle, FormItemStyle.OptionalInput, subscriptions),
                new TitledCheckboxView(context, subscriptions).BehaviorFor(viewModel.EducationFromNewSystem).Apply(subscriptions),
                searchView
            }.ToList();

            if (isMedicalSchool)
            {
                // The drop-down is the only control that also takes the FragmentActivity.
                views.Add(
                    UIHelper.CreateDropDownWithCustomDescription(
                        context,
                        activity,
                        viewModel.YearOfGraduation, 
                        Localizer.Localize("YearOfGraduation"),
                        FormItemStyle.OptionalInput, 
                        subscriptions
                    )
                );
            }
            
            // Stacks the items with 16 dp spacing and 16 dp side margins, and sizes the stack to
            // fill this layout's width and height.
            new VerticalStackView(context)
            {
                Spacing = 16.Dp(),
                HorizontalMargin = 16.Dp(),
                Items = views.ToArray()
            }.AddInto(
                this, 
                (x) => x.WidthOfParent().HeightOfParent()
            );
        }
    }
}
