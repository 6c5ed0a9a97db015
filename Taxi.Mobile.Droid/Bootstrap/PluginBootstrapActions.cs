/*
 * Declares one empty bootstrap class for each MvvmCross plugin the Android app uses. Each class
 * derives from MvxPluginBootstrapAction, with that plugin's PluginLoader as the type argument.
 * None of them adds members, so all loading behaviour comes from the generic base, and the type
 * argument alone selects which loader it handles.
 */
using Cirrious.CrossCore.Plugins;

namespace Taxi.Mobile.Droid.Bootstrap
{
    public class ColorPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Color.PluginLoader>
    {
    }
    public class JsonLocalisationPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.JsonLocalisation.PluginLoader>
    {
    }
    public class JsonPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Json.PluginLoader>
    {
    }
    public class LocationPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Location.PluginLoader>
    {
    }
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Messenger.PluginLoader>
    {
    }
    public class ResourceLoaderPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.ResourceLoader.PluginLoader>
    {
    }
    public class VisibilityPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Visibility.PluginLoader>
    {
    }
    public class WebBrowserPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.WebBrowser.PluginLoader>
    {
    }
}
