/*
 * Wraps a file for an activity and exposes it in three ways: as a content URI under the app's
 * FileProvider authority, as an absolute path, and as a target for copying data from another URI.
 */
using Android.App;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using Java.IO;
using Nornetix.UI.Droid.Extensions;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations;

public class TemporaryResourceFile
{
    readonly Activity activity;
    readonly File file;

    public TemporaryResourceFile(Activity activity, File file)
    {
        this.activity = activity;
        this.file = file;
    }

    /// <summary>
    /// The authority is the package name plus ".fileprovider". The URI is recomputed on every read.
    /// </summary>
    public Uri Uri => FileProvider.GetUriForFile(activity, Application.Context.PackageName + ".fileprovider", file);

    public string AbsolutePath => file.AbsolutePath;

    public void ReadDataFrom(Uri dataUri) => file.ReadDataFrom(dataUri, activity);
}
