namespace RU.Yandex.Speechkit {
	// Metadata.xml XPath interface reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='InitializerListener']"
	[global::Android.Runtime.Register ("ru/yandex/speechkit/InitializerListener", "", "RU.Yandex.Speechkit.IInitializerListenerInvoker")]
	public interface IInitializerListener : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='InitializerListener']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='Initializer'] and parameter[2][@type='Error']]"
		[global::Android.Runtime.Register ("onError", "(Lru/yandex/speechkit/Initializer;Lru/yandex/speechkit/Error;)V", "GetOnError_Lru_yandex_speechkit_Initializer_Lru_yandex_speechkit_Error_Handler:RU.Yandex.Speechkit.IInitializerListenerInvoker, RU.Yandex.Speechkit")]
		void OnError (global::RU.Yandex.Speechkit.Initializer p0, global::RU.Yandex.Speechkit.Error p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='InitializerListener']/method[@name='onInitializerBegin' and count(parameter)=1 and parameter[1][@type='Initializer']]"
		[global::Android.Runtime.Register ("onInitializerBegin", "(Lru/yandex/speechkit/Initializer;)V", "GetOnInitializerBegin_Lru_yandex_speechkit_Initializer_Handler:RU.Yandex.Speechkit.IInitializerListenerInvoker, RU.Yandex.Speechkit")]
		void OnInitializerBegin (global::RU.Yandex.Speechkit.Initializer p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='ru.yandex.speechkit']/interface[@name='InitializerListener']/method[@name='onInitializerDone' and count(parameter)=1 and parameter[1][@type='Initializer']]"
		[global::Android.Runtime.Register ("onInitializerDone", "(Lru/yandex/speechkit/Initializer;)V", "GetOnInitializerDone_Lru_yandex_speechkit_Initializer_Handler:RU.Yandex.Speechkit.IInitializerListenerInvoker, RU.Yandex.Speechkit")]
		void OnInitializerDone (global::RU.Yandex.Speechkit.Initializer p0);
	}
}
