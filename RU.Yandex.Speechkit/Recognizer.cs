using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit {

	/// <summary>
	/// The Java recognizer as the listener callbacks hand it over; no method of it is called from
	/// managed code, so only the wrapping constructor is bound.
	/// </summary>
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognizer']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/Recognizer", DoNotGenerateAcw=true)]
	public partial class Recognizer : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/Recognizer", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Recognizer); }
		}

		protected Recognizer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
