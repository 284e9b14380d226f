/*
 * Shows a country's flag as large text and, when clicked, pops up a tooltip with the English
 * country name. Setting CountryCode updates both the flag text and the tooltip's name. The tooltip
 * records whether a name was available, so the click handler can skip the popup when it was not.
 */
using System;
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Polls.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Features.Polls.Slider.Details
{
    public class CountryFlagView : RelativeLayout
    {
        private readonly AppCompatTextView flag;
        private readonly InfoTooltipView info;

        public CountryFlagView(Context context) : base(context)
        {
            this.SetAutomationId<CountryFlagView>("country_flag");
            
            this.flag = new AppCompatTextView(Context).ApplyStyle(new LabelStyle
            {
                FontSize = 24
            });
            // The flag text is drawn at font size 24 in a box 32dp wide, sized to its own height
            // and centered in this layout.
            this.flag.AddInto(this, x => x.Width(32.Dp()).HeightOfSelf().CenterInParent());

            this.info = new InfoTooltipView(Context);

            this.ObserveClick()
                .Subscribe(_ =>
                {
                    // Clicks do nothing until a country code with an available English name has
                    // been set, because IsAvailable starts out false.
                    if (this.info.IsAvailable)
                    {
                        this.info.PopUp(this.flag, false);
                    }
                });
        }

        /// <summary>
        /// The property is write-only, so the current code cannot be read back from this view; each
        /// assignment rebuilds both the flag text and the tooltip name.
        /// </summary>
        public TwoLettersCountryCode CountryCode
        {
            set
            {
                this.flag.Text = new CountryFlagAsUtf32String(value).ToString();
                this.info.CountryName = new EnglishCountryName(value);
            }
        }
        
        public class InfoTooltipView : RelativeLayout
        {
            private readonly AppCompatTextView countryName;
            
            public InfoTooltipView(Context context) : base(context)
            {
                this.countryName = new AppCompatTextView(Context).ApplyStyle(HeaderStyle.Default.Title);
                this.countryName.AddInto(this, x => x.WidthOfSelf()
                        .HeightOfSelf()
                        .VerticalMargin(16.Dp())
                        .HorizontalMargin(16.Dp()));
            }

            public EnglishCountryName CountryName
            {
                set
                {
                    // An unavailable name leaves the label's previous text in place but marks the
                    // tooltip unavailable, which stops the popup from showing.
                    if (value.IsAvailable)
                    {
                        this.IsAvailable = true;
                        this.countryName.Text = value.ToString();
                    }
                    else
                    {
                        this.IsAvailable = false;
                    }
                }
            }

            public bool IsAvailable { get; set; }
        }
    }
}
