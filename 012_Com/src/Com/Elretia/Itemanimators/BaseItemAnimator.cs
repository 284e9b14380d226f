/*
 * Exposes a Java RecyclerView item animator class to managed code, so C# subclasses can provide
 * its animations. The static peer members bind the type to its Java class by JNI name, and
 * class_ref, ThresholdClass and ThresholdType all report that same class and managed type to the
 * binding runtime. The protected constructor wraps a Java object that already exists. Each
 * abstract member carries a Register attribute with its Java method name, its JNI signature and a
 * connector name, which is how calls from Java reach a managed override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elretia.Itemanimators {
	/// <summary>
	/// Base of the library's animators: each subclass supplies the add, change and remove animations
	/// of a view holder; BaseItemAnimatorInvoker calls them on a Java object with no managed subclass.
	/// </summary>
	[Register ("com/elretia/itemanimators/BaseItemAnimator", DoNotGenerateAcw = true)]
	[JavaTypeParameters (new string [] { "T" })]
	public abstract class BaseItemAnimator : AndroidX.RecyclerView.Widget.SimpleItemAnimator {
		// The name must match the Java class's binary name, written with slashes for dots, or the
		// class can't be found.
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elretia/itemanimators/BaseItemAnimator", typeof (BaseItemAnimator));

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

		// The transfer argument states who owns the JNI reference that is handed in.
		protected BaseItemAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// In the signature, the part in parentheses is the ViewHolder argument and the part after
		// it is the returned ViewPropertyAnimatorCompat.
		[Register ("addAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetAddAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract AndroidX.Core.View.ViewPropertyAnimatorCompat AddAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		// A trailing V in the signature means the Java method returns void.
		[Register ("addAnimationPrepare", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAddAnimationPrepare_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract void AddAnimationPrepare (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		[Register ("changeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetChangeAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract void ChangeAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		[Register ("changeNewAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeNewAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeNewAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		// This is the only member with a second argument, a java.lang.Object, as its signature
		// shows.
		[Register ("changeOldAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;Ljava/lang/Object;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetChangeOldAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Ljava_lang_Object_Handler")]
		public abstract AndroidX.Core.View.ViewPropertyAnimatorCompat ChangeOldAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0, Java.Lang.Object p1);

		[Register ("removeAnimation", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)Landroidx/core/view/ViewPropertyAnimatorCompat;", "GetRemoveAnimation_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract AndroidX.Core.View.ViewPropertyAnimatorCompat RemoveAnimation (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);

		[Register ("removeAnimationCleanup", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetRemoveAnimationCleanup_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		public abstract void RemoveAnimationCleanup (AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder p0);
	}
}
