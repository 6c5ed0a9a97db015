/*
 * Pairs a recognizer with its recognition result from a recognition-done callback. Both are stored
 * as given, and the read-only P0 and P1 properties return them.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit {

	public class RecognitionDoneEventArgs : global::System.EventArgs {

		private Recognizer p0;
		private Recognition p1;

		public RecognitionDoneEventArgs (Recognizer p0, Recognition p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Recognizer P0 {
			get { return p0; }
		}

		public Recognition P1 {
			get { return p1; }
		}
	}
}
