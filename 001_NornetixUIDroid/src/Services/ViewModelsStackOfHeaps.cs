using System;
using System.Collections.Generic;

namespace Nornetix.UI.Droid.Services
{
    /// <summary>
    /// View models kept alive beyond their screens: one heap per activity index, each holding the
    /// models of that activity's screens by screen index.
    /// </summary>
    public class ViewModelsStackOfHeaps
    {
        private readonly Dictionary<int, Dictionary<Guid, Core.Presentation.ViewModel>> heaps = new Dictionary<int, Dictionary<Guid, Core.Presentation.ViewModel>>();

        public static ViewModelsStackOfHeaps Instance { get; } = new ViewModelsStackOfHeaps();

        public T TryGet<T>(int activityIndex, Guid fragmentIndex) where T : Core.Presentation.ViewModel
        {
            return heaps.TryGetValue(activityIndex, out var heap) && heap.TryGetValue(fragmentIndex, out var model) ? model as T : null;
        }

        public void Push(int activityIndex, Guid fragmentIndex, Core.Presentation.ViewModel model)
        {
            if (!heaps.TryGetValue(activityIndex, out var heap))
            {
                heaps[activityIndex] = heap = new Dictionary<Guid, Core.Presentation.ViewModel>();
            }

            heap[fragmentIndex] = model;
        }
    }
}
