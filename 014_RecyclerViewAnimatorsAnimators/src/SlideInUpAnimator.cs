/*
 * Lets C# code create and subclass a Java item animator bound to the Java class named in the
 * Register attribute, without computing any animation in C#. Constructors ask _members to create
 * the Java object for the runtime type and adopt its handle. AnimateAddImpl and AnimateRemoveImpl
 * pass a view holder's handle to the Java methods of the same name, and in the other direction the
 * Get…Handler methods hand the runtime cached delegates whose n_ methods turn Java calls back into
 * virtual C# calls on the matching peer.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Views.Animations;
using AndroidX.RecyclerView.Widget;
using Java.Interop;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace RecyclerViewAnimators.Animators
{
    [Register("jp/wasabeef/recyclerview/animators/SlideInUpAnimator", DoNotGenerateAcw = true)]
    public class SlideInUpAnimator : BaseItemAnimator
    {
        /// <summary>
        /// Shared lookup for the Java class; member names and signatures used below are resolved
        /// through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("jp/wasabeef/recyclerview/animators/SlideInUpAnimator", typeof(SlideInUpAnimator));

        /// <summary>
        /// Each field caches the delegate built by its Get…Handler, created on first request.
        /// </summary>
        private static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        private static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

        /// <summary>
        /// Raw handle of the bound Java class.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// Declared Java class and C# type of this wrapper, reported to the base runtime separately
        /// from a subclass's actual type.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Used to attach this peer to a Java object that already exists; transfer decides who owns
        /// the incoming reference.
        /// </summary>
        protected SlideInUpAnimator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public unsafe SlideInUpAnimator() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java object is already attached, so one peer never ends up
            // with two Java instances.
            if (Handle != IntPtr.Zero)
                return;

            // SetHandle owns the local reference from StartCreateInstance before
            // FinishCreateInstance runs; both calls use the "()V" signature given in the Register
            // attribute.
            SetHandle(
                _members.InstanceMethods.StartCreateInstance("()V", GetType(), null).Handle,
                JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register(".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public unsafe SlideInUpAnimator(IInterpolator interpolator) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // Single argument slot for the interpolator parameter.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Null becomes a zero handle, so Java gets a null interpolator.
                __args[0] = new JniArgumentValue((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(interpolator)).Handle);
                SetHandle(
                    _members.InstanceMethods.StartCreateInstance("(Landroid/view/animation/Interpolator;)V", GetType(), __args).Handle,
                    JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/view/animation/Interpolator;)V", this, __args);
            }
            finally
            {
                // Keeps interpolator from being collected while Java still uses its handle.
                GC.KeepAlive(interpolator);
            }
        }

        /// <summary>
        /// Returned to the runtime when a C# override of AnimateAddImpl is bound to the Java method
        /// named in its Register attribute.
        /// </summary>
        private static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
            return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        /// <summary>
        /// Java calls land here: the C# peers for this and holder are looked up without claiming
        /// their references, and the virtual call dispatches to any override.
        /// </summary>
        private static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            var __this = global::Java.Lang.Object.GetObject<SlideInUpAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var holder = global::Java.Lang.Object.GetObject<ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
            __this.AnimateAddImpl(holder);
        }

        [Register("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override unsafe void AnimateAddImpl(ViewHolder holder)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(holder)).Handle);
                // Invokes the Java animateAddImpl by name and signature, passing holder's handle
                // or zero for null.
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                // Keeps holder alive through the JNI call.
                GC.KeepAlive(holder);
            }
        }

        /// <summary>
        /// Builds and caches the remove callback delegate on first use.
        /// </summary>
        private static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
            return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        private static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            // Same path as the add callback, ending in a virtual AnimateRemoveImpl call.
            var __this = global::Java.Lang.Object.GetObject<SlideInUpAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var holder = global::Java.Lang.Object.GetObject<ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
            __this.AnimateRemoveImpl(holder);
        }

        [Register("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override unsafe void AnimateRemoveImpl(ViewHolder holder)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(holder)).Handle);
                // Passes holder's handle, or zero when null, to the Java animateRemoveImpl.
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                // Keeps holder reachable until the Java call returns.
                GC.KeepAlive(holder);
            }
        }
    }
}
