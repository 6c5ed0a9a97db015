/*
 * Holds the event data for a recognizer-listener error. The constructor stores the recognizer and
 * the error as given, with no null checks, and the read-only P0 and P1 properties return them.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit {

	public class RecognizerListenerErrorEventArgs : global::System.EventArgs {

		private RU.Yandex.Speechkit.Recognizer p0;
		private RU.Yandex.Speechkit.Error p1;

		public RecognizerListenerErrorEventArgs (RU.Yandex.Speechkit.Recognizer p0, RU.Yandex.Speechkit.Error p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public RU.Yandex.Speechkit.Recognizer P0 {
			get { return p0; }
		}

		public RU.Yandex.Speechkit.Error P1 {
			get { return p1; }
		}
	}
}
