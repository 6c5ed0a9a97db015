/*
 * Holds the data from a power-updated callback: the recognizer and the power value. Both are
 * stored in the constructor and returned unchanged by the read-only P0 and P1 properties.
 */
using System;
using Android.Runtime;

namespace RU.Yandex.Speechkit {

	public class PowerUpdatedEventArgs : global::System.EventArgs {

		private Recognizer p0;
		private float p1;

		public PowerUpdatedEventArgs (Recognizer p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		public Recognizer P0 {
			get { return p0; }
		}

		public float P1 {
			get { return p1; }
		}
	}
}
