/*
 * Exposes a Java RecyclerView item animator class to managed code; a subclass supplies
 * AnimateAddImpl and AnimateRemoveImpl. Java reaches those overrides through the connector names
 * in their Register attributes. The peer members, class_ref and the threshold properties bind the
 * type to its Java class by JNI name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace RecyclerViewAnimators.Animators {
	/// <java-name>
	/// jp/wasabeef/recyclerview/animators/BaseItemAnimator
	/// </java-name>
	/// <summary>
	/// Base of the library's animators: each subclass supplies how a view holder animates in when
	/// added and out when removed.
	/// </summary>
	[global::Android.Runtime.Register ("jp/wasabeef/recyclerview/animators/BaseItemAnimator", DoNotGenerateAcw=true)]
	public abstract class BaseItemAnimator : global::AndroidX.RecyclerView.Widget.SimpleItemAnimator {
		/// <summary>
		/// This must match the Java class's binary name, written with slashes for dots.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =
			new Android.Runtime.XAPeerMembers ("jp/wasabeef/recyclerview/animators/BaseItemAnimator", typeof (BaseItemAnimator));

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

		protected BaseItemAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Protected, so only the subclass and its Java caller use it; the V in the signature means
		/// void.
		/// </summary>
		[global::Android.Runtime.Register ("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected abstract void AnimateAddImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder);

		[global::Android.Runtime.Register ("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected abstract void AnimateRemoveImpl (global::AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder);
	}
}
