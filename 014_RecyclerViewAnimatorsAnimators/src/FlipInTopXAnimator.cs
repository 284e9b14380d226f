/*
 * Exposes a Java item-animator class, named in the Register attribute, to C# as a subclass of
 * BaseItemAnimator. Constructing it from C# allocates the Java object, attaches its handle to the
 * managed instance, and then runs the Java constructor. The protected constructor instead adopts
 * an existing Java object. AnimateAddImpl and AnimateRemoveImpl forward to the Java methods over
 * JNI. Java calls to those methods re-enter through the static n_ callbacks, which resolve the
 * managed peer and call the virtual C# methods, so managed overrides take effect. All lookups
 * share the static _members table.
 */
using ARecyclerViewViewHolder = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;
using ARecyclerViewViewHolder_ = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	/// <java-name>
	/// jp/wasabeef/recyclerview/animators/FlipInTopXAnimator
	/// </java-name>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/FlipInTopXAnimator", DoNotGenerateAcw=true)]
	public class FlipInTopXAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Replaces the base class_ref with this type's JNI class handle from _members.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Gives lookups this class's member table, so signatures resolve on this Java class rather
		/// than on the base.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Along with ThresholdType, this identifies the Java class and managed type of this
		/// wrapper. For a managed subclass, virtual calls are sent non-virtually to this class's
		/// Java method, which keeps a base call from a managed override from re-entering that
		/// override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Created once per type, this pairs the Java class name with this managed type and answers
		/// the constructor and method lookups made with the signature strings below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new Android.Runtime.XAPeerMembers ("jp/wasabeef/recyclerview/animators/FlipInTopXAnimator", typeof (FlipInTopXAnimator));

		/// <summary>
		/// Adopts a Java object that already exists, passing its handle and ownership to the base
		/// without allocating a new one.
		/// </summary>
		protected FlipInTopXAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (
				javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='FlipInTopXAnimator']/constructor[@name='FlipInTopXAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe FlipInTopXAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the base has already bound a Java object, for example when Java created the
			// instance first, returning here avoids allocating a second Java object for the same
			// managed instance.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() lets a managed subclass be allocated as its own Java type.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Setting the handle before the Java constructor runs lets constructor callbacks into
			// managed code reach this instance; the instance takes over the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the allocated object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate for Java-side calls of animateAddImpl, built on first request.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on AnimateAddImpl names this getter, so the runtime can link the
		/// Java method to n_AnimateAddImpl. The delegate is created once and then reused.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// Both references stay owned by JNI during the call, hence DoNotTransfer.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInTopXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// Going through the virtual method lets managed overrides handle the call.
			__this.AnimateAddImpl (holder);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// Method name plus JNI signature; this must match the Java declaration for the lookup
			// to succeed.
			const string __id = "animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder becomes a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the holder reachable until the Java call has returned, so its reference is
				// not released while the raw handle is in use.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate for Java-side calls of animateRemoveImpl, built on first request like the add
		/// handler.
		/// </summary>
		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java entry for removal, converting handles to objects as in the add callback and then
		/// calling the virtual AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInTopXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			const string __id = "animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder is again passed as a zero handle.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the holder alive through the JNI call.
				GC.KeepAlive (holder);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='FlipInTopXAnimator']/constructor[@name='FlipInTopXAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe FlipInTopXAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the no-argument constructor.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interpolator must derive from Java.Lang.Object for the cast to succeed, or
				// InvalidCastException is thrown. Null is passed as a zero handle.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				// Picks the Java constructor that takes an android.view.animation.Interpolator.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Keeps the interpolator alive until the Java constructor has used its handle.
				GC.KeepAlive (interpolator);
			}
		}

	}
}
