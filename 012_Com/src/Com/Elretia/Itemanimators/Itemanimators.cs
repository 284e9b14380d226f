/*
 * Lets managed code call, wrap and subclass a set of Java RecyclerView item animator classes
 * through JNI. Abstract managed peers are paired with internal invoker subclasses: when a Java
 * object of an abstract type reaches managed code, the invoker wraps it and forwards each abstract
 * method to Java by its JNI name and signature. Calls from Java go the other way through static n_
 * callbacks, which find the managed peer and dispatch to the managed override. The delegate for
 * each callback is built on first request and cached. Each type keeps one static JniPeerMembers
 * table that binds it to its Java class, and all its calls and constructors go through that table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elretia.Itemanimators {
	/// <summary>
	/// Concrete wrapper the runtime can create for a Java object whose type is the abstract Java
	/// class, since the abstract managed type cannot be instantiated. DoNotGenerateAcw stops a
	/// Java-side wrapper class from being produced, because the Java class already exists. Every
	/// override here forwards into Java and holds no logic of its own.
	/// </summary>
	[Register ("com/elretia/itemanimators/BaseItemAnimator", DoNotGenerateAcw = true)]
	internal class BaseItemAnimatorInvoker : BaseItemAnimator {
		/// <summary>
		/// Adopts an existing Java reference; transfer says whether this peer takes ownership of
		/// that JNI reference or leaves it with the caller.
		/// </summary>
		public BaseItemAnimatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Uses the same Java class name as the abstract peer but is keyed to the invoker type, so
		/// the managed peer type reported below is the invoker itself.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/BaseItemAnimator", typeof(BaseItemAnimatorInvoker));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		/// <summary>
		/// Returns the invoker type, which matches GetType() for these wrappers; the binding
		/// runtime compares the two when deciding how to reach Java methods.
		/// </summary>
		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Ties this override to the Java method by name and JNI signature; the third argument
		/// names the static handler that Java-to-managed dispatch uses to find the callback
		/// delegate.
		/// </summary>
		[Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			// Java method name and JNI signature joined by a dot; the members table uses it to
			// look up and cache the Java method ID, so it must match the Java declaration exactly
			// or the lookup fails when the method is first called.
			const string __id = "addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				// One argument slot on the stack with no heap allocation; stackalloc is the reason
				// the method is marked unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null ViewHolder is passed to Java as a null reference; otherwise its JNI
				// handle is passed. The cast selects the Handle of the base peer type.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				// Calls the Java method on this object's Java instance and gets back a local JNI
				// reference to the result.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// TransferLocalRef hands the local reference to the wrapper lookup, which takes
				// ownership of it, so it is not released again here; the result is the managed
				// peer of the returned Java object.
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed ViewHolder reachable until the JNI call has returned, so
				// collection cannot release the handle placed in __args while Java is still using
				// it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Void form of the same forwarding: the argument is marshalled the same way and nothing
		/// comes back.
		/// </summary>
		[Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void AddAnimationPrepare (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				// A Java exception thrown by the call surfaces as a managed exception, and the
				// finally block still runs.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Same one-argument void forwarding as AddAnimationPrepare, for the change cleanup hook.
		/// </summary>
		[Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Same object-returning forwarding as AddAnimation; ownership of the returned local
		/// reference passes to the wrapper lookup.
		/// </summary>
		[Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Takes the ViewHolder plus an arbitrary Java object, in the order the JNI signature lists
		/// them.
		/// </summary>
		[Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0, Java.Lang.Object p1)
		{
			const string __id = "changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				// Two slots whose order must match the signature: ViewHolder first, then the
				// object.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				// p1 is already a Java.Lang.Object, so its handle is read without a cast; null
				// again maps to a Java null.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both reference arguments are kept alive, because both handles were handed to
				// Java for the call.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Same object-returning forwarding as AddAnimation, for the remove animation.
		/// </summary>
		[Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Same void forwarding as AddAnimationPrepare, for the remove cleanup hook.
		/// </summary>
		[Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void RemoveAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}
	}

	/// <summary>
	/// Abstract managed peer of a Java class that extends the item animator base and adds three
	/// per-ViewHolder change hooks. Managed subclasses implement the three abstract methods, and
	/// Java reaches them through the n_ callbacks below. JavaTypeParameters records that the Java
	/// class takes a type parameter T, which the managed type does not carry.
	/// </summary>
	[Register ("com/elretia/itemanimators/BaseScaleAnimator", DoNotGenerateAcw = true)]
	[JavaTypeParameters (new string [] { "T" })]
	public abstract class BaseScaleAnimator : BaseItemAnimator {
		// Cached callback delegate; it stays null until its handler method is first asked for it
		// and is reused after that.
		static Delegate cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

		// Subclasses must return a float, matching the F return in the JNI signature.
		[Register ("changeAnimationPrepare1", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", "GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract float ChangeAnimationPrepare1 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		// Entry point Java calls when changeAnimationPrepare1 runs on a Java object backed by a
		// managed subclass; jnienv is the calling thread's JNI environment and native__this the
		// Java instance.
		static float n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer: both references belong to the JNI call frame, so the peer lookups
			// only borrow them and never release them.
			var __this = Java.Lang.Object.GetObject<BaseScaleAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Virtual call, so the subclass override runs; its float goes back to Java unchanged.
			float __ret = __this.ChangeAnimationPrepare1 (p0);
			return __ret;
		}

		// Found by name through the Register attribute when Java's native methods are bound.
		// JNINativeWrapper.CreateDelegate wraps the callback so a managed exception is handled at
		// the JNI boundary instead of unwinding through Java frames.
		static Delegate GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_F (n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
			return cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		// Cache for the changeAnimationPrepare2 callback delegate, filled on first request.
		static Delegate cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;

		// Takes the ViewHolder and a float; the float is passed by value.
		[Register ("changeAnimationPrepare2", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", "GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler")]
		public abstract void ChangeAnimationPrepare2 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0, float p1);

		// The float arrives as a plain value and needs no lookup; only the ViewHolder reference is
		// turned into a managed peer.
		static void n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			var __this = Java.Lang.Object.GetObject<BaseScaleAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare2 (p0, p1);
		}

		// Builds the delegate on the first call and returns the cached one afterwards.
		static Delegate GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler ()
		{
			if (cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F == null)
				cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLF_V (n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F));
			return cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
		}

		// Cache for the changeAnimationPrepare3 callback delegate, filled on first request.
		static Delegate cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

		[Register ("changeAnimationPrepare3", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract void ChangeAnimationPrepare3 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		// Same borrow-and-dispatch pattern as the other two callbacks, with no return value.
		static void n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<BaseScaleAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare3 (p0);
		}

		// Builds the delegate on the first call and returns the cached one afterwards.
		static Delegate GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_));
			return cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		// Raw JNI handle of the Java class, taken from the members table; the table keeps
		// ownership, so callers must not delete it.
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// JNI class handle the runtime uses as this type's Java threshold class.
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Lets the runtime wrap an existing Java instance without running a Java constructor.
		protected BaseScaleAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Maps this managed type to its Java class; every method and constructor call made by this
		// type goes through it.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/BaseScaleAnimator", typeof (BaseScaleAnimator));

		// Exposes the Java no-argument constructor; managed subclasses chain to it.
		[Register (".ctor", "()V", "")]
		public unsafe BaseScaleAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java instance is already attached when this body runs, it is kept and no second
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() rather than the base type lets a managed subclass be created
				// as its own Java class, so Java calls reach its overrides.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The new local reference is handed to this peer, which takes ownership; the
				// handle has to be set before FinishCreateInstance runs the Java constructor on
				// that instance.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}

	/// <summary>
	/// Invoker for the abstract scale animator: wraps Java instances of it and forwards the three
	/// change hooks plus the six inherited item animator methods it overrides, all to Java.
	/// </summary>
	[Register ("com/elretia/itemanimators/BaseScaleAnimator", DoNotGenerateAcw = true)]
	internal class BaseScaleAnimatorInvoker : BaseScaleAnimator {
		public BaseScaleAnimatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Same Java class as BaseScaleAnimator, keyed to the invoker type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/BaseScaleAnimator", typeof(BaseScaleAnimatorInvoker));
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The float result comes straight back from the JNI call, so no wrapper lookup or
		/// reference ownership is involved.
		/// </summary>
		[Register ("changeAnimationPrepare1", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", "GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe float ChangeAnimationPrepare1 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeAnimationPrepare1.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				return _members.InstanceMethods.InvokeAbstractSingleMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		[Register ("changeAnimationPrepare2", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", "GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler")]
		public override unsafe void ChangeAnimationPrepare2 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0, float p1)
		{
			const string __id = "changeAnimationPrepare2.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				// The float goes by value, so unlike p0 it needs no null check or KeepAlive.
				__args [1] = new JniArgumentValue (p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		[Register ("changeAnimationPrepare3", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationPrepare3 (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeAnimationPrepare3.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// The six overrides below repeat the item animator forwarding, but through this invoker's
		/// own table, so method IDs are resolved against the scale animator's Java class.
		/// </summary>
		[Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				// Local reference to the returned animator, handed over in the next line.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Void forwarding of the add preparation hook.
		/// </summary>
		[Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void AddAnimationPrepare (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Void forwarding of the change cleanup hook.
		/// </summary>
		[Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Object-returning forwarding for the new-holder change animation.
		/// </summary>
		[Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Two reference arguments, each null-mapped and each kept alive until the call returns.
		/// </summary>
		[Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0, Java.Lang.Object p1)
		{
			const string __id = "changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Object-returning forwarding for the remove animation.
		/// </summary>
		[Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return Java.Lang.Object.GetObject<AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Void forwarding of the remove cleanup hook.
		/// </summary>
		[Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void RemoveAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0)
		{
			const string __id = "removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}
	}

	/// <summary>
	/// Managed mirror of a Java build settings class. Register maps each constant to the Java
	/// static field of the same name. Because these are C# constants, their values are copied into
	/// any assembly that uses them when that assembly is compiled, and reading them never touches
	/// Java.
	/// </summary>
	[Register ("com/elretia/itemanimators/BuildConfig", DoNotGenerateAcw = true)]
	public sealed class BuildConfig : Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/BuildConfig", typeof(BuildConfig));

		[Register ("APPLICATION_ID")]
		public const string ApplicationId = "com.elretia.itemanimators";

		[Register ("BUILD_TYPE")]
		public const string BuildType = "release";

		/// <summary>
		/// False in this build, so code guarded by Debug never runs.
		/// </summary>
		[Register ("DEBUG")]
		public const bool Debug = false;

		[Register ("FLAVOR")]
		public const string Flavor = "";

		[Register ("VERSION_CODE")]
		public const int VersionCode = 1100;

		[Register ("VERSION_NAME")]
		public const string VersionName = "1.1.0";

		/// <summary>
		/// Raw JNI handle of the Java class; the members table keeps ownership.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only this assembly and the runtime wrap an existing Java instance.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java instance; the class is sealed, so GetType() here is always
		/// BuildConfig.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// An already attached Java instance is kept as is.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// This peer takes ownership of the new local reference before the Java constructor
				// runs on it.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}
