// Stand-in for Mono.Android's Android.Content (Context, Intent, dialog interfaces), Android.Content.PM
// (package info read from the app's AndroidManifest.xml), Android.Content.Res (resources and assets
// read from the app's folder, ids matched by name through the app's generated Resource class),
// Android.Util and Android.OS.Bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        private static readonly Resources SharedResources = new Resources();
        private static readonly PackageManager SharedPackageManager = new PackageManager();
        private static readonly AssetManager SharedAssets = new AssetManager();

        protected Context() { }

        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Resources Resources => SharedResources;
        public virtual PackageManager PackageManager => SharedPackageManager;
        public virtual AssetManager Assets => SharedAssets;
        public virtual string PackageName => SharedPackageManager.Manifest("package") ?? "app";
        public virtual Context ApplicationContext => Application.Context;

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>Hands the intent to the host (Activity.Host), which plays the system's part.</summary>
        public virtual void StartActivity(Intent intent)
        {
            var host = Activity.Host;
            if (host != null)
                host.StartActivity(this, intent, -1);
        }

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ReorderToFront = 0x20000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000
    }

    public class Intent : Java.Lang.Object
    {
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent() { }

        public Intent(Context packageContext, Type type) => ComponentType = type;

        /// <summary>The activity class the intent names (its component), or null.</summary>
        public Type ComponentType { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, Java.IO.ISerializable value) => Put(name, value);
        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => Extra(name) as string;
        public Java.IO.ISerializable GetSerializableExtra(string name) => Extra(name) as Java.IO.ISerializable;

        private Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        private object Extra(string name)
        {
            object value;
            return extras.TryGetValue(name, out value) ? value : null;
        }

        public override string ToString() => "Intent { " + (ComponentType == null ? "" : ComponentType.Name) + " " + Flags + " }";
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;

        public int Which { get; private set; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>The version code comes from the app's manifest; without one it is 1.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            int code;
            return new PackageInfo { VersionCode = int.TryParse(Manifest(Resources.AndroidNs + "versionCode"), out code) ? code : 1 };
        }

        /// <summary>An attribute of the manifest's root element (Properties/AndroidManifest.xml or AndroidManifest.xml).</summary>
        internal string Manifest(XName attribute)
        {
            var file = new[] { "Properties", "" }.Select(d => Path.Combine(Application.AppFolder, d, "AndroidManifest.xml")).FirstOrDefault(File.Exists);
            return file == null ? null : (string)XDocument.Load(file).Root.Attribute(attribute);
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    /// <summary>
    /// The app's resources: ids are matched to names through the app's generated Resource class
    /// (Application.ResourceClass) and the files are read under Application.AppFolder/Resources.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        // Designer class names that differ from the resource type names written in XML.
        private static readonly Dictionary<string, string> TypeNames = new Dictionary<string, string>
        {
            { "animation", "anim" }, { "attribute", "attr" }, { "boolean", "bool" }, { "dimension", "dimen" }
        };

        private Type loadedFrom;
        private Dictionary<int, string[]> names;
        private Dictionary<string, int> ids;
        private Dictionary<string, string> strings;

        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public Drawable GetDrawable(int id) => new Drawable(id);
        public string GetResourceEntryName(int id) => Entry(id)[2];
        public string GetResourceTypeName(int id) => Entry(id)[1];

        /// <summary>A string resource from Resources/values/*.xml.</summary>
        public string GetString(int id)
        {
            if (strings == null)
                strings = Directory.GetFiles(Path.Combine(Application.AppFolder, "Resources", "values"), "*.xml")
                    .SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                    .GroupBy(e => (string)e.Attribute("name")).ToDictionary(g => g.Key, g => g.First().Value);
            string value;
            if (GetResourceTypeName(id) != "string" || !strings.TryGetValue(GetResourceEntryName(id), out value))
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            return value;
        }

        /// <summary>The id of a named resource ("android" as package for the framework's), 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            Load();
            int id;
            return ids.TryGetValue((defPackage == "android" ? "android:" : "") + defType + "/" + name, out id) ? id : 0;
        }

        /// <summary>The id a reference such as "@+id/header", "@string/x" or "@android:id/home" names; 0 for a plain value.</summary>
        public int ResolveReference(string value)
        {
            if (string.IsNullOrEmpty(value) || value[0] != '@' || value.IndexOf('/') < 0)
                return 0;
            var parts = value.TrimStart('@', '+').Replace("android:", "").Split('/');
            return GetIdentifier(parts[1], parts[0], value.Contains("android:") ? "android" : null);
        }

        /// <summary>An attribute's text: "@string/x" is looked up, anything else is returned as written.</summary>
        public string ResolveText(string value) => value != null && value.StartsWith("@string/") ? GetString(ResolveReference(value)) : value;

        /// <summary>The file of an XML resource (layout, menu, xml), e.g. Resources/layout/BASE.xml or .axml.</summary>
        public string GetResourceFile(int id)
        {
            var folder = Path.Combine(Application.AppFolder, "Resources", GetResourceTypeName(id));
            return new[] { ".xml", ".axml" }.Select(ext => Path.Combine(folder, GetResourceEntryName(id) + ext)).FirstOrDefault(File.Exists)
                ?? throw new NotFoundException("File for resource " + GetResourceTypeName(id) + "/" + GetResourceEntryName(id));
        }

        private string[] Entry(int id)
        {
            Load();
            string[] entry;
            if (!names.TryGetValue(id, out entry))
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return entry;
        }

        /// <summary>Maps ids to (package, type, name) from the const fields of the app's and the framework's Resource classes.</summary>
        private void Load()
        {
            var designer = Application.ResourceClass;
            if (names != null && loadedFrom == designer)
                return;
            var map = new Dictionary<int, string[]>();
            var byName = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var resource in new[] { designer, typeof(global::Android.Resource) })
            {
                var package = resource == typeof(global::Android.Resource) ? "android:" : "";
                foreach (var nested in resource == null ? new Type[0] : resource.GetNestedTypes())
                {
                    var type = nested.Name.ToLowerInvariant();
                    type = TypeNames.ContainsKey(type) ? TypeNames[type] : type;
                    foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        var id = (int)field.GetValue(null);
                        if (!map.ContainsKey(id))
                            map[id] = new[] { package, type, field.Name };
                        byName[package + type + "/" + field.Name] = id;
                    }
                }
            }
            ids = byName;
            names = map;
            loadedFrom = designer;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>Files under the app's Assets folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Application.AppFolder, "Assets", fileName));
    }
}

namespace Android.Util
{
    /// <summary>The attributes of one element of a layout file, as a layout reader supplies them (e.g. a Java.Lang.Object subclass).</summary>
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);

        /// <summary>The attribute's raw value, or null; namespace is e.g. "http://schemas.android.com/apk/res/android".</summary>
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
}
