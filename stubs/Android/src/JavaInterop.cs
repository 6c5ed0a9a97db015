// Stand-in for Mono.Android's Java interop layer (Java.Lang, Java.IO, Java.Util and Android.Runtime):
// there is no Java VM here, so every JNIEnv call returns a default (IntPtr.Zero, false, 0, null) and
// no Java peer is ever found; managed objects keep the handle they were given (always zero here).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every Java-backed type: holds the (here always empty) JNI handle.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer) => Handle = handle;

        public IntPtr Handle { get; private set; }
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => Handle = value;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the handle is cleared; in Mono.Android disposing also releases the JNI reference
        /// behind it.
        /// </summary>
        protected virtual void Dispose(bool disposing) => Handle = IntPtr.Zero;

        /// <summary>No Java object exists behind any handle here, so there is never a peer to return.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
    }

    public interface ICharSequence : IJavaObject
    {
        int Length();
        char CharAt(int index);
    }

    public sealed class String : Object, ICharSequence, Java.IO.ISerializable
    {
        private readonly string value;

        public String(string value) => this.value = value ?? string.Empty;

        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        public override string ToString() => value;
    }

    public abstract class Enum : Object, Java.IO.ISerializable
    {
        protected Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }
}

namespace Java.IO
{
    public interface ISerializable : IJavaObject { }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        /// <summary>
        /// The language is kept exactly as given, while java.util.Locale lowercases it.
        /// </summary>
        public Locale(string language) => Language = language ?? string.Empty;

        /// <summary>The device locale: the current UI culture unless the host sets another.</summary>
        public static Locale Default { get; set; } = new Locale(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        public string Language { get; private set; }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    /// <summary>One JNI argument slot; only plain fields, so the binding can stackalloc it.</summary>
    public struct JValue
    {
        private readonly long value;

        public JValue(IntPtr value) => this.value = (long)value;
        public JValue(IJavaObject value) => this.value = value == null ? 0 : (long)value.Handle;
        public JValue(int value) => this.value = value;
        public JValue(float value) => this.value = BitConverter.SingleToInt32Bits(value);
        public JValue(bool value) => this.value = value ? 1 : 0;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        /// <summary>
        /// The signature and connector are dropped, where Mono.Android's attribute keeps them as
        /// Signature and Connector.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) : this(name) { }

        public string Name { get; private set; }
        public bool DoNotGenerateAcw { get; set; }
    }

    /// <summary>JNI entry points: with no Java VM every call does nothing and returns the default.</summary>
    public static unsafe class JNIEnv
    {
        public static IntPtr FindClass(string classname) => IntPtr.Zero;
        /// <summary>
        /// Gives back the cached handle unchanged, which is zero here. Mono.Android looks the class
        /// up and fills the cache when it is zero.
        /// </summary>
        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) => cachedJniClassHandle;
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetStaticMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetFieldID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetStaticFieldID(IntPtr kls, string name, string signature) => IntPtr.Zero;
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => IntPtr.Zero;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr value) { }
        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => IntPtr.Zero;
        public static void SetStaticField(IntPtr jclass, IntPtr jfieldID, IntPtr value) { }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) { }
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) { }
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) { }
        public static void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) { }
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => false;
        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => false;
        public static bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) => false;
        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => 0;
        public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => 0;
        public static float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => 0;
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, params JValue[] parms) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(string jniClassName, string signature, params JValue[] constructorParameters) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(Type type, string signature, params JValue[] constructorParameters) => IntPtr.Zero;
        public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) => IntPtr.Zero;
        public static void FinishCreateInstance(IntPtr instance, string signature, params JValue[] constructorParameters) { }
        public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters) { }
        public static IntPtr NewString(string text) => IntPtr.Zero;
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;
        public static IntPtr NewArray<T>(T[] value) => IntPtr.Zero;
        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type) => null;
        public static void CopyArray<T>(IntPtr src, T[] dest) { }
        public static void CopyArray<T>(T[] src, IntPtr dest) { }
        /// <summary>
        /// Hands out the object's own handle, where Mono.Android makes a new local reference for
        /// the caller.
        /// </summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        public static void DeleteLocalRef(IntPtr jobject) { }
        /// <summary>
        /// Returns the same handle, where the real call creates a new global reference.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => false;
        public static string GetClassNameFromInstance(IntPtr jobject) => null;

        /// <summary>The Java name a type is registered under, else its managed name in JNI form.</summary>
        public static string GetJniName(Type type)
        {
            var register = (RegisterAttribute)Attribute.GetCustomAttribute(type, typeof(RegisterAttribute), false);
            return register != null ? register.Name : type.FullName.Replace('.', '/');
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate itself, where Mono.Android wraps it in exception handling for calls
        /// coming from Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class TypeManager
    {
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups) { }
        public static string LookupTypeMapping(string[] mappings, string javaType) => null;
    }

    public static class JavaList<T>
    {
        public static IntPtr ToLocalJniHandle(IList<T> items) => IntPtr.Zero;
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => null;
    }

    /// <summary>A java.util.Map built from a managed dictionary: here just a copy of it.</summary>
    public class JavaDictionary<K, V> : Java.Lang.Object
    {
        public JavaDictionary(IDictionary<K, V> items) => Items = new Dictionary<K, V>(items);

        public IDictionary<K, V> Items { get; private set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>Library resource ids need no renumbering here: the app's Resource class is the only one.</summary>
        public static void UpdateIdValues() { }
    }
}
