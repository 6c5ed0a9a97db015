/*
 * Wraps a Java dialog class and its nested list adapter so managed code can either create them or
 * wrap Java instances that already exist. Each type looks up its Java class by name on first use
 * and caches the handle. Each public constructor returns early if a Java peer is already attached.
 * Otherwise it allocates the Java object, binds the handle to this wrapper and then runs the Java
 * constructor. A managed subclass is built from its own Java type, while the base type itself uses
 * a cached constructor ID.
 */
using System;
using Android.Runtime;
using System.Collections.Generic;

namespace RU.Yandex.Speechkit.Gui
{
    [Register ("ru/yandex/speechkit/gui/ResultsDialog", DoNotGenerateAcw = true)]
    public class ResultsDialog : global::Android.App.AlertDialog
    {
        /// <summary>
        /// Filled by class_ref on first access; later reads reuse it instead of looking the class
        /// up by name again.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get { return JNIEnv.FindClass ("ru/yandex/speechkit/gui/ResultsDialog", ref java_class_handle); }
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (ResultsDialog); }
        }

        /// <summary>
        /// Used to wrap an existing Java instance; transfer says whether the wrapper takes over the
        /// passed reference.
        /// </summary>
        protected ResultsDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Ljava_util_List_;

        [Register (".ctor", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Ljava/util/List;)V", "")]
        public ResultsDialog (global::Android.Content.Context p0, RecognizerActivity p1, IList<string> p2)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Chaining to base with IntPtr.Zero leaves no Java object, so a nonzero handle here
            // means a Java peer is already bound and no new one is made.
            if (Handle != IntPtr.Zero)
                return;

            // Converts p2 into a Java list held as a local reference. Both construction paths
            // delete that reference afterwards; deleting it does not free the list if the Java
            // constructor kept it.
            IntPtr native_p2 = JavaList<string>.ToLocalJniHandle (p2);
            JValue[] __args = new JValue [3];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            __args [2] = new JValue (native_p2);

            // A managed subclass is created from GetType() by signature, so the Java object is of
            // the subclass's Java type rather than of the base class.
            if (GetType () != typeof (ResultsDialog)) {
                // Binding the handle between allocation and FinishCreateInstance attaches the
                // wrapper to the new object before the Java constructor runs.
                SetHandle (
                    JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Ljava/util/List;)V", __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Ljava/util/List;)V", __args);
                JNIEnv.DeleteLocalRef (native_p2);
                return;
            }

            // Only the exact ResultsDialog type reaches here; the constructor ID is resolved
            // against class_ref once and then reused.
            if (id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Ljava_util_List_ == IntPtr.Zero)
                id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Ljava/util/List;)V");
            SetHandle (
                JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Ljava_util_List_, __args),
                JniHandleOwnership.TransferLocalRef);
            JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Ljava_util_List_, __args);
            JNIEnv.DeleteLocalRef (native_p2);
        }

        /// <summary>
        /// Its Java constructor takes the enclosing dialog as an extra first argument, ahead of the
        /// values the caller supplies.
        /// </summary>
        [Register("ru/yandex/speechkit/gui/ResultsDialog$ResultsAdapter", DoNotGenerateAcw = true)]
        public class ResultsAdapter : global::Android.Widget.ArrayAdapter
        {
            internal static IntPtr java_class_handle;
            internal static IntPtr class_ref {
                get { return JNIEnv.FindClass ("ru/yandex/speechkit/gui/ResultsDialog$ResultsAdapter", ref java_class_handle); }
            }

            protected override IntPtr ThresholdClass {
                get { return class_ref; }
            }

            protected override Type ThresholdType {
                get { return typeof (ResultsDialog.ResultsAdapter); }
            }

            protected ResultsAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            static IntPtr id_ctor_Lru_yandex_speechkit_gui_ResultsDialog_Landroid_content_Context_ILjava_util_List_;

            [Register (".ctor", "(Lru/yandex/speechkit/gui/ResultsDialog;Landroid/content/Context;ILjava/util/List;)V", "")]
            public ResultsAdapter (ResultsDialog __self, global::Android.Content.Context p0, int p1, IList<string> p2)
                : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                if (Handle != IntPtr.Zero)
                    return;

                IntPtr native_p2 = JavaList<string>.ToLocalJniHandle (p2);
                JValue[] __args = new JValue [4];
                // __self fills the first slot because the signature lists ResultsDialog before
                // Context, int and List; p1 is passed as a JNI int.
                __args [0] = new JValue (__self);
                __args [1] = new JValue (p0);
                __args [2] = new JValue (p1);
                __args [3] = new JValue (native_p2);

                if (GetType () != typeof (ResultsDialog.ResultsAdapter)) {
                    // The first parameter type comes from the subclass's declaring type. For
                    // example, a subclass nested in a class whose JNI name is a/Outer gets
                    // (La/Outer;Landroid/content/Context;ILjava/util/List;)V.
                    string __signature = "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Landroid/content/Context;ILjava/util/List;)V";
                    SetHandle (
                        JNIEnv.StartCreateInstance (GetType (), __signature, __args),
                        JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, __signature, __args);
                    JNIEnv.DeleteLocalRef (native_p2);
                    return;
                }

                if (id_ctor_Lru_yandex_speechkit_gui_ResultsDialog_Landroid_content_Context_ILjava_util_List_ == IntPtr.Zero)
                    id_ctor_Lru_yandex_speechkit_gui_ResultsDialog_Landroid_content_Context_ILjava_util_List_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lru/yandex/speechkit/gui/ResultsDialog;Landroid/content/Context;ILjava/util/List;)V");
                SetHandle (
                    JNIEnv.StartCreateInstance (class_ref, id_ctor_Lru_yandex_speechkit_gui_ResultsDialog_Landroid_content_Context_ILjava_util_List_, __args),
                    JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lru_yandex_speechkit_gui_ResultsDialog_Landroid_content_Context_ILjava_util_List_, __args);
                JNIEnv.DeleteLocalRef (native_p2);
            }

            /// <summary>
            /// Has only the handle-wrapping constructor, so managed code can wrap an existing Java
            /// Holder but cannot create one.
            /// </summary>
            [Register ("ru/yandex/speechkit/gui/ResultsDialog$ResultsAdapter$Holder", DoNotGenerateAcw = true)]
            public class Holder : Java.Lang.Object
            {
                protected Holder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
            }
        }
    }
}
