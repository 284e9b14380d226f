using System;

namespace Nornetix.UI.Droid.Controls.ContentPopUps
{
    /// <summary>
    /// A fragment shown as a pop-up over its host: the host opens Self and learns through OnClose
    /// when the pop-up closes.
    /// </summary>
    public interface IPopUpFragment
    {
        AndroidX.Fragment.App.Fragment Self { get; }

        Action OnClose { get; set; }
    }
}
