/*
 * Gives managed code a handle on a Java item-animator class. It forwards construction and the add
 * and remove animation steps through JNI, and lets Java call managed overrides of those steps. All
 * outgoing lookups go through one static members object keyed by the Java class name and shared by
 * every instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	
	[global::Android.Runtime.RegisterAttribute ("jp/wasabeef/recyclerview/animators/FlipInBottomXAnimator", DoNotGenerateAcw=true)]
	public class FlipInBottomXAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Built once when the class is first used. Later constructors and calls reuse the JNI
		/// class and method data it resolves.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/wasabeef/recyclerview/animators/FlipInBottomXAnimator", typeof (FlipInBottomXAnimator));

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

		/// <summary>
		/// Skips all Java creation, because the runtime passes in a reference it already holds. The
		/// transfer argument tells the base class whether this instance now owns that reference.
		/// </summary>
		protected FlipInBottomXAnimator (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe FlipInBottomXAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Guards against creating a Java object twice when one is already attached to this
			// instance.
			if (Handle != IntPtr.Zero)
				return;

			try {
								// A null argument array matches the empty "()V" signature. The new
								// local reference passes to this instance, which must hold it
								// before FinishCreateInstance runs the Java constructor.
								var __id = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe FlipInBottomXAnimator (global::Android.Views.Animations.IInterpolator? interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interpolator travels as its Java handle, or as Java null when it is null.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
								var __id = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Runs even when creation throws, keeping the interpolator wrapper reachable for
				// the whole JNI exchange.
				global::System.GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable CS0169
		static Delegate? cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore CS0169

		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// Built on first request and reused afterward. The wrapper around the static callback
			// handles a managed exception thrown by the override at the JNI boundary.
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// jnienv is the calling thread's JNI environment. The Java receiver is mapped to its
			// existing managed peer when there is one.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInBottomXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.AnimateAddImpl (holder);
		}

		[global::Android.Runtime.RegisterAttribute ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Passes this instance's Java object and the holder to the Java method named by
				// the key. Nothing is returned, since the signature ends in V.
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
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInBottomXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Ownership stays with the JNI call for both references, and the remove step then runs
			// through normal managed virtual dispatch.
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.AnimateRemoveImpl (holder);
		}

		[global::Android.Runtime.RegisterAttribute ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Keeps the holder wrapper alive until Java has returned from the remove step.
				global::System.GC.KeepAlive (holder);
			}
		}

	}
}
