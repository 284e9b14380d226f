/*
 * Wraps a presentation-layer view model in an AndroidX lifecycle ViewModel and destroys it when
 * the lifecycle owner clears it.
 */
using AndroidX.Lifecycle;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Activities.Base
{
    public class ViewModelContainer : AndroidX.Lifecycle.ViewModel
    {
        public Core.Presentation.ViewModel Model { get; set; }

        protected override void OnCleared()
        {
            Model?.Destroy();
            Model = null;
        }
    }
}
