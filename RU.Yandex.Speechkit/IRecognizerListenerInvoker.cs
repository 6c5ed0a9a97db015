/*
 * Wraps a Java object that implements the Java RecognizerListener interface so .NET code can use
 * it as IRecognizerListener. Calls flow both ways. Each public method resolves its Java method ID
 * on first use and calls the Java object through JNI. Each static n_ method receives a call from
 * Java, turns the raw handles into managed objects and forwards it to the managed listener. The
 * constructor validates the handle and keeps a global reference to the object's class, which the
 * method-ID lookups need and which Dispose releases. Method IDs are cached per instance, while
 * callback delegates are cached per type.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace RU.Yandex.Speechkit {
	[global::Android.Runtime.Register ("ru/yandex/speechkit/RecognizerListener", DoNotGenerateAcw=true)]
	internal class IRecognizerListenerInvoker : global::Java.Lang.Object, IRecognizerListener {

		/// <summary>
		/// Resolved once, when the type is initialized. Validate checks every incoming handle
		/// against this class.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("ru/yandex/speechkit/RecognizerListener");
		/// <summary>
		/// Holds a global reference to the wrapped object's own runtime class. It is nonzero from
		/// construction until Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for a Java handle. The transfer argument decides whether the
		/// wrapper takes over the caller's reference.
		/// </summary>
		public static global::RU.Yandex.Speechkit.IRecognizerListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle whose object does not implement the
		/// interface is rejected with InvalidCastException. No wrapper is built for it. The message
		/// names the object's actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "ru.yandex.speechkit.RecognizerListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and then zeroes it, so a repeated Dispose does not
		/// delete the same reference twice. The base class releases the object handle afterwards.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRecognizerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only during the current
			// native call. It is promoted to a global reference so class_ref stays usable for
			// later method lookups, and the local reference is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Gives the base class the object's concrete Java class, taken from class_ref, rather than
		/// the interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IRecognizerListenerInvoker); }
		}

		/// <summary>
		/// Shared by all instances and created on first request by the getter below.
		/// </summary>
		static Delegate cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
#pragma warning disable 0169
		/// <summary>
		/// Wraps n_OnError with JNINativeWrapper.CreateDelegate so the Java side can invoke it.
		/// After the first call, the cached delegate is returned.
		/// </summary>
		static Delegate GetOnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_Handler ()
		{
			if (cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ == null)
				cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_);
			return cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
		}

		/// <summary>
		/// Runs when Java calls onError. The handles are wrapped with DoNotTransfer because the
		/// caller keeps ownership of those references. The listener is found from native__this and
		/// receives the converted arguments.
		/// </summary>
		static void n_OnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Error p1 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until the first OnError call. Then it is looked up on class_ref and reused for this
		/// instance.
		/// </summary>
		IntPtr id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
		public unsafe void OnError (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Error p1)
		{
			if (id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ == IntPtr.Zero)
				id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Error;)V");
			// Each JValue carries the Java handle of its managed argument into the JNI call.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate for onPowerUpdated. Its native signature ends in a float instead of a
		/// handle.
		/// </summary>
		static Delegate cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
#pragma warning disable 0169
		static Delegate GetOnPowerUpdated_Lru_yandex_speechkit_Recognizer_FHandler ()
		{
			if (cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F == null)
				cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_OnPowerUpdated_Lru_yandex_speechkit_Recognizer_F);
			return cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
		}

		/// <summary>
		/// The float power value arrives as a plain value and is passed on unchanged. Only the
		/// recognizer handle needs converting.
		/// </summary>
		static void n_OnPowerUpdated_Lru_yandex_speechkit_Recognizer_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnPowerUpdated (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
		public unsafe void OnPowerUpdated (global::RU.Yandex.Speechkit.Recognizer p0, float p1)
		{
			if (id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F == IntPtr.Zero)
				id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F = JNIEnv.GetMethodID (class_ref, "onPowerUpdated", "(Lru/yandex/speechkit/Recognizer;F)V");
			// The float goes straight into a JValue, with no handle conversion.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate for onRecognitionDone, whose second argument is a Recognition handle.
		/// </summary>
		static Delegate cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
#pragma warning disable 0169
		static Delegate GetOnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_Handler ()
		{
			if (cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ == null)
				cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_);
			return cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
		}

		/// <summary>
		/// Converts both handles, the recognizer and the recognition result, before forwarding the
		/// call to the listener.
		/// </summary>
		static void n_OnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognition p1 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognition> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnRecognitionDone (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
		/// <summary>
		/// The method ID is resolved from the signature taking a Recognizer and a Recognition.
		/// </summary>
		public unsafe void OnRecognitionDone (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Recognition p1)
		{
			if (id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ == IntPtr.Zero)
				id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ = JNIEnv.GetMethodID (class_ref, "onRecognitionDone", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Recognition;)V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate for onRecordingBegin, which takes only the recognizer handle.
		/// </summary>
		static Delegate cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		static Delegate GetOnRecordingBegin_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnRecordingBegin_Lru_yandex_speechkit_Recognizer_);
			return cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
		}

		static void n_OnRecordingBegin_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRecordingBegin (p0);
		}
#pragma warning restore 0169

		IntPtr id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
		/// <summary>
		/// Single-argument call: only the recognizer is passed to Java.
		/// </summary>
		public unsafe void OnRecordingBegin (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onRecordingBegin", "(Lru/yandex/speechkit/Recognizer;)V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_, new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for onRecordingDone, created in the same lazy way.
		/// </summary>
		static Delegate cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		static Delegate GetOnRecordingDone_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnRecordingDone_Lru_yandex_speechkit_Recognizer_);
			return cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
		}

		static void n_OnRecordingDone_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRecordingDone (p0);
		}
#pragma warning restore 0169

		IntPtr id_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
		/// <summary>
		/// Resolves onRecordingDone on first use, then calls the Java object with the recognizer.
		/// </summary>
		public unsafe void OnRecordingDone (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onRecordingDone_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onRecordingDone_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onRecordingDone", "(Lru/yandex/speechkit/Recognizer;)V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onRecordingDone_Lru_yandex_speechkit_Recognizer_, new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for onSoundDataRecorded. Its second native argument is a Java byte array
		/// handle.
		/// </summary>
		static Delegate cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
#pragma warning disable 0169
		static Delegate GetOnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayBHandler ()
		{
			if (cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB == null)
				cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB);
			return cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
		}

		static void n_OnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Java byte array is copied into a new managed array, so the listener works on a
			// copy and not on Java memory.
			byte[] p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.OnSoundDataRecorded (p0, p1);
			// If the managed array exists, its contents are written back to the Java array. This
			// way, any bytes the listener changed reach the Java caller.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		IntPtr id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
		/// <summary>
		/// The Java method receives a copy of p1 in a new Java array, and that copy is synchronized
		/// back afterwards.
		/// </summary>
		public unsafe void OnSoundDataRecorded (global::RU.Yandex.Speechkit.Recognizer p0, byte[] p1)
		{
			if (id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB == IntPtr.Zero)
				id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB = JNIEnv.GetMethodID (class_ref, "onSoundDataRecorded", "(Lru/yandex/speechkit/Recognizer;[B)V");
			// NewArray copies p1's bytes into a new Java array and returns a local reference to
			// it.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB, new JValue (p0), new JValue (native_p1));
			// The copy-back and the release of the local reference both happen only for a non-null
			// p1.
			if (p1 != null) {
				// Any change the Java listener made to the bytes becomes visible in the caller's
				// p1.
				JNIEnv.CopyArray (native_p1, p1);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Cached delegate for onSpeechDetected, created on first request.
		/// </summary>
		static Delegate cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		static Delegate GetOnSpeechDetected_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSpeechDetected_Lru_yandex_speechkit_Recognizer_);
			return cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
		}

		static void n_OnSpeechDetected_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.IRecognizerListener __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.IRecognizerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSpeechDetected (p0);
		}
#pragma warning restore 0169

		IntPtr id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
		/// <summary>
		/// Like the other single-argument calls, the method ID is resolved once and the recognizer
		/// handle is passed to Java.
		/// </summary>
		public unsafe void OnSpeechDetected (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onSpeechDetected", "(Lru/yandex/speechkit/Recognizer;)V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_, new JValue (p0));
		}

	}

}
