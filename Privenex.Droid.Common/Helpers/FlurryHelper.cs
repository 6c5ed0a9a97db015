/*
 * Sends Flurry analytics calls from C# by invoking static methods of the Java FlurryAgent class
 * through raw JNI. The class handle is looked up once when the type initializes; each method then
 * resolves its Java method by name and signature and calls it with arguments wrapped as JValues.
 * Each method returns without calling Java when IsFlurryEnabled is false.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Java.Lang;
namespace Privenex.Droid.Common.Helpers
{
	public static class FlurryHelper
	{
	    private static readonly System.IntPtr FlurryClass = JNIEnv.FindClass("com/flurry/android/FlurryAgent");

	    private static bool IsFlurryEnabled = true;

        public static void OnStartSession(Context context, string appKey)
        {
            if (!IsFlurryEnabled)
                return;
                
            // The signature selects the overload taking a Context and a String and returning void;
            // if it did not match the Java class, the lookup would fail at run time.
            var method = JNIEnv.GetStaticMethodID(FlurryClass, "onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V");

            // The C# string is wrapped in a Java string for the call and disposed right after,
            // releasing its Java reference.
            using (var parameter = new String(appKey))
            {
                JNIEnv.CallStaticVoidMethod(FlurryClass, method,
                                            new JValue(context), new JValue(parameter));
            }
        }

        public static void OnPageView()
        {
            if (!IsFlurryEnabled)
                return;

            var method = JNIEnv.GetStaticMethodID(FlurryClass, "onPageView", "()V");

	        JNIEnv.CallStaticVoidMethod(FlurryClass, method);
        }

        public static void OnEndSession(Context context)
        {
            if (!IsFlurryEnabled)
                return;

            var method = JNIEnv.GetStaticMethodID(FlurryClass, "onEndSession", "(Landroid/content/Context;)V");

            JNIEnv.CallStaticVoidMethod(FlurryClass, method,
                                        new JValue(context));
        }

        public static void LogEvent(string eventName)
        {
            if (!IsFlurryEnabled)
                return;

            var method = JNIEnv.GetStaticMethodID(FlurryClass, "logEvent", "(Ljava/lang/String;)V");

            using (var parameter = new String(eventName))
            {
                JNIEnv.CallStaticVoidMethod(FlurryClass, method,
                                            new JValue(parameter));
            }
        }

        public static void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!IsFlurryEnabled)
                return;

            var method = JNIEnv.GetStaticMethodID(FlurryClass, "logEvent", "(Ljava/lang/String;Ljava/util/Map;)V");

            using (var strParameter = new String(eventName))
            {
                // The parameters are passed as a JavaDictionary so they match the java.util.Map in
                // the signature, and are disposed together with the event name after the call.
                using (var dicParameter = new JavaDictionary<string, string>(parameters))
                {
                    JNIEnv.CallStaticVoidMethod(FlurryClass, method,
                                                new JValue(strParameter), new JValue(dicParameter));    
                }
            }
        }
	}
}
