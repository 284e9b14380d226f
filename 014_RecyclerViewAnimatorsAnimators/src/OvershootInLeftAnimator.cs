/*
 * Presents a Java item-animator class, named in the Register attribute, to C# as a subclass of
 * BaseItemAnimator. A public constructor allocates the Java object, binds the handle to the
 * managed instance, and then runs a Java constructor that takes either nothing or one float. The
 * protected constructor adopts an object that already exists on the Java side. AnimateAddImpl and
 * AnimateRemoveImpl forward to Java over JNI. Java's own calls come back through the static n_
 * callbacks, which resolve the managed peer and call the virtual methods, so C# overrides apply.
 * The static _members table is shared by all of these paths.
 */
using ARecyclerViewViewHolder = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;
using ARecyclerViewViewHolder_ = global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;

using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	/// <java-name>
	/// jp/wasabeef/recyclerview/animators/OvershootInLeftAnimator
	/// </java-name>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/OvershootInLeftAnimator", DoNotGenerateAcw=true)]
	public class OvershootInLeftAnimator : global::RecyclerViewAnimators.Animators.BaseItemAnimator {
		/// <summary>
		/// Hides the base class_ref with this type's JNI class handle.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points lookups at this class's member table, so signatures resolve on this Java class
		/// instead of the base.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Paired with ThresholdType, this identifies the Java class and managed type of this
		/// wrapper. A managed subclass gets non-virtual calls to this class's Java method, so a
		/// base call from its override does not recurse.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Created once, this links the Java class name to this managed type and serves the
		/// signature-keyed lookups below.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new Android.Runtime.XAPeerMembers ("jp/wasabeef/recyclerview/animators/OvershootInLeftAnimator", typeof (OvershootInLeftAnimator));

		/// <summary>
		/// Adopts an existing Java object; the handle and ownership pass to the base and no new
		/// object is allocated.
		/// </summary>
		protected OvershootInLeftAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (
				javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='OvershootInLeftAnimator']/constructor[@name='OvershootInLeftAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe OvershootInLeftAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns when the base already holds a Java object, for example one Java created
			// itself, so the managed instance never ends up with two.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() lets a managed subclass be allocated as its own Java type.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is attached first so that managed callbacks from the Java constructor
			// find this instance; the local reference is taken over by the instance.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate for Java calls of animateAddImpl, made on first use.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on AnimateAddImpl names this getter so the runtime can connect
		/// the Java method to n_AnimateAddImpl, and the delegate is created once and reused.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// DoNotTransfer, because JNI owns these references while the call lasts.
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.OvershootInLeftAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// The virtual call lets a managed override run.
			__this.AnimateAddImpl (holder);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// Java method name and JNI signature, which must match the Java declaration.
			const string __id = "animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder is sent as a zero handle, which is null in Java.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the holder reachable until the call returns, so its reference is not
				// released while the raw handle is in use.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate for Java calls of animateRemoveImpl, made on first use.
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
		/// Java entry for removal, which converts the handles like the add callback and then calls
		/// the virtual AnimateRemoveImpl.
		/// </summary>
		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::RecyclerViewAnimators.Animators.OvershootInLeftAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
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
				// A null holder becomes a zero handle.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the holder alive through the JNI call.
				GC.KeepAlive (holder);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='jp.wasabeef.recyclerview.animators']/class[@name='OvershootInLeftAnimator']/constructor[@name='OvershootInLeftAnimator' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register (".ctor", "(F)V", "")]
		public unsafe OvershootInLeftAnimator (float mTension) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already bound, as in the no-argument
			// constructor.
			if (Handle != IntPtr.Zero)
				return;

			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// mTension is passed by value as a JNI float, so there is no object to keep alive and
			// no try/finally is needed.
			__args [0] = new JniArgumentValue (mTension);
			// The "(F)V" signature selects the Java constructor that takes a single float.
			var __r = _members.InstanceMethods.StartCreateInstance ("(F)V", GetType (), __args);
			// The handle is bound before the constructor runs, so callbacks from it reach this
			// instance.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(F)V", this, __args);
		}

	}
}
