/*
 * Makes a Java item-animator class, registered under the name in the Register attribute, usable
 * from C# as a BaseItemAnimator subclass. The public constructors allocate the Java object, bind
 * its handle to the managed instance, and then run the matching Java constructor. The protected
 * constructor wraps an object Java already holds. AnimateAddImpl and AnimateRemoveImpl call the
 * Java methods over JNI. When Java invokes those methods, the static n_ callbacks look up the
 * managed peer and call the virtual C# methods, so overrides written in C# are honoured. Lookups
 * go through the single static _members table.
 */
using ARecyclerViewViewHolder = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;
using ARecyclerViewViewHolder_ = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	/// <java-name>
	/// jp/wasabeef/recyclerview/animators/LandingAnimator
	/// </java-name>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/LandingAnimator", DoNotGenerateAcw=true)]
	public class LandingAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Shadows the base class_ref with the JNI class handle of this type.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Makes lookups use this class's member table, so constructors and methods resolve on this
		/// Java class and not the base.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// With ThresholdType, this names the Java class and managed type behind the wrapper. If
		/// the instance is a managed subclass, virtual calls go non-virtually to this class's Java
		/// method, so a base call from an override does not land back in the override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// A single instance per type that ties the Java class name to this managed type and
		/// handles the lookups keyed by the signature strings below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new Android.Runtime.XAPeerMembers ("jp/wasabeef/recyclerview/animators/LandingAnimator", typeof (LandingAnimator));

		/// <summary>
		/// Wraps an already existing Java object, handing its handle and ownership to the base
		/// without allocating anything.
		/// </summary>
		protected LandingAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (
				javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='LandingAnimator']/constructor[@name='LandingAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LandingAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set by the base, for example after Java constructed the object and
			// activated this peer, means the Java object exists, and allocating again would create
			// a second one.
			if (Handle != IntPtr.Zero)
				return;

			// Allocating with GetType() gives a managed subclass its own Java type.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached before the Java constructor runs so callbacks from that
			// constructor can locate this instance; the instance takes ownership of the local
			// reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the allocated object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Lazily created delegate used when Java calls animateAddImpl.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on AnimateAddImpl, this getter lets the runtime bind the
		/// Java method to n_AnimateAddImpl, creating the delegate only once.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// JNI keeps ownership of the incoming references, so DoNotTransfer is used.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.LandingAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// The virtual call means a managed override, if any, handles the add.
			__this.AnimateAddImpl (holder);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// Must match the Java method's name and JNI signature, or the method is not found.
			const string __id = "animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A zero handle stands for a null holder on the Java side.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the holder reachable until the JNI call completes, so its Java reference
				// is not freed while only the raw handle is being used.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Lazily created delegate used when Java calls animateRemoveImpl.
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
		/// Java entry for removal, using the same conversion of handles to objects as the add
		/// callback before calling the virtual AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.LandingAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
				// A null holder is passed as a zero handle.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the holder alive through the call.
				GC.KeepAlive (holder);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='LandingAnimator']/constructor[@name='LandingAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe LandingAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound, as in the no-argument
			// constructor.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast works only for interpolators deriving from Java.Lang.Object and throws
				// InvalidCastException otherwise. Null becomes a zero handle.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				// Chooses the Java constructor that takes an android.view.animation.Interpolator.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Keeps the interpolator reachable until the Java constructor has run with its
				// handle.
				GC.KeepAlive (interpolator);
			}
		}

	}
}
