/*
 * Lets .NET code call a Java ItemKeyProvider and implement one in a managed subclass, converting
 * between an int position and an Object key in both directions. Java calls into a managed subclass
 * arrive at n_GetKey_I or n_GetPosition_Ljava_lang_Object_, whose delegates are built once and
 * cached by the matching Get*Handler. ItemKeyProviderInvoker covers Java objects with no managed
 * subclass by calling getKey and getPosition through JNI.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AndroidX.RecyclerView.Selection {
	[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemKeyProvider", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"K"})]
	public abstract class ItemKeyProvider : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemKeyProvider", typeof (ItemKeyProvider));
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

		protected ItemKeyProvider (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Cached callback delegate, created lazily by GetGetKey_IHandler.
		static Delegate cb_getKey_I;
		[global::Android.Runtime.Register ("getKey", "(I)Ljava/lang/Object;", "GetGetKey_IHandler")]
		public abstract global::Java.Lang.Object? GetKey (int p0);

		static Delegate GetGetKey_IHandler ()
		{
			if (cb_getKey_I == null)
				cb_getKey_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetKey_I);
			return cb_getKey_I;
		}

		// The int arrives as a plain value; only the returned key needs conversion to a new local
		// reference for Java.
		static IntPtr n_GetKey_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemKeyProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GetKey (p0));
		}

		static Delegate cb_getPosition_Ljava_lang_Object_;
		[global::Android.Runtime.Register ("getPosition", "(Ljava/lang/Object;)I", "GetGetPosition_Ljava_lang_Object_Handler")]
		public abstract int GetPosition (global::Java.Lang.Object? p0);

		static Delegate GetGetPosition_Ljava_lang_Object_Handler ()
		{
			if (cb_getPosition_Ljava_lang_Object_ == null)
				cb_getPosition_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_GetPosition_Ljava_lang_Object_);
			return cb_getPosition_Ljava_lang_Object_;
		}

		static int n_GetPosition_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<AndroidX.RecyclerView.Selection.ItemKeyProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps Java's key without taking ownership, since the reference belongs to the Java
			// caller.
			var p0 = global::Java.Lang.Object.GetObject<Java.Lang.Object> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.GetPosition (p0);
		}
	}

	[global::Android.Runtime.Register ("androidx/recyclerview/selection/ItemKeyProvider", DoNotGenerateAcw=true)]
	internal class ItemKeyProviderInvoker : ItemKeyProvider {
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/ItemKeyProvider", typeof (ItemKeyProviderInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public ItemKeyProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		[global::Android.Runtime.Register ("getKey", "(I)Ljava/lang/Object;", "GetGetKey_IHandler")]
		public override unsafe global::Java.Lang.Object? GetKey (int p0)
		{
			const string __id = "getKey.(I)Ljava/lang/Object;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// An int goes straight into the argument slot, so no reference has to be made or
			// released and no finally block is needed.
			__args [0] = new JniArgumentValue (p0);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("getPosition", "(Ljava/lang/Object;)I", "GetGetPosition_Ljava_lang_Object_Handler")]
		public override unsafe int GetPosition (global::Java.Lang.Object? p0)
		{
			const string __id = "getPosition.(Ljava/lang/Object;)I";
			// The key is turned into a local reference before the call, and the finally block
			// deletes it even when the Java call throws, so repeated calls do not pile up local
			// references.
			var native_p0 = JNIEnv.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps p0's wrapper alive until after its reference has been deleted.
				GC.KeepAlive (p0);
			}
		}

	}
}
