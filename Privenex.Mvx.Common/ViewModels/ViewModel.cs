/*
 * Base view models for the app. ViewModel adds a localized text source per class and two
 * interaction requests through which a bound view shows or hides messages. It also adds
 * ShowViewModel, which packs navigation data into a string plus an isClass flag.
 * BaseViewModel<TModel> unpacks that pair in Init: JSON is deserialized into Model, and other
 * strings go to InitCustomType. Init(TModel) runs last in both cases. The parameterless Init
 * instead creates a default Model when none is set.
 */
using System;
using System.Linq.Expressions;
using Privenex.Common.Entities;
using Cirrious.CrossCore.Core;
using Cirrious.MvvmCross.Plugins.Json;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Localization;

namespace Privenex.Mvx.Common.ViewModels
{
    public abstract class ViewModel : MvxViewModel
    {
        /// <summary>
        /// This one static instance serializes in ShowViewModel and deserializes in
        /// BaseViewModel.Init, so both sides use the same JSON settings.
        /// </summary>
        protected static MvxJsonConverter Converter = new MvxJsonConverter();

        private IMvxLanguageBinder _textSource;

        private InteractionRequest<ProgressMessageResult> _hideMessageRequest;

        private InteractionRequest<ProgressMessageResult> _showMessageRequest;

        protected IMvxMessenger Messenger { get; set; }

        protected ViewModel(IMvxMessenger messenger)
        {
            Messenger = messenger;
        }

        /// <summary>
        /// Hides an inherited member. Texts are looked up under the root namespace and the runtime
        /// class name, so a subclass named LoginViewModel reads its own resource.
        /// </summary>
        public new IMvxLanguageBinder TextSource
        {
            get { return _textSource ?? (_textSource = new MvxLanguageBinder(Constants.GeneralNamespace, GetType().Name)); }
        }

        /// <summary>
        /// Exposed as the interface for view binding and cast back to the concrete type in
        /// HideMessage. Created lazily so the view and the view model share one instance.
        /// </summary>
        public IInteractionRequest HideMessageRequest
        {
            get { return _hideMessageRequest ?? (_hideMessageRequest = new InteractionRequest<ProgressMessageResult>()); }
        }

        public IInteractionRequest ShowMessageRequest
        {
            get { return _showMessageRequest ?? (_showMessageRequest = new InteractionRequest<ProgressMessageResult>()); }
        }


        /// <summary>
        /// Progress messages use MessageType.Background, and HideProgressMessage hides that same
        /// type.
        /// </summary>
        protected void ShowProgressMessage(string messageText)
        {
            ShowMessage(messageText, MessageType.Background);
        }

        protected void HideProgressMessage()
        {
            HideMessage(MessageType.Background);
        }

        protected virtual void ShowMessage(string messageText, MessageType messageType = MessageType.Default, Action callback=null)
        {
            // The cast always succeeds because the property only ever creates this concrete type.
            // With no view subscribed, raising does nothing and the callback never runs.
            var request = ShowMessageRequest as InteractionRequest<ProgressMessageResult>;
            var entity = new ProgressMessageResult { Text = messageText, MessageType = messageType };
            // The caller's callback runs only when the view invokes the Callback of the event
            // args. The wrapper ignores the context handed back.
            request.Raise(entity, e =>
                {
                    if (callback != null)
                        callback();
                });
        }

        protected virtual void HideMessage()
        {
            HideMessage(MessageType.Default);
        }


        /// <summary>
        /// Sends only the message type, with no text, so the view knows which kind of message to
        /// hide. No completion action is needed.
        /// </summary>
        private void HideMessage(MessageType messageType)
        {
            var request = HideMessageRequest as InteractionRequest<ProgressMessageResult>;
            var entity = new ProgressMessageResult { MessageType = messageType };
            request.Raise(entity, x => { });
        }

        public virtual void Logout()
        {
        }

        /// <summary>
        /// Packs data into navigation parameters according to its kind. A null value or NoEntity
        /// sends no parameters. A value type is sent with ToString. Any class, including string, is
        /// sent as JSON.
        /// </summary>
        public void ShowViewModel<T>(object data)
        {
            if ((data == null) || (data is NoEntity))
            {
                ShowViewModel(typeof(T));
                return;
            }

            // A value type goes out as text: 42 is sent as data "42" with isClass "false", and
            // BaseViewModel.Init hands it to InitCustomType.
            if (!data.GetType().IsClass)
            {
                ShowViewModel(typeof(T), new
                {
                    data = data.ToString(),
                    isClass = "false"
                });
                return;
            }

            // The string "abc" is a class, so it goes out as the JSON "\"abc\"" with isClass
            // "true".
            var json = Converter.SerializeObject(data);
            ShowViewModel(typeof(T), new
                {
                    data = json,
                    isClass = "true"
                });
        }


        public virtual void OnDeactivated()
        {
        }

        public virtual void OnActivated()
        {
        }

        /// <summary>
        /// Uses object.Equals, so setting the same value twice raises only one change notification.
        /// </summary>
        protected void SetValueAndRaise<T>(T value, ref T currentValue, Expression<Func<T>> property)
        {
            if (!Equals(value, currentValue))
            {
                currentValue = value;
                RaisePropertyChanged(property);
            }
        }
    }

    /// <summary>
    /// Adds a typed Model and the two Init entry points that navigation calls to fill it.
    /// </summary>
    public abstract class BaseViewModel<TModel> : ViewModel
        where TModel : new()
    {
        protected TModel Model { get; set; }

        protected BaseViewModel(IMvxMessenger messenger)
            : base(messenger)
        {
        }

        protected virtual void Init(TModel model)
        {
        }

        protected virtual void InitCustomType(String data)
        {

        }

        protected virtual TModel NewInstance
        {
            get
            {
                // default(TModel) is non-null only for value types, so an int model starts at 0. A
                // class model gets a new instance from its parameterless constructor.
                return (default(TModel) != null ? default(TModel) : new TModel());
            }
        }

        public void Init()
        {
            // Keeps a Model that was already set, so calling Init again does not replace it.
            if (Model == null)
            {
                Model = NewInstance;
            }

            Init(Model);
        }


        /// <summary>
        /// MvvmCross fills data and isClass from navigation parameters of the same names, turning
        /// "true" or "false" into the bool. When data is null, Model stays as it was, possibly
        /// null, and Init(TModel) still runs.
        /// </summary>
        public void Init(string data, bool isClass)
        {
            if (data != null)
            {
                if (isClass)
                {
                    Model = (TModel)Converter.DeserializeObject(typeof(TModel), data);
                }
                else
                {
                    // Model is left unchanged on this branch, so a subclass must parse the text
                    // itself.
                    InitCustomType(data);
                }
            }
            Init(Model);
        }
    }
}
