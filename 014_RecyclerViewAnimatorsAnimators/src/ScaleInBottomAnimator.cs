/*
 * Wraps a Java item animator so managed code can create it and call its add and remove animation
 * steps through JNI. A constructor either keeps a Java handle that is already set or asks Java to
 * build a new instance, with or without an interpolator. Each animation method works in both
 * directions. A managed call is forwarded to the Java virtual method. A call from Java arrives
 * through a static callback that finds the managed wrapper and runs the managed method. Every path
 * uses the one shared peer-member table for the Java class.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Java.Interop;
using Java.Lang;

namespace RecyclerViewAnimators.Animators
{
    /// <summary>
    /// Exposes methods from the Java ScaleInBottomAnimator.
    /// </summary>
    [Register("jp/sybedex/recyclerview/animators/ScaleInBottomAnimator", DoNotGenerateAcw = true)]
    public class ScaleInBottomAnimator : BaseItemAnimator
    {
        /// <summary>
        /// One table per class holds the Java class reference and method lookups, keyed by JNI
        /// signature strings that must match the Java declarations exactly.
        /// </summary>
        private static readonly JniPeerMembers _members =
            new XAPeerMembers("jp/sybedex/recyclerview/animators/ScaleInBottomAnimator", typeof(ScaleInBottomAnimator));

        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Gives the base binding logic this class's Java handle and managed type.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Wraps an existing Java object; transfer says whether this wrapper takes over the JNI
        /// reference.
        /// </summary>
        protected ScaleInBottomAnimator(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        public unsafe ScaleInBottomAnimator()
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a handle is already set, no second Java object is created.
            if (Handle != IntPtr.Zero) return;

            // Creation happens in two steps, with the new local reference handed to this wrapper
            // between them.
            SetHandle(_members.InstanceMethods.StartCreateInstance("()V", GetType(), null).Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register(".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
        public unsafe ScaleInBottomAnimator(IInterpolator interpolator)
            : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero) return;

            try
            {
                var __args = stackalloc JniArgumentValue[1];
                // A null interpolator reaches Java as a null reference, a zero handle.
                __args[0] = new JniArgumentValue((interpolator == null) ? IntPtr.Zero : ((Java.Lang.Object)interpolator).Handle);
                SetHandle(_members.InstanceMethods.StartCreateInstance("(Landroid/view/animation/Interpolator;)V", GetType(), __args).Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/view/animation/Interpolator;)V", this, __args);
            }
            finally
            {
                // Keeps the interpolator wrapper reachable until the JNI call returns, so its
                // handle stays valid while Java reads it.
                GC.KeepAlive(interpolator);
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Builds the callback delegate once and caches it in the static field, so every lookup
        /// returns the same delegate. The Register attribute on AnimateAddImpl names this method as
        /// its handler.
        /// </summary>
        static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
            return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        /// <summary>
        /// Runs when Java calls animateAddImpl. It finds the managed wrappers for the receiver and
        /// holder without taking ownership of either reference. It then calls the managed method,
        /// so a managed subclass override runs.
        /// </summary>
        static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            var __this = global::Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.ScaleInBottomAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
            __this.AnimateAddImpl(holder);
        }
#pragma warning restore 0169

        static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
        /// <summary>
        /// From managed code this invokes the Java method virtually, so any Java-side override of
        /// animateAddImpl runs.
        /// </summary>
        [Register("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
        protected override unsafe void AnimateAddImpl(global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null holder is sent as a zero handle.
                __args[0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object)holder).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                // Holds the holder wrapper alive until the Java call has finished with its handle.
                GC.KeepAlive(holder);
            }
        }
#pragma warning restore 0169

#pragma warning disable 0169
        /// <summary>
        /// Remove counterpart of the add handler above, with its own cached delegate.
        /// </summary>
        static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
            return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        /// <summary>
        /// Runs when Java calls animateRemoveImpl, mapping both handles to managed wrappers without
        /// owning them.
        /// </summary>
        static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            var __this = global::Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.ScaleInBottomAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
            __this.AnimateRemoveImpl(holder);
        }
#pragma warning restore 0169

        static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
        /// <summary>
        /// Forwards to the Java animateRemoveImpl virtually, passing the holder handle, or a zero
        /// handle for null.
        /// </summary>
        [Register("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
        protected override unsafe void AnimateRemoveImpl(global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object)holder).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                // Keeps the holder reachable for the whole Java call.
                GC.KeepAlive(holder);
            }
        }
#pragma warning restore 0169
    }
}
