using System;
using System.Reactive.Subjects;
using Android.Content;
using Android.Provider;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations
{
    /// <summary>
    /// A fragment without a view that a picker adds to the fragment hosting it, to take the results
    /// of the camera, the gallery and the file chooser. Its launchers are registered while it is
    /// new, as the Activity Result API asks (before the fragment is created), so the host fragment
    /// needs no result handling of its own. Picked tells the local path of each picked file.
    /// </summary>
    public class PickingInterceptorFragment : Fragment
    {
        private readonly Subject<string> picked = new();
        private readonly IPickingContext pickingContext;
        private readonly ActivityResultLauncher capture;
        private readonly ActivityResultLauncher pick;
        private TemporaryResourceFile captureFile;

        public PickingInterceptorFragment()
        {
            pickingContext = new FragmentAsPickingContext(this);
            capture = pickingContext.RegisterForActivityResult(
                new ActivityResultContracts.StartActivityForResult(),
                new ActivityResultCallback<ActivityResult>(OnCaptured));
            pick = pickingContext.RegisterForActivityResult(
                new ActivityResultContracts.StartActivityForResult(),
                new ActivityResultCallback<ActivityResult>(OnPicked));
        }

        public IObservable<string> Picked => picked;

        /// <summary>
        /// The interceptor of the host tagged with the id, added to the host when it has none yet
        /// (after a restore, the host's fragment manager has brought it back).
        /// </summary>
        public static PickingInterceptorFragment For(Fragment host, int id)
        {
            var tag = "picking_interceptor_" + id;
            if (host.ChildFragmentManager.FindFragmentByTag(tag) is PickingInterceptorFragment existing)
                return existing;

            var interceptor = new PickingInterceptorFragment();
            host.ChildFragmentManager.BeginTransaction()
                .Add(interceptor, tag)
                .Commit();
            return interceptor;
        }

        /// <summary>
        /// The camera writes into a new temporary file handed to it.
        /// </summary>
        public void Capture(string action)
        {
            captureFile = NewTemporaryFile();
            capture.Launch(new Intent(action).PutExtra(MediaStore.ExtraOutput, captureFile.Uri));
        }

        public void PickFromGallery(string type) => pick.Launch(new Intent(Intent.ActionPick).SetType(type));

        public void PickFromFileSystem(string type) =>
            pick.Launch(new Intent(Intent.ActionGetContent).AddCategory(Intent.CategoryOpenable).SetType(type));

        /// <summary>
        /// A cancelled capture tells nothing.
        /// </summary>
        private void OnCaptured(ActivityResult result)
        {
            if (result?.ResultCode == (int)global::Android.App.Result.Ok && captureFile != null)
                picked.OnNext(captureFile.AbsolutePath);
        }

        /// <summary>
        /// The picked content is copied into a temporary file, whose path is told; a cancelled pick
        /// tells nothing.
        /// </summary>
        private void OnPicked(ActivityResult result)
        {
            if (result?.ResultCode != (int)global::Android.App.Result.Ok || result.Data?.Data == null)
                return;

            var file = NewTemporaryFile();
            file.ReadDataFrom(result.Data.Data);
            picked.OnNext(file.AbsolutePath);
        }

        private TemporaryResourceFile NewTemporaryFile() =>
            new(pickingContext.Activity, new Java.IO.File(IFolderPath.Temporary.GetFilePath(new TempFileName()).Value));
    }
}
