/*
 * Keeps one Core presentation view model in an AndroidX ViewModel so it survives configuration
 * changes. For IHasTypedPayload models, it also stores the model's payload in a SavedStateHandle
 * so the state can come back after the process is recreated. SetModel stores the model and puts a
 * PayloadParcelable under PayloadKey; GetModelPayload reads it back. PayloadParcelable serializes
 * the payload to JSON only when Android writes the parcel. The instance recreated from a parcel
 * keeps that JSON to deserialize later. OnCleared destroys the model unless SuppressCleanUp is
 * set.
 */
using System;
using Android.OS;
using Android.Runtime;
using AndroidX.Lifecycle;
using Java.Interop;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Serialization;

namespace Nornetix.UI.Droid
{
    internal class ViewModelContainer : AndroidX.Lifecycle.ViewModel
    {
        private const string PayloadKey = "ViewModelContainer_Payload";

        private SavedStateHandle savedStateHandle;
        
        /// <summary>
        /// ViewModelHelper sets this when the model is also kept in ViewModelsStackOfHeaps, so
        /// clearing the container does not destroy a model that is still in use.
        /// </summary>
        public bool SuppressCleanUp { get; set; } = false;

        public ViewModelContainer(SavedStateHandle savedStateHandle)
        {
            this.savedStateHandle = savedStateHandle;
        }

        public Core.Presentation.ViewModel Model { get; private set; }

        public void SetModel(Core.Presentation.ViewModel model)
        {
            Model = model;

            if (model is IHasTypedPayload modelWithPayload)
            {
                // The wrapper holds the model itself, not a snapshot, so the payload written is
                // the one current when Android saves state.
                savedStateHandle.Set(PayloadKey, new PayloadParcelable(modelWithPayload) as Java.Lang.Object);
            }
        }

        public IPayload GetModelPayload()
        {
            // SavedStateHandle returns the object stored in this process, whose json is null, so a
            // payload comes back only from an instance rebuilt from a parcel; otherwise the result
            // is null.
            var parcel = (PayloadParcelable)savedStateHandle.Get(PayloadKey);
            var payload = parcel?.GetPayload();
            
            return payload;
        }

        protected override void OnCleared()
        {
            if (SuppressCleanUp)
            {
                return;
            }

            Model?.Destroy();
            Model = null;
        }
        
        private class PayloadParcelable : Java.Lang.Object, IParcelable
        {
            private IHasTypedPayload model;

            private string json;

            public PayloadParcelable(IHasTypedPayload model)
            {
                this.model = model;
            }

            /// <summary>
            /// Used by StateCreator when restoring. This instance has the JSON only and no model.
            /// </summary>
            public PayloadParcelable(Parcel source)
            {
                json = source.ReadString();
            }

            public IPayload GetPayload()
            {
                if (string.IsNullOrEmpty(json))
                {
                    return null;
                }

                return Serializer.Current.Deserialize<IPayload>(json);
            }

            /// <summary>
            /// Exposes the static CREATOR field that Android looks up to rebuild a Parcelable from
            /// a parcel.
            /// </summary>
            [ExportField("CREATOR")]
            public static IParcelableCreator GetCreator()
            {
                return new StateCreator();
            }

            public int DescribeContents()
            {
                return 0;
            }

            public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
            {
                // With no model, the serialized form of null is written.
                var payload = model?.GetPayload();
                var json = Serializer.Current.Serialize(payload);

                dest.WriteString(json);
            }

            private class StateCreator : Java.Lang.Object, IParcelableCreator
            {
                public Java.Lang.Object CreateFromParcel(Parcel source)
                {
                    return new PayloadParcelable(source);
                }

                public Java.Lang.Object[] NewArray(int size)
                {
                    Java.Lang.Object[] contents = new PayloadParcelable[size];
                    return contents;
                }
            }
        }
    }
}
