/*
 * Maps the Java ItemDetailsLookup class and its nested ItemDetails class onto managed types, so
 * .NET code can call existing Java instances and can also subclass them with managed overrides.
 * Managed-to-Java calls pass a method name plus JNI signature string to _members.InstanceMethods,
 * which finds and invokes the Java method. Java-to-managed calls enter the static n_* methods,
 * which wrap the raw handles as managed objects with GetObject and forward to the overridable
 * member; each Get*Handler builds and caches the delegate for its n_* method. The two Invoker
 * classes stand in for Java objects of these abstract types that have no managed subclass.
 */
using System;
using Android.Runtime;
using Android.Views;
using Java.Interop;

namespace AndroidX.RecyclerView.Selection {
	[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemDetailsLookup", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"K"})]
	public abstract class ItemDetailsLookup : global::Java.Lang.Object {
		// Shared lookup table for this Java class: it resolves method IDs from the id strings
		// below, and ThresholdClass and ThresholdType report its class handle and managed type to
		// the base class.
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemDetailsLookup", typeof (ItemDetailsLookup));
		// Handle of the Java class held by _members; it is internal, so other bindings in this
		// assembly can reach it.
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Wraps an object that already exists in Java; transfer states whether this wrapper now
		// owns javaReference and must release it, or only borrows it.
		protected ItemDetailsLookup (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Cached delegate for the getItemDetails callback; it stays null until the handler below
		// is first asked for it.
		static Delegate cb_getItemDetails_Landroid_view_MotionEvent_;
		// Abstract, so a managed subclass must supply it; when Java calls getItemDetails on such
		// an object, the call arrives through the handler named in the attribute and then
		// n_GetItemDetails_Landroid_view_MotionEvent_.
		[global::Android.Runtime.Register ("getItemDetails", "(Landroid/view/MotionEvent;)Landroidx/recyclerview/selection/ItemDetailsLookup$ItemDetails;", "GetGetItemDetails_Landroid_view_MotionEvent_Handler")]
		public abstract ItemDetails? GetItemDetails (global::Android.Views.MotionEvent? p0);

		static Delegate GetGetItemDetails_Landroid_view_MotionEvent_Handler ()
		{
			// The delegate is created on the first request only; later requests return the same
			// instance.
			if (cb_getItemDetails_Landroid_view_MotionEvent_ == null)
				cb_getItemDetails_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetItemDetails_Landroid_view_MotionEvent_);
			return cb_getItemDetails_Landroid_view_MotionEvent_;
		}

		// Entry point when Java invokes getItemDetails: native__this and native_p0 are the
		// caller's references, so both are wrapped with DoNotTransfer and left for Java to
		// release.
		static IntPtr n_GetItemDetails_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Hands the managed result back to Java as a fresh local reference.
			return JNIEnv.ToLocalJniHandle (__this.GetItemDetails (p0));
		}

		static Delegate cb_overItemWithSelectionKey_Landroid_view_MotionEvent_;
		[global::Android.Runtime.Register ("overItemWithSelectionKey", "(Landroid/view/MotionEvent;)Z", "GetOverItemWithSelectionKey_Landroid_view_MotionEvent_Handler")]
		protected virtual unsafe bool OverItemWithSelectionKey (global::Android.Views.MotionEvent? e)
		{
			// Method name followed by its JNI signature; _members uses this string as the key to
			// find the Java method, and the same form appears in every call below.
			const string __id = "overItemWithSelectionKey.(Landroid/view/MotionEvent;)Z";
			try {
				// One argument slot on the stack, matching the single MotionEvent parameter in the
				// signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (e);
				// Invokes Java's overItemWithSelectionKey on this object; because the method is
				// virtual, a managed subclass may override it, and Java callers then reach that
				// override via n_OverItemWithSelectionKey_Landroid_view_MotionEvent_.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				// Keeps e reachable until the Java call has returned, so its wrapper cannot be
				// collected and its Java reference released while Java is still using it.
				GC.KeepAlive (e);
			}
		}

		static Delegate GetOverItemWithSelectionKey_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_overItemWithSelectionKey_Landroid_view_MotionEvent_ == null)
				cb_overItemWithSelectionKey_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OverItemWithSelectionKey_Landroid_view_MotionEvent_);
			return cb_overItemWithSelectionKey_Landroid_view_MotionEvent_;
		}

		// Same pattern as the getItemDetails entry point, but the bool is returned directly
		// because primitives need no reference conversion.
		static bool n_OverItemWithSelectionKey_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
			bool __result = __this.OverItemWithSelectionKey (e);
			return __result;
		}

		// Managed view of the Java nested class ItemDetails; GetItemDetails returns instances of
		// it, and its members are reached in both directions with the same handler and n_* pattern
		// as the outer class.
		[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemDetailsLookup$ItemDetails", DoNotGenerateAcw=true)]
		[global::Java.Interop.JavaTypeParameters (new string [] {"K"})]
		public abstract class ItemDetails : global::Java.Lang.Object {
			// A separate table from the outer class's _members, bound to the nested class name
			// with its $ separator, because the two are distinct Java classes.
			static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemDetailsLookup$ItemDetails", typeof (ItemDetails));
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			protected ItemDetails (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Abstract getter; the Register attribute sits on get, so Java's getPosition maps to
			// this property's getter.
			public abstract int Position { [global::Android.Runtime.Register ("getPosition", "()I", "GetGetPositionHandler")] get; }
		
			static Delegate cb_hasSelectionKey;
			static Delegate GetHasSelectionKeyHandler ()
			{
				if (cb_hasSelectionKey == null)
					cb_hasSelectionKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_HasSelectionKey);
				return cb_hasSelectionKey;
			}

			static bool n_HasSelectionKey (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.HasSelectionKey;
			}

			// Unlike Position, this has a Java implementation to fall back on, so it is virtual
			// rather than abstract; the getter calls Java's hasSelectionKey.
			public virtual unsafe bool HasSelectionKey {
				[global::Android.Runtime.Register ("hasSelectionKey", "()Z", "GetHasSelectionKeyHandler")]
				get {
					const string __id = "hasSelectionKey.()Z";
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				}
			}

			// The Java type parameter K is erased to Object, so the key crosses the boundary as a
			// plain Java.Lang.Object.
			protected abstract Java.Lang.Object? RawSelectionKey { [global::Android.Runtime.Register ("getSelectionKey", "()Ljava/lang/Object;", "GetGetSelectionKeyHandler")] get; }

			static Delegate cb_getPosition;
			static Delegate GetGetPositionHandler ()
			{
				if (cb_getPosition == null)
					cb_getPosition = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetPosition);
				return cb_getPosition;
			}

			static int n_GetPosition (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.Position;
			}

			static Delegate cb_getSelectionKey;
			static Delegate GetGetSelectionKeyHandler ()
			{
				if (cb_getSelectionKey == null)
					cb_getSelectionKey = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSelectionKey);
				return cb_getSelectionKey;
			}

			static IntPtr n_GetSelectionKey (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// Reads the managed override of RawSelectionKey and returns it to Java as a new
				// local reference.
				return JNIEnv.ToLocalJniHandle (__this.RawSelectionKey);
			}

			static Delegate cb_inDragRegion_Landroid_view_MotionEvent_;
			// Calls Java's inDragRegion for e; a managed override replaces this, and Java callers
			// then reach that override through n_InDragRegion_Landroid_view_MotionEvent_.
			[global::Android.Runtime.Register ("inDragRegion", "(Landroid/view/MotionEvent;)Z", "GetInDragRegion_Landroid_view_MotionEvent_Handler")]
			public virtual unsafe bool InDragRegion (global::Android.Views.MotionEvent? e)
			{
				const string __id = "inDragRegion.(Landroid/view/MotionEvent;)Z";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (e);
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
					return __rm;
				} finally {
					GC.KeepAlive (e);
				}
			}

			static Delegate GetInDragRegion_Landroid_view_MotionEvent_Handler ()
			{
				if (cb_inDragRegion_Landroid_view_MotionEvent_ == null)
					cb_inDragRegion_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_InDragRegion_Landroid_view_MotionEvent_);
				return cb_inDragRegion_Landroid_view_MotionEvent_;
			}

			static bool n_InDragRegion_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
			{
				var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
				bool __result = __this.InDragRegion (e);
				return __result;
			}

			static Delegate cb_inSelectionHotspot_Landroid_view_MotionEvent_;
			[global::Android.Runtime.Register ("inSelectionHotspot", "(Landroid/view/MotionEvent;)Z", "GetInSelectionHotspot_Landroid_view_MotionEvent_Handler")]
			public virtual unsafe bool InSelectionHotspot (global::Android.Views.MotionEvent? e)
			{
				const string __id = "inSelectionHotspot.(Landroid/view/MotionEvent;)Z";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (e);
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
					return __rm;
				} finally {
					GC.KeepAlive (e);
				}
			}

			static Delegate GetInSelectionHotspot_Landroid_view_MotionEvent_Handler ()
			{
				if (cb_inSelectionHotspot_Landroid_view_MotionEvent_ == null)
					cb_inSelectionHotspot_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_InSelectionHotspot_Landroid_view_MotionEvent_);
				return cb_inSelectionHotspot_Landroid_view_MotionEvent_;
			}

			static bool n_InSelectionHotspot_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
			{
				var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
				bool __result = __this.InSelectionHotspot (e);
				return __result;
			}
		}

		// Used when a Java ItemDetails object has to be wrapped but its class has no managed
		// subclass; it fills in the abstract members by calling Java.
		[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemDetailsLookup$ItemDetails", DoNotGenerateAcw=true)]
		internal class ItemDetailsInvoker : ItemDetails {
			static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemDetailsLookup$ItemDetails", typeof (ItemDetailsInvoker));

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			public ItemDetailsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}

			public override unsafe int Position {
				[global::Android.Runtime.Register ("getPosition", "()I", "GetGetPositionHandler")]
				get {
					const string __id = "getPosition.()I";
					// An abstract invocation dispatches virtually, since the abstract Java method
					// has no body to call directly.
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				}
			}

			protected override unsafe global::Java.Lang.Object? RawSelectionKey {
				[global::Android.Runtime.Register ("getSelectionKey", "()Ljava/lang/Object;", "GetGetSelectionKeyHandler")]
				get {
					const string __id = "getSelectionKey.()Ljava/lang/Object;";
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// TransferLocalRef hands the wrapper ownership of the local reference the call
					// returned, so the wrapper is the one that releases it.
					return global::Java.Lang.Object.GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
		}
	}

	[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemDetailsLookup", DoNotGenerateAcw=true)]
	internal class ItemDetailsLookupInvoker : ItemDetailsLookup {
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemDetailsLookup", typeof (ItemDetailsLookupInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public ItemDetailsLookupInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[global::Android.Runtime.Register ("getItemDetails", "(Landroid/view/MotionEvent;)Landroidx/recyclerview/selection/ItemDetailsLookup$ItemDetails;", "GetGetItemDetails_Landroid_view_MotionEvent_Handler")]
		public override unsafe global::AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails? GetItemDetails (global::Android.Views.MotionEvent? p0)
		{
			const string __id = "getItemDetails.(Landroid/view/MotionEvent;)Landroidx/recyclerview/selection/ItemDetailsLookup$ItemDetails;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// Returns a local reference to the Java ItemDetails, which GetObject below wraps
				// and takes ownership of.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::AndroidX.RecyclerView.Selection.ItemDetailsLookup.ItemDetails> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

	}
}
