/*
 * Describes an activity whose activity results and permission answers arrive as observable
 * streams. Each event is a small immutable class holding the callback's arguments. Pickers filter
 * these streams by request code to find the answer to their own request.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    /// <summary>
    /// An activity that reports its activity results and permission answers as streams; the
    /// pickers listen on them.
    /// </summary>
    public interface IReactiveActivity
    {
        IObservable<PickingResult> PickingResults { get; }
        IObservable<GrantingPermissionsResult> GrantingPermissionsResults { get; }

        public class PickingResult
        {
            /// <summary>
            /// The arguments of one activity result. Data is the returned Intent, from which
            /// pickers read the picked content's Uri.
            /// </summary>
            public PickingResult(int requestCode, Result resultCode, Intent data)
            {
                RequestCode = requestCode;
                ResultCode = resultCode;
                Data = data;
            }

            public int RequestCode { get; }
            public Result ResultCode { get; }
            public Intent Data { get; }
        }

        public class GrantingPermissionsResult
        {
            /// <summary>
            /// The arguments of one permission answer. Permissions and GrantResults are parallel
            /// arrays: GrantResults[i] is the answer for Permissions[i].
            /// </summary>
            public GrantingPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
            {
                RequestCode = requestCode;
                Permissions = permissions;
                GrantResults = grantResults;
            }

            public int RequestCode { get; }
            public string[] Permissions { get; }
            public Permission[] GrantResults { get; }
        }
    }
}
