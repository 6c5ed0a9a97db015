/*
 * Wraps a Java enum class so managed code can read its eleven constants and call its methods
 * through JNI. Every static property takes the same path: look up the Java static field ID on
 * first use, cache it in its own IntPtr, then read or write that field on the class that class_ref
 * resolves. Instance members Code, String and Value call Java methods on this object's Handle,
 * while ValueOf and Values call static methods on the class. All JNI IDs and the class reference
 * are fetched lazily, so the first call to each member pays for the lookup and later calls reuse
 * the cached value.
 */
using System;

using Android.Runtime;

namespace RU.Yandex.Speechkit {
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/Error", DoNotGenerateAcw=true)]
	public sealed class Error : global::Java.Lang.Enum {
		/// <summary>
		/// Cached JNI field ID for ERROR_API_KEY; IntPtr.Zero means it has not been looked up yet,
		/// and both accessors fill it before use, so whichever of get or set runs first does the
		/// lookup.
		/// </summary>
		static IntPtr ERROR_API_KEY_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_API_KEY']"
		[global::Android.Runtime.Register ("ERROR_API_KEY")]
		public static global::RU.Yandex.Speechkit.Error ErrorApiKey {
			// Each read asks Java for the field's current value instead of keeping a wrapper, so
			// the result reflects whatever the Java field holds at call time.
			get {
				if (ERROR_API_KEY_jfieldId == IntPtr.Zero)
					ERROR_API_KEY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_API_KEY", "Lru/yandex/speechkit/Error;");
				// GetStaticObjectField returns a new local reference; the descriptor used in the
				// ID lookup must match the field's declared Java type, or the lookup raises a
				// NoSuchFieldError.
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_API_KEY_jfieldId);
				// TransferLocalRef hands that local reference to the wrapper lookup, which becomes
				// responsible for releasing it, so no DeleteLocalRef follows here, unlike in the
				// setter.
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			// The setter turns the managed wrapper into a JNI handle, stores it in the static
			// field, and then releases its own temporary reference.
			set {
				if (ERROR_API_KEY_jfieldId == IntPtr.Zero)
					ERROR_API_KEY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_API_KEY", "Lru/yandex/speechkit/Error;");
				// ToLocalJniHandle yields a local reference owned by this method, so the method
				// must free it once the store is done.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_API_KEY_jfieldId, native_value);
				// The Java field keeps its own reference to the stored object, so the temporary
				// local reference can be dropped right after SetStaticField; keeping it would hold
				// a local reference slot until the native frame ends.
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID cache for ERROR_AUDIO; the property below repeats the ErrorApiKey steps of
		/// lookup, read and write against this Java field name.
		/// </summary>
		static IntPtr ERROR_AUDIO_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_AUDIO']"
		[global::Android.Runtime.Register ("ERROR_AUDIO")]
		public static global::RU.Yandex.Speechkit.Error ErrorAudio {
			get {
				if (ERROR_AUDIO_jfieldId == IntPtr.Zero)
					ERROR_AUDIO_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_AUDIO", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_AUDIO_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_AUDIO_jfieldId == IntPtr.Zero)
					ERROR_AUDIO_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_AUDIO", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_AUDIO_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_BUSY, filled on the first get or set and never reset by this class,
		/// so it is reused on every later access.
		/// </summary>
		static IntPtr ERROR_BUSY_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_BUSY']"
		[global::Android.Runtime.Register ("ERROR_BUSY")]
		public static global::RU.Yandex.Speechkit.Error ErrorBusy {
			get {
				if (ERROR_BUSY_jfieldId == IntPtr.Zero)
					ERROR_BUSY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_BUSY", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_BUSY_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_BUSY_jfieldId == IntPtr.Zero)
					ERROR_BUSY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_BUSY", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_BUSY_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_CANCELED; the name string passed to GetStaticFieldID must spell the
		/// Java field exactly, because the lookup matches both the name and the descriptor.
		/// </summary>
		static IntPtr ERROR_CANCELED_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_CANCELED']"
		[global::Android.Runtime.Register ("ERROR_CANCELED")]
		public static global::RU.Yandex.Speechkit.Error ErrorCanceled {
			get {
				if (ERROR_CANCELED_jfieldId == IntPtr.Zero)
					ERROR_CANCELED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_CANCELED", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_CANCELED_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_CANCELED_jfieldId == IntPtr.Zero)
					ERROR_CANCELED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_CANCELED", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_CANCELED_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_ENCODING, resolved against class_ref, so it is valid only for the
		/// Java class that property returns.
		/// </summary>
		static IntPtr ERROR_ENCODING_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_ENCODING']"
		[global::Android.Runtime.Register ("ERROR_ENCODING")]
		public static global::RU.Yandex.Speechkit.Error ErrorEncoding {
			get {
				if (ERROR_ENCODING_jfieldId == IntPtr.Zero)
					ERROR_ENCODING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_ENCODING", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_ENCODING_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_ENCODING_jfieldId == IntPtr.Zero)
					ERROR_ENCODING_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_ENCODING", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_ENCODING_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_NETWORK; as with the others, the getter wraps a fresh local reference
		/// on each call instead of keeping one.
		/// </summary>
		static IntPtr ERROR_NETWORK_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_NETWORK']"
		[global::Android.Runtime.Register ("ERROR_NETWORK")]
		public static global::RU.Yandex.Speechkit.Error ErrorNetwork {
			get {
				if (ERROR_NETWORK_jfieldId == IntPtr.Zero)
					ERROR_NETWORK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NETWORK", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_NETWORK_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_NETWORK_jfieldId == IntPtr.Zero)
					ERROR_NETWORK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NETWORK", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_NETWORK_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_NOT_AVAILABLE; the managed property name drops the underscores, but
		/// the Java lookup still uses the exact field name.
		/// </summary>
		static IntPtr ERROR_NOT_AVAILABLE_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_NOT_AVAILABLE']"
		[global::Android.Runtime.Register ("ERROR_NOT_AVAILABLE")]
		public static global::RU.Yandex.Speechkit.Error ErrorNotAvailable {
			get {
				if (ERROR_NOT_AVAILABLE_jfieldId == IntPtr.Zero)
					ERROR_NOT_AVAILABLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NOT_AVAILABLE", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_NOT_AVAILABLE_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_NOT_AVAILABLE_jfieldId == IntPtr.Zero)
					ERROR_NOT_AVAILABLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NOT_AVAILABLE", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_NOT_AVAILABLE_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_NO_SPEECH, shared by the getter and the setter below.
		/// </summary>
		static IntPtr ERROR_NO_SPEECH_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_NO_SPEECH']"
		[global::Android.Runtime.Register ("ERROR_NO_SPEECH")]
		public static global::RU.Yandex.Speechkit.Error ErrorNoSpeech {
			get {
				if (ERROR_NO_SPEECH_jfieldId == IntPtr.Zero)
					ERROR_NO_SPEECH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NO_SPEECH", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_NO_SPEECH_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_NO_SPEECH_jfieldId == IntPtr.Zero)
					ERROR_NO_SPEECH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_NO_SPEECH", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_NO_SPEECH_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_OK; it follows the same lazy lookup as every other constant here.
		/// </summary>
		static IntPtr ERROR_OK_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_OK']"
		[global::Android.Runtime.Register ("ERROR_OK")]
		public static global::RU.Yandex.Speechkit.Error ErrorOk {
			get {
				if (ERROR_OK_jfieldId == IntPtr.Zero)
					ERROR_OK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_OK", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_OK_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_OK_jfieldId == IntPtr.Zero)
					ERROR_OK_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_OK", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_OK_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_SERVER; the setter below frees its local handle exactly as the
		/// ErrorApiKey setter does.
		/// </summary>
		static IntPtr ERROR_SERVER_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_SERVER']"
		[global::Android.Runtime.Register ("ERROR_SERVER")]
		public static global::RU.Yandex.Speechkit.Error ErrorServer {
			get {
				if (ERROR_SERVER_jfieldId == IntPtr.Zero)
					ERROR_SERVER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_SERVER", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_SERVER_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_SERVER_jfieldId == IntPtr.Zero)
					ERROR_SERVER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_SERVER", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_SERVER_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Field ID for ERROR_UNKNOWN, the last of the eleven constant accessors.
		/// </summary>
		static IntPtr ERROR_UNKNOWN_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/field[@name='ERROR_UNKNOWN']"
		[global::Android.Runtime.Register ("ERROR_UNKNOWN")]
		public static global::RU.Yandex.Speechkit.Error ErrorUnknown {
			get {
				if (ERROR_UNKNOWN_jfieldId == IntPtr.Zero)
					ERROR_UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_UNKNOWN", "Lru/yandex/speechkit/Error;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ERROR_UNKNOWN_jfieldId);
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ERROR_UNKNOWN_jfieldId == IntPtr.Zero)
					ERROR_UNKNOWN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ERROR_UNKNOWN", "Lru/yandex/speechkit/Error;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ERROR_UNKNOWN_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Holds the JNI class reference that FindClass fills on first use; new hides the base
		/// class's field of the same name, so this type resolves its own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				// Passing java_class_handle by ref lets FindClass store the resolved class and
				// hand back the stored one on later calls; every field and method lookup in this
				// file goes through this property.
				return JNIEnv.FindClass ("ru/yandex/speechkit/Error", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this wrapper binds to, alongside the
		/// managed type given by ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Error); }
		}

		/// <summary>
		/// Builds a wrapper around an existing Java reference, with transfer saying whether the
		/// wrapper takes over that reference; because it is internal, code outside the assembly
		/// gets instances through the static properties, ValueOf or Values.
		/// </summary>
		internal Error (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_getCode;
		public int Code {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/method[@name='getCode' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getCode", "()I", "GetGetCodeHandler")]
			get {
				if (id_getCode == IntPtr.Zero)
					id_getCode = JNIEnv.GetMethodID (class_ref, "getCode", "()I");
				// Called on this instance's Handle, so the wrapper must still hold a live Java
				// reference; the result is whatever int the Java method returns.
				return JNIEnv.CallIntMethod (Handle, id_getCode);
			}
		}

		static IntPtr id_getString;
		/// <summary>
		/// Typed nullable because a Java String return can be null.
		/// </summary>
		public string? String {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/method[@name='getString' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getString", "()Ljava/lang/String;", "GetGetStringHandler")]
			get {
				if (id_getString == IntPtr.Zero)
					id_getString = JNIEnv.GetMethodID (class_ref, "getString", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference to a Java String; with
				// TransferLocalRef, GetString copies it into a managed string and takes over
				// releasing that reference.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getString), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Java value() is a separate method from getCode(); both return int, and this code does
		/// not relate the two.
		/// </summary>
		static IntPtr id_value;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/method[@name='value' and count(parameter)=0]"
		[global::Android.Runtime.Register ("value", "()I", "")]
		public unsafe int Value ()
		{
			if (id_value == IntPtr.Zero)
				id_value = JNIEnv.GetMethodID (class_ref, "value", "()I");
			// Uses the same path as Code: CallIntMethod on Handle with the cached ID.
			return JNIEnv.CallIntMethod (Handle, id_value);
		}

		/// <summary>
		/// Static method ID, fetched with GetStaticMethodID because valueOf belongs to the class
		/// rather than to an instance.
		/// </summary>
		static IntPtr id_valueOf_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lru/yandex/speechkit/Error;", "")]
		public static unsafe global::RU.Yandex.Speechkit.Error ValueOf (string? p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lru/yandex/speechkit/Error;");
			// Copies the managed string into a new Java String local reference, which must stay
			// alive until valueOf returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// Returns the constant whose name equals p0, and a Java enum's valueOf throws if no
			// constant has that name; GetObject wraps the returned reference and takes over its
			// local reference.
			global::RU.Yandex.Speechkit.Error __ret = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Error> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, new JValue (native_p0)), JniHandleOwnership.TransferLocalRef);
			// The argument is freed only after the call, because Java needed it during valueOf;
			// the returned wrapper does not depend on it.
			JNIEnv.DeleteLocalRef (native_p0);
			return __ret;
		}

		/// <summary>
		/// Static method ID for values(), the enum's list of all constants.
		/// </summary>
		static IntPtr id_values;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Error']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lru/yandex/speechkit/Error;", "")]
		public static unsafe global::RU.Yandex.Speechkit.Error[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lru/yandex/speechkit/Error;");
			// Java values() returns a new array of every constant in declaration order; GetArray
			// builds a managed Error[] from it, wrapping each element as Error, and
			// TransferLocalRef releases the array's local reference.
			return (global::RU.Yandex.Speechkit.Error[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::RU.Yandex.Speechkit.Error));
		}

	}
}
