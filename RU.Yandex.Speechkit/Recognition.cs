/*
 * Wraps the Java class ru.yandex.speechkit.Recognition so managed code can read its hypotheses,
 * and lets managed subclasses override those reads when Java calls them. Each member looks up a
 * JNI method ID on first use, caches it, then calls Java on the object's handle: virtually for
 * this exact type, and non-virtually against class_ref for subclasses. For each Java method, a
 * static n_ function is built into a cached delegate by its Get...Handler. It receives calls from
 * Java, finds the managed wrapper for the Java object and forwards to the virtual member.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;


namespace RU.Yandex.Speechkit
{
	// Metadata.xml XPath class reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/Recognition", DoNotGenerateAcw=true)]
	public partial class Recognition : global::Java.Lang.Object
	{
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Looks up the Java class on first use and keeps it in java_class_handle for later calls.
		/// Every method ID in this class is resolved against it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/Recognition", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType choose the call path for the members below. When
		/// GetType() is exactly Recognition, the call dispatches virtually in Java. Otherwise it is
		/// made non-virtually on this class, so the Java implementation runs instead of routing
		/// back into a managed override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Recognition); }
		}

		/// <summary>
		/// Wraps an existing Java object reference. transfer says whether the wrapper takes over
		/// that reference, as GetObject does with TransferLocalRef.
		/// </summary>
		protected Recognition (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor_arrayLru_yandex_speechkit_RecognitionHypothesis_Z;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']/constructor[@name='Recognition' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.RecognitionHypothesis[]'] and parameter[2][@type='boolean']]"
		[Register (".ctor", "([Lru/yandex/speechkit/RecognitionHypothesis;Z)V", "")]
		public unsafe Recognition (RecognitionHypothesis[] p0, bool p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is already bound to this wrapper,
			// so no second one is created.
			if (Handle != IntPtr.Zero)
				return;

			// Converts the managed hypotheses into a Java array; its local reference is passed to
			// the Java constructor and released in the finally block.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			try {
				// For a managed subclass, the Java object is created from the subclass's own type
				// so that its Java peer class is instantiated. The cached constructor ID below
				// fits only Recognition itself.
				if (GetType () != typeof (Recognition)) {
					SetHandle (
							global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (),
								"([Lru/yandex/speechkit/RecognitionHypothesis;Z)V",
								new JValue (native_p0), new JValue (p1)),
							JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle,
						"([Lru/yandex/speechkit/RecognitionHypothesis;Z)V",
						new JValue (native_p0), new JValue (p1));
					return;
				}
				// The constructor method ID is fetched once and kept in the static field for later
				// constructions.
				if (id_ctor_arrayLru_yandex_speechkit_RecognitionHypothesis_Z == IntPtr.Zero)
					id_ctor_arrayLru_yandex_speechkit_RecognitionHypothesis_Z = JNIEnv.GetMethodID (class_ref, "<init>", "([Lru/yandex/speechkit/RecognitionHypothesis;Z)V");
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_arrayLru_yandex_speechkit_RecognitionHypothesis_Z, new JValue (native_p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_arrayLru_yandex_speechkit_RecognitionHypothesis_Z, new JValue (native_p0), new JValue (p1));
			} finally {
				// After construction, or when it fails, the Java array is copied back into p0 so
				// changes made by Java are seen, then the local reference is freed; a null p0 has
				// no array to copy or free.
				if (p0 != null) {
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static Delegate cb_isResultConfident;
#pragma warning disable 0169
		/// <summary>
		/// Builds, once, the delegate that the Register attribute names for isResultConfident, so
		/// Java calls on a managed subclass reach n_IsResultConfident.
		/// </summary>
		static Delegate GetIsResultConfidentHandler ()
		{
			if (cb_isResultConfident == null)
				cb_isResultConfident = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsResultConfident);
			return cb_isResultConfident;
		}

		/// <summary>
		/// Entered from Java. Finds the managed wrapper for native__this without taking over the
		/// reference, since Java still owns it, and returns the virtual property, so a subclass
		/// override supplies the answer.
		/// </summary>
		static bool n_IsResultConfident (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.Recognition __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.Recognition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsResultConfident;
		}
#pragma warning restore 0169

		static IntPtr id_isResultConfident;
		public virtual unsafe bool IsResultConfident {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']/method[@name='isResultConfident' and count(parameter)=0]"
			[Register ("isResultConfident", "()Z", "GetIsResultConfidentHandler")]
			get {
				// The method ID is resolved on the first read and reused afterwards.
				if (id_isResultConfident == IntPtr.Zero)
					id_isResultConfident = JNIEnv.GetMethodID (class_ref, "isResultConfident", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isResultConfident);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_isResultConfident);
			}
		}

		static Delegate cb_getResult;
#pragma warning disable 0169
		static Delegate GetGetResultHandler ()
		{
			if (cb_getResult == null)
				cb_getResult = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResult);
			return cb_getResult;
		}

		/// <summary>
		/// Converts the managed Result into a local JNI reference, which is what Java expects back
		/// from getResult.
		/// </summary>
		static IntPtr n_GetResult (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.Recognition __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.Recognition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Result);
		}
#pragma warning restore 0169

		static IntPtr id_getResult;
		public unsafe virtual global::RU.Yandex.Speechkit.RecognitionHypothesis Result {
			// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']/method[@name='getResult' and count(parameter)=0]"
			[Register ("getResult", "()Lru/yandex/speechkit/RecognitionHypothesis;", "GetGetResultHandler")]
			get {
				if (id_getResult == IntPtr.Zero)
					id_getResult = JNIEnv.GetMethodID (class_ref, "getResult", "()Lru/yandex/speechkit/RecognitionHypothesis;");
				// Wraps the returned hypothesis and takes ownership of the local reference that
				// Java handed back.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.RecognitionHypothesis> (JNIEnv.CallObjectMethod (Handle, id_getResult), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.RecognitionHypothesis> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getResult), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_asList;
#pragma warning disable 0169
		static Delegate GetAsListHandler ()
		{
			if (cb_asList == null)
				cb_asList = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_AsList);
			return cb_asList;
		}

		static IntPtr n_AsList (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.Recognition __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.Recognition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the managed list into a Java list handle to return to Java.
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.AsList ());
		}
#pragma warning restore 0169

		static IntPtr id_asList;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']/method[@name='asList' and count(parameter)=0]"
		[Register ("asList", "()Ljava/util/List;", "GetAsListHandler")]
		public unsafe virtual global::System.Collections.Generic.IList<string> AsList ()
		{
			if (id_asList == IntPtr.Zero)
				id_asList = JNIEnv.GetMethodID (class_ref, "asList", "()Ljava/util/List;");
			// The Java List is wrapped as an IList<string> that takes ownership of the returned
			// local reference.
			if (GetType () == ThresholdType)
				return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_asList), JniHandleOwnership.TransferLocalRef);
			else
				return global::Android.Runtime.JavaList<string>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_asList), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_getAllResults;
#pragma warning disable 0169
		static Delegate GetGetAllResultsHandler ()
		{
			if (cb_getAllResults == null)
				cb_getAllResults = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAllResults);
			return cb_getAllResults;
		}

		static IntPtr n_GetAllResults (IntPtr jnienv, IntPtr native__this)
		{
			RU.Yandex.Speechkit.Recognition __this = global::Java.Lang.Object.GetObject<RU.Yandex.Speechkit.Recognition> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Builds a Java array from the managed hypotheses and returns its reference to Java.
			return JNIEnv.NewArray (__this.GetAllResults ());
		}
#pragma warning restore 0169

		static IntPtr id_getAllResults;
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Recognition']/method[@name='getAllResults' and count(parameter)=0]"
		[Register ("getAllResults", "()[Lru/yandex/speechkit/RecognitionHypothesis;", "GetGetAllResultsHandler")]
		public unsafe virtual RecognitionHypothesis[] GetAllResults ()
		{
			if (id_getAllResults == IntPtr.Zero)
				id_getAllResults = JNIEnv.GetMethodID (class_ref, "getAllResults", "()[Lru/yandex/speechkit/RecognitionHypothesis;");
			// GetArray turns the returned Java array into a managed array of the type given in the
			// last argument, and takes over the local reference.
			if (GetType () == ThresholdType)
				return (RecognitionHypothesis[])JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getAllResults), JniHandleOwnership.TransferLocalRef, typeof (RecognitionHypothesis));
			else
				return (RecognitionHypothesis[])JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, id_getAllResults), JniHandleOwnership.TransferLocalRef, typeof (RecognitionHypothesis));
		}

	}
}
