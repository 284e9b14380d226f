/*
 * Binds C# to the existing Java item animator class named in the Register attribute below, so
 * managed code can create it and Java can call back into managed overrides. Each constructor
 * creates a Java instance and attaches it to this peer through the shared _members table. The two
 * animation hooks are bridged both ways: the managed method forwards to the Java method of the
 * same name, and a cached delegate with a static entry point routes Java calls back to the managed
 * virtual method.
 */
using System;

using Android.Animation;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

using Java.Interop;

namespace RecyclerViewAnimators.Animators
{
	/// <summary>
	/// DoNotGenerateAcw = true means no Java wrapper is produced for this type, so the named Java
	/// class must already exist at run time.
	/// </summary>
	[Register("jp/sybedex/recyclerview/animators/OvershootInRightAnimator", DoNotGenerateAcw = true)]
	public class OvershootInRightAnimator : BaseItemAnimator
	{
		/// <summary>
		/// Gives the base binding the Java class handle of this exact type, read through class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get
			{
				return class_ref;
			}
		}

		protected override Type ThresholdType
		{
			get
			{
				return typeof(OvershootInRightAnimator);
			}
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this peer takes over the given reference.
		/// </summary>
		protected OvershootInRightAnimator(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		[Register(".ctor", "()V", "")]
		public unsafe OvershootInRightAnimator() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is bound to this peer, so a second
			// one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Start creates the Java object for the runtime type, SetHandle binds it and takes
			// over the local reference, and Finish completes construction with the same signature.
			var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), null);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance(__id, this, null);
		}

		[Register(".ctor", "(F)V", "")]
		public unsafe OvershootInRightAnimator(float mTension) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(F)V";
			// A single slot holds the float argument of the (F)V constructor.
			JniArgumentValue* __args = stackalloc JniArgumentValue[1];
			__args [0] = new JniArgumentValue(mTension);
			var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance(__id, this, __args);
		}

		/// <summary>
		/// Built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

		/// <summary>
		/// Named as the connector in the Register attribute on AnimateAddImpl, so the runtime calls
		/// it when wiring the Java method to managed code.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Entry point for Java calls: wraps both references without taking ownership of them, then
		/// calls the virtual AnimateAddImpl so a managed override runs.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			OvershootInRightAnimator __this = Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.OvershootInRightAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl(holder);
		}

		[Register("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				// A null holder reaches Java as a null reference.
				__args [0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((Java.Lang.Object)holder).Handle);
				// The key joins the Java method name with its JNI signature.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			}
			finally
			{
				// Keeps the holder wrapper alive until the Java call returns, so its handle stays
				// valid during the call.
				GC.KeepAlive(holder);
			}
		}

		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;

		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			OvershootInRightAnimator __this = Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.OvershootInRightAnimator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder> (native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl (holder);
		}

		[Register("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((Java.Lang.Object) holder).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Member lookup table for the Java class, shared by every constructor and call in this
		/// type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/sybedex/recyclerview/animators/OvershootInRightAnimator", typeof (OvershootInRightAnimator));
		public override Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}

		internal static IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	}
}
