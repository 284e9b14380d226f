/*
 * Exposes four operations of a Java MutableSelection to managed code: adding or removing one key,
 * clearing, and copying another selection's contents. Each method calls the Java method directly
 * by name and signature. The Register attributes name no handler, so Java never calls back into
 * these members, and the class is sealed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace AndroidX.RecyclerView.Selection {
	[global::Android.Runtime.Register ("androidx/recyclerview/selection/MutableSelection", DoNotGenerateAcw=true)]
	[global::Java.Interop.JavaTypeParameters (new string [] {"K"})]
	public sealed class MutableSelection : Selection {
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/recyclerview/selection/MutableSelection", typeof (MutableSelection));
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

		// Internal, so managed code obtains instances only by wrapping existing Java objects.
		internal MutableSelection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		[global::Android.Runtime.Register ("add", "(Ljava/lang/Object;)Z", "")]
		public unsafe bool Add (global::Java.Lang.Object? key)
		{
			// The key is passed as a new local reference that the finally block deletes, with
			// KeepAlive holding key until then.
			var native_key = JNIEnv.ToLocalJniHandle (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("add.(Ljava/lang/Object;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				GC.KeepAlive (key);
			}
		}

		[global::Android.Runtime.Register ("clear", "()V", "")]
		public unsafe void Clear ()
		{
			_members.InstanceMethods.InvokeAbstractVoidMethod ("clear.()V", this, null);
		}

		[global::Android.Runtime.Register ("copyFrom", "(Landroidx/recyclerview/selection/Selection;)V", "")]
		public unsafe void CopyFrom (global::AndroidX.RecyclerView.Selection.Selection? selection)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Unlike Add, the selection goes straight into the argument slot, so no local
				// reference has to be deleted and only KeepAlive is needed.
				__args [0] = new JniArgumentValue (selection);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("copyFrom.(Landroidx/recyclerview/selection/Selection;)V", this, __args);
			} finally {
				GC.KeepAlive (selection);
			}
		}

		[global::Android.Runtime.Register ("remove", "(Ljava/lang/Object;)Z", "")]
		public unsafe bool Remove (global::Java.Lang.Object? key)
		{
			var native_key = JNIEnv.ToLocalJniHandle (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_key);
				// Same reference handling as Add.
				var __rm = _members.InstanceMethods.InvokeAbstractBooleanMethod ("remove.(Ljava/lang/Object;)Z", this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				GC.KeepAlive (key);
			}
		}

	}
}
