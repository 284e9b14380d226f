// Stand-in of Glide for this project: Glide.With gives the request manager of a view, fragment or
// context. Images are not fetched: a request puts into its target a drawable naming what was
// loaded (see RequestBuilder).
using Android.Content;
using Android.Views;

namespace Bumptech.Glide
{
    public sealed class Glide : Java.Lang.Object
    {
        public static RequestManager With(Context context) => new RequestManager(context);

        public static RequestManager With(View view) => new RequestManager(view.Context);

        public static RequestManager With(AndroidX.Fragment.App.Fragment fragment) => new RequestManager(fragment.Context);

        public static RequestManager With(Android.App.Activity activity) => new RequestManager(activity);
    }
}
