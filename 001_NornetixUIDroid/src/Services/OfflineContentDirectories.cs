using Android.App;
using Nornetix.Core.BusinessLogic.OfflineContent;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// Offline content lives in the app's own files folder.
    /// </summary>
    public class OfflineContentDirectories : BaseOfflineContentDirectories
    {
        public override string AppDirectory => Application.Context.FilesDir.AbsolutePath;
    }
}
