// Stands in for MvvmCross 3 Cirrious.MvvmCross.Droid.Platform (MvxAndroidSetup) and the Android halves
// of the ResourceLoader and WebBrowser plugins. Written from 008's Setup and the app's callers, not
// from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Binders;
using Cirrious.MvvmCross.Converters;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Cirrious.MvvmCross.Plugins.ResourceLoader.Droid;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Cirrious.MvvmCross.Plugins.WebBrowser.Droid;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    /// <summary>
    /// Boots the app once per container: trace, the platform's services, the plugins (every
    /// IMvxBootstrapAction class in the app's assemblies), then the app from CreateApp and its
    /// Initialize.
    /// </summary>
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; private set; }

        protected abstract IMvxApplication CreateApp();

        protected abstract IMvxTrace CreateDebugTrace();

        /// <summary>Layout tag prefixes and the namespaces they stand for ("Mvx" = the bindable views).</summary>
        protected virtual IDictionary<string, string> ViewNamespaceAbbreviations
        {
            get { return new Dictionary<string, string> { { "Mvx", "Cirrious.MvvmCross.Binding.Droid.Views" } }; }
        }

        public virtual void Initialize()
        {
            Mvx.RegisterSingleton(CreateDebugTrace());
            var assemblies = MvxAppAssemblies.Of(GetType().Assembly);
            var presenter = new MvxAndroidViewPresenter(assemblies);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(presenter);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(presenter);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxAndroidResourceLoader(ApplicationContext));
            Mvx.RegisterSingleton<IMvxWebBrowserTask>(new MvxWebBrowserTask());
            // A later assembly's converter replaces a same-named one of the assemblies it builds on.
            var converters = new MvxValueConverterRegistry();
            converters.AddConverters(typeof(MvxAndroidSetup).Assembly);
            foreach (var assembly in assemblies)
                converters.AddConverters(assembly);
            Mvx.RegisterSingleton(converters);
            Mvx.RegisterSingleton<IMvxTargetBindingFactory>(new MvxAndroidTargetBindingFactory());
            MvxLayoutReader.Install(ViewNamespaceAbbreviations);

            foreach (var type in assemblies.SelectMany(a => a.GetTypes())
                         .Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();

            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
        }

        /// <summary>
        /// Builds and runs the app's Setup (the MvxAndroidSetup subclass in appAssembly) unless the
        /// app is already up, i.e. IMvxAppStart is registered.
        /// </summary>
        public static void EnsureInitialized(Context applicationContext, Assembly appAssembly)
        {
            if (Mvx.CanResolve<IMvxAppStart>())
                return;
            var setupType = appAssembly.GetTypes().First(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
            ((MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext)).Initialize();
        }
    }

    /// <summary>The app's own assemblies: those built on MvvmCross, each after the ones it references.</summary>
    internal static class MvxAppAssemblies
    {
        private static readonly Dictionary<Assembly, IList<Assembly>> Known = new Dictionary<Assembly, IList<Assembly>>();

        public static IList<Assembly> Of(Assembly root)
        {
            lock (Known)
            {
                IList<Assembly> result;
                if (!Known.TryGetValue(root, out result))
                    Visit(root, Known[root] = result = new List<Assembly>(), new HashSet<string>());
                return result;
            }
        }

        private static void Visit(Assembly assembly, IList<Assembly> result, HashSet<string> seen)
        {
            if (!seen.Add(assembly.GetName().Name))
                return;
            var references = assembly.GetReferencedAssemblies();
            foreach (var name in references.Where(n => !new[] { "System", "Microsoft", "netstandard", "mscorlib", "Newtonsoft" }.Any(n.Name.StartsWith)))
            {
                Assembly referenced = null;
                try { referenced = Assembly.Load(name); } catch (IOException) { }
                if (referenced != null)
                    Visit(referenced, result, seen);
            }
            if (!assembly.GetName().Name.StartsWith("Cirrious.") && references.Any(n => n.Name.StartsWith("Cirrious.MvvmCross")))
                result.Add(assembly);
        }

        /// <summary>The class of that name deriving from baseType in the app's assemblies.</summary>
        public static Type FindType(IEnumerable<Assembly> assemblies, string name, Type baseType)
        {
            var type = assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
                throw new InvalidOperationException("No " + baseType.Name + " class named " + name);
            return type;
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.ResourceLoader.Droid
{
    /// <summary>Text files of the app's Assets folder, read through the context's AssetManager.</summary>
    public class MvxAndroidResourceLoader : IMvxResourceLoader
    {
        private readonly Context _context;

        public MvxAndroidResourceLoader(Context context)
        {
            _context = context;
        }

        public bool ResourceExists(string resourcePath)
        {
            try
            {
                _context.Assets.Open(resourcePath).Dispose();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public string GetTextResource(string resourcePath)
        {
            using (var reader = new StreamReader(_context.Assets.Open(resourcePath)))
                return reader.ReadToEnd();
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.WebBrowser.Droid
{
    /// <summary>The phone would open the browser; here each page asked for is kept, oldest first, for the host to show.</summary>
    public class MvxWebBrowserTask : IMvxWebBrowserTask
    {
        private readonly List<string> _shownPages = new List<string>();

        public IList<string> ShownPages
        {
            get { lock (_shownPages) return _shownPages.ToList(); }
        }

        public void ShowWebPage(string url)
        {
            lock (_shownPages) _shownPages.Add(url);
        }
    }
}
