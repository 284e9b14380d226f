/*
 * Exposes a Java item animator class to C# by forwarding each call across JNI, and lets C#
 * subclasses override its hooks so that Java calls reach managed code. Each Java method has a
 * public wrapper: it packs the arguments into a stack array of JniArgumentValue, calls the Java
 * method by its name-and-signature key through _members, and wraps any returned object as a
 * ViewPropertyAnimatorCompat. Each wrapper's Register attribute names a static Get...Handler
 * method. The runtime calls that method to get a cached delegate to a static n_ callback, which
 * turns raw JNI pointers back into managed objects and calls the virtual C# method. All members
 * share the one static _members table, which is keyed to the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elretia.Itemanimators {
	/// <summary>
	/// DoNotGenerateAcw=true stops the build from emitting a Java callable wrapper for this type,
	/// because the Java class named here already exists. The name must match the string given to
	/// XAPeerMembers below.
	/// </summary>
	[global::Android.Runtime.Register ("com/elretia/itemanimators/ScaleYAnimator", DoNotGenerateAcw=true)]
	public class ScaleYAnimator : global::Com.Elretia.Itemanimators.BaseScaleAnimator {
		/// <summary>
		/// One per-type table of JNI class and method lookups, shared by every wrapper and property
		/// here. typeof(ScaleYAnimator) records the managed type that pairs with the Java class,
		/// and the invoke helpers compare an instance against it to choose how to dispatch.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/ScaleYAnimator", typeof (ScaleYAnimator));

		/// <summary>
		/// Declared new so it hides the base class's class_ref and yields the JNI class handle of
		/// this Java class rather than the base Java class.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's table, and not the base's, is what lets the invoke helpers tell a
		/// plain ScaleYAnimator apart from a managed subclass.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the runtime the Java class and managed type where
		/// this binding sits. Both read from _members, so they always agree with the class name
		/// passed to it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// The runtime uses this when it wraps a Java object that already exists. transfer says
		/// whether this peer takes over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected ScaleYAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Maps to the Java no-argument constructor, whose JNI signature ()V takes nothing and
		/// returns void.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ScaleYAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes IntPtr.Zero, so Handle is normally zero here. It is already set
			// when the Java side built the object and the runtime is attaching this managed peer;
			// creating a second Java object then would leave the first without a peer.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than typeof(ScaleYAnimator) makes a C# subclass allocate its own
			// Java class, so Java calls on it reach the subclass's overrides.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The peer takes ownership of the local reference from the allocation. From here the
			// object has a usable Handle, even though the Java constructor has not run yet.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java ()V constructor on the object already allocated. It must follow
			// SetHandle because it invokes through this peer's handle.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Caches the delegate handed to JNI for Java-to-C# calls of addAnimation. Keeping it in a
		/// static field stops it from being collected while Java still holds its native function
		/// pointer.
		/// </summary>
		static Delegate cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Reached only by its name in the Register attribute, when the runtime registers native
		/// methods for a managed subclass. The first call builds the delegate, and later calls
		/// return the cached one.
		/// </summary>
		static Delegate GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// CreateDelegate wraps the callback so that managed exceptions are dealt with before
			// they cross back into Java. The cast picks a delegate shape matching n_AddAnimation:
			// three pointers in, one pointer out.
			if (cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java calls this when addAnimation runs on an object whose managed peer overrides it.
		/// jnienv is the calling thread's JNI environment; native__this and native_holder are local
		/// references owned by the Java caller.
		/// </summary>
		static IntPtr n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// DoNotTransfer is used because these local references belong to the Java frame, which
			// releases them when it returns. The trailing ! only silences the nullable warning.
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null native_holder from Java becomes a null holder and is passed to the override
			// as is.
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// A virtual call, so a C# subclass's override runs here. If that override calls
			// base.AddAnimation, the wrapper below sends the call on to the Java implementation.
			var __ret = __this.AddAnimation (holder);
			// Turns the managed result into a new local reference that the Java caller owns; a
			// null result becomes a null reference.
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Links this method to the Java method addAnimation, to its JNI signature (ViewHolder in,
		/// ViewPropertyAnimatorCompat out) and to the handler above. Changing any of the three
		/// strings cuts the link between Java calls and this C# method.
		/// </summary>
		[global::Android.Runtime.Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// The try/finally keeps holder reachable even when the Java call throws.
			try {
				// stackalloc keeps the one-slot argument array off the heap. It only lives until
				// this method returns, which is long enough because the JNI call is synchronous.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder goes to Java as a null reference. Otherwise the cast reads the JNI
				// handle of the managed wrapper.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// The key is name plus JNI signature, looked up once and cached in _members. The
				// call is dispatched virtually when this is exactly a ScaleYAnimator. For a
				// managed subclass it goes non-virtually to the Java implementation, so a base
				// call from an override does not loop back into the override.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// TransferLocalRef hands the returned local reference to the managed wrapper,
				// which then owns and releases it.
				return global::Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Without KeepAlive, holder could be collected once its Handle was read, and its
				// finalizer could release that reference before Java used it.
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for the addAnimationCleanup callback, kept static for the same lifetime
		/// reason as the addAnimation cache.
		/// </summary>
		static Delegate cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// Built lazily on the first request, with a void-returning shape (three pointers in,
			// nothing out) to match n_AddAnimationCleanup.
			if (cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// A void callback, so no local reference has to be made for a result.
		/// </summary>
		static void n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// Dispatches virtually, so any C# override of AddAnimationCleanup runs instead of the
			// wrapper below.
			__this.AddAnimationCleanup (holder);
		}
#pragma warning restore 0169

		/// <summary>
		/// Its connector names the handler above, which is how a Java call to addAnimationCleanup
		/// finds a C# override.
		/// </summary>
		[global::Android.Runtime.Register ("addAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public virtual unsafe void AddAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// InvokeVirtualVoidMethod returns nothing. A Java exception raised by the method
				// surfaces as a managed exception once the finally block has run.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for Java-to-C# calls of addAnimationPrepare.
		/// </summary>
		static Delegate cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// Same lazy build as the other handlers, with the void shape matching
			// n_AddAnimationPrepare.
			if (cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// The peer lookup again uses DoNotTransfer, because native__this stays owned by the
			// Java frame.
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// The prepare step hands back no value, so nothing needs converting after the call.
			__this.AddAnimationPrepare (holder);
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides a member of BaseScaleAnimator; the Register strings tie it to the Java
		/// addAnimationPrepare method.
		/// </summary>
		[global::Android.Runtime.Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void AddAnimationPrepare (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Uses the same dispatch choice as the other wrappers, so a subclass's base call
				// reaches Java rather than recursing.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for Java-to-C# calls of changeAnimationCleanup.
		/// </summary>
		static Delegate cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Same shape as the other one-argument void callbacks: convert both pointers, then call
		/// the virtual method.
		/// </summary>
		static void n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationCleanup (holder);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to the Java method changeAnimationCleanup, which takes one ViewHolder and returns
		/// void.
		/// </summary>
		[global::Android.Runtime.Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Only holder is sent; the instance itself goes as this, so a single argument slot
				// is enough.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeAnimationPrepare1, the one callback here that returns a float.
		/// </summary>
		static Delegate cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_F) n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// The float goes straight back to Java. Primitives cross JNI by value, so unlike the
		/// object-returning callbacks no reference conversion is needed.
		/// </summary>
		static float n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.ChangeAnimationPrepare1 (holder);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// The JNI signature ends in F, so the Java method returns a float; that must agree with
		/// the Single invoke used below.
		/// </summary>
		[global::Android.Runtime.Register ("changeAnimationPrepare1", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", "GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe float ChangeAnimationPrepare1 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// InvokeVirtualSingleMethod returns the Java float as a C# float with no wrapper
				// object.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod ("changeAnimationPrepare1.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeAnimationPrepare2, the only callback here that takes a
		/// primitive argument.
		/// </summary>
		static Delegate cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler ()
		{
			// The shape has three pointers and then a float in, nothing out, matching
			// n_ChangeAnimationPrepare2.
			if (cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F == null)
				cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLF_V) n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F);
			return cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
		}

		/// <summary>
		/// prevValue arrives as a plain float rather than a JNI reference, so it needs no GetObject
		/// conversion.
		/// </summary>
		static void n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, float prevValue)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare2 (holder, prevValue);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (ViewHolder, F)V: one object and one float, no result.
		/// </summary>
		[global::Android.Runtime.Register ("changeAnimationPrepare2", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", "GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler")]
		public override unsafe void ChangeAnimationPrepare2 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, float prevValue)
		{
			try {
				// Two slots, whose order must match the JNI signature, ViewHolder first and then
				// F.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// The float is stored directly in the slot. Only holder needs KeepAlive below,
				// since a float has no handle that could be released.
				__args [1] = new JniArgumentValue (prevValue);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationPrepare2.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for Java-to-C# calls of changeAnimationPrepare3.
		/// </summary>
		static Delegate cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Built like the other one-argument void callbacks; it converts holder and forwards to the
		/// virtual method.
		/// </summary>
		static void n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare3 (holder);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to the Java method changeAnimationPrepare3, which takes one ViewHolder and returns
		/// void.
		/// </summary>
		[global::Android.Runtime.Register ("changeAnimationPrepare3", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationPrepare3 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationPrepare3.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeNewAnimation, which returns an animator object like
		/// addAnimation does.
		/// </summary>
		static Delegate cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Returns a new local reference made from the managed result, which the Java caller then
		/// owns.
		/// </summary>
		static IntPtr n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.ChangeNewAnimation (holder);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Shares its return type, ViewPropertyAnimatorCompat, with AddAnimation,
		/// ChangeOldAnimation and RemoveAnimation.
		/// </summary>
		[global::Android.Runtime.Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// The returned local reference is transferred into the managed wrapper, as in
				// AddAnimation.
				return global::Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeOldAnimation, the only callback here with two object arguments.
		/// </summary>
		static Delegate cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler ()
		{
			// The shape takes four pointers (env, this, holder, changeInfo) and returns one,
			// matching n_ChangeOldAnimation.
			if (cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ == null)
				cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_);
			return cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
		}

		static IntPtr n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, IntPtr native_changeInfo)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// changeInfo is typed only as java.lang.Object in the JNI signature, so it is wrapped
			// as a plain Java.Lang.Object. Code that needs its concrete type has to cast it.
			var changeInfo = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_changeInfo, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.ChangeOldAnimation (holder, changeInfo);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature takes a ViewHolder and a java.lang.Object and returns a
		/// ViewPropertyAnimatorCompat.
		/// </summary>
		[global::Android.Runtime.Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, global::Java.Lang.Object? changeInfo)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// changeInfo is nullable in the C# signature, and a null value goes to Java as a
				// null reference.
				__args [1] = new JniArgumentValue ((changeInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) changeInfo).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				return global::Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (holder);
				// Both reference arguments get KeepAlive, since either wrapper's finalizer could
				// otherwise release its handle during the call.
				global::System.GC.KeepAlive (changeInfo);
			}
		}

		/// <summary>
		/// Delegate cache for removeAnimation, the object-returning call for removed items.
		/// </summary>
		static Delegate cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Follows the same path as n_AddAnimation: convert the pointers, call the virtual method,
		/// then return a local reference.
		/// </summary>
		static IntPtr n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			var __ret = __this.RemoveAnimation (holder);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to the Java method removeAnimation, which takes one ViewHolder and returns a
		/// ViewPropertyAnimatorCompat.
		/// </summary>
		[global::Android.Runtime.Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// The returned local reference becomes owned by the new managed wrapper.
				return global::Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for removeAnimationCleanup, the last callback in this class.
		/// </summary>
		static Delegate cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// A void callback; it forwards holder to the virtual method and returns nothing to Java.
		/// </summary>
		static void n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.ScaleYAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAnimationCleanup (holder);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to the Java method removeAnimationCleanup, which takes one ViewHolder and returns
		/// void.
		/// </summary>
		[global::Android.Runtime.Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void RemoveAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// KeepAlive holds holder until the Java call has returned, as in every other
				// wrapper here.
				global::System.GC.KeepAlive (holder);
			}
		}

	}
}
