/*
 * Wraps a Java activity that also implements a recognizer listener interface, so managed code can
 * call its listener methods and override them. Each listener method has four parts: a cached
 * method ID, a public virtual method that calls into Java, a static n_ callback that Java invokes,
 * and a Get…Handler method that lazily builds the delegate named in the method's Register
 * attribute. The n_ callback turns raw JNI handles into managed wrappers and then calls the
 * virtual method, so a managed override receives calls that start in Java. Calls made on an
 * instance that is not overridden go to the Java implementation. The constants repeat string keys
 * and integer result codes declared on the Java class.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit.Gui
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/gui/RecognizerActivity", DoNotGenerateAcw=true)]
	public class RecognizerActivity : global::Android.App.Activity, global::RU.Yandex.Speechkit.IRecognizerListener {
		/// <summary>
		/// Holds the cached JNI class handle, filled by FindClass on first access through the ref
		/// argument. Every method ID lookup and nonvirtual call below depends on it.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/gui/RecognizerActivity", ref java_class_handle);
			}
		}

		/// <summary>
		/// Each listener method compares GetType() with ThresholdType, and passes ThresholdClass
		/// when it has to call the Java implementation nonvirtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RecognizerActivity); }
		}

		/// <summary>
		/// Used when a Java instance already exists. The wrapper adopts javaReference as transfer
		/// directs, with no new Java object created.
		/// </summary>
		protected RecognizerActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='EXTRA_ERROR']"
		[Register ("EXTRA_ERROR")]
		public const string ExtraError = "ru.yandex.speechkit.error";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='EXTRA_LANGUAGE']"
		[Register ("EXTRA_LANGUAGE")]
		public const string ExtraLanguage = "ru.yandex.speechkit.language";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='EXTRA_MODEL']"
		[Register ("EXTRA_MODEL")]
		public const string ExtraModel = "ru.yandex.speechkit.model";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='EXTRA_RESULT']"
		[Register ("EXTRA_RESULT")]
		public const string ExtraResult = "ru.yandex.speechkit.result";

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='RESULT_ERROR']"
		[Register ("RESULT_ERROR")]
		public const int ResultError = 2;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/field[@name='RESULT_OK']"
		[Register ("RESULT_OK")]
		public const int ResultOk = 1;

		/// <summary>
		/// Method ID of the no-argument Java constructor. It is cached after the first direct
		/// construction of an exact RecognizerActivity.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='RecognizerActivity']/constructor[@name='RecognizerActivity' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public RecognizerActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle set by the base call means a Java instance is already attached, so
			// constructing another would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass is created by type, so the Java peer class matching that
				// subclass is instantiated and its overrides can be reached from Java.
				if (GetType () != typeof (RecognizerActivity)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Exact type: resolve <init> once, create the instance from class_ref, take
				// ownership of the local reference, then run the constructor.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onError. It is built at most once by the handler below and shared by
		/// all instances.
		/// </summary>
		static Delegate cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is found by the name given in OnError's Register attribute, not called
		/// directly from C#. It wraps n_OnError with JNINativeWrapper.CreateDelegate on first use
		/// and returns the same delegate afterwards.
		/// </summary>
		static Delegate GetOnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_Handler ()
		{
			if (cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ == null)
				cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_);
			return cb_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
		}

		/// <summary>
		/// Java calls this with the JNI environment, the Java this and two argument handles.
		/// GetObject maps each handle to its managed wrapper without taking ownership
		/// (DoNotTransfer). The call to OnError is virtual, so a managed override runs.
		/// </summary>
		static void n_OnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Error p1 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnError (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onError, resolved on the first call to OnError.
		/// </summary>
		static IntPtr id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.Recognizer'] and parameter[2][@type='ru.yandex.speechkit.Error']]"
		[Register ("onError", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Error;)V", "GetOnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_Handler")]
		public virtual unsafe void OnError (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Error p1)
		{
			// The ID is looked up against class_ref, the declaring Java class, so it also serves
			// instances of subclasses.
			if (id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ == IntPtr.Zero)
				id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Error;)V");
			try {
				// Arguments go in a stack-allocated JValue array, in the order of the Java
				// signature: recognizer first, error second.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);

				// An exact RecognizerActivity gets a normal virtual Java call. For a managed
				// subclass, a virtual call would dispatch back into Java's override, then into the
				// managed override, and recurse. The nonvirtual call against ThresholdClass
				// therefore runs the Java base body, which is what a subclass's base.OnError
				// should reach.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onPowerUpdated, created lazily by the handler below.
		/// </summary>
		static Delegate cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
#pragma warning disable 0169
		/// <summary>
		/// This handler is reached by name from OnPowerUpdated's Register attribute. Its delegate
		/// type takes a float last, matching the Java float parameter.
		/// </summary>
		static Delegate GetOnPowerUpdated_Lru_yandex_speechkit_Recognizer_FHandler ()
		{
			if (cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F == null)
				cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, float>) n_OnPowerUpdated_Lru_yandex_speechkit_Recognizer_F);
			return cb_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
		}

		/// <summary>
		/// The float arrives as a primitive and is passed on unchanged. Only the activity and
		/// recognizer handles need wrapper lookup.
		/// </summary>
		static void n_OnPowerUpdated_Lru_yandex_speechkit_Recognizer_F (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, float p1)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnPowerUpdated (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onPowerUpdated, whose signature ends in F for float.
		/// </summary>
		static IntPtr id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onPowerUpdated' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.Recognizer'] and parameter[2][@type='float']]"
		[Register ("onPowerUpdated", "(Lru/yandex/speechkit/Recognizer;F)V", "GetOnPowerUpdated_Lru_yandex_speechkit_Recognizer_FHandler")]
		public virtual unsafe void OnPowerUpdated (global::RU.Yandex.Speechkit.Recognizer p0, float p1)
		{
			// The ID is resolved once against class_ref, then shared by every call.
			if (id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F == IntPtr.Zero)
				id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F = JNIEnv.GetMethodID (class_ref, "onPowerUpdated", "(Lru/yandex/speechkit/Recognizer;F)V");
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				// JValue holds the float directly; no reference is created or released for it.
				__args [1] = new JValue (p1);

				// Same dispatch rule as OnError: a virtual call for the exact type, and a
				// nonvirtual call into the Java body for managed subclasses.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onPowerUpdated_Lru_yandex_speechkit_Recognizer_F, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onRecognitionDone.
		/// </summary>
		static Delegate cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is resolved by name through the Register attribute on OnRecognitionDone and
		/// builds the delegate only while the field is null.
		/// </summary>
		static Delegate GetOnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_Handler ()
		{
			if (cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ == null)
				cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_);
			return cb_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
		}

		/// <summary>
		/// Both arguments are object handles. Each is mapped to its managed wrapper, recognizer
		/// first, then the recognition object, before the virtual call.
		/// </summary>
		static void n_OnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The Recognition wrapper is borrowed with DoNotTransfer, so the callback does not
			// take ownership of the Java reference.
			global::RU.Yandex.Speechkit.Recognition p1 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognition> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnRecognitionDone (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onRecognitionDone, resolved on first use.
		/// </summary>
		static IntPtr id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecognitionDone' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.Recognizer'] and parameter[2][@type='ru.yandex.speechkit.Recognition']]"
		[Register ("onRecognitionDone", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Recognition;)V", "GetOnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_Handler")]
		public virtual unsafe void OnRecognitionDone (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Recognition p1)
		{
			if (id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ == IntPtr.Zero)
				id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_ = JNIEnv.GetMethodID (class_ref, "onRecognitionDone", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Recognition;)V");
			try {
				// Two JValues in signature order: recognizer first, recognition second.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);

				// A virtual Java call for the exact type. For managed subclasses, a nonvirtual
				// call against ThresholdClass keeps base calls from looping back into the
				// override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onRecordingBegin. This method takes only the recognizer.
		/// </summary>
		static Delegate cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is reached through the name in OnRecordingBegin's Register attribute. Its
		/// delegate has three IntPtr parameters: environment, this, recognizer.
		/// </summary>
		static Delegate GetOnRecordingBegin_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnRecordingBegin_Lru_yandex_speechkit_Recognizer_);
			return cb_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
		}

		/// <summary>
		/// Maps the activity and recognizer handles to wrappers, then dispatches virtually to
		/// OnRecordingBegin.
		/// </summary>
		static void n_OnRecordingBegin_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRecordingBegin (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onRecordingBegin, looked up on first call.
		/// </summary>
		static IntPtr id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecordingBegin' and count(parameter)=1 and parameter[1][@type='ru.yandex.speechkit.Recognizer']]"
		[Register ("onRecordingBegin", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnRecordingBegin_Lru_yandex_speechkit_Recognizer_Handler")]
		public virtual unsafe void OnRecordingBegin (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onRecordingBegin", "(Lru/yandex/speechkit/Recognizer;)V");
			try {
				// There is a single argument, so the stack array has one slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Exact type goes through virtual dispatch; subclasses reach the Java base body
				// nonvirtually.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onRecordingBegin_Lru_yandex_speechkit_Recognizer_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onRecordingDone, built once by the handler below.
		/// </summary>
		static Delegate cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is located by name from OnRecordingDone's Register attribute. It creates
		/// the delegate around n_OnRecordingDone only while the field is still null.
		/// </summary>
		static Delegate GetOnRecordingDone_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnRecordingDone_Lru_yandex_speechkit_Recognizer_);
			return cb_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
		}

		/// <summary>
		/// Turns the activity and recognizer handles into wrappers, then makes a virtual call so a
		/// managed override receives the event.
		/// </summary>
		static void n_OnRecordingDone_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnRecordingDone (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onRecordingDone, cached after the first lookup.
		/// </summary>
		static IntPtr id_onRecordingDone_Lru_yandex_speechkit_Recognizer_;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecordingDone' and count(parameter)=1 and parameter[1][@type='ru.yandex.speechkit.Recognizer']]"
		[Register ("onRecordingDone", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnRecordingDone_Lru_yandex_speechkit_Recognizer_Handler")]
		public virtual unsafe void OnRecordingDone (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onRecordingDone_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onRecordingDone_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onRecordingDone", "(Lru/yandex/speechkit/Recognizer;)V");
			try {
				// There is one argument, the recognizer, in a one-slot stack array.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Uses the same threshold check as the other listener methods to choose between a
				// virtual and a nonvirtual Java call.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onRecordingDone_Lru_yandex_speechkit_Recognizer_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onRecordingDone_Lru_yandex_speechkit_Recognizer_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onSoundDataRecorded. This is the only listener method here that
		/// passes an array.
		/// </summary>
		static Delegate cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
#pragma warning disable 0169
		/// <summary>
		/// This handler is found by name from OnSoundDataRecorded's Register attribute. The
		/// delegate's last IntPtr is the Java byte array handle.
		/// </summary>
		static Delegate GetOnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayBHandler ()
		{
			if (cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB == null)
				cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB);
			return cb_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
		}

		/// <summary>
		/// The Java byte array is not handed over by reference. GetArray copies its contents into a
		/// new managed byte[] before the override runs.
		/// </summary>
		static void n_OnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			byte[] p1 = (byte[]) JNIEnv.GetArray (native_p1, JniHandleOwnership.DoNotTransfer, typeof (byte));
			__this.OnSoundDataRecorded (p0, p1);
			// After the override returns, the managed array is copied back into the Java array, so
			// changes made by the override are visible to the Java caller. This step is skipped
			// when p1 is null.
			if (p1 != null)
				JNIEnv.CopyArray (p1, native_p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onSoundDataRecorded, whose signature ends in [B for a byte array.
		/// </summary>
		static IntPtr id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onSoundDataRecorded' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.Recognizer'] and parameter[2][@type='byte[]']]"
		[Register ("onSoundDataRecorded", "(Lru/yandex/speechkit/Recognizer;[B)V", "GetOnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayBHandler")]
		public virtual unsafe void OnSoundDataRecorded (global::RU.Yandex.Speechkit.Recognizer p0, byte[] p1)
		{
			if (id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB == IntPtr.Zero)
				id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB = JNIEnv.GetMethodID (class_ref, "onSoundDataRecorded", "(Lru/yandex/speechkit/Recognizer;[B)V");
			// A Java byte array is created from p1 as a local reference. Its handle, not the
			// managed array, is what the Java method receives.
			IntPtr native_p1 = JNIEnv.NewArray (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);

				// Exact type gets a virtual call; managed subclasses reach the Java base body
				// nonvirtually, so base calls do not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayB, __args);
			} finally {
				// After the Java call, even one that throws, whatever Java wrote into the array is
				// copied back into p1, and the local reference is released. When p1 is null,
				// neither step runs.
				if (p1 != null) {
					JNIEnv.CopyArray (native_p1, p1);
					JNIEnv.DeleteLocalRef (native_p1);
				}
			}
		}

		/// <summary>
		/// Cached delegate for onSpeechDetected, created on first request and reused.
		/// </summary>
		static Delegate cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
#pragma warning disable 0169
		/// <summary>
		/// This handler is reached by name through OnSpeechDetected's Register attribute. It wraps
		/// n_OnSpeechDetected in a three-IntPtr delegate.
		/// </summary>
		static Delegate GetOnSpeechDetected_Lru_yandex_speechkit_Recognizer_Handler ()
		{
			if (cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ == null)
				cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSpeechDetected_Lru_yandex_speechkit_Recognizer_);
			return cb_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
		}

		/// <summary>
		/// Maps the activity and recognizer handles to wrappers without taking ownership, then
		/// calls OnSpeechDetected virtually.
		/// </summary>
		static void n_OnSpeechDetected_Lru_yandex_speechkit_Recognizer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::RU.Yandex.Speechkit.Gui.RecognizerActivity __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Gui.RecognizerActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::RU.Yandex.Speechkit.Recognizer p0 = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Recognizer> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSpeechDetected (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for Java onSpeechDetected, resolved once against class_ref.
		/// </summary>
		static IntPtr id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_;
		// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onSpeechDetected' and count(parameter)=1 and parameter[1][@type='ru.yandex.speechkit.Recognizer']]"
		[Register ("onSpeechDetected", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnSpeechDetected_Lru_yandex_speechkit_Recognizer_Handler")]
		public virtual unsafe void OnSpeechDetected (global::RU.Yandex.Speechkit.Recognizer p0)
		{
			if (id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ == IntPtr.Zero)
				id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_ = JNIEnv.GetMethodID (class_ref, "onSpeechDetected", "(Lru/yandex/speechkit/Recognizer;)V");
			try {
				// The single recognizer argument goes in a one-slot stack array.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Exact RecognizerActivity gets virtual dispatch. A managed subclass calls the
				// Java implementation nonvirtually through ThresholdClass, so
				// base.OnSpeechDetected does not re-enter the override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onSpeechDetected_Lru_yandex_speechkit_Recognizer_, __args);
			} finally {
			}
		}

	}
}
