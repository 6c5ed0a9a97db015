/*
 * Lets managed code hold and call a Java object that implements the initializer listener
 * interface, and routes Java calls on that interface to a managed implementation. Construction
 * first checks that the handle is an instance of the interface. It then keeps a global reference
 * to the object's runtime class, which is used for ThresholdClass and for looking up the three
 * method IDs, and Dispose releases it. Each callback has a static connector delegate cached on
 * first use and a static n_ method that converts JNI handles to managed objects before calling the
 * interface method.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit
{
    [Register ("ru/yandex/speechkit/InitializerListener", DoNotGenerateAcw = true)]
    internal class IInitializerListenerInvoker : global::Java.Lang.Object, IInitializerListener
    {
        /// <summary>
        /// The interface class is looked up once when the type is first used; Validate tests every
        /// incoming handle against it.
        /// </summary>
        static IntPtr java_class_ref = JNIEnv.FindClass ("ru/yandex/speechkit/InitializerListener");

        /// <summary>
        /// Global reference to the concrete class of the wrapped object; this instance owns it
        /// until Dispose.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// Returns the managed object registered for handle, going through the library lookup
        /// rather than always building a new invoker.
        /// </summary>
        public static IInitializerListener GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IInitializerListener> (handle, transfer);
        }

        /// <summary>
        /// Runs in the constructor initializer before the base constructor. A handle whose class
        /// does not implement the interface therefore throws InvalidCastException naming the actual
        /// class, and it is never wrapped.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                            JNIEnv.GetClassNameFromInstance (handle), "ru.yandex.speechkit.InitializerListener"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // The zero check and reset make a second Dispose skip the delete instead of releasing
            // the same global reference twice.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public IInitializerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference valid only for the current JNI frame.
            // Promoting it to a global reference keeps the class usable across calls, and the
            // local one is then deleted.
            IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override Type ThresholdType {
            get { return typeof (IInitializerListenerInvoker); }
        }

        static Delegate cb_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_;
        static Delegate GetOnError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_Handler ()
        {
            if (cb_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_ == null)
                cb_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_);
            return cb_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_;
        }

        /// <summary>
        /// Each handle is wrapped with DoNotTransfer because the JNI call keeps ownership of its
        /// references; both arguments are converted before the managed OnError runs.
        /// </summary>
        static void n_OnError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            IInitializerListener __this = global::Java.Lang.Object.GetObject<IInitializerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Initializer p0 = global::Java.Lang.Object.GetObject<Initializer> (native_p0, JniHandleOwnership.DoNotTransfer);
            Error p1 = global::Java.Lang.Object.GetObject<Error> (native_p1, JniHandleOwnership.DoNotTransfer);
            __this.OnError (p0, p1);
        }

        /// <summary>
        /// Kept per instance, not static, because it is looked up on this instance's concrete
        /// class, which can differ from one listener to the next.
        /// </summary>
        IntPtr id_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_;
        public void OnError (Initializer p0, Error p1)
        {
            if (id_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_ == IntPtr.Zero)
                id_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lru/yandex/speechkit/Initializer;Lru/yandex/speechkit/Error;)V");
            JValue[] __args = new JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // Always a virtual call, so the Java object's own onError implementation runs.
            JNIEnv.CallVoidMethod (Handle, id_onError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_, __args);
        }

        static Delegate cb_onInitializerBegin_Lru_yandex_speechkit_Initializer_;
        static Delegate GetOnInitializerBegin_Lru_yandex_speechkit_Initializer_Handler ()
        {
            if (cb_onInitializerBegin_Lru_yandex_speechkit_Initializer_ == null)
                cb_onInitializerBegin_Lru_yandex_speechkit_Initializer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInitializerBegin_Lru_yandex_speechkit_Initializer_);
            return cb_onInitializerBegin_Lru_yandex_speechkit_Initializer_;
        }

        static void n_OnInitializerBegin_Lru_yandex_speechkit_Initializer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            // Follows the same conversion as the error callback, with only the Initializer
            // argument to wrap.
            IInitializerListener __this = global::Java.Lang.Object.GetObject<IInitializerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Initializer p0 = global::Java.Lang.Object.GetObject<Initializer> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnInitializerBegin (p0);
        }

        IntPtr id_onInitializerBegin_Lru_yandex_speechkit_Initializer_;
        public void OnInitializerBegin (Initializer p0)
        {
            if (id_onInitializerBegin_Lru_yandex_speechkit_Initializer_ == IntPtr.Zero)
                id_onInitializerBegin_Lru_yandex_speechkit_Initializer_ = JNIEnv.GetMethodID (class_ref, "onInitializerBegin", "(Lru/yandex/speechkit/Initializer;)V");
            JValue[] __args = new JValue [1];
            __args [0] = new JValue (p0);
            JNIEnv.CallVoidMethod (Handle, id_onInitializerBegin_Lru_yandex_speechkit_Initializer_, __args);
        }

        static Delegate cb_onInitializerDone_Lru_yandex_speechkit_Initializer_;
        static Delegate GetOnInitializerDone_Lru_yandex_speechkit_Initializer_Handler ()
        {
            if (cb_onInitializerDone_Lru_yandex_speechkit_Initializer_ == null)
                cb_onInitializerDone_Lru_yandex_speechkit_Initializer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnInitializerDone_Lru_yandex_speechkit_Initializer_);
            return cb_onInitializerDone_Lru_yandex_speechkit_Initializer_;
        }

        static void n_OnInitializerDone_Lru_yandex_speechkit_Initializer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            IInitializerListener __this = global::Java.Lang.Object.GetObject<IInitializerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            Initializer p0 = global::Java.Lang.Object.GetObject<Initializer> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnInitializerDone (p0);
        }

        IntPtr id_onInitializerDone_Lru_yandex_speechkit_Initializer_;
        public void OnInitializerDone (Initializer p0)
        {
            if (id_onInitializerDone_Lru_yandex_speechkit_Initializer_ == IntPtr.Zero)
                id_onInitializerDone_Lru_yandex_speechkit_Initializer_ = JNIEnv.GetMethodID (class_ref, "onInitializerDone", "(Lru/yandex/speechkit/Initializer;)V");
            JValue[] __args = new JValue [1];
            __args [0] = new JValue (p0);
            // Like OnError, this dispatches virtually to the Java object's onInitializerDone.
            JNIEnv.CallVoidMethod (Handle, id_onInitializerDone_Lru_yandex_speechkit_Initializer_, __args);
        }
    }
}
