/*
 * Bridges the Java initializer listener's callbacks to .NET delegates. The constructor creates the
 * Java peer object and keeps the sender. When Java invokes one of the three callback methods, that
 * method reads its handler field once. It then calls the handler with the stored sender and a new
 * event-args object that wraps the callback arguments.
 */
using Android.Runtime;

namespace RU.Yandex.Speechkit {
	[global::Android.Runtime.Register ("mono/ru/yandex/speechkit/InitializerListenerImplementor")]
	internal sealed class IInitializerListenerImplementor : global::Java.Lang.Object, global::RU.Yandex.Speechkit.IInitializerListener {

		private object sender;
		public System.EventHandler<RU.Yandex.Speechkit.InitializerListenerErrorEventArgs> OnErrorHandler;
		public System.EventHandler<RU.Yandex.Speechkit.InitializerBeginEventArgs> OnInitializerBeginHandler;
		public System.EventHandler<RU.Yandex.Speechkit.InitializerDoneEventArgs> OnInitializerDoneHandler;

		/// <summary>
		/// Creating the object takes two steps, StartCreateInstance and then FinishCreateInstance.
		/// The local reference returned by the first step is handed to this wrapper through
		/// TransferLocalRef.
		/// </summary>
		public IInitializerListenerImplementor (object sender) : base (JNIEnv.StartCreateInstance ("mono/ru/yandex/speechkit/InitializerListenerImplementor", "()V"), JniHandleOwnership.TransferLocalRef)
		{
			JNIEnv.FinishCreateInstance (Handle, "()V");
			// Each callback passes this value as the event sender, not the listener object itself.
			this.sender = sender;
		}


		public void OnError (RU.Yandex.Speechkit.Initializer p0, RU.Yandex.Speechkit.Error p1)
		{
			// The field is copied to a local first, so a handler cleared on another thread between
			// the null check and the call cannot cause a NullReferenceException.
			var __h = OnErrorHandler;
			if (__h != null)
				__h (sender, new RU.Yandex.Speechkit.InitializerListenerErrorEventArgs (p0, p1));
		}

		public void OnInitializerBegin (RU.Yandex.Speechkit.Initializer p0)
		{
			var __h = OnInitializerBeginHandler;
			if (__h != null)
				__h (sender, new RU.Yandex.Speechkit.InitializerBeginEventArgs (p0));
		}

		public void OnInitializerDone (RU.Yandex.Speechkit.Initializer p0)
		{
			var __h = OnInitializerDoneHandler;
			if (__h != null)
				__h (sender, new RU.Yandex.Speechkit.InitializerDoneEventArgs (p0));
		}

		/// <summary>
		/// Returns true only when all three handler fields are null, meaning no callback would
		/// reach any handler.
		/// </summary>
		internal static bool __IsEmpty (IInitializerListenerImplementor value)
		{
			return value.OnErrorHandler == null && value.OnInitializerBeginHandler == null && value.OnInitializerDoneHandler == null;
		}
	}
}
