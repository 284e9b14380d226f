/*
 * Wraps the Java class com/elretia/itemanimators/AlphaCrossFadeAnimator as a managed peer of
 * DefaultAnimator. One static JniPeerMembers object resolves the Java class, and the public
 * constructor uses it to create the matching Java object unless a handle already exists.
 */
using System;
using Android.Runtime;

namespace Com.Elretia.Itemanimators {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='AlphaCrossFadeAnimator']"
	[global::Android.Runtime.Register ("com/elretia/itemanimators/AlphaCrossFadeAnimator", DoNotGenerateAcw=true)]
	public class AlphaCrossFadeAnimator : global::Com.Elretia.Itemanimators.DefaultAnimator {

		/// <summary>
		/// Shared by all instances; class_ref, JniPeerMembers, ThresholdClass and ThresholdType all
		/// read from it, so they name the same Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/AlphaCrossFadeAnimator", typeof (AlphaCrossFadeAnimator));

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
		/// Wraps an existing Java object; transfer decides whether this peer takes over the
		/// reference.
		/// </summary>
		protected AlphaCrossFadeAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.elretia.itemanimators']/class[@name='AlphaCrossFadeAnimator']/constructor[@name='AlphaCrossFadeAnimator' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe AlphaCrossFadeAnimator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If construction further up already set a handle, the Java object exists and no
			// second one is made.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing GetType() lets a managed subclass create its own Java type; the local
			// reference returned is owned by SetHandle before FinishCreateInstance runs the ()V
			// constructor.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
