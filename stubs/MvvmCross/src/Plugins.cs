// Stands in for MvvmCross 3 plugins (portable halves: Messenger, Json, JsonLocalisation,
// ResourceLoader, WebBrowser, Color, Location, Visibility) and Cirrious.MvvmCross.Localization.
// Written from this app's calls, not from MvvmCross's source.
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Localization;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>
    /// The subscription itself: the messenger holds tokens weakly, so a subscription lasts as long
    /// as its subscriber keeps the token.
    /// </summary>
    public sealed class MvxSubscriptionToken
    {
        /// <summary>
        /// Not disposable and has no Id, unlike MvvmCross's MvxSubscriptionToken, whose Dispose
        /// ends the subscription. Here only Unsubscribe, or letting the token be collected, ends
        /// it.
        /// </summary>
        internal MvxSubscriptionToken(Type messageType, Action<object> deliver, bool onMainThread)
        {
            MessageType = messageType;
            Deliver = deliver;
            OnMainThread = onMainThread;
        }

        internal Type MessageType { get; private set; }
        internal Action<object> Deliver { get; private set; }
        internal bool OnMainThread { get; private set; }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Subscribe delivers on the publisher's thread; SubscribeOnMainThread through the registered
    /// IMvxMainThreadDispatcher. A message reaches every subscription to its type or a base type.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly List<WeakReference<MvxSubscriptionToken>> _subscriptions = new List<WeakReference<MvxSubscriptionToken>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            return Add(new MvxSubscriptionToken(typeof(TMessage), m => deliveryAction((TMessage)m), false));
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            return Add(new MvxSubscriptionToken(typeof(TMessage), m => deliveryAction((TMessage)m), true));
        }

        private MvxSubscriptionToken Add(MvxSubscriptionToken token)
        {
            lock (_subscriptions) _subscriptions.Add(new WeakReference<MvxSubscriptionToken>(token));
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionToken) where TMessage : MvxMessage
        {
            MvxSubscriptionToken token;
            lock (_subscriptions) _subscriptions.RemoveAll(w => !w.TryGetTarget(out token) || token == subscriptionToken);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            var live = new List<MvxSubscriptionToken>();
            lock (_subscriptions)
            {
                MvxSubscriptionToken token;
                foreach (var reference in _subscriptions)
                    if (reference.TryGetTarget(out token))
                        live.Add(token);
                _subscriptions.RemoveAll(w => !w.TryGetTarget(out token));
            }
            // IsInstanceOfType also matches subscriptions to a base type of the message.
            // MvvmCross's hub delivers only to subscriptions made for the exact type the message
            // is published as.
            foreach (var token in live.Where(t => t.MessageType.IsInstanceOfType(message)))
            {
                var deliver = token.Deliver;
                if (token.OnMainThread)
                    MvxMainThread.Run(() => deliver(message));
                else
                    deliver(message);
            }
        }
    }

    public class PluginLoader : MvxPluginLoader
    {
        public override void EnsureLoaded()
        {
            if (!Mvx.CanResolve<IMvxMessenger>())
                Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Json
{
    /// <summary>JSON text of objects, handed on to Newtonsoft.Json with its default settings.</summary>
    public class MvxJsonConverter
    {
        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise);
        }

        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText);
        }

        public object DeserializeObject(Type type, string inputText)
        {
            return JsonConvert.DeserializeObject(inputText, type);
        }
    }

    /// <summary>
    /// Registers nothing, unlike MvvmCross's Json plugin loader, which registers its converter as
    /// IMvxJsonConverter and IMvxTextSerializer. Here MvxJsonConverter implements neither interface
    /// and is never put in the container.
    /// </summary>
    public class PluginLoader : MvxPluginLoader
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    /// <summary>Reads the app's packaged text files by relative path ("a/b.json"); the platform registers it.</summary>
    public interface IMvxResourceLoader
    {
        /// <summary>
        /// Has no GetResourceStream, unlike MvvmCross's IMvxResourceLoader, which can also hand a
        /// resource's Stream to a callback.
        /// </summary>
        bool ResourceExists(string resourcePath);
        string GetTextResource(string resourcePath);
    }

    public class PluginLoader : MvxPluginLoader
    {
    }
}

