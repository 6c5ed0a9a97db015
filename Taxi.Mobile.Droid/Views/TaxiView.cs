/*
 * Common base activity for the taxi screens. It wraps each screen's layout in the shared BASE
 * layout, with header, footer and content areas. It sets the action bar title from the view
 * model's text source and builds a localized options menu. Menu choices are routed to navigation
 * or logout, and progress dialogs and header messages are shown unless the activity is finishing.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Privenex.Common.Entities;
using Privenex.Droid.Common.Views;
using static Privenex.Mvx.Common.TextSource;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    public abstract class TaxiView<TViewModel>: BaseView<TViewModel> where TViewModel: Privenex.Mvx.Common.ViewModels.ViewModel
    {
        /// <summary>
        /// Key prefixes and a key looked up in the text sources to localize titles, menu items and
        /// the progress dialog title.
        /// </summary>
        private const string TitleText = "Title.";
        private const string MenuText = "Menu.";
        private const string MessageProgressTitle = "Message.Progress.Title";
        protected const string DrawableIconLogo = "@drawable/icon_logo";

        protected TaxiView()
        {
            FlurryKey = "YOUR_FLURRY_API_KEY";
        }

        protected override void ShowWaitMessage(string text)
        {
            // No dialog is shown once the activity is finishing.
            if (IsFinishing)
            {
                return;
            }

            ShowProgressDialog(Common.GetText(MessageProgressTitle), text);
        }

        protected override void OnViewModelSet()
        {
            // Subclasses must set CurrentLayoutId before calling this, because it is inflated into
            // the content area with bindings below.
            base.OnViewModelSet();
            SetContentView(Resource.Layout.BASE);

            Header = FindViewById<RelativeLayout>(Resource.Id.header);
            Footer = FindViewById<RelativeLayout>(Resource.Id.footer);
            Content = FindViewById<RelativeLayout>(Resource.Id.content);
            this.BindingInflate(CurrentLayoutId, Content);

            // The key is the prefix plus the concrete class name, so AlarmView looks up
            // "Title.AlarmView".
            string title = ViewModel.TextSource.GetText(TitleText + GetType().Name);
            SupportActionBar.Title = title;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // A negative CurrentMenuId disables the menu, zero shows every item, and a positive id
            // removes just that item.
            if (CurrentMenuId < 0)
            {
                return false;
            }

            MenuInflater.Inflate(Resource.Menu.optionsmenu, menu);

            if (CurrentMenuId > 0)
            {
                menu.RemoveItem(CurrentMenuId);
            }

            // Each title from the menu resource becomes a key suffix after "Menu." and is replaced
            // by its localized text.
            for (var i = 0; i < menu.Size(); i++)
            {
                IMenuItem item = menu.GetItem(i);
                item.SetTitle(Common.GetText(MenuText + item.TitleFormatted));
            }
            return true;
        }

        /// <summary>
        /// Every item counts as handled, including ids not listed here.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                case Resource.Id.optionsmenu_location:
                    ViewModel.ShowViewModel<LocationViewModel>(null);
                    break;
                case Resource.Id.optionsmenu_orders:
                    ViewModel.ShowViewModel<OrdersViewModel>(null);
                    break;
                case Android.Resource.Id.Home:
                    try
                    {
                        // Up navigation goes to the ParentActivity declared on the activity; any
                        // exception here is ignored and the press still counts as handled.
                        NavUtils.NavigateUpFromSameTask(this);
                    }
                    catch {}
                    break;
                case Resource.Id.optionsmenu_exit:
                    ViewModel.Logout();
                    break;
            }
            return true;
        }

        protected override void ShowMessage(string messageText, MessageType messageType)
        {
            if (IsFinishing)
            {
                return;
            }

            try
            {
                // The update is posted to the UI thread so that this method can be called from
                // background work.
                RunOnUiThread(() =>
                {
                    // Используем то, что есть, если ничего нет - ищем свой.
                    MessageView = MessageView ?? LayoutInflater.Inflate(Resource.Layout.message, Header) as ViewGroup;

                    if (MessageView == null)
                    {
                        return;
                    }

                    var icon = MessageView.FindViewById<ImageView>(Resource.Id.message_icon);
                    icon.SetImageResource(GetMessageIconResource(messageType));

                    var text = MessageView.FindViewById<TextView>(Resource.Id.message_text);
                    text.SetText(messageText, TextView.BufferType.Normal);

                    // Tapping the message area hides it.
                    MessageView.Click += (sender, args) => HideMessage();

                    ShowView(Header);
                });
            }
            catch
            {
            }
        }

        private int GetMessageIconResource(MessageType messageType)
        {
            // Message types without their own case fall back to the failure icon.
            switch (messageType)
            {
                case MessageType.Failure:
                    return Resource.Drawable.icon_message_failure;
                case MessageType.Success:
                    return Resource.Drawable.icon_message_success;
                case MessageType.Error:
                    return Resource.Drawable.icon_message_error;
                default:
                    return Resource.Drawable.icon_message_failure;
            }
        }
        
        private void ToggleVisibility(View view)
        {
            if (view.Visibility == ViewStates.Gone)
            {
                ShowView(view);
            }
            else
            {
                HideView(view);
            }
        }
    }
}
