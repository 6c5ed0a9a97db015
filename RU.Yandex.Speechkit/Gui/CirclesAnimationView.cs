/*
 * Wraps a Java ImageView subclass so managed code can create it, call its four void methods and
 * override them. Each outgoing call looks up its method ID once, then calls Java virtually for
 * this exact type, or non-virtually on this Java class when the object is a managed subclass.
 * Incoming calls run the other way: Java reaches an n_ static method through the delegate cached
 * by its Get…Handler method, which finds the managed peer and calls the virtual method, so a
 * managed override runs. Five int constants mirror Java fields of the registered names.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit.Gui {

	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/gui/CirclesAnimationView", DoNotGenerateAcw = true)]
	public class CirclesAnimationView : global::Android.Widget.ImageView {

		/// <summary>
		/// These are compile-time copies of Java constants; editing them here changes only managed
		/// code, not the values the Java view uses.
		/// </summary>
		[global::Android.Runtime.Register ("CIRCLES_PADDING")]
		public const int CirclesPadding = 10;

		[global::Android.Runtime.Register ("CIRCLE_STROKE_WIDTH_DP")]
		public const int CircleStrokeWidthDp = 2;

		[global::Android.Runtime.Register ("FAST_DELTA_DIVIDER")]
		public const int FastDeltaDivider = 6;

		[global::Android.Runtime.Register ("MAX_CIRCLES")]
		public const int MaxCircles = 6;

		[global::Android.Runtime.Register ("SLOW_DELTA_DIVIDER")]
		public const int SlowDeltaDivider = 5;

		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves and caches this view's Java class in java_class_handle; the constructor and
		/// every method ID lookup depend on it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/gui/CirclesAnimationView", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CirclesAnimationView); }
		}

		/// <summary>
		/// Used to wrap a Java view that already exists; it is protected so that subclasses can
		/// pass it through.
		/// </summary>
		protected CirclesAnimationView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']/constructor[@name='CirclesAnimationView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe CirclesAnimationView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists and this managed peer is
			// being attached to it, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the instance is created from GetType(), so the Java object
			// belongs to the subclass's own Java class and can route overridden methods back to
			// managed code.
			if (GetType () != typeof (CirclesAnimationView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				// StartCreateInstance allocates the Java object and FinishCreateInstance runs its
				// constructor; setting the handle in between means callbacks made during
				// construction already find this managed peer.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// The exact-type path uses the cached <init> ID on class_ref, and a null p1 goes
			// through as a null attribute set.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Caches the marshaling delegate so that it is built only once.
		/// </summary>
		static Delegate cb_addCircle_F;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on AddCircle; the runtime calls it to get the native
		/// callback Java uses to reach managed code.
		/// </summary>
		static Delegate GetAddCircle_FHandler ()
		{
			if (cb_addCircle_F == null)
				cb_addCircle_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_AddCircle_F);
			return cb_addCircle_F;
		}

		static void n_AddCircle_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			// DoNotTransfer is used because native__this belongs to the JNI call frame, so the
			// wrapper must not release it.
			global::RU.Yandex.Speechkit.Gui.CirclesAnimationView? __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.CirclesAnimationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// A virtual call, so a managed override runs; the base AddCircle then calls Java
			// non-virtually.
			__this.AddCircle (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addCircle_F;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']/method[@name='addCircle' and count(parameter)=1 and parameter[1][@type='float']]"
		[global::Android.Runtime.Register ("addCircle", "(F)V", "GetAddCircle_FHandler")]
		public virtual unsafe void AddCircle (float p0)
		{
			if (id_addCircle_F == IntPtr.Zero)
				id_addCircle_F = JNIEnv.GetMethodID (class_ref, "addCircle", "(F)V");
			// For a managed subclass, CallNonvirtualVoidMethod on ThresholdClass runs this Java
			// class's own addCircle; a virtual call would dispatch to the subclass override, back
			// through n_AddCircle_F and into the managed override again, looping.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addCircle_F, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_addCircle_F, new JValue (p0));
		}

		static Delegate cb_playAnimation;
#pragma warning disable 0169
		static Delegate GetPlayAnimationHandler ()
		{
			if (cb_playAnimation == null)
				cb_playAnimation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PlayAnimation);
			return cb_playAnimation;
		}

		static void n_PlayAnimation (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.Yandex.Speechkit.Gui.CirclesAnimationView? __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.CirclesAnimationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Dispatches to the virtual PlayAnimation, so the same loop-avoiding call path
			// applies.
			__this.PlayAnimation ();
		}
#pragma warning restore 0169

		static IntPtr id_playAnimation;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']/method[@name='playAnimation' and count(parameter)=0]"
		[global::Android.Runtime.Register ("playAnimation", "()V", "GetPlayAnimationHandler")]
		public virtual unsafe void PlayAnimation ()
		{
			if (id_playAnimation == IntPtr.Zero)
				id_playAnimation = JNIEnv.GetMethodID (class_ref, "playAnimation", "()V");
			// Exact type calls Java virtually; for a subclass, the call is pinned to this Java
			// class's playAnimation.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_playAnimation);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_playAnimation);
		}

		static Delegate cb_setImage_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetSetImage_Landroid_view_View_Handler ()
		{
			if (cb_setImage_Landroid_view_View_ == null)
				cb_setImage_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetImage_Landroid_view_View_);
			return cb_setImage_Landroid_view_View_;
		}

		static void n_SetImage_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.Gui.CirclesAnimationView? __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.CirclesAnimationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The View argument is wrapped without taking ownership, and it may be null, as the
			// nullable type allows.
			global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetImage (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setImage_Landroid_view_View_;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']/method[@name='setImage' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("setImage", "(Landroid/view/View;)V", "GetSetImage_Landroid_view_View_Handler")]
		public virtual unsafe void SetImage (global::Android.Views.View? p0)
		{
			if (id_setImage_Landroid_view_View_ == IntPtr.Zero)
				id_setImage_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "setImage", "(Landroid/view/View;)V");
			// p0 goes to Java as a JValue holding the View's reference, and the same exact-type
			// check picks virtual or non-virtual dispatch.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setImage_Landroid_view_View_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setImage_Landroid_view_View_, new JValue (p0));
		}

		static Delegate cb_stopAnimation;
#pragma warning disable 0169
		static Delegate GetStopAnimationHandler ()
		{
			if (cb_stopAnimation == null)
				cb_stopAnimation = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopAnimation);
			return cb_stopAnimation;
		}

		static void n_StopAnimation (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.Yandex.Speechkit.Gui.CirclesAnimationView? __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.CirclesAnimationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes Java's stopAnimation call to the managed virtual method.
			__this.StopAnimation ();
		}
#pragma warning restore 0169

		static IntPtr id_stopAnimation;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='CirclesAnimationView']/method[@name='stopAnimation' and count(parameter)=0]"
		[global::Android.Runtime.Register ("stopAnimation", "()V", "GetStopAnimationHandler")]
		public virtual unsafe void StopAnimation ()
		{
			if (id_stopAnimation == IntPtr.Zero)
				id_stopAnimation = JNIEnv.GetMethodID (class_ref, "stopAnimation", "()V");
			// Same dispatch rule as the other three methods.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_stopAnimation);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_stopAnimation);
		}

	}
}
