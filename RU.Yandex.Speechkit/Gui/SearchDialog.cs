/*
 * Wraps a Java dialog class so managed code can construct it, call its three void methods or
 * override them. Each method works in both directions. The public virtual method calls into Java
 * through a method ID cached on first use. A static n_ method receives calls from Java, finds the
 * managed wrapper for the Java object and invokes the virtual method, so a managed override runs.
 * The connector delegates named in the Register attributes are created once and then cached.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit.Gui
{
    [Register ("ru/yandex/speechkit/gui/SearchDialog", DoNotGenerateAcw = true)]
    public class SearchDialog : global::Android.App.Dialog
    {
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("ru/yandex/speechkit/gui/SearchDialog", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (SearchDialog); }
        }

        protected SearchDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Used only when the exact SearchDialog type is constructed; it is filled on that first
        /// construction.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_;

        [Register (".ctor", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", "")]
        public SearchDialog (global::Android.Content.Context p0, RecognizerActivity p1)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Chaining to base with IntPtr.Zero leaves no Java object, so a nonzero handle means a
            // peer is already attached and construction stops.
            if (Handle != IntPtr.Zero)
                return;

            JValue[] __args = new JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);

            // A managed subclass is created from its own Java type by signature, so the Java
            // object matches the subclass.
            if (GetType () != typeof (SearchDialog)) {
                SetHandle (
                    JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", __args);
                return;
            }

            if (id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V");
            // Binding the handle before FinishCreateInstance attaches the wrapper to the Java
            // object before its constructor runs.
            SetHandle (
                JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_, __args),
                JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_, __args);
        }

        /// <summary>
        /// Created once by GetOnPowerUpdated_FHandler and kept in this static field; later calls
        /// return the same delegate.
        /// </summary>
        static Delegate cb_onPowerUpdated_F;
        static Delegate GetOnPowerUpdated_FHandler ()
        {
            if (cb_onPowerUpdated_F == null)
                cb_onPowerUpdated_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_OnPowerUpdated_F);
            return cb_onPowerUpdated_F;
        }

        /// <summary>
        /// Entry point for calls from Java. The wrapper is fetched with DoNotTransfer because the
        /// reference belongs to the JNI call, and the float arrives unchanged as p0.
        /// </summary>
        static void n_OnPowerUpdated_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            SearchDialog __this = Java.Lang.Object.GetObject<SearchDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.OnPowerUpdated (p0);
        }

        static IntPtr id_onPowerUpdated_F;
        [Register ("onPowerUpdated", "(F)V", "GetOnPowerUpdated_FHandler")]
        public virtual void OnPowerUpdated (float p0)
        {
            // Resolved against class_ref, so the ID names onPowerUpdated as declared on this Java
            // class.
            if (id_onPowerUpdated_F == IntPtr.Zero)
                id_onPowerUpdated_F = JNIEnv.GetMethodID (class_ref, "onPowerUpdated", "(F)V");

            JValue[] __args = new JValue [1];
            __args [0] = new JValue (p0);

            // For an object that is exactly SearchDialog, a virtual call lets Java dispatch
            // normally. For a managed subclass the call is nonvirtual on ThresholdClass, so an
            // override that calls base reaches this Java implementation instead of being routed
            // back to the override and looping.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_onPowerUpdated_F, __args);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_onPowerUpdated_F, __args);
        }

        static Delegate cb_showAsListening;
        static Delegate GetShowAsListeningHandler ()
        {
            if (cb_showAsListening == null)
                cb_showAsListening = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowAsListening);
            return cb_showAsListening;
        }

        /// <summary>
        /// Follows the same route as n_OnPowerUpdated_F with no argument: the call from Java lands
        /// in ShowAsListening, including any managed override.
        /// </summary>
        static void n_ShowAsListening (IntPtr jnienv, IntPtr native__this)
        {
            SearchDialog __this = Java.Lang.Object.GetObject<SearchDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowAsListening ();
        }

        static IntPtr id_showAsListening;
        [Register ("showAsListening", "()V", "GetShowAsListeningHandler")]
        public virtual void ShowAsListening ()
        {
            if (id_showAsListening == IntPtr.Zero)
                id_showAsListening = JNIEnv.GetMethodID (class_ref, "showAsListening", "()V");

            // Makes the same virtual-or-nonvirtual choice as OnPowerUpdated; no argument array is
            // built because the Java method takes none.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_showAsListening);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_showAsListening);
        }

        static Delegate cb_showAsRecognizingInProgress;
        static Delegate GetShowAsRecognizingInProgressHandler ()
        {
            if (cb_showAsRecognizingInProgress == null)
                cb_showAsRecognizingInProgress = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowAsRecognizingInProgress);
            return cb_showAsRecognizingInProgress;
        }

        static void n_ShowAsRecognizingInProgress (IntPtr jnienv, IntPtr native__this)
        {
            SearchDialog __this = Java.Lang.Object.GetObject<SearchDialog> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowAsRecognizingInProgress ();
        }

        static IntPtr id_showAsRecognizingInProgress;
        [Register ("showAsRecognizingInProgress", "()V", "GetShowAsRecognizingInProgressHandler")]
        public virtual void ShowAsRecognizingInProgress ()
        {
            if (id_showAsRecognizingInProgress == IntPtr.Zero)
                id_showAsRecognizingInProgress = JNIEnv.GetMethodID (class_ref, "showAsRecognizingInProgress", "()V");

            // Calls virtually for the exact type and nonvirtually on ThresholdClass for
            // subclasses, as in ShowAsListening.
            if (GetType () == ThresholdType)
                JNIEnv.CallVoidMethod (Handle, id_showAsRecognizingInProgress);
            else
                JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, id_showAsRecognizingInProgress);
        }
    }
}
