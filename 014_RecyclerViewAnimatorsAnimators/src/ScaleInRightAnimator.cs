/*
 * Exposes a Java item animator class to C# by holding a JNI handle to a Java instance and
 * forwarding calls across the bridge. Both public constructors create the Java object through the
 * static _members table and bind its handle to this wrapper before anything else can use it. Calls
 * from C# to AnimateAddImpl and AnimateRemoveImpl pass the view holder's handle on to the Java
 * method with the matching signature. Calls coming from Java arrive through the n_ callbacks,
 * which look up the managed objects and dispatch to the virtual C# methods. The Register
 * attributes tie each Java signature to the getter that supplies its callback delegate.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Java.Interop;
using Java.Lang;

namespace RecyclerViewAnimators.Animators
{
	/// <summary>
	/// Names the Java class this type stands for; every JNI lookup below uses that class through
	/// _members.
	/// </summary>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/ScaleInRightAnimator", DoNotGenerateAcw = true)]
	public class ScaleInRightAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Hides the base class_ref, so code using this type gets the JNI class handle of this Java
		/// class rather than BaseItemAnimator's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's own table makes member lookups resolve against this Java class
		/// instead of the base class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base runtime this Java class and this managed
		/// type; both read from _members, so they always describe the same pair.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists: the handle and ownership mode go straight to
		/// the base, and no new Java object is made.
		/// </summary>
		protected ScaleInRightAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Shared by every instance; pairs the Java class name with this managed type and is the
		/// table through which each constructor and method below is found by name and signature.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("jp/wasabeef/recyclerview/animators/ScaleInRightAnimator", typeof (ScaleInRightAnimator));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='ScaleInRightAnimator']/constructor[@name='ScaleInRightAnimator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScaleInRightAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already bound to this instance, Handle is nonzero and no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance makes the Java object for GetType(), which may be a managed
			// subclass, using the no-argument signature.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef hands the returned reference to this wrapper; it is bound before
			// FinishCreateInstance so the constructor call has a target.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='ScaleInRightAnimator']/constructor[@name='ScaleInRightAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe ScaleInRightAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				
				// One stack slot, matching the single Interpolator parameter in the JNI signature.
				var __args = stackalloc JniArgumentValue [1];
				// A null interpolator becomes a zero handle, which Java sees as null; otherwise
				// the cast requires a Java-backed object.
				__args [0] = new JniArgumentValue (((object) interpolator) == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Java received only the raw handle, so this keeps the interpolator wrapper alive
				// until both creation steps end, even if one throws.
				GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Holds the callback delegate for animateAddImpl; null until its getter first runs.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Named by the Register attribute on AnimateAddImpl; creates the delegate on first call
		/// and reuses it after. The check and store are not locked.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java-to-C# entry: both handles become managed wrappers without taking ownership, then
		/// the virtual AnimateAddImpl runs, so a C# override is reached.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.ScaleInRightAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.ScaleInRightAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null holder from Java stays null and is passed on unchanged.
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl (holder);
		}

		[Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Invokes the Java method on this object's handle with the holder as its one
				// argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Keeps holder alive until the JNI call returns, since only its handle crossed
				// over.
				GC.KeepAlive (holder);
			}
		}

#pragma warning disable 0169
		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Same path as the add callback, but ends in AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.ScaleInRightAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.ScaleInRightAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}

		[Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				// A null holder is sent as a zero handle, so Java receives null.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}
	}
}
