using System.Collections.Generic;
using System.Linq;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A fixed set of tabs for a screen's body, in the screen's context and subscriptions: the header
    /// of titles takes HeaderHorizontalMargin, the tabs' contents span the width. withScrollable puts
    /// each tab's content in a scroll layout; tabs that scroll themselves pass false.
    /// </summary>
    public class PredefinedTabsLayoutV2 : PredefinedTabsLayout
    {
        private readonly bool withScrollable;

        public PredefinedTabsLayoutV2(int id, bool withScrollable = true) : base(id)
        {
            this.withScrollable = withScrollable;
        }

        public DevicePoint HeaderHorizontalMargin { get; set; } = 0.Dp();

        protected override DevicePoint HeaderMargin => HeaderHorizontalMargin;

        public new IEnumerable<ITab> Tabs
        {
            set => base.Tabs = withScrollable
                ? value.Select(tab => ITab.New(tab.Title, context => new ScrollLayout(context) { Item = tab.Content(context) })).ToList()
                : value;
        }
    }
}
