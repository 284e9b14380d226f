// Stand-in of Android for this project: androidx.activity.result.contract's contracts: the intent
// to start for an input and the value a result gives.
using Android.Content;

namespace AndroidX.Activity.Result.Contract
{
    public abstract class ActivityResultContract : Java.Lang.Object
    {
        public abstract Intent CreateIntent(Context context, Java.Lang.Object input);

        public abstract Java.Lang.Object ParseResult(int resultCode, Intent intent);
    }

    public static class ActivityResultContracts
    {
        public class StartActivityForResult : ActivityResultContract
        {
            public override Intent CreateIntent(Context context, Java.Lang.Object input) => (Intent)input;

            public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => new ActivityResult(resultCode, intent);
        }

        public class GetContent : ActivityResultContract
        {
            public override Intent CreateIntent(Context context, Java.Lang.Object input)
                => new Intent(Intent.ActionGetContent).AddCategory(Intent.CategoryOpenable).SetType(input?.ToString() ?? "*/*");

            public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => resultCode == -1 ? intent?.Data : null;
        }

        public class TakePicture : ActivityResultContract
        {
            public override Intent CreateIntent(Context context, Java.Lang.Object input)
                => new Intent("android.media.action.IMAGE_CAPTURE").PutExtra("output", (Android.OS.IParcelable)input);

            public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => resultCode == -1;
        }

        public class RequestPermission : ActivityResultContract
        {
            public override Intent CreateIntent(Context context, Java.Lang.Object input)
                => new Intent("androidx.activity.result.contract.action.REQUEST_PERMISSIONS").PutExtra("permissions", new[] { input?.ToString() });

            /// <summary>
            /// Only the result code is read here. AndroidX also needs the returned intent's grant
            /// results to hold a granted entry, so an OK result with no grant gives false there.
            /// </summary>
            public override Java.Lang.Object ParseResult(int resultCode, Intent intent) => resultCode == -1;
        }
    }
}
