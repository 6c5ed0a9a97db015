/*
 * Wraps the Java class ru.yandex.speechkit.RecognitionHypothesis, giving managed code its
 * confidence, its text and its BAD_RESULT static field. It follows the same pattern as
 * Recognition: a cached class reference and member IDs, and virtual or non-virtual JNI calls
 * chosen by comparing GetType() with ThresholdType. n_ callbacks let Java reach managed overrides
 * of Confidence and Text.
 */
using System;
using System.Text;
using Android.Runtime;

namespace RU.Yandex.Speechkit 
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='RecognitionHypothesis']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/RecognitionHypothesis", DoNotGenerateAcw=true)]
	public partial class RecognitionHypothesis : global::Java.Lang.Object
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='RecognitionHypothesis']/field[@name='BAD_CONFIDENCE']"
		[Register ("BAD_CONFIDENCE")]
		public const float BadConfidence = -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='RecognitionHypothesis']/field[@name='BAD_RESULT']"
		[Register ("BAD_RESULT")]
		public static global::RU.Yandex.Speechkit.RecognitionHypothesis BadResult {
			// Reads the Java static field on every access, so a value set from Java or through the
			// setter is seen. The field ID is looked up once and shared with the setter through
			// BAD_RESULT_jfieldId.
			get {
				if (BAD_RESULT_jfieldId == IntPtr.Zero)
					BAD_RESULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BAD_RESULT", "Lru/yandex/speechkit/RecognitionHypothesis;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, BAD_RESULT_jfieldId);

				try {
					// TransferLocalRef lets the wrapper own the local reference returned by
					// GetStaticObjectField.
					return global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.RecognitionHypothesis> (__ret, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			set {
				if (BAD_RESULT_jfieldId == IntPtr.Zero)
					BAD_RESULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BAD_RESULT", "Lru/yandex/speechkit/RecognitionHypothesis;");
				// The value becomes a temporary local reference, is stored into the static field,
				// and the local reference is then deleted; the Java field keeps its own reference
				// to the object.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, BAD_RESULT_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		static IntPtr BAD_RESULT_jfieldId;

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/RecognitionHypothesis", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RecognitionHypothesis); }
		}

		/// <summary>
		/// Wraps a Java reference obtained elsewhere, such as the one that Recognition's getResult
		/// call returns.
		/// </summary>
		protected RecognitionHypothesis (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_getConfidence;
#pragma warning disable 0169
		static Delegate GetGetConfidenceHandler ()
		{
			if (cb_getConfidence == null)
				cb_getConfidence = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetConfidence);
			return cb_getConfidence;
		}

		/// <summary>
		/// Called from Java for getConfidence. Finds the managed wrapper without taking over the
		/// reference and returns the virtual Confidence, so an override decides the value.
		/// </summary>
		static float n_GetConfidence (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.RecognitionHypothesis __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.RecognitionHypothesis> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Confidence;
		}
#pragma warning restore 0169

		static IntPtr id_getConfidence;
		public virtual unsafe float Confidence {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='RecognitionHypothesis']/method[@name='getConfidence' and count(parameter)=0]"
			[Register ("getConfidence", "()F", "GetGetConfidenceHandler")]
			get {
				if (id_getConfidence == IntPtr.Zero)
					id_getConfidence = JNIEnv.GetMethodID (class_ref, "getConfidence", "()F");
				// Exact-type instances call getConfidence through normal Java dispatch. Subclasses
				// call this class's implementation non-virtually.
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getConfidence);
				else
					return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, id_getConfidence);
			}
		}

		static Delegate cb_getText;
#pragma warning disable 0169
		static Delegate GetGetTextHandler ()
		{
			if (cb_getText == null)
				cb_getText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetText);
			return cb_getText;
		}

		static IntPtr n_GetText (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.RecognitionHypothesis __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.RecognitionHypothesis> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a Java string from the managed Text and returns its reference to
			// Java.
			return JNIEnv.NewString (__this.Text);
		}
#pragma warning restore 0169

		static IntPtr id_getText;
		public virtual unsafe string Text {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='RecognitionHypothesis']/method[@name='getText' and count(parameter)=0]"
			[Register ("getText", "()Ljava/lang/String;", "GetGetTextHandler")]
			get {
				if (id_getText == IntPtr.Zero)
					id_getText = JNIEnv.GetMethodID (class_ref, "getText", "()Ljava/lang/String;");
				// GetString converts the returned Java string to a managed string and releases the
				// local reference it took over.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getText), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getText), JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