namespace Cirrious.CrossCore.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
    }
}

namespace Cirrious.MvvmCross.Localization
{
    public interface IMvxLanguageBinder
    {
        string GetText(string key);
    }

    /// <summary>Reads one namespace and type's texts through the registered IMvxTextProvider.</summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName, string typeName)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        public string GetText(string key)
        {
            return Mvx.Resolve<IMvxTextProvider>().GetText(_namespaceName, _typeName, key);
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.JsonLocalisation
{
    public interface IMvxTextProviderBuilder
    {
        IMvxTextProvider TextProvider { get; }
        void LoadResources(string whichLocalisationFolder);
    }

    /// <summary>
    /// Loads each ResourceFiles entry (type key -> file name) from "{root}/{namespace}/{file}.json",
    /// a flat JSON object of key -> text, then lays "{root}/{namespace}/{locale}/{file}.json" over
    /// it where that file exists. A key with no text reads back as itself.
    /// </summary>
    public abstract class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespaceKey;
        private readonly string _rootFolderForResources;
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        private readonly JsonTextProvider _provider;

        protected MvxTextProviderBuilder(string generalNamespaceKey, string rootFolderForResources)
        {
            _generalNamespaceKey = generalNamespaceKey;
            _rootFolderForResources = rootFolderForResources;
            _provider = new JsonTextProvider(_texts);
        }

        protected abstract IDictionary<string, string> ResourceFiles { get; }

        public IMvxTextProvider TextProvider
        {
            get { return _provider; }
        }

        public void LoadResources(string whichLocalisationFolder)
        {
            var loader = Mvx.Resolve<IMvxResourceLoader>();
            var folder = _rootFolderForResources + "/" + _generalNamespaceKey + "/";
            _texts.Clear();
            foreach (var file in ResourceFiles)
            {
                Load(file.Key, loader.GetTextResource(folder + file.Value + ".json"));
                var localPath = folder + whichLocalisationFolder + "/" + file.Value + ".json";
                if (!string.IsNullOrEmpty(whichLocalisationFolder) && loader.ResourceExists(localPath))
                    Load(file.Key, loader.GetTextResource(localPath));
            }
        }

        private void Load(string typeKey, string json)
        {
            foreach (var entry in JsonConvert.DeserializeObject<Dictionary<string, string>>(json))
                _texts[Key(_generalNamespaceKey, typeKey, entry.Key)] = entry.Value;
        }

        private static string Key(string namespaceKey, string typeKey, string name)
        {
            return namespaceKey + "|" + typeKey + "|" + name;
        }

        private class JsonTextProvider : IMvxTextProvider
        {
            private readonly Dictionary<string, string> _texts;

            public JsonTextProvider(Dictionary<string, string> texts)
            {
                _texts = texts;
            }

            public string GetText(string namespaceKey, string typeKey, string name)
            {
                string text;
                return _texts.TryGetValue(Key(namespaceKey, typeKey, name), out text) ? text : name;
            }
        }
    }

    public class PluginLoader : MvxPluginLoader
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.WebBrowser
{
    /// <summary>Opens a page in the phone's browser; the platform registers it.</summary>
    public interface IMvxWebBrowserTask
    {
        void ShowWebPage(string url);
    }

    public class PluginLoader : MvxPluginLoader
    {
    }
}

// These plugins have nothing portable to register here; the platform supplies their services.
namespace Cirrious.MvvmCross.Plugins.Color
{
    public class PluginLoader : MvxPluginLoader
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.Location
{
    public class PluginLoader : MvxPluginLoader
    {
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    public class PluginLoader : MvxPluginLoader
    {
    }
}
