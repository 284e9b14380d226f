/*
 * Runs a pick or capture as a single-shot observable. On subscription it starts listening on the
 * activity's result stream, then starts the system activity. It waits for the first result
 * carrying its own request code and emits a local file path only if that result is OK. Gallery
 * picks first ask for the storage read permission and go on only when every answer is granted.
 * Picked content is copied into a temporary file; camera output is written straight into one.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Provider;
using AndroidX.AppCompat.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    /// <summary>
    /// Starts a pick through the activity's StartActivityForResult and emits the local path of
    /// the picked file once, when the matching OK result arrives; a cancelled pick emits nothing.
    /// </summary>
    public static class ObservablePicker
    {
        /// <summary>
        /// Each kind of request has its own code, so a listener takes only the result meant for it
        /// from the shared streams.
        /// </summary>
        private const int GalleryRequestCode = 7001;
        private const int CameraRequestCode = 7002;
        private const int FileSystemRequestCode = 7003;
        private const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";

        public static IObservable<string> ObservePickingImageFromGallery(this AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult, IObservable<IReactiveActivity.GrantingPermissionsResult> permissionsResult) =>
            PickFromGallery(activity, "image/*", pickingResult, permissionsResult);

        public static IObservable<string> ObservePickingImageFromCamera(this AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            Capture(activity, MediaStore.ActionImageCapture, pickingResult);

        public static IObservable<string> ObservePickingImageFromFileSystem(this AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            PickFromFileSystem(activity, "image/*", pickingResult);

        public static IObservable<string> ObservePickingVideoFromGallery(AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult, IObservable<IReactiveActivity.GrantingPermissionsResult> permissionsResult) =>
            PickFromGallery(activity, "video/*", pickingResult, permissionsResult);

        public static IObservable<string> ObservePickingVideoFromCamera(AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            Capture(activity, MediaStore.ActionVideoCapture, pickingResult);

        public static IObservable<string> ObservePickingVideoFromFileSystem(AppCompatActivity activity, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            PickFromFileSystem(activity, "video/*", pickingResult);

        private static IObservable<string> PickFromGallery(AppCompatActivity activity, string type, IObservable<IReactiveActivity.PickingResult> pickingResult, IObservable<IReactiveActivity.GrantingPermissionsResult> permissionsResult)
        {
            // The gallery is opened only once the storage permission is granted.
            var granted = permissionsResult
                .Where(x => x.RequestCode == GalleryRequestCode)
                .Take(1)
                .Where(x => x.GrantResults.All(r => r == Permission.Granted));

            // Defer makes each subscription run its own permission request and pick, instead of
            // doing so when the observable is built.
            return Observable.Defer(() =>
            {
                // Replay plus Connect starts listening before the request is made. An answer that
                // arrives before the caller subscribes is then kept and replayed, not lost.
                var picked = granted
                    .SelectMany(_ => PickContent(activity, new Intent(Intent.ActionPick).SetType(type), GalleryRequestCode, pickingResult))
                    .Replay();
                picked.Connect();
                // The answer comes back through permissionsResult with GalleryRequestCode. A
                // denied answer is filtered out above, so nothing is emitted and the stream
                // completes empty.
                activity.RequestPermissions(new[] { ReadExternalStorage }, GalleryRequestCode);
                return picked;
            });
        }

        private static IObservable<string> PickFromFileSystem(AppCompatActivity activity, string type, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            PickContent(activity, new Intent(Intent.ActionGetContent).AddCategory(Intent.CategoryOpenable).SetType(type), FileSystemRequestCode, pickingResult);

        /// <summary>
        /// The picked content is copied into a temporary file, whose path is emitted.
        /// </summary>
        private static IObservable<string> PickContent(AppCompatActivity activity, Intent intent, int requestCode, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            StartForResult(activity, intent, requestCode, pickingResult)
                .Select(x =>
                {
                    // Each pick gets a fresh file in the temporary folder.
                    var file = new TemporaryResourceFile(activity, new Java.IO.File(IFolderPath.Temporary.GetFilePath(new TempFileName()).Value));
                    // x.Data.Data is the Uri of the picked content; its bytes are copied into the
                    // temporary file, whose path is emitted.
                    file.ReadDataFrom(x.Data.Data);
                    return file.AbsolutePath;
                });

        /// <summary>
        /// The camera writes into a temporary file handed to it, whose path is emitted.
        /// </summary>
        private static IObservable<string> Capture(AppCompatActivity activity, string action, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            Observable.Defer(() =>
            {
                // The file is created before the camera starts, so its Uri can be passed as the
                // output location.
                var file = new TemporaryResourceFile(activity, new Java.IO.File(IFolderPath.Temporary.GetFilePath(new TempFileName()).Value));
                // ExtraOutput tells the camera app where to write. The OK result's Data is not
                // read; the path emitted is the file given here.
                var intent = new Intent(action).PutExtra(MediaStore.ExtraOutput, file.Uri);
                return StartForResult(activity, intent, CameraRequestCode, pickingResult).Select(_ => file.AbsolutePath);
            });

        private static IObservable<IReactiveActivity.PickingResult> StartForResult(AppCompatActivity activity, Intent intent, int requestCode, IObservable<IReactiveActivity.PickingResult> pickingResult) =>
            Observable.Defer(() =>
            {
                // Take(1) ends the wait at the first result with this request code, whatever its
                // outcome. The OK filter then lets only a success through. For example, a cancel
                // yields Result.Canceled, which is dropped, and the stream completes empty.
                var result = pickingResult
                    .Where(x => x.RequestCode == requestCode)
                    .Take(1)
                    .Where(x => x.ResultCode == Result.Ok)
                    .Replay();
                // Listening starts before StartActivityForResult, and Replay keeps the result for
                // a subscriber that arrives later.
                result.Connect();
                activity.StartActivityForResult(intent, requestCode);
                return result;
            });
    }
}
