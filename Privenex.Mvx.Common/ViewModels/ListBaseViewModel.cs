/*
 * Base view model for list screens. It subscribes to a response message type, and each arriving
 * message replaces Data with its items and clears IsDataLoading. Subclasses start a load by
 * overriding RequestData, which sets the loading flag. Subclasses define in ShowItem what
 * ShowRequestCommand does with a selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Privenex.Common.Entities;
using Privenex.Mvx.Common.Messages;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
namespace Privenex.Mvx.Common.ViewModels
{
    public abstract class ListBaseViewModel<TListItem, TResponse> : BaseViewModel<TListItem>
        where TListItem : new()
        where TResponse : ArrayMessage<TListItem>
    {
        private readonly MvxSubscriptionToken _dataReceivedToken;
        private readonly MvxSubscriptionToken _dataReceived;

        private List<TListItem> _data;
        private MvxCommand<TListItem> _showRequestCommand;
        private bool _isDataLoading;


        protected abstract void ShowItem(TListItem item);

        protected ListBaseViewModel(IMvxMessenger messenger) : base(messenger)
        {
            // The token is kept in a field because the messenger holds the subscription only while
            // its token is still referenced.
            _dataReceivedToken = Messenger.Subscribe<TResponse>(HandleDataReceived);
            Data = new List<TListItem>();
        }

        protected virtual void RequestData()
        {
            // Overrides should call this base method and then issue the request whose reply
            // arrives as TResponse, which clears the flag again.
            IsDataLoading = true;
        }

        public List<TListItem> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                RaisePropertyChanged(() => Data);
            }
        }

        public ICommand ShowRequestCommand
        {
            // Created lazily on first read, then reused; executing it passes the bound item to
            // ShowItem.
            get { return _showRequestCommand ?? (_showRequestCommand = new MvxCommand<TListItem>(ShowItem)); }
        }

        public bool IsDataLoading
        {
            get { return _isDataLoading; }
            set
            {
                _isDataLoading = value;
                RaisePropertyChanged(() => IsDataLoading);
            }
        }

        /// <summary>
        /// Runs for every TResponse published, whatever its sender. A message with null Items
        /// yields an empty list. The new list gives Data a new reference, so bindings refresh even
        /// when the old list held the same items.
        /// </summary>
        private void HandleDataReceived(ArrayMessage<TListItem> message)
        {
            IsDataLoading = false;
            var list = new List<TListItem>();
            if (message.Items != null)
            {
                list.AddRange(message.Items);
            }
            this.Data = list;
        }
    }
}
