/*
 * Wraps the Java class com/elretia/itemanimators/ScaleUpAnimator so managed code can create it,
 * call its RecyclerView item-animation methods and override them. Calls run in two directions.
 * Each public method packs its arguments into JNI values and invokes the Java method through the
 * shared _members table. Each static n_ method takes a call coming from Java, gets the managed
 * wrappers for the raw references and forwards to the matching virtual managed method, so a
 * managed override is what runs. Each Get…Handler builds its n_ delegate once, caches it in a
 * static field, and is found by the name in that method's Register attribute.
 */
using System;
using Android.Runtime;
using Com.Elretia.Itemanimators;
using Java.Interop;

namespace Com.Elretia.Itemanimators
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']"
	[global::Android.Runtime.Register ("com/elretia/itemanimators/ScaleUpAnimator", DoNotGenerateAcw=true)]
	public class ScaleUpAnimator : global::Com.Elretia.Itemanimators.BaseScaleAnimator {
		/// <summary>
		/// The lookup table for this Java class, shared by every member below. It holds the class
		/// reference, records ScaleUpAnimator as the managed peer type and resolves each Java
		/// method from the "name.signature" strings passed to its InstanceMethods calls.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/ScaleUpAnimator", typeof (ScaleUpAnimator));

		/// <summary>
		/// Raw JNI handle of the Java class, read through _members; internal, so only code in this
		/// assembly can use it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's own table makes base-class members look up methods and build
		/// instances against com/elretia/itemanimators/ScaleUpAnimator rather than the parent Java
		/// class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// wrapper's bindings belong to. Both come from _members, so they agree with JniPeerMembers
		/// above.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; transfer says whether
		/// this wrapper takes over the given reference or leaves it with the caller. The runtime
		/// takes this path when it needs a managed ScaleUpAnimator for a Java reference, for
		/// example in the GetObject calls in the n_ methods.
		/// </summary>
		protected ScaleUpAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/constructor[@name='ScaleUpAnimator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScaleUpAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java constructor that takes no arguments; the same string has
			// to reach both creation calls below.
			const string __id = "()V";

			// A handle is already set when the Java object exists first and this constructor is
			// only setting up its managed peer; returning then avoids creating a second Java
			// object.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than typeof(ScaleUpAnimator) lets a managed subclass get a
			// Java object of its own registered Java type; the null arguments match the empty
			// "()V" parameter list.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef makes this wrapper take over the local reference from
			// StartCreateInstance and keep its own reference from then on. Binding it before
			// FinishCreateInstance means the Java object already has its managed peer when
			// construction is finished.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for Java calls to addAnimation; it stays null until the runtime first
		/// asks for the handler below.
		/// </summary>
		static Delegate cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on AddAnimation, which is how the runtime finds it when
		/// it registers this class's native methods; no C# code here calls it directly.
		/// </summary>
		static Delegate GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			// Builds the delegate on the first request only. Its Func shape, environment, this and
			// holder in and a reference out, must match n_AddAnimation's parameters and its object
			// result.
			if (cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Entry point for Java calls to addAnimation. jnienv, native__this and native_holder are
		/// borrowed from the JNI call, so they are wrapped with DoNotTransfer and this method
		/// releases none of them.
		/// </summary>
		static IntPtr n_AddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual AddAnimation, so a managed override runs if there is one. Its
			// ViewPropertyAnimatorCompat result is turned into a new local reference, the form a
			// native method hands back to Java.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.AddAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='addAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// The try/finally keeps holder reachable until the JNI call returns, even if it
			// throws. Only its raw handle sits in the argument buffer, and the garbage collector
			// does not count that as a use.
			try {
				// One slot on the stack, matching the single ViewHolder parameter in the
				// signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null holder is passed on as a Java null reference and is not rejected here.
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// The key is the Java method name and JNI signature joined by a dot. It must match
				// the Register attribute and name a method the Java class declares with exactly
				// that signature.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// The Java result arrives as a local reference that this wrapper now takes over; a
				// Java null gives a null result.
				global::AndroidX.Core.View.ViewPropertyAnimatorCompat __ret = global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to addAnimationCleanup; the Action shape reflects the
		/// void return.
		/// </summary>
		static Delegate cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		/// <summary>
		/// Resolved by name from AddAnimationCleanup's Register attribute when the runtime
		/// registers native methods.
		/// </summary>
		static Delegate GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Forwards a Java call to addAnimationCleanup to the managed virtual method; nothing goes
		/// back to Java except any exception the wrapper passes on.
		/// </summary>
		static void n_AddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AddAnimationCleanup (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='addAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("addAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public virtual unsafe void AddAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// AddAnimationCleanup is declared virtual, not override, so for managed code this
			// class introduces it. Subclasses override it like the others, and Java calls still
			// reach the override through n_AddAnimationCleanup.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// A void call returns nothing, so there is no result reference to take over.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to addAnimationPrepare, built on first request.
		/// </summary>
		static Delegate cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_addAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java-to-managed path for addAnimationPrepare: both references are borrowed, and the call
		/// goes to the managed override of AddAnimationPrepare.
		/// </summary>
		static void n_AddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AddAnimationPrepare (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='addAnimationPrepare' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void AddAnimationPrepare (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// AddAnimationPrepare overrides a BaseScaleAnimator member, so callers typed as the
			// base class reach this call as well.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Runs the Java addAnimationPrepare on this object with the holder handle as its
				// only argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addAnimationPrepare.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to changeAnimationCleanup.
		/// </summary>
		static Delegate cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Passes the borrowed holder to the managed ChangeAnimationCleanup; the void Action shape
		/// means no result conversion is needed.
		/// </summary>
		static void n_ChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationCleanup (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			// Same pattern as the other void calls: one argument slot, a null holder passed on as
			// Java null, and holder kept alive until Java returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// The Func ends in float because the Java method's signature ends in F. The value goes
		/// back to Java as a primitive, with no reference handling.
		/// </summary>
		static Delegate cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, float>) n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Entry point for Java calls to changeAnimationPrepare1; the float from the managed method
		/// is returned unchanged.
		/// </summary>
		static float n_ChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			float __ret = __this.ChangeAnimationPrepare1 (holder);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeAnimationPrepare1' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("changeAnimationPrepare1", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", "GetChangeAnimationPrepare1_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe float ChangeAnimationPrepare1 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// InvokeVirtualSingleMethod matches the F return type: a Java float maps to
				// System.Single and is returned directly, and the finally still runs after the
				// value is read.
				return _members.InstanceMethods.InvokeVirtualSingleMethod ("changeAnimationPrepare1.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)F", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// The trailing F in this field's name and the handler's name reflects the float parameter
		/// after the ViewHolder in changeAnimationPrepare2's signature.
		/// </summary>
		static Delegate cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
#pragma warning disable 0169
		/// <summary>
		/// The Action shape has one more parameter than the one-argument handlers, a float for
		/// prevValue.
		/// </summary>
		static Delegate GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler ()
		{
			if (cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F == null)
				cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F);
			return cb_changeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F;
		}

		/// <summary>
		/// prevValue arrives as a plain float and goes straight through; only the holder reference
		/// needs a wrapper lookup.
		/// </summary>
		static void n_ChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_F (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, float prevValue)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare2 (holder, prevValue);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeAnimationPrepare2' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='float']]"
		[Register ("changeAnimationPrepare2", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", "GetChangeAnimationPrepare2_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_FHandler")]
		public override unsafe void ChangeAnimationPrepare2 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, float prevValue)
		{
			try {
				// Two slots, filled in the order of the "(…;F)V" signature: the holder handle in
				// slot 0 and prevValue in slot 1. Swapping them would hand Java the wrong JNI
				// types.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// A primitive is copied into its slot, so the finally needs to guard only holder.
				__args [1] = new JniArgumentValue (prevValue);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationPrepare2.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;F)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to changeAnimationPrepare3, a one-argument void method
		/// like changeAnimationCleanup.
		/// </summary>
		static Delegate cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Forwards to the managed ChangeAnimationPrepare3 with the borrowed holder; nothing is
		/// returned to Java.
		/// </summary>
		static void n_ChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.ChangeAnimationPrepare3 (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeAnimationPrepare3' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("changeAnimationPrepare3", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationPrepare3_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void ChangeAnimationPrepare3 (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Runs the Java changeAnimationPrepare3 with the holder handle as its only
				// argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("changeAnimationPrepare3.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to changeNewAnimation; like addAnimation, it returns a
		/// reference.
		/// </summary>
		static Delegate cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_changeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static IntPtr n_ChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// The ViewPropertyAnimatorCompat from the managed override goes back to Java as a new
			// local reference.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ChangeNewAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeNewAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Invokes the Java changeNewAnimation and receives its ViewPropertyAnimatorCompat
				// result as a local reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("changeNewAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// Taking over the returned local reference means the caller gets a wrapper that
				// owns its own reference.
				global::AndroidX.Core.View.ViewPropertyAnimatorCompat __ret = global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to changeOldAnimation, which takes the ViewHolder plus a
		/// java.lang.Object; hence four IntPtr inputs before the IntPtr result.
		/// </summary>
		static Delegate cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler ()
		{
			if (cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ == null)
				cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_);
			return cb_changeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_;
		}

		static IntPtr n_ChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder, IntPtr native_changeInfo)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			// changeInfo is wrapped using the java/lang/Object type the signature declares. A Java
			// null becomes a null argument to the managed method.
			global::Java.Lang.Object changeInfo = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_changeInfo, JniHandleOwnership.DoNotTransfer);
			// Calls the managed ChangeOldAnimation with both wrappers and hands Java a new local
			// reference to the animator it returns.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.ChangeOldAnimation (holder, changeInfo));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='changeOldAnimation' and count(parameter)=2 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder'] and parameter[2][@type='java.lang.Object']]"
		[Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, global::Java.Lang.Object changeInfo)
		{
			try {
				// Two reference slots, holder then changeInfo, in the order of the Java signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// As with holder, a null changeInfo is passed on as a Java null reference.
				__args [1] = new JniArgumentValue ((changeInfo == null) ? IntPtr.Zero : changeInfo.Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("changeOldAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// The returned local reference is taken over by the new wrapper, as in the other
				// methods that return an animator.
				global::AndroidX.Core.View.ViewPropertyAnimatorCompat __ret = global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				// Both objects put only their raw handles into the buffer, so each one is kept
				// alive until the Java call has returned.
				GC.KeepAlive (holder);
				GC.KeepAlive (changeInfo);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to removeAnimation, another method that returns an
		/// animator reference.
		/// </summary>
		static Delegate cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Entry point for Java calls to removeAnimation. The result of the managed override is
		/// converted to a fresh local reference for Java.
		/// </summary>
		static IntPtr n_RemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.RemoveAnimation (holder));
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='removeAnimation' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe global::AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Invokes the Java removeAnimation; the "name.signature" key must stay in step
				// with the Register attribute above this method.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("removeAnimation.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", this, __args);
				// A null result from Java gives a null wrapper; otherwise the wrapper takes over
				// the returned local reference.
				global::AndroidX.Core.View.ViewPropertyAnimatorCompat __ret = global::Java.Lang.Object.GetObject<global::AndroidX.Core.View.ViewPropertyAnimatorCompat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to removeAnimationCleanup, built the first time the
		/// runtime asks for it.
		/// </summary>
		static Delegate cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
#pragma warning disable 0169
		static Delegate GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler ()
		{
			if (cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_removeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Forwards a Java call to removeAnimationCleanup to the managed override; no result goes
		/// back.
		/// </summary>
		static void n_RemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			global::Com.Elretia.Itemanimators.ScaleUpAnimator __this = global::Java.Lang.Object.GetObject<global::Com.Elretia.Itemanimators.ScaleUpAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.RemoveAnimationCleanup (holder);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='ScaleUpAnimator']/method[@name='removeAnimationCleanup' and count(parameter)=1 and parameter[1][@type='androidx.recyclerview.widget.RecyclerView.ViewHolder']]"
		[Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public override unsafe void RemoveAnimationCleanup (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((global::Java.Lang.Object) holder).Handle);
				// Runs the Java removeAnimationCleanup with the holder handle; as a void call, it
				// leaves no reference to take over.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("removeAnimationCleanup.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// Keeps holder reachable until this last JNI call returns, as every method taking
				// a ViewHolder does.
				GC.KeepAlive (holder);
			}
		}

	}
}
