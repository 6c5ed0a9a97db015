/*
 * Lets managed code create the Java WaitDialog from a Context and a RecognizerActivity. The
 * constructor builds the Java instance through JNI and attaches its handle to the managed peer.
 * The class reference and the constructor method ID live in static fields, so every instance
 * shares them.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit.Gui
{
    /// <summary>
    /// Binds the Java WaitDialog. It exposes only the constructors, so it adds no callbacks.
    /// </summary>
    [Register ("ru/yandex/speechkit/gui/WaitDialog", DoNotGenerateAcw = true)]
    public class WaitDialog : global::Android.App.Dialog
    {
        /// <summary>
        /// FindClass fills this on the first read of class_ref, and later reads reuse it.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("ru/yandex/speechkit/gui/WaitDialog", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (WaitDialog); }
        }

        /// <summary>
        /// The runtime uses this to wrap a Java object that already exists, and transfer says
        /// whether the peer takes over the reference.
        /// </summary>
        protected WaitDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Stays zero until the first construction of exactly WaitDialog, and is then reused for
        /// every later one.
        /// </summary>
        static IntPtr id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_;

        [Register (".ctor", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", "")]
        public WaitDialog (global::Android.Content.Context p0, RecognizerActivity p1)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skip creation when a Java instance is already attached to this peer.
            if (Handle != IntPtr.Zero)
                return;

            // The arguments are packed in the order of the JNI signature, Context first and
            // RecognizerActivity second.
            JValue[] __args = new JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);

            // Subclasses go through their own Java wrapper type, so the cached ID of the bound
            // class is not used for them.
            if (GetType () != typeof (WaitDialog)) {
                // The allocated object becomes this peer's handle, which owns the local reference,
                // before FinishCreateInstance runs the Java constructor on it.
                SetHandle (
                    JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V", __args);
                return;
            }

            if (id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;)V");
            SetHandle (
                JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_, __args),
                JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_, __args);
        }
    }
}
