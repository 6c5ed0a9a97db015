/*
 * Implements the Java recognizer listener interface on a managed Java peer and turns each Java
 * callback into a .NET handler call. Each of the seven callback methods reads its handler field,
 * wraps the callback arguments in a matching EventArgs object and invokes the handler with the
 * sender given at construction. A callback with no handler set does nothing. __IsEmpty reports
 * whether any handler is still attached.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit
{
	[global::Android.Runtime.Register ("mono/ru/yandex/speechkit/RecognizerListenerImplementor")]
	internal sealed class IRecognizerListenerImplementor : global::Java.Lang.Object, IRecognizerListener
	{
		object sender;

		/// <summary>
		/// Creates the Java peer by class name with the no-argument signature and takes ownership
		/// of the returned local reference, then runs the Java constructor. The stored sender
		/// becomes the sender of every handler call.
		/// </summary>
		public IRecognizerListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/ru/yandex/speechkit/RecognizerListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<RecognizerListenerErrorEventArgs> OnErrorHandler;

		public void OnError (Recognizer p0, Error p1)
		{
			// The field is read once into a local so that a handler removed on another thread
			// between the null check and the call cannot cause a null invocation.
			var __h = OnErrorHandler;
			if (__h != null)
				__h (sender, new RecognizerListenerErrorEventArgs (p0, p1));
		}

		public EventHandler<PowerUpdatedEventArgs> OnPowerUpdatedHandler;

		public void OnPowerUpdated (Recognizer p0, float p1)
		{
			var __h = OnPowerUpdatedHandler;
			if (__h != null)
				__h (sender, new PowerUpdatedEventArgs (p0, p1));
		}

		public EventHandler<RecognitionDoneEventArgs> OnRecognitionDoneHandler;

		public void OnRecognitionDone (Recognizer p0, Recognition p1)
		{
			var __h = OnRecognitionDoneHandler;
			if (__h != null)
				__h (sender, new RecognitionDoneEventArgs (p0, p1));
		}

		public EventHandler<RecordingBeginEventArgs> OnRecordingBeginHandler;

		public void OnRecordingBegin (Recognizer p0)
		{
			var __h = OnRecordingBeginHandler;
			if (__h != null)
				__h (sender, new RecordingBeginEventArgs (p0));
		}

		public EventHandler<RecordingDoneEventArgs> OnRecordingDoneHandler;

		public void OnRecordingDone (Recognizer p0)
		{
			var __h = OnRecordingDoneHandler;
			if (__h != null)
				__h (sender, new RecordingDoneEventArgs (p0));
		}

		public EventHandler<SoundDataRecordedEventArgs> OnSoundDataRecordedHandler;

		public void OnSoundDataRecorded (Recognizer p0, byte[] p1)
		{
			var __h = OnSoundDataRecordedHandler;
			if (__h != null)
				__h (sender, new SoundDataRecordedEventArgs (p0, p1));
		}

		public EventHandler<SpeechDetectedEventArgs> OnSpeechDetectedHandler;

		public void OnSpeechDetected (Recognizer p0)
		{
			var __h = OnSpeechDetectedHandler;
			if (__h != null)
				__h (sender, new SpeechDetectedEventArgs (p0));
		}

		/// <summary>
		/// Returns true only when all seven handler fields are null; a single attached handler
		/// makes it false.
		/// </summary>
		internal static bool __IsEmpty (IRecognizerListenerImplementor value)
		{
			return value.OnErrorHandler == null &&
				value.OnPowerUpdatedHandler == null &&
				value.OnRecognitionDoneHandler == null &&
				value.OnRecordingBeginHandler == null &&
				value.OnRecordingDoneHandler == null &&
				value.OnSoundDataRecordedHandler == null &&
				value.OnSpeechDetectedHandler == null;
		}
	}
}
