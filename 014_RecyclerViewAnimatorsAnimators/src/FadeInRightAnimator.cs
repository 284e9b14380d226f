/*
 * Exposes a Java item-animator class to managed code. Callers can construct it and run its add and
 * remove animation steps, and Java can in turn reach managed overrides of those steps. Outgoing
 * calls go through the static _members, which holds the Java class reference and finds
 * constructors and methods by JNI signature. Incoming calls arrive at the n_ methods, whose
 * delegates the Get...Handler methods create once and keep in the cb_ fields. Each public
 * constructor creates the Java object, binds its handle to this instance, and then finishes the
 * Java constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	
	[global::Android.Runtime.RegisterAttribute ("jp/wasabeef/recyclerview/animators/FadeInRightAnimator", DoNotGenerateAcw=true)]
	public class FadeInRightAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Shared by every instance of this class. The JNI class name here and the one in the
		/// Register attribute name the same Java class, and the method lookups made through it are
		/// reused for each call.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/wasabeef/recyclerview/animators/FadeInRightAnimator", typeof (FadeInRightAnimator));

				internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}


		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected FadeInRightAnimator (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe FadeInRightAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already attached, such as when the runtime
			// builds this instance for an object made on the Java side, so no second object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
								// GetType() lets a managed subclass get an object of its own Java
								// counterpart class. TransferLocalRef gives the new local
								// reference to this instance, and the handle is set before
								// FinishCreateInstance runs the Java constructor, so calls back
								// into managed code during construction find this object.
								var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe FadeInRightAnimator (global::Android.Views.Animations.IInterpolator? interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null interpolator reaches Java as null. A non-null one must also be a
				// Java.Lang.Object, or the cast throws InvalidCastException before any Java object
				// exists.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
								var __id = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable CS0169
		static Delegate? cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore CS0169

		/// <summary>
		/// The runtime finds this method by the name given in AnimateAddImpl's Register attribute
		/// when a managed subclass overrides it. The first call wraps the static callback below so
		/// that managed exceptions are handled at the JNI boundary, and later calls reuse the
		/// cached delegate.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// Both handles belong to the JNI call, so DoNotTransfer leaves them with Java. The
			// virtual call then runs the most derived managed override, which is not necessarily
			// the method below.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FadeInRightAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.AnimateAddImpl (holder);
		}

		[global::Android.Runtime.RegisterAttribute ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

#pragma warning disable CS0169
		static Delegate? cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore CS0169

		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FadeInRightAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.AnimateRemoveImpl (holder);
		}

		[global::Android.Runtime.RegisterAttribute ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// The key joins the Java method name and its signature. The call is made on this
				// instance's Java object with the holder's handle, or with null.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

	}
}
