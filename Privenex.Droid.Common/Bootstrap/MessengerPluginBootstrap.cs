/*
 * Hooks the MvvmCross Messenger plugin's loader into the plugin bootstrap with no added code.
 */
using Privenex.Droid.Common.Views;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Privenex.Droid.Common.Bootstrap
{
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
