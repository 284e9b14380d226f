/*
 * Binds the existing Java scale-in item animator class to C# as a BaseItemAnimator subclass.
 * Managed code can construct it either with no arguments or with an interpolator. Java can invoke
 * its add and remove hooks, and managed code can invoke them too. Construction goes through
 * _members in three steps: start the Java object, attach its handle, then finish it. Each hook has
 * a managed method that calls into Java. It also has a static entry point, reached through a
 * lazily cached delegate, that carries Java calls to the managed virtual.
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
	/// The Java name here must match the class that _members looks up; no Java wrapper is produced
	/// for this type.
	/// </summary>
	[Register("jp/sybedex/recyclerview/animators/ScaleInAnimator", DoNotGenerateAcw = true)]
	public class ScaleInAnimator : BaseItemAnimator
	{
		protected override IntPtr ThresholdClass
		{
			get
			{
				return class_ref;
			}
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass, always this exact type.
		/// </summary>
		protected override Type ThresholdType
		{
			get
			{
				return typeof(ScaleInAnimator);
			}
		}

		/// <summary>
		/// Runtime path for wrapping an already existing Java object instead of creating a new one.
		/// </summary>
		protected ScaleInAnimator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register(".ctor", "()V", "")]
		public unsafe ScaleInAnimator() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skip creation when a Java object is already attached to this peer.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), null);
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance(__id, this, null);
		}

		[Register(".ctor", "(Landroid/view/animation/Interpolator;)V", "")]
		public unsafe ScaleInAnimator(Android.Views.Animations.IInterpolator interpolator) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Landroid/view/animation/Interpolator;)V";
			// The try/finally exists because an interpolator wrapper is passed into Java during
			// construction.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null interpolator is sent to the Java constructor as a null reference;
				// otherwise its Java handle is passed.
				__args [0] = new JniArgumentValue ((interpolator == null) ? IntPtr.Zero : ((Java.Lang.Object) interpolator).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), __args);
				// The handle is attached before FinishCreateInstance runs, so the finishing step
				// already sees this peer bound to its Java object.
				SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance(__id, this, __args);
			} finally {
				// Keeps the interpolator wrapper reachable until both create calls return, so its
				// handle is not released while Java still reads it.
				GC.KeepAlive (interpolator);
			}
		}

		static Delegate cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		
		/// <summary>
		/// Returned to the runtime when it registers animateAddImpl, and created only on the first
		/// call.
		/// </summary>
		static Delegate GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
		{
			if (cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		/// <summary>
		/// Java calls land here; DoNotTransfer is used because the incoming references are not
		/// owned by this method.
		/// </summary>
		static void n_AnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			ScaleInAnimator __this = Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.ScaleInAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateAddImpl(holder);
		}

		[Register("animateAddImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateAddImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateAddImpl(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args [0] = new JniArgumentValue((holder == null) ? IntPtr.Zero : ((Java.Lang.Object)holder).Handle);
				// Forwards to the Java animateAddImpl with the holder handle as its only argument.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateAddImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			}
			finally
			{
				GC.KeepAlive(holder);
			}
		}

		static Delegate cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		
		/// <summary>
		/// The same caching pattern as the add hook, here for animateRemoveImpl.
		/// </summary>
		static Delegate GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler()
		{
			if (cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ == null)
				cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V) n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_);
			return cb_animateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_;
		}

		static void n_AnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_(IntPtr jnienv, IntPtr native__this, IntPtr native_holder)
		{
			// Recovers the managed peer of the Java object and the holder, then calls the virtual
			// remove hook.
			ScaleInAnimator __this = Java.Lang.Object.GetObject<RecyclerViewAnimators.Animators.ScaleInAnimator>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder = Java.Lang.Object.GetObject<AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>(native_holder, JniHandleOwnership.DoNotTransfer);
			__this.AnimateRemoveImpl(holder);
		}

		[Register("animateRemoveImpl", "(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", "GetAnimateRemoveImpl_Landroidx_recyclerview_widget_RecyclerView_ViewHolder_Handler")]
		protected override unsafe void AnimateRemoveImpl(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((holder == null) ? IntPtr.Zero : ((Java.Lang.Object) holder).Handle);
				// The key pairs the Java method name with its JNI signature.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("animateRemoveImpl.(Landroidx/recyclerview/widget/RecyclerView$ViewHolder;)V", this, __args);
			} finally {
				// The holder must outlive the Java call, because only its raw handle was passed.
				GC.KeepAlive (holder);
			}
		}

		/// <summary>
		/// Shared lookup table keyed by the Java class name and this managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("jp/sybedex/recyclerview/animators/ScaleInAnimator", typeof (ScaleInAnimator));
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
				// The Java class handle, resolved through _members.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	}
}
