/*
 * Wraps a Java item animator class so C# code can create it and call its animation hooks across
 * JNI. The static _members table names the Java class and resolves every constructor and method
 * used here. Constructors create and bind a Java object unless one is already attached. The two
 * Impl overrides pass a view holder to Java, and the matching n_ callbacks let Java invoke the C#
 * versions, whose delegates are built lazily by the getters named in the Register attributes.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Java.Interop;
using Java.Lang;

namespace RecyclerViewAnimators.Animators
{
	/// <summary>
	/// Links this type to its Java class by JNI name; DoNotGenerateAcw means no Java class is
	/// produced for it.
	/// </summary>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/SlideInDownAnimator", DoNotGenerateAcw = true)]
	public class SlideInDownAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Returns this class's JNI handle; new hides the base property of the same name.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the runtime look members up on this Java class through this type's table.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Supplies this class's Java handle and managed type to the base; both come from _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Adopts an existing Java reference instead of creating an object.
		/// </summary>
		protected SlideInDownAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One table for the type, mapping the Java class to SlideInDownAnimator.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("jp/wasabeef/recyclerview/animators/SlideInDownAnimator", typeof (SlideInDownAnimator));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='SlideInDownAnimator']/constructor[@name='SlideInDownAnimator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe SlideInDownAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Stops here when a Java object is already attached, so one wrapper never ends up with
			// two.
			if (Handle != IntPtr.Zero)
				return;

			// Makes the Java object for the actual runtime type using the no-argument signature.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Ownership of the local reference passes to this wrapper; it must be set before the
			// constructor step below.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='SlideInDownAnimator']/constructor[@name='SlideInDownAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe SlideInDownAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				
				// Stack space for the one constructor argument.
				var __args = stackalloc JniArgumentValue [1];
				// The interpolator's handle, or zero when it is null, is what Java receives.
				__args [0] = new JniArgumentValue (((object) interpolator) == null ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/animation/Interpolator;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/animation/Interpolator;)V", this, __args);
			} finally {
				// Prevents the interpolator wrapper from being collected before construction
				// finishes or fails.
				GC.KeepAlive (interpolator);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Delegate for Java calls to animateAddImpl; null until built.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Lazily builds and caches the delegate; the Register attribute on AnimateAddImpl names
		/// this method.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java calls arrive here: handles are resolved to managed objects without taking
		/// ownership, then the C# virtual method is called.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.SlideInDownAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.SlideInDownAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl (holder);
		}

		/// <summary>
		/// Binds AnimateAddImpl to Java animateAddImpl with its signature and connector getter.
		/// </summary>
		[Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Forwards the call into the Java method on this instance.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Keeps holder reachable until Java is done with its handle.
				GC.KeepAlive (holder);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for animateRemoveImpl.
		/// </summary>
		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning restore 0169

		/// <summary>
		/// Builds the delegate once and then keeps returning it.
		/// </summary>
		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Dispatches a Java animateRemoveImpl call to the managed AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::RecyclerViewAnimators.Animators.SlideInDownAnimator __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.SlideInDownAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}

		[Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			try {
				
				var __args = stackalloc JniArgumentValue [1];
				// A null holder becomes a zero handle, so Java sees null.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}
	}
}
