/*
 * Exposes the Java Initializer class to .NET. Static members call the Java class directly, and
 * instances wrap existing Java objects. Class and method IDs are looked up lazily and cached in
 * static fields. Start dispatches differently for an exact Initializer and for a managed subclass,
 * and n_Start lets Java reach an overriding managed Start. The nested MyRunnable wraps a Java
 * runnable with an initializer field, and MyRunnableInvoker supplies a Run that calls the Java
 * object.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace RU.Yandex.Speechkit {
	[global::Android.Runtime.Register ("ru/yandex/speechkit/Initializer", DoNotGenerateAcw=true)]
	public class Initializer : global::Java.Lang.Object {


		/// <summary>
		/// FindClass fills this cache the first time class_ref is read, and the cached value is
		/// used after that.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("ru/yandex/speechkit/Initializer", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Initializer); }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value decides whether this wrapper owns the
		/// reference.
		/// </summary>
		protected Initializer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_isInitializationCompleted;
		/// <summary>
		/// Calls the Java class statically, so no Initializer instance is needed to read it.
		/// </summary>
		public static bool IsInitializationCompleted {
			[Register ("isInitializationCompleted", "()Z", "GetIsInitializationCompletedHandler")]
			get {
				if (id_isInitializationCompleted == IntPtr.Zero)
					id_isInitializationCompleted = JNIEnv.GetStaticMethodID (class_ref, "isInitializationCompleted", "()Z");
				return JNIEnv.CallStaticBooleanMethod  (class_ref, id_isInitializationCompleted);
			}
		}

		static IntPtr id_create_Lru_yandex_speechkit_InitializerListener_;
		[Register ("create", "(Lru/yandex/speechkit/InitializerListener;)Lru/yandex/speechkit/Initializer;", "")]
		public static unsafe global::RU.Yandex.Speechkit.Initializer Create (global::RU.Yandex.Speechkit.IInitializerListener p0)
		{
			if (id_create_Lru_yandex_speechkit_InitializerListener_ == IntPtr.Zero)
				id_create_Lru_yandex_speechkit_InitializerListener_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Lru/yandex/speechkit/InitializerListener;)Lru/yandex/speechkit/Initializer;");
			// The Java method returns a local reference. TransferLocalRef hands it to the wrapper
			// that GetObject returns, so it needs no separate release here.
			global::RU.Yandex.Speechkit.Initializer __ret = Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Initializer> (JNIEnv.CallStaticObjectMethod  (class_ref, id_create_Lru_yandex_speechkit_InitializerListener_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		static Delegate cb_start;
#pragma warning disable 0169
		static Delegate GetStartHandler ()
		{
			if (cb_start == null)
				cb_start = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Start);
			return cb_start;
		}

		/// <summary>
		/// Runs when Java dispatches start to a managed object. It finds the wrapper and calls its
		/// Start, which may be an override.
		/// </summary>
		static void n_Start (IntPtr jnienv, IntPtr native__this)
		{
			global::RU.Yandex.Speechkit.Initializer __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Initializer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Start ();
		}
#pragma warning restore 0169

		static IntPtr id_start;
		[Register ("start", "()V", "GetStartHandler")]
		public virtual unsafe void Start ()
		{
			if (id_start == IntPtr.Zero)
				id_start = JNIEnv.GetMethodID (class_ref, "start", "()V");
			// An exact Initializer gets a normal virtual call. A managed subclass gets a
			// non-virtual call against the Java Initializer class, so the Java implementation runs
			// instead of looping back through n_Start into the override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_start);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_start);
		}

		/// <summary>
		/// Abstract managed view of the nested Java runnable. Subclasses supply Run, and the
		/// Initializer property reads and writes the Java object's initializer field directly.
		/// </summary>
		[global::Android.Runtime.Register ("ru/yandex/speechkit/Initializer$MyRunnable", DoNotGenerateAcw=true)]
		public abstract class MyRunnable : global::Java.Lang.Object, global::Java.Lang.IRunnable {
			[Register ("run", "()V", "GetRunHandler")]
			public abstract void Run ();

			static IntPtr initializer_jfieldId;
			[Register ("initializer")]
			protected  global::RU.Yandex.Speechkit.Initializer Initializer {
				get {
					if (initializer_jfieldId == IntPtr.Zero)
						initializer_jfieldId = JNIEnv.GetFieldID (class_ref, "initializer", "Lru/yandex/speechkit/Initializer;");
					// GetObjectField returns a new local reference, which TransferLocalRef then
					// gives to the returned wrapper.
					IntPtr __ret = JNIEnv.GetObjectField (Handle, initializer_jfieldId);
					return global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Initializer> (__ret, JniHandleOwnership.TransferLocalRef);
				} 
				set {
					if (initializer_jfieldId == IntPtr.Zero)
						initializer_jfieldId = JNIEnv.GetFieldID (class_ref, "initializer", "Lru/yandex/speechkit/Initializer;");
					// A local handle is made for the value, stored in the field and freed at once.
					// The Java field holds its own reference to the object.
					IntPtr native_value = JNIEnv.ToLocalJniHandle (value); 
					JNIEnv.SetField (Handle, initializer_jfieldId, native_value);
					JNIEnv.DeleteLocalRef (native_value);
				} 
			}

			/// <summary>
			/// Declared new so the nested class caches its own Java class, separate from the outer
			/// Initializer's.
			/// </summary>
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("ru/yandex/speechkit/Initializer$MyRunnable", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (MyRunnable); }
			}

			protected MyRunnable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_ctor_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Initializer_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='ru.yandex.speechkit']/class[@name='Initializer.MyRunnable']/constructor[@name='Initializer.MyRunnable' and count(parameter)=2 and parameter[1][@type='ru.yandex.speechkit.Initializer'] and parameter[2][@type='ru.yandex.speechkit.Initializer']]"
			[Register (".ctor", "(Lru/yandex/speechkit/Initializer;Lru/yandex/speechkit/Initializer;)V", "")]
			public unsafe MyRunnable (global::RU.Yandex.Speechkit.Initializer __self, global::RU.Yandex.Speechkit.Initializer p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle that is already present means the Java peer exists, so nothing more is
				// created.
				if (Handle != IntPtr.Zero)
					return;


				// A managed subclass gets a Java object of its own type, created from GetType().
				// The first parameter type in the signature is built from the JNI name of the
				// declaring type, Initializer.
				if (GetType () != typeof (MyRunnable)) {
					SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lru/yandex/speechkit/Initializer;)V", new JValue (__self), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(L" + JNIEnv.GetJniName (GetType ().DeclaringType) + ";Lru/yandex/speechkit/Initializer;)V", new JValue (__self), new JValue (p1));
					return;
				}

				// Otherwise the constructor ID is resolved once, and the object is created from
				// the nested Java class.
				if (id_ctor_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Initializer_ == IntPtr.Zero)
					id_ctor_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Initializer_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lru/yandex/speechkit/Initializer;Lru/yandex/speechkit/Initializer;)V");
				// Creation is split into two steps. Between them, the new local reference is
				// handed to this wrapper with SetHandle.
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Initializer_, new JValue (__self), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Initializer_, new JValue (__self), new JValue (p1));
			}

			static Delegate cb_run;
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Runs when Java calls run on a managed object, and forwards the call to its managed
			/// Run.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				global::RU.Yandex.Speechkit.Initializer.MyRunnable __this = global::Java.Lang.Object.GetObject<global::RU.Yandex.Speechkit.Initializer.MyRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}

		}
		[global::Android.Runtime.Register ("ru/yandex/speechkit/Initializer$MyRunnable", DoNotGenerateAcw=true)]
		internal class MyRunnableInvoker : MyRunnable {

			public MyRunnableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

			static IntPtr id_run;
			[Register ("run", "()V", "GetRunHandler")]
			public override unsafe void Run ()
			{
				if (id_run == IntPtr.Zero)
					id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
				// A plain virtual call, so the run method of the Java object's own class executes.
				JNIEnv.CallVoidMethod  (Handle, id_run);
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (MyRunnableInvoker); }
			}

		}
	}
}
