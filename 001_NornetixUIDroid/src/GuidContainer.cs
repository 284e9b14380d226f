/*
 * Holds one optional Guid in the view model's saved state, stored as text under a fixed key; Get
 * returns null until Set has stored a value.
 */
using System;
using AndroidX.Lifecycle;

namespace Nornetix.UI.Droid
{
    class GuidContainer : ViewModel
    {
        private const string PayloadKey = "GuidContainer_Guid";
        private readonly SavedStateHandle savedStateHandle;

        public GuidContainer(SavedStateHandle savedStateHandle)
        {
            this.savedStateHandle = savedStateHandle;
        }

        public void Set(Guid id)
        {
            savedStateHandle.Set(PayloadKey, id.ToString());
        }

        public Guid? Get()
        {
            var id = (string)savedStateHandle.Get(PayloadKey);

            // Guid.Parse throws if the stored text is not a valid Guid.
            return id is null ? default(Guid?) : Guid.Parse(id);
        }
    }
}
