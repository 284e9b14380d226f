/*
 * Binds a Java item-animator class so managed code can create it and call its animation methods
 * through JNI, and so Java can call back into managed overrides of those methods. Each Java method
 * is covered by four members: a cached delegate field, a static getter that builds that delegate
 * on first use, a static n_ callback that turns raw JNI handles into managed objects and calls the
 * virtual C# method, and the public method that packs arguments and invokes the Java method. The
 * static _members instance is the shared cache of the JNI class and method lookups that every
 * member below goes through. Arguments coming from Java are wrapped without taking ownership,
 * while objects returned by Java are wrapped with ownership of the returned local reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elretia.Itemanimators {
    /// <summary>
    /// Maps this type to the named Java class. DoNotGenerateAcw=true means no Java wrapper class is
    /// produced for this type itself, because the Java class already exists.
    /// </summary>
    [global::Android.Runtime.Register ("com/elretia/itemanimators/DefaultAnimator", DoNotGenerateAcw=true)]
    [global::Java.Interop.JavaTypeParameters (new [] {"T"})]
    public class DefaultAnimator : global::Com.Elretia.Itemanimators.BaseItemAnimator {
	// One per-type cache keyed by the Java class name; class_ref, ThresholdClass and every method
	// call resolve their JNI class and method IDs through it.
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/DefaultAnimator", typeof (DefaultAnimator));

	// Metadata.xml XPath class reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']"
	internal new static IntPtr class_ref {
		get {
			// Returns the JNI class handle for this Java class; `new` hides the base type's
			// class_ref, so code in this type resolves to this class, not the parent's.
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	// Returning this type's own members makes calls made through base-class code bind against this
	// Java class and its method IDs.
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	// Together with ThresholdType, this tells the binding runtime which exact managed type these
	// bindings were written for, so it can tell a direct instance from a managed subclass.
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Wraps an existing Java object; transfer decides whether this wrapper takes over the passed
	// reference or leaves it with the caller.
	protected DefaultAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/constructor[@name='DefaultAnimator' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe DefaultAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// A handle is already set when the managed peer is being attached to a Java object that
		// already exists, so creating a second Java object must be skipped.
		if (Handle != IntPtr.Zero)
			return;

		const string __id = "()V";
		// Passing GetType() lets a managed subclass get an instance of its own Java counterpart
		// instead of the base Java class; "()V" selects the no-argument Java constructor.
		var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
		// Binds this wrapper to the new object and takes over the local reference. It must come
		// before FinishCreateInstance so the peer is already linked if the Java constructor calls
		// an overridden method.
		SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
		// Completes construction of the Java object started above, using the same constructor
		// signature.
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}

	// Cached native-callback delegate for addAnimation; null until the getter below first runs,
	// then reused.
	static Delegate cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// The runtime uses the getter named in the Register attribute to fetch the native callback
	// when a managed subclass overrides AddAnimation. JNINativeWrapper wraps n_AddAnimation so
	// managed exceptions are handled at the JNI boundary.
	static Delegate GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		// Check-then-assign builds the wrapper once in the normal case and returns the same
		// delegate on later calls.
		if (cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Java calls this when a managed subclass overrides addAnimation: both handles are wrapped
	// with DoNotTransfer because Java still owns them, then the virtual C# method runs and its
	// result is handed back as a new local reference for Java to own.
	static IntPtr n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.ToLocalJniHandle (__this.AddAnimation (holder));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='addAnimation' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Method name plus JNI signature; _members uses this exact string to look up and cache the
		// method ID, so it must match the Java declaration.
		const string __id = "addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
		try {
			// One stack slot per Java parameter; a null holder is sent as a null Java reference
			// (IntPtr.Zero) rather than failing here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Virtual dispatch runs the most-derived Java implementation for a direct instance.
			// For a managed subclass that calls base, the runtime uses the threshold members to
			// call this class's Java code directly instead of looping back into the override.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The managed wrapper takes ownership of the returned local reference; a null Java
			// result becomes null here.
			return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps holder reachable until the call returns, so its Java reference is not released
			// while Java is still using the raw handle passed in __args.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for addAnimationCleanup, created once on first request.
	static Delegate cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback when a managed subclass overrides AddAnimationCleanup, reusing
	// the cached delegate after the first call.
	static Delegate GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Java-to-managed entry for addAnimationCleanup: wraps this and holder without taking
	// ownership, then calls the virtual method. Nothing is returned, so no reference is handed
	// back.
	static void n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		__this.AddAnimationCleanup (holder);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='addAnimationCleanup' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("addAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public virtual unsafe void AddAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Must match the Java name and the void-returning signature exactly, or the method ID
		// lookup fails.
		const string __id = "addAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
		try {
			// A null holder goes across as IntPtr.Zero; whatever the Java side does with a null is
			// up to that code.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Void call, so there is no returned reference to wrap. Dispatch follows the same
			// threshold rule as AddAnimation.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Holds holder alive for the length of the JNI call that uses its handle.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for addAnimationPrepare, created once on first request.
	static Delegate cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback when a managed subclass overrides AddAnimationPrepare.
	static Delegate GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Java-to-managed entry for addAnimationPrepare: wraps both handles without ownership and runs
	// the possibly overridden C# method.
	static void n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		__this.AddAnimationPrepare (holder);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='addAnimationPrepare' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe void AddAnimationPrepare (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Lookup key pairing the Java name addAnimationPrepare with its void signature taking one
		// ViewHolder.
		const string __id = "addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The holder's handle, or IntPtr.Zero for null, is the single argument.
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Virtual void invocation through the shared member cache; base calls from a managed
			// override go straight to the Java implementation.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Prevents holder from being collected mid-call while Java holds only its raw handle.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for changeAnimationCleanup, created once on first request.
	static Delegate cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback when a managed subclass overrides ChangeAnimationCleanup.
	static Delegate GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Wraps the Java-owned handles with DoNotTransfer and forwards to ChangeAnimationCleanup;
	// nothing is returned.
	static void n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		__this.ChangeAnimationCleanup (holder);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='changeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe void ChangeAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Exact Java name and void signature used for the method ID lookup.
		const string __id = "changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Same dispatch path as the other void methods; only the method ID differs.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Keeps holder alive until the Java call has finished with its handle.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for changeNewAnimation, created once on first request.
	static Delegate cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback, typed to return a handle, when a managed subclass overrides
	// ChangeNewAnimation.
	static Delegate GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Wraps the handles, calls ChangeNewAnimation, and returns its animator to Java as a fresh
	// local reference.
	static IntPtr n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.ToLocalJniHandle (__this.ChangeNewAnimation (holder));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='changeNewAnimation' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Signature ends in ViewPropertyAnimatorCompat, so the call below uses the
		// object-returning invoke.
		const string __id = "changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Object-returning virtual invoke; the result handle is a local reference wrapped on
			// the next line.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Takes ownership of the returned local reference; a null result from Java yields
			// null.
			return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps holder alive for the length of the call.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for the two-argument changeOldAnimation callback, created once on first
	// request.
	static Delegate cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
#pragma warning disable 0169
	// The delegate type has one more IntPtr than the single-argument callbacks because Java passes
	// both holder and changeInfo.
	static Delegate GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler ()
	{
		if (cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ == null)
			cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_);
		return cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
	}

	// Wraps holder as a ViewHolder and changeInfo as a plain Java.Lang.Object, both without
	// ownership, then returns the override's animator as a new local reference.
	static IntPtr n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, IntPtr native_changeInfo)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		var changeInfo = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_changeInfo, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.ToLocalJniHandle (__this.ChangeOldAnimation (holder, changeInfo));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='changeOldAnimation' and count(parameter)=2 and parameter[1][@type='RecyclerView.ViewHolder'] and parameter[2][@type='Object']]"
	[Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
	public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, global::Java.Lang.Object changeInfo)
	{
		// The two-parameter signature (ViewHolder, Object) distinguishes this lookup key from the
		// one-parameter methods.
		const string __id = "changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
		try {
			// Two stack slots, in the Java parameter order: holder first, then changeInfo.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// changeInfo may be null and is then sent as IntPtr.Zero, just like a null holder.
			__args [1] = new JniArgumentValue (changeInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) changeInfo).Handle);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Takes ownership of the returned local reference, giving null for a null Java result.
			return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Both arguments are kept alive, since Java received raw handles for each.
			global::System.GC.KeepAlive (holder);
			global::System.GC.KeepAlive (changeInfo);
		}
	}

	// Cached delegate for removeAnimation, created once on first request.
	static Delegate cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback when a managed subclass overrides RemoveAnimation.
	static Delegate GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Wraps the Java-owned handles, calls RemoveAnimation, and hands its animator back as a new
	// local reference.
	static IntPtr n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.ToLocalJniHandle (__this.RemoveAnimation (holder));
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='removeAnimation' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Exact Java name and object-returning signature used for the method ID lookup.
		const string __id = "removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Object-returning virtual invoke following the same threshold rule as AddAnimation.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// Wraps the returned local reference with ownership; null stays null.
			return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Keeps holder reachable until Java is done with its handle.
			global::System.GC.KeepAlive (holder);
		}
	}

	// Cached delegate for removeAnimationCleanup, created once on first request.
	static Delegate cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
	// Supplies the native callback when a managed subclass overrides RemoveAnimationCleanup.
	static Delegate GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
	{
		if (cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
			cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
		return cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
	}

	// Wraps both handles without ownership and forwards to RemoveAnimationCleanup; nothing is
	// returned to Java.
	static void n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
	{
		var __this = global::Java.Lang.Object.GetObject<Com.Elretia.Itemanimators.DefaultAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var holder = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
		__this.RemoveAnimationCleanup (holder);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='DefaultAnimator']/method[@name='removeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='RecyclerView.ViewHolder']]"
	[Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
	public override unsafe void RemoveAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
	{
		// Exact Java name and void signature used for the method ID lookup.
		const string __id = "removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
			// Void virtual invoke; a base call from a managed override reaches the Java
			// implementation directly.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Keeps holder alive until the call returns.
			global::System.GC.KeepAlive (holder);
		}
	}

	}
}
