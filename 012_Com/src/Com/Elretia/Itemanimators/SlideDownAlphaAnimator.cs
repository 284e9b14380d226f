/*
 * Wraps a Java item animator as a .NET type. The static peer members tie this type to its Java
 * class and answer the handle and type lookups. The public constructor creates the Java object
 * through them unless a handle already exists.
 */
using System;
using Android.Runtime;

namespace Com.Elretia.Itemanimators {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='SlideDownAlphaAnimator']"
	[global::Android.Runtime.Register ("com/elretia/itemanimators/SlideDownAlphaAnimator", DoNotGenerateAcw=true)]
	public class SlideDownAlphaAnimator : global::Com.Elretia.Itemanimators.DefaultAnimator {

		/// <summary>
		/// Shared by every member below; it holds the Java class's JNI name and the managed type it
		/// maps to.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/SlideDownAlphaAnimator", typeof (SlideDownAlphaAnimator));

		internal static IntPtr class_ref {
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
		/// Wraps a Java object that already exists instead of creating one; transfer says who owns
		/// the reference.
		/// </summary>
		protected SlideDownAlphaAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='SlideDownAlphaAnimator']/constructor[@name='SlideDownAlphaAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SlideDownAlphaAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means the Java object exists, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// GetType() lets a subclass's Java type be created instead of SlideDownAlphaAnimator.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// This wrapper takes ownership of the new object's local reference before creation is
			// finished.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
