/*
 * Exposes a Java item animator class to C# as a managed peer, so it can be created from C# and its
 * add and remove hooks can be overridden there. Each constructor creates the Java object through
 * _members and adopts its handle, and the animation work itself runs in Java, reached by method
 * name and JNI signature. Calls go both ways: AnimateAddImpl and AnimateRemoveImpl call into the
 * Java methods, while each Get…Handler supplies a cached delegate whose n_ method lets Java call
 * back into the C# override on the same instance.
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
    [Register("jp/wasabeef/recyclerview/animators/SlideInRightAnimator", DoNotGenerateAcw = true)]
    public class SlideInRightAnimator : BaseItemAnimator
    {
        /// <summary>
        /// Binds this type to the Java class named in its Register attribute; the constructors and
        /// both Impl methods look up their Java members through this object.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("jp/wasabeef/recyclerview/animators/SlideInRightAnimator", typeof(SlideInRightAnimator));

        /// <summary>
        /// Callback delegates stay null until the matching Get…Handler first runs, and are then
        /// reused so later requests get the same delegate.
        /// </summary>
        private static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        private static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

        /// <summary>
        /// Raw handle of the Java class this wrapper is bound to, read from _members.
        /// </summary>
        internal static IntPtr class_ref => _members.JniPeerType.PeerReference.Handle;

        public override JniPeerMembers JniPeerMembers => _members;

        /// <summary>
        /// ThresholdClass and ThresholdType report the Java class and C# type this wrapper was
        /// declared for, as opposed to the runtime type of a subclass instance.
        /// </summary>
        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        /// <summary>
        /// Wraps an existing Java object from its raw reference; transfer says whether this peer
        /// takes ownership of that reference.
        /// </summary>
        protected SlideInRightAnimator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [Register(".ctor", "()V", "")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public unsafe SlideInRightAnimator() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means a Java object is already attached to this peer, so a second
            // one must not be created.
            if (Handle != IntPtr.Zero)
                return;

            // StartCreateInstance builds the Java object for the runtime type GetType(), so a C#
            // subclass is not reduced to this class, and returns a local reference that SetHandle
            // takes over via TransferLocalRef; FinishCreateInstance then completes construction
            // with the same "()V" signature, which must match the Register attribute.
            SetHandle(
                _members.InstanceMethods.StartCreateInstance("()V", GetType(), null).Handle,
                JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        [Register(".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public unsafe SlideInRightAnimator(IInterpolator interpolator) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // One JNI argument slot on the stack, matching the single parameter in the
                // constructor signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null interpolator is passed as a zero handle, which Java receives as null.
                __args[0] = new JniArgumentValue((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object)(interpolator)).Handle);
                SetHandle(
                    _members.InstanceMethods.StartCreateInstance("(Landroid/view/animation/Interpolator;)V", GetType(), __args).Handle,
                    JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Landroid/view/animation/Interpolator;)V", this, __args);
            }
            finally
            {
                // Keeps interpolator reachable until both JNI calls have returned, since only its
                // raw handle was passed along.
                GC.KeepAlive(interpolator);
            }
        }

        /// <summary>
        /// Named in the Register attribute on AnimateAddImpl; the runtime asks for it when binding
        /// the Java method to a C# override and gets a delegate routing into n_AnimateAddImpl….
        /// </summary>
        private static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
            return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        /// <summary>
        /// Entry point when Java calls animateAddImpl: it resolves the Java this and holder
        /// references to their C# peers without taking ownership, because the references belong to
        /// the Java caller, then makes the virtual call so a subclass override runs.
        /// </summary>
        private static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            var __this = global::Java.Lang.Object.GetObject<SlideInRightAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
                // The method key joins name and JNI signature with a dot; holder's handle, or zero
                // when holder is null, is passed as the only argument.
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                // Holds holder alive until the Java call returns, because Java only received its
                // raw handle.
                GC.KeepAlive(holder);
            }
        }

        /// <summary>
        /// Same lazy pattern as the add handler, but produces the delegate for the remove callback
        /// and caches it in its own field.
        /// </summary>
        private static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
        {
            if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
                cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
            return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
        }

        private static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
        {
            // Java-to-C# path for animateRemoveImpl: both references stay owned by Java, and the
            // virtual call reaches any subclass override.
            var __this = global::Java.Lang.Object.GetObject<SlideInRightAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
                // Forwards holder's handle to the Java animateRemoveImpl; holder is kept alive
                // below for the length of the call.
                _members.InstanceMethods.InvokeVirtualVoidMethod("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
            }
            finally
            {
                GC.KeepAlive(holder);
            }
        }
    }
}
