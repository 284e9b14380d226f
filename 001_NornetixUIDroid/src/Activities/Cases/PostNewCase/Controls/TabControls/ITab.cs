/*
 * Models a tab as a title plus a factory that builds the tab's content view from a Context. The
 * static New overloads pick the implementation from the title's type: a string or a
 * FieldViewModel.
 */
using System;
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    public interface ITab
    {
        FieldViewModel Title { get; }
        /// <summary>
        /// The view is not built up front; it is created each time a caller invokes this with a
        /// Context.
        /// </summary>
        Func<Context, View> Content { get; }

        static ITab New(string title, Func<Context, View> content)
            => new PredefinedTab(title, content);
        static ITab New(FieldViewModel title, Func<Context, View> content)
            => new TabForField(title, content); 
    }

    public class TabForField : ITab
    {
        public FieldViewModel Title { get; }
        public Func<Context, View> Content { get; }

        public TabForField(FieldViewModel title, Func<Context, View> content)
        {
            Title = title;
            Content = content;
        }
        
    }
}
