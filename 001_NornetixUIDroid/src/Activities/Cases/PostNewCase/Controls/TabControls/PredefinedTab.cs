/*
 * A tab whose header model is a string field titled with the given text; the content factory is
 * stored as given and called later with a context to build the page.
 */
using System;
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A tab with a fixed title.
    /// </summary>
    public class PredefinedTab : ITab
    {
        public FieldViewModel Title { get; }
        public Func<Context, View> Content { get; }

        public PredefinedTab(string title, Func<Context, View> content)
        {
            Title = new FieldViewModel<string>(title) { Title = title };
            Content = content;
        }
    }
}
