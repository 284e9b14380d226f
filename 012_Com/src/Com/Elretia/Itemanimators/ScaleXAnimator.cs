/*
 * Exposes the Java class com/elretia/itemanimators/ScaleXAnimator to C# and works in both
 * directions over JNI. A C# call packs its arguments into a stack array of JNI values, finds the
 * Java method by its name-and-signature string in the shared static _members table, invokes it,
 * and wraps any returned reference. In the other direction, the handler named in each Register
 * attribute returns a cached delegate to a static n_ method, which lets Java call into a C#
 * override. That n_ method turns the raw handles back into managed peers before calling the
 * virtual member. Every wrapper relies on _members and on the Java handle that the constructor
 * binds.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elretia.Itemanimators {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']"
	[global::Android.Runtime.Register ("com/elretia/itemanimators/ScaleXAnimator", DoNotGenerateAcw=true)]
	public partial class ScaleXAnimator : global::Com.Elretia.Itemanimators.BaseScaleAnimator {
		/// <summary>
		/// One shared table per class that caches the Java class reference and the method IDs
		/// looked up by each __id string. Every wrapper below resolves its target through it, so
		/// the class path here must match the Register attribute on the type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/ScaleXAnimator", typeof (ScaleXAnimator));

		/// <summary>
		/// Gives the raw JNI class handle for this Java class. The new modifier hides the base
		/// class's member of the same name, so code that reaches this type sees its own class, not
		/// the parent's.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="Deferred static constructor generation is preferred")]
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Overriding this points the base Java.Lang.Object machinery at this class's member table
		/// instead of the parent's. Calls made through this instance then resolve methods declared
		/// on ScaleXAnimator.
		/// </summary>
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this reports this class's Java class and managed type to
		/// the base runtime. The runtime compares them with the instance's actual type to tell the
		/// bound class apart from a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered in _members. Paired with ThresholdClass above, it gives the
		/// runtime both sides of the same class.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists and only a managed wrapper is needed around it.
		/// transfer says whether this wrapper takes over the incoming reference or leaves it with
		/// the caller.
		/// </summary>
		protected ScaleXAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/constructor[@name='ScaleXAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ScaleXAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the Java object was already created and bound before this
			// body ran, for example when Java itself constructed the object. Returning here stops
			// a second Java instance from being made and overwriting that binding.
			if (Handle != IntPtr.Zero)
				return;

			// The JNI signature of the Java no-argument constructor, which takes nothing and
			// returns void. It is the key for looking up the constructor in _members.
			const string __id = "()V";
			// Passes GetType() rather than this class, so a managed subclass gets an instance of
			// its own Java counterpart. That keeps its overrides reachable from Java.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// Binds the new Java reference to this wrapper before construction finishes.
			// TransferLocalRef hands ownership of the local reference to the wrapper, which then
			// manages it from here on.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction only after the handle is bound. Any call from Java back into
			// managed code during construction then finds this peer instead of creating another.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='addAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// Method name, a dot, then the JNI signature: it takes a RecyclerView.ViewHolder and
			// returns a ViewPropertyAnimatorCompat. A typo in this string makes the method lookup
			// fail at run time, not at compile time.
			const string __id = "addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				// Stack memory sized to the Java parameter count, which is one here. It needs no
				// heap allocation and is released when the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder is sent as a zero handle, which Java receives as null. Otherwise
				// its existing JNI handle is passed, and no new reference is created.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// When this instance is a managed subclass, the helper calls the ScaleXAnimator
				// Java code directly instead of dispatching virtually. An override that calls
				// base.AddAnimation therefore reaches Java and does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps the returned local reference and takes ownership of it, releasing the raw
				// reference. A null Java result comes back as null.
				return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed holder reachable until the Java call has returned. Without it,
				// the collector could finalize the holder and release its handle while Java still
				// uses it.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Caches the delegate that Java's native registration binds to n_AddAnimation. It is built
		/// once, so every registration receives the same instance.
		/// </summary>
		static Delegate? cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method through the third argument of the Register attribute
		/// above. It calls it when a managed subclass overrides AddAnimation and needs Java to
		/// route the call to C#.
		/// </summary>
		static Delegate GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// The null check builds the delegate lazily on first request. The cast fixes the
			// native shape to two pointers, one object argument and an object result, which
			// matches n_AddAnimation's parameters.
			if (cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Runs when Java invokes addAnimation on an object whose managed type overrides it. jnienv
		/// and native__this are the JNI environment and the Java receiver.
		/// </summary>
		static IntPtr n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// DoNotTransfer leaves the incoming references owned by the calling JNI frame. This
			// code only looks them up or wraps them and never frees them.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual member, so a C# override runs. The result is converted into a new
			// local reference that Java receives as the return value, and a null result becomes a
			// zero handle.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AddAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='addAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("addAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public virtual unsafe void AddAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// Same key shape as the other methods, but the V return type means Java returns
			// nothing. It must match the void invoke helper used below.
			const string __id = "addAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Uses the void invoke helper because the Java method returns nothing to wrap.
				// AddAnimationCleanup is declared virtual here, not override, so this class is the
				// first level that introduces it in C#.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds the holder wrapper alive until the cleanup call has completed on the Java
				// side.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for the addAnimationCleanup callback, filled on the first handler
		/// request.
		/// </summary>
		static Delegate? cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate that Java's native registration uses for addAnimationCleanup. It is
		/// located by name from the Register attribute on AddAnimationCleanup.
		/// </summary>
		static Delegate GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// The entry point from Java. It has no return value, so nothing needs converting back for
		/// Java.
		/// </summary>
		static void n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches virtually, so whichever C# override exists at the deepest level runs.
			__this.AddAnimationCleanup (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='addAnimationPrepare' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void AddAnimationPrepare (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for addAnimationPrepare: one ViewHolder argument and a void return.
			const string __id = "addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// A void call. The only visible effect of this wrapper is whatever the Java method
				// does to the holder or animator state.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for the addAnimationPrepare callback. It stays null until the runtime
		/// asks for it.
		/// </summary>
		static Delegate? cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Resolves both handles to managed peers and forwards to AddAnimationPrepare. A null
		/// holder from Java reaches the override as null.
		/// </summary>
		static void n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.AddAnimationPrepare (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for changeAnimationCleanup, which takes one ViewHolder and returns void.
			const string __id = "changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for the changeAnimationCleanup callback, built lazily by the handler
		/// below.
		/// </summary>
		static Delegate? cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java-to-C# entry for changeAnimationCleanup. It shares the same lookup and dispatch
		/// steps as the other void callbacks.
		/// </summary>
		static void n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.ChangeAnimationCleanup (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeAnimationPrepare1' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("changeAnimationPrepare1", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", "GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe float ChangeAnimationPrepare1 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The F return type in this key means Java returns a primitive float. No object
			// reference comes back, so there is nothing to wrap or release.
			const string __id = "changeAnimationPrepare1.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// The single-precision invoke helper returns the Java float as it is. It goes
				// straight to the caller without any conversion.
				var __rm = _members.InstanceMethods.InvokeVirtualSingleMethod (__id, this, __args);
				return __rm;
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate whose native shape ends in a float return, to match
		/// n_ChangeAnimationPrepare1.
		/// </summary>
		static Delegate? cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_F) n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Returns a float, so the value from the C# override goes back to Java unchanged. No local
		/// reference is created.
		/// </summary>
		static float n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual member, so an override's float reaches Java. For example, if it
			// returns 0.5f, Java gets 0.5.
			float __ret = __this.ChangeAnimationPrepare1 (holder);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeAnimationPrepare2' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='float']]"
		[global::Android.Runtime.Register ("changeAnimationPrepare2", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", "GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler")]
		public override unsafe void ChangeAnimationPrepare2 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder, float prevValue)
		{
			// Two parameters: the ViewHolder as an object reference, then a primitive float, in
			// that order. The argument array below must keep that order.
			const string __id = "changeAnimationPrepare2.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// A float is copied by value into the second slot. Unlike holder, it needs no
				// handle or KeepAlive.
				__args [1] = new JniArgumentValue (prevValue);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only holder is kept alive, because prevValue is a plain value that holds no
				// reference.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeAnimationPrepare2. Its native shape adds a float parameter
		/// after the object argument.
		/// </summary>
		static Delegate? cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
#pragma warning disable 0169
		/// <summary>
		/// Its name ends in FHandler, and it must match exactly the third string in the Register
		/// attribute on ChangeAnimationPrepare2. Otherwise Java cannot bind the override.
		/// </summary>
		static Delegate GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler ()
		{
			if (cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F == null)
				cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLF_V) n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F);
			return cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
		}

		/// <summary>
		/// The float arrives as its own parameter after the holder handle and is passed to the
		/// override unchanged.
		/// </summary>
		static void n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, float prevValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.ChangeAnimationPrepare2 (holder, prevValue);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeAnimationPrepare3' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("changeAnimationPrepare3", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationPrepare3 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for changeAnimationPrepare3: one ViewHolder argument and a void return.
			const string __id = "changeAnimationPrepare3.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for the changeAnimationPrepare3 callback, using the same one-object void
		/// shape as the other cleanup and prepare methods.
		/// </summary>
		static Delegate? cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java-to-C# entry for changeAnimationPrepare3. It resolves the receiver and holder, then
		/// dispatches virtually.
		/// </summary>
		static void n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			__this.ChangeAnimationPrepare3 (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeNewAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for changeNewAnimation. It returns a ViewPropertyAnimatorCompat, so the
			// wrapper must turn the result into a managed object.
			const string __id = "changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Uses the object invoke helper, which returns a local reference. The next line
				// owns and releases that reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for changeNewAnimation, which uses the object-return native shape shared
		/// with AddAnimation and RemoveAnimation.
		/// </summary>
		static Delegate? cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Returns a raw handle to Java, so the managed result must be converted back into a JNI
		/// reference before returning.
		/// </summary>
		static IntPtr n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle creates a fresh local reference that Java receives. The managed
			// result object keeps its own reference separately.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ChangeNewAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='changeOldAnimation' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='java.lang.Object']]"
		[global::Android.Runtime.Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder, global::Java.Lang.Object? changeInfo)
		{
			// The only method here with two object parameters: a ViewHolder and a plain
			// java.lang.Object. Both are passed as references.
			const string __id = "changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// changeInfo goes as a general Java object, so any Java.Lang.Object subclass is
				// accepted. A null one is sent as a zero handle, just like holder.
				__args [1] = new JniArgumentValue ((changeInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) changeInfo).Handle);
				// Both argument handles must stay valid for this whole call. That is why both
				// appear in the finally block.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Each object argument needs its own KeepAlive. Dropping either one could let that
				// wrapper's handle be released during the Java call.
				GC.KeepAlive (holder);
				GC.KeepAlive (changeInfo);
			}
		}

		/// <summary>
		/// Delegate cache for changeOldAnimation. Its native shape takes two object arguments and
		/// returns an object.
		/// </summary>
		static Delegate? cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate bound to n_ChangeOldAnimation. The cast fixes the shape to two
		/// object arguments and an object result.
		/// </summary>
		static Delegate GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler ()
		{
			if (cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ == null)
				cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_);
			return cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
		}

		/// <summary>
		/// Receives two object handles from Java and returns a handle. Each incoming handle is
		/// resolved on its own.
		/// </summary>
		static IntPtr n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, IntPtr native_changeInfo)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// There is no null-forgiving operator here, so a null changeInfo from Java is plainly
			// passed on as null. It is wrapped as the general Java.Lang.Object type.
			var changeInfo = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_changeInfo, JniHandleOwnership.DoNotTransfer);
			// The override's result is turned into a new local reference for Java, and a null
			// result goes back as a zero handle.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ChangeOldAnimation (holder, changeInfo));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='removeAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for removeAnimation. It takes one ViewHolder and returns a
			// ViewPropertyAnimatorCompat, which is wrapped below with ownership of the local
			// reference.
			const string __id = "removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for the removeAnimation callback, created on the first handler request.
		/// </summary>
		static Delegate? cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Located by name from the Register attribute on RemoveAnimation. It supplies the delegate
		/// Java binds when a managed subclass overrides that method.
		/// </summary>
		static Delegate GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java-to-C# entry for removeAnimation. The animator the override returns is handed back
		/// to Java as a local reference.
		/// </summary>
		static IntPtr n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.RemoveAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleXAnimator']/method[@name='removeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[global::Android.Runtime.Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void RemoveAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder? holder)
		{
			// The JNI key for removeAnimationCleanup: one ViewHolder and a void return, like the
			// other cleanup methods.
			const string __id = "removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Delegate cache for removeAnimationCleanup, the last callback this class exposes to Java.
		/// </summary>
		static Delegate? cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Returns the cached delegate for removeAnimationCleanup and builds it only when the cache
		/// is still null.
		/// </summary>
		static Delegate GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Resolves the receiver and holder without taking ownership of either handle, then
		/// forwards to the virtual member.
		/// </summary>
		static void n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleXAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer)!;
			// Virtual dispatch here means a C# subclass that overrides RemoveAnimationCleanup has
			// its version run when Java calls the method.
			__this.RemoveAnimationCleanup (holder);
		}
#pragma warning restore 0169

	}
}
