/*
 * Defines event argument classes that hold a recognizer listener callback's arguments, where P0 is
 * the Recognizer passed to the callback. The listener implementor creates one per callback before
 * invoking the matching handler.
 */
using System;

namespace RU.Yandex.Speechkit
{
	public class RecordingBeginEventArgs : EventArgs
	{
		public RecordingBeginEventArgs(Recognizer p0)
		{
			P0 = p0;
		}
		public Recognizer P0 { get; private set; }
	}

	public class RecordingDoneEventArgs : EventArgs
	{
		public RecordingDoneEventArgs(Recognizer p0)
		{
			P0 = p0;
		}
		public Recognizer P0 { get; private set; }
	}

	public class SoundDataRecordedEventArgs : EventArgs
	{
		public SoundDataRecordedEventArgs(Recognizer p0, byte[] p1)
		{
			P0 = p0;
			P1 = p1;
		}
		public Recognizer P0 { get; private set; }
		public byte[] P1 { get; private set; }
	}

	public class SpeechDetectedEventArgs : EventArgs
	{
		public SpeechDetectedEventArgs(Recognizer p0)
		{
			P0 = p0;
		}
		public Recognizer P0 { get; private set; }
	}
}
