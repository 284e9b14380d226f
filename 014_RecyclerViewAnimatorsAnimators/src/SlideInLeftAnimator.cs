/*
 * Binds a Java item animator class to C# through JNI, with one static _members table resolving its
 * class, constructors and methods. A new instance first checks for an existing Java object and
 * otherwise creates one, binds the handle, then runs the Java constructor. AnimateAddImpl and
 * AnimateRemoveImpl send a view holder's handle into Java, while the n_ callbacks accept calls
 * from Java and forward them to those C# methods. Callback delegates are created on first use by
 * the getters named in the Register attributes.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Java.Interop;
using Java.Lang;

namespace RecyclerViewAnimators.Animators
{
	/// <summary>
	/// JNI name of the wrapped Java class; DoNotGenerateAcw tells the build this type wraps an
	/// existing Java class.
	/// </summary>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/SlideInLeftAnimator", DoNotGenerateAcw = true)]
	public class SlideInLeftAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// JNI class handle for this class, hiding the base class_ref.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's table makes member lookups target this class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this Java class and its managed type to the base class, both taken from
		/// _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists, with the ownership mode the caller gives.
		/// </summary>
		protected SlideInLeftAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Type-wide table linking the Java class name to SlideInLeftAnimator.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("jp/wasabeef/recyclerview/animators/SlideInLeftAnimator", typeof (SlideInLeftAnimator));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='SlideInLeftAnimator']/constructor[@name='SlideInLeftAnimator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe SlideInLeftAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Handle already set means a Java object is bound, so no new one is created.
			if (Handle != IntPtr.Zero)
				return;

			// First creation step: allocate the Java object for the runtime type.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The wrapper takes the reference before the Java constructor runs.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='SlideInLeftAnimator']/constructor[@name='SlideInLeftAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe SlideInLeftAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				
				// One argument slot for the interpolator.
				var __args = stackalloc JniArgumentValue [1];
				// Null becomes a zero handle; a non-null value must be a Java-backed object for
				// the cast to work.
				__args [0] = new JniArgumentValue (((object) interpolator) == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Keeps the interpolator wrapper alive until creation completes or throws.
				GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for animateAddImpl; null until first use.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Connector getter named in the Register attribute; creates the delegate once.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Resolves the receiver and holder from their handles without taking ownership, then calls
		/// the virtual C# method.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.SlideInLeftAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.SlideInLeftAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl (holder);
		}

		[Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Calls the Java animateAddImpl on this object with the holder's handle.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Keeps holder alive for the length of the JNI call.
				GC.KeepAlive (holder);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached callback delegate for animateRemoveImpl.
		/// </summary>
		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Returns the delegate, creating it on the first request.
		/// </summary>
		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Entry from Java for animateRemoveImpl; forwards to the managed method.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.SlideInLeftAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.SlideInLeftAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}

		[Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Java gets the holder's handle, or null for a null holder.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Holds holder reachable until the call returns.
				GC.KeepAlive (holder);
			}
		}
	}
}
