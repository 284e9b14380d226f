using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Android.Views;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.UI.Droid.Controls;

namespace Nornetix.UI.Droid.Extensions;

public static class PubmedSearchExtensions
{
    /// <summary>
    /// Opens the PubMed search over the screen: gives (true, the articles inserted) when the user
    /// inserts the clipboard, (false, none) when the search is closed without.
    /// </summary>
    public static IObservable<(bool, IEnumerable<SearchResultItem>)> ObserveSearchingForPubmedArticle(this View view) =>
        Observable.Create<(bool, IEnumerable<SearchResultItem>)>(observer =>
        {
            var inserted = false;
            var dialog = new PubmedSearchDialog(view.Context, Resource.Style.FullscreenDialog);
            dialog.InsertingPubmedModel += (_, clipboard) =>
            {
                inserted = true;
                observer.OnNext((true, clipboard.ToArray()));
                observer.OnCompleted();
            };
            dialog.DismissEvent += (_, _) =>
            {
                if (inserted)
                    return;
                observer.OnNext((false, Enumerable.Empty<SearchResultItem>()));
                observer.OnCompleted();
            };
            dialog.Show();
            return () => { };
        });
}
