using System;
using System.Reactive.Disposables;
using Android.Widget;
using Bumptech.Glide;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    /// <summary>
    /// Shows in an image view the picture each address of a view model points at.
    /// </summary>
    public static class ImageViewBindingExtensions
    {
        /// <summary>
        /// Each address replaces the picture; a null one clears it.
        /// </summary>
        public static T BindWith<T>(this T self, IObservable<Uri> contentUri, CompositeDisposable subscriptions) where T : ImageView
        {
            contentUri
                .OnMainThread()
                .Subscribe(uri =>
                {
                    if (uri == null)
                    {
                        self.SetImageDrawable(null);
                    }
                    else
                    {
                        Glide.With(self.Context).Load(uri.ToString()).Into(self);
                    }
                })
                .InScopeOf(subscriptions);
            return self;
        }
    }
}
