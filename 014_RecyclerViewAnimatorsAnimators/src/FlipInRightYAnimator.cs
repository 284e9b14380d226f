/*
 * Wraps a Java item-animator class, registered under the Java name in the Register attribute, as a
 * C# subclass of BaseItemAnimator so it can be created and overridden from managed code. A public
 * constructor creates the Java object through JNI and binds its handle to the new managed
 * instance, while the protected constructor wraps an object that already exists on the Java side.
 * Managed calls to AnimateAddImpl and AnimateRemoveImpl go through JNI to the Java methods. Calls
 * made by Java come back through the static n_ callbacks, which find the managed peer and call the
 * same virtual methods, so a C# override runs either way. Every lookup goes through the one static
 * _members table.
 */
using ARecyclerViewViewHolder = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;
using ARecyclerViewViewHolder_ = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	/// <java-name>
	/// jp/wasabeef/recyclerview/animators/FlipInRightYAnimator
	/// </java-name>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/FlipInRightYAnimator", DoNotGenerateAcw=true)]
	public class FlipInRightYAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Hides the base class's class_ref with the JNI class handle of this Java type, read from
		/// the shared _members table.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own member table makes constructor and method lookups resolve
		/// against this Java class instead of the base animator's.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this tells the runtime which Java class and managed type
		/// the wrapper stands for. When the instance is a managed subclass, virtual calls are
		/// dispatched non-virtually to this class's Java method, so a subclass override that calls
		/// base does not loop back into itself.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Built once per type, this maps the Java class name to this managed type and serves the
		/// constructor and method lookups keyed by the signature strings below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new Android.Runtime.XAPeerMembers ("jp/wasabeef/recyclerview/animators/FlipInRightYAnimator", typeof (FlipInRightYAnimator));

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; the handle and its
		/// ownership go straight to the base, and no new Java instance is created.
		/// </summary>
		protected FlipInRightYAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (
				javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='FlipInRightYAnimator']/constructor[@name='FlipInRightYAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe FlipInRightYAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the base has already bound this instance to a Java object,
			// for example when Java constructed it and activated the managed peer. Creating
			// another here would give two Java objects for one managed one.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass have its own Java type allocated instead
			// of this one.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is set before the Java constructor runs, so any callback the constructor
			// makes into managed code finds this peer. TransferLocalRef lets the instance take
			// over the local reference and release it.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object allocated above.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for calls of animateAddImpl from Java; it stays null until the runtime
		/// first asks for the handler.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// This getter is named in the Register attribute on AnimateAddImpl, so the runtime can
		/// bind the Java method to n_AnimateAddImpl. The delegate is created on the first request
		/// and reused after that.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// DoNotTransfer is used because JNI still owns these references for the duration of
			// the call.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInRightYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// Calling the virtual method lets a managed subclass override be the code that runs.
			__this.AnimateAddImpl (holder);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// The key joins the Java method name and its JNI signature, and it must match the Java
			// declaration for the method to be found.
			const string __id = "animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the managed holder reachable until the JNI call returns, so its Java
				// reference cannot be released while only the raw handle is in use.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for calls of animateRemoveImpl from Java, filled in the same way as the
		/// add handler.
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
		/// Entry point from Java for removal, following the same handle-to-object steps as the add
		/// callback before it calls the virtual AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.FlipInRightYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
				// Null is passed as a zero handle here too.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the holder alive through the JNI call.
				GC.KeepAlive (holder);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='FlipInRightYAnimator']/constructor[@name='FlipInRightYAnimator' and count(parameter)=1 and parameter[1][@type='android.view.animation.Interpolator']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe FlipInRightYAnimator (global::Android.Views.Animations.IInterpolator interpolator) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early for the same reason as the no-argument constructor.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast requires the interpolator to derive from Java.Lang.Object, and any
				// other implementation throws InvalidCastException. A null interpolator reaches
				// Java as null.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) interpolator).Handle);
				// This signature selects the Java constructor that takes an
				// android.view.animation.Interpolator.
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
