namespace RU.Yandex.Speechkit {
	// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/RecognizerListener", "", "RU.Yandex.Speechkit.IRecognizerListenerInvoker")]
	public interface IRecognizerListener : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='Recognizer'] and parameter[2][@type='Error']]"
		[global::Android.Runtime.Register ("onError", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Error;)V", "GetOnError_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Error_Handler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnError (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Error p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onPowerUpdated' and count(parameter)=2 and parameter[1][@type='Recognizer'] and parameter[2][@type='float']]"
		[global::Android.Runtime.Register ("onPowerUpdated", "(Lru/yandex/speechkit/Recognizer;F)V", "GetOnPowerUpdated_Lru_yandex_speechkit_Recognizer_FHandler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnPowerUpdated (global::RU.Yandex.Speechkit.Recognizer p0, float p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecognitionDone' and count(parameter)=2 and parameter[1][@type='Recognizer'] and parameter[2][@type='Recognition']]"
		[global::Android.Runtime.Register ("onRecognitionDone", "(Lru/yandex/speechkit/Recognizer;Lru/yandex/speechkit/Recognition;)V", "GetOnRecognitionDone_Lru_yandex_speechkit_Recognizer_Lru_yandex_speechkit_Recognition_Handler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnRecognitionDone (global::RU.Yandex.Speechkit.Recognizer p0, global::RU.Yandex.Speechkit.Recognition p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecordingBegin' and count(parameter)=1 and parameter[1][@type='Recognizer']]"
		[global::Android.Runtime.Register ("onRecordingBegin", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnRecordingBegin_Lru_yandex_speechkit_Recognizer_Handler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnRecordingBegin (global::RU.Yandex.Speechkit.Recognizer p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onRecordingDone' and count(parameter)=1 and parameter[1][@type='Recognizer']]"
		[global::Android.Runtime.Register ("onRecordingDone", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnRecordingDone_Lru_yandex_speechkit_Recognizer_Handler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnRecordingDone (global::RU.Yandex.Speechkit.Recognizer p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onSoundDataRecorded' and count(parameter)=2 and parameter[1][@type='Recognizer'] and parameter[2][@type='byte[]']]"
		[global::Android.Runtime.Register ("onSoundDataRecorded", "(Lru/yandex/speechkit/Recognizer;[B)V", "GetOnSoundDataRecorded_Lru_yandex_speechkit_Recognizer_arrayBHandler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnSoundDataRecorded (global::RU.Yandex.Speechkit.Recognizer p0, byte[] p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='RecognizerListener']/method[@name='onSpeechDetected' and count(parameter)=1 and parameter[1][@type='Recognizer']]"
		[global::Android.Runtime.Register ("onSpeechDetected", "(Lru/yandex/speechkit/Recognizer;)V", "GetOnSpeechDetected_Lru_yandex_speechkit_Recognizer_Handler:RU.Yandex.Speechkit.IRecognizerListenerInvoker, MiteVo.Mobile.YandexBinding")]
		void OnSpeechDetected (global::RU.Yandex.Speechkit.Recognizer p0);
	}
}
