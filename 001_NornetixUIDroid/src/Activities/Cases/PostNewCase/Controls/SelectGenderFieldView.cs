/*
 * Shows a two-segment Male/Female selector kept in two-way sync with a gender field view model.
 * Changes to the view model's value move the selected segment, and segment picks write the
 * matching gender back and trigger validation. A separate subscription switches the tint between
 * the invalid colour and the styled background colour. WithStyle must run before BindWith, because
 * the valid-state tint reads the stored style. All subscriptions are handed to the caller's
 * subscriptions collection.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Android.Content;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class SelectGenderFieldView : Nornetix.UI.Droid.Controls.SegmentedControl
    {
        /// <summary>
        /// Kept after WithStyle so the tint can return to the styled colour when the field becomes
        /// valid again.
        /// </summary>
        ViewStyle style;

        /// <summary>
        /// Uses CurrentContext.Instance when no Android context is supplied.
        /// </summary>
        public SelectGenderFieldView() : this(CurrentContext.Instance)
        {        
        }
            
        public SelectGenderFieldView(Context context) : base(context)
        {
            // The segment order fixes the index mapping: Male is 0 and Female is 1, and both
            // switches in BindWith depend on it.
            SetSegments(new[] { Localizer.Localize("Male"), Localizer.Localize("Female") });
            // This dark blue tint applies until WithStyle replaces it.
            TintColor = ColorGuide.DarkBlue.AndroidColor();
        }

        public SelectGenderFieldView WithStyle(ViewStyle style)
        {
            this.style = style;
            // Reads BackgroundColor.Value, so the style must carry a background colour.
            TintColor = style.BackgroundColor.Value.AndroidColor();
            return this;
        }

        public SelectGenderFieldView BindWith(FieldViewModel<Gender> vm, CompositeDisposable subscriptions)
        {
            // When the field becomes valid, this branch dereferences the stored style, so a null
            // style here requires WithStyle to have been called first.
            vm.IsInvalid.Subscribe(isInvalid =>
            {
                if (isInvalid)
                    TintColor = CaseStyles.InvalidStateColor.AndroidColor();
                else
                    TintColor = style.BackgroundColor.Value.AndroidColor();
            }).InScopeOf(subscriptions);

            // Pushes view-model values into the selection, and DistinctUntilChanged skips repeats
            // of the same gender.
            vm.Value
                .DistinctUntilChanged()
                .Subscribe(value =>
                {
                    switch (value)
                    {
                        case Gender.Undefined:
                            // -1 leaves no segment selected, which matches Undefined.
                            SelectedIndex = -1;
                            break;
                        case Gender.Male:
                            SelectedIndex = 0; 
                            break;
                        case Gender.Female:
                            SelectedIndex = 1; 
                            break;
                    }
                })
                .InScopeOf(subscriptions);

            // Indices other than 0 or 1, such as -1 after clearing, map to Undefined; validating after
            // each pick refreshes the invalid tint at once.
            this.ObserveCheckedChanged()
                .DistinctUntilChanged()
                .Subscribe(index =>
                {
                    switch (index)
                    {
                        case 0:
                            vm.Set(Gender.Male);
                            break;
                        case 1:
                            vm.Set(Gender.Female);
                            break;
                        default:
                            vm.Set(Gender.Undefined);
                            break; 
                    }

                    // Validation runs after every set, including when the selection is cleared to
                    // Undefined.
                    vm.ValidateManually();
                })
                .InScopeOf(subscriptions);
            
            return this;
        }
    }
}
