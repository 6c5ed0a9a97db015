/*
 * Lets managed code create a Java dialog and hold a handle to it through JNI. The Java class
 * reference is looked up on first use and cached. The protected handle constructor adopts a Java
 * instance that already exists. The public constructor builds a new Java object from a context, a
 * recognizer activity, an error and an int, choosing one of two creation paths depending on
 * whether a managed subclass is being constructed.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit.Gui
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='ErrorDialog']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/gui/ErrorDialog", DoNotGenerateAcw=true)]
	public class ErrorDialog : global::Android.App.Dialog {
		/// <summary>
		/// Holds the cached JNI class handle. FindClass fills it through the ref argument on first
		/// access and reuses it on later reads.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/gui/ErrorDialog", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base binding which Java class and which
		/// managed type this wrapper stands for.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ErrorDialog); }
		}

		/// <summary>
		/// Used when a Java instance already exists. The wrapper adopts javaReference as transfer
		/// directs and creates no new Java object.
		/// </summary>
		protected ErrorDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Method ID of the four-argument Java constructor. It is looked up on the first
		/// construction of an exact ErrorDialog and reused afterwards.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Lru_yandex_speechkit_Error_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.yandex.speechkit.gui']/class[@name='ErrorDialog']/constructor[@name='ErrorDialog' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='ru.yandex.speechkit.gui.RecognizerActivity'] and parameter[3][@type='ru.yandex.speechkit.Error'] and parameter[4][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Lru/yandex/speechkit/Error;I)V", "")]
		public ErrorDialog (global::Android.Content.Context p0, global::RU.Yandex.Speechkit.Gui.RecognizerActivity p1, global::RU.Yandex.Speechkit.Error p2, int p3) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the base call already tied this object to a Java instance,
			// so a second one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, creation goes by managed type and signature string, so
				// the Java peer matching that subclass is instantiated rather than the plain Java
				// class.
				if (GetType () != typeof (ErrorDialog)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Lru/yandex/speechkit/Error;I)V", new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3)), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Lru/yandex/speechkit/Error;I)V", new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
					return;
				}

				// Exact type: resolve <init> once against class_ref. TransferLocalRef lets the
				// wrapper take ownership of the new local reference.
				if (id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Lru_yandex_speechkit_Error_I == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Lru_yandex_speechkit_Error_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lru/yandex/speechkit/gui/RecognizerActivity;Lru/yandex/speechkit/Error;I)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Lru_yandex_speechkit_Error_I, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3)), JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same four arguments, now that the handle is
				// set.
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lru_yandex_speechkit_gui_RecognizerActivity_Lru_yandex_speechkit_Error_I, new JValue (p0), new JValue (p1), new JValue (p2), new JValue (p3));
			} finally {
			}
		}

	}
}
