/*
 * Gives C# access to a Java RecyclerView item animator by wrapping a JNI handle and routing calls
 * both ways. Construction first checks whether a Java object is already bound, and otherwise
 * creates one in two steps and takes ownership of its reference. AnimateAddImpl and
 * AnimateRemoveImpl send the holder's handle into the Java methods, and the n_ callbacks carry
 * calls from Java back to those virtual C# methods. All lookups go through one static _members
 * table keyed by the Java class name.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Java.Interop;
using Java.Lang;

namespace RecyclerViewAnimators.Animators
{
	/// <summary>
	/// DoNotGenerateAcw marks this as a wrapper over an existing Java class; the string is the JNI
	/// class name used for lookups.
	/// </summary>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/ScaleInTopAnimator", DoNotGenerateAcw = true)]
	public class ScaleInTopAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Shadows the base class_ref with the JNI class handle for this Java class, read from
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Each override here returns data from this type's _members so calls are resolved on this
		/// class, not on BaseItemAnimator.
		/// </summary>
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
		/// Called when Java already holds the object; only wraps the given reference under the
		/// given ownership mode.
		/// </summary>
		protected ScaleInTopAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Static, so one table serves all instances and lives for the life of the type.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("jp/wasabeef/recyclerview/animators/ScaleInTopAnimator", typeof (ScaleInTopAnimator));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='ScaleInTopAnimator']/constructor[@name='ScaleInTopAnimator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScaleInTopAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means the wrapper is already tied to a Java object, so creation is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Allocation and construction are split; this first step yields a reference for the
			// runtime type returned by GetType().
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The wrapper takes over the local reference before the Java constructor runs in
			// FinishCreateInstance.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='ScaleInTopAnimator']/constructor[@name='ScaleInTopAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe ScaleInTopAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				
				// Argument array sized 1 for the one Interpolator parameter.
				var __args = stackalloc JniArgumentValue [1];
				// Null maps to a zero handle, i.e. Java null.
				__args [0] = new JniArgumentValue (((object) interpolator) == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Keeps interpolator from being collected while Java still works with its handle.
				GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for Java calls to animateAddImpl; stays null until first requested.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Connector getter referenced by name in the Register attribute below; builds the delegate
		/// once around n_AnimateAddImpl.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Converts the Java receiver and holder handles to managed objects without owning them,
		/// then dispatches to the virtual method so C# overrides run.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// The receiver is asserted non-null, since Java calls this only on a live instance.
			global::RecyclerViewAnimators.Animators.ScaleInTopAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.ScaleInTopAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl (holder);
		}

		[Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Calls Java animateAddImpl on this instance; the string gives name and signature
				// for the lookup in _members.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Holds the holder wrapper alive until the call above has returned.
				GC.KeepAlive (holder);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate cache for animateRemoveImpl, filled by its getter.
		/// </summary>
		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Creates the delegate on first request and returns the cached one after that.
		/// </summary>
		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Route from Java's animateRemoveImpl to the managed AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.ScaleInTopAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.ScaleInTopAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}

		[Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Java receives the holder's handle, or null when holder is null.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}
	}
}
