using System;
using System.Reactive.Disposables;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// The image view shows the picture at each address the stream gives; an empty address clears it.
/// </summary>
public class UrlAsImage : IBehavior<IObservable<string>, ImageView>
{
    public void Apply(IObservable<string> viewModel, ImageView view, CompositeDisposable subscriptions)
    {
        viewModel
            .Subscribe(url =>
            {
                if (string.IsNullOrEmpty(url))
                    view.SetImageDrawable(null);
                else
                    Glide.With(view).Load(url).Into(view);
            })
            .InScopeOf(subscriptions);
    }
}
