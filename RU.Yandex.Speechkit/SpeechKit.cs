using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit {

	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='SpeechKit']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/SpeechKit", DoNotGenerateAcw=true)]
	public sealed partial class SpeechKit : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/SpeechKit", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (SpeechKit); }
		}

		internal SpeechKit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Stands for the singleton when getInstance yields no Java object (there is no Java side, as
		/// on a plain host): calls on it then do nothing instead of failing on null.
		/// </summary>
		static SpeechKit handleless_instance;

		static IntPtr id_getInstance;
		public static global::RU.Yandex.Speechkit.SpeechKit Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='SpeechKit']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lru/yandex/speechkit/SpeechKit;", "GetGetInstanceHandler")]
			get {
				if (id_getInstance == IntPtr.Zero)
					id_getInstance = JNIEnv.GetStaticMethodID (class_ref, "getInstance", "()Lru/yandex/speechkit/SpeechKit;");
				return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.SpeechKit> (JNIEnv.CallStaticObjectMethod (class_ref, id_getInstance), JniHandleOwnership.TransferLocalRef)
					?? (handleless_instance ?? (handleless_instance = new SpeechKit (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)));
			}
		}

		static IntPtr id_configure_Landroid_content_Context_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='SpeechKit']/method[@name='configure' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("configure", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public unsafe void Configure (global::Android.Content.Context p0, string p1)
		{
			if (id_configure_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_configure_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "configure", "(Landroid/content/Context;Ljava/lang/String;)V");
			// The API key is copied into a Java string for the call only, then freed.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod (Handle, id_configure_Landroid_content_Context_Ljava_lang_String_, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}
	}
}
