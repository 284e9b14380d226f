/*
 * Wraps a Java back-gesture event object so C# can read it through JNI. One shared JniPeerMembers
 * instance, built from the Java class name and this managed type, backs the class handle, the
 * threshold properties and every getter. Each getter calls a Java method by its name-and-signature
 * id on the wrapped instance and returns the value as is, with nothing cached in C#.
 */
using Android.Runtime;
using Java.Interop;
using System;
using Java.Lang;
namespace AndroidX.Activity {
	/// <summary>
	/// DoNotGenerateAcw=true binds the existing Java class rather than generating a Java wrapper
	/// for this type.
	/// </summary>
	[global::Android.Runtime.Register ("androidx/activity/BackEventCompat", DoNotGenerateAcw=true)]
	public sealed class BackEventCompat : global::Java.Lang.Object {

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

		/// <summary>
		/// The class path must match the Register attribute, since all members resolve methods
		/// through this one instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("androidx/activity/BackEventCompat", typeof (BackEventCompat));

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference; transfer says who owns the
		/// handle.
		/// </summary>
		internal BackEventCompat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='androidx.activity']/class[@name='BackEventCompat']/method[@name='getProgress' and count(parameter)=0]"
		public unsafe float Progress {
			[Register ("getProgress", "()F", "")]
			get {
				const string __id = "getProgress.()F";
				try {
					// "()F" is the JNI signature for no arguments returning float; the call is
					// nonvirtual, which fits a sealed class.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='androidx.activity']/class[@name='BackEventCompat']/method[@name='getSwipeEdge' and count(parameter)=0]"
		public unsafe int SwipeEdge {
			[Register ("getSwipeEdge", "()I", "")]
			get {
				const string __id = "getSwipeEdge.()I";
				try {
					// "()I" returns a Java int, passed back unchanged.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='androidx.activity']/class[@name='BackEventCompat']/method[@name='getTouchX' and count(parameter)=0]"
		public unsafe float TouchX {
			[Register ("getTouchX", "()F", "")]
			get {
				const string __id = "getTouchX.()F";
				try {
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='androidx.activity']/class[@name='BackEventCompat']/method[@name='getTouchY' and count(parameter)=0]"
		public unsafe float TouchY {
			[Register ("getTouchY", "()F", "")]
			get {
				const string __id = "getTouchY.()F";
				try {
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				} finally {
				}
			}
		}

	}
}
