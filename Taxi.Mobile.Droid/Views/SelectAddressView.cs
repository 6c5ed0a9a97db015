/*
 * Drives the address search screen. It keeps the cursor at the end of the address field, runs
 * speech recognition from the voice icon and forwards the text to the view model. It also reacts
 * to two view-model interaction requests: one opens a dialog for choosing among several addresses,
 * and the other focuses the house field. Each request's "Raised" event is subscribed weakly, and
 * the subscription is stored so it can be disposed when the request changes.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Privenex.Common.Abstractions;
using Privenex.Common.Entities;
using Privenex.Droid.Common.Converters;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.WeakSubscription;
using Java.IO;
using Taxi.Mobile.Core.ViewModels;
using RU.Yandex.Speechkit;
using RU.Yandex.Speechkit.Gui;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo", ParentActivity = typeof(LocationView))]
    public class SelectAddressView : TaxiView<SelectAddressViewModel>
    {
        #region Consts

        const string SpeechKitKey = "YOUR_SPEECHKIT_API_KEY";
        const string RuRu = "ru-RU";
        const string General = "general";

        const string SelectAddressMessage = "Message.Suggestion";
        const string SelectAddressTitle = "Title.Suggestion";

        bool IsVoiceInitialized;

        #endregion

        protected override void OnViewModelSet()
        {
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled (true);
	        CurrentLayoutId = Resource.Layout.view_select_address;
	        CurrentMenuId = Resource.Menu.actionbar_ok; 

			base.OnViewModelSet();

			var address = FindViewById<EditText>(Resource.Id.SuggestionsView_Address);
			
			if(address != null)
			{
				address.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
				// When there is text but the cursor sits at 0, the cursor jumps to the end. With
				// "abcdef" and the cursor at 0, it ends at 6; a cursor already at 3 stays where it
				// is.
				address.AfterTextChanged += (sender, args) =>
				{
					if(!String.IsNullOrEmpty(address.Text) && address.SelectionStart == 0)
						address.SetSelection(address.Text.Length);
				};
			}
			
            InitVoiceRecognition();

            // Assigning these properties subscribes the view to the view model's requests.
            MoveToHouseRequest = ViewModel.MoveToHouseRequest;
            SelectAddressRequest = ViewModel.SelectAddressRequest;
        }

        void InitVoiceRecognition()
        {
            var voice = FindViewById<ImageView>(Resource.Id.SuggestionsView_Voice);
            voice.Click += voice_Click;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // The request code is not checked, because the recognizer is the only activity started
            // for a result here. Ok and FirstUser carry the recognized string; any other code is
            // logged as an error, which is null when no intent came back.
            switch(resultCode)
            {
                case Result.Ok:
				case Result.FirstUser:
                    OnRecognitionDone(data.GetStringExtra(RecognizerActivity.ExtraResult));
                    break;
                default:
                    OnError(data != null ? data.GetSerializableExtra(RecognizerActivity.ExtraError) : null);
                    break;
            }   
        }

        #region SelectAddress

        IInteractionRequest _selectAddressInteraction;

        IInteractionRequest SelectAddressRequest
        {
            set
            {
                // The same instance keeps its subscription. Otherwise the old subscription is
                // disposed before the new request is subscribed, so at most one request is
                // listened to.
                if (_selectAddressInteraction == value)
                    return;

                if (_selectAddressSubscription != null)
                    _selectAddressSubscription.Dispose();

                _selectAddressInteraction = value;

                // Raised is found by reflection and subscribed weakly, so the request's event does
                // not keep this activity alive through the handler.
                if (_selectAddressInteraction != null)
                    _selectAddressSubscription = _selectAddressInteraction.GetType().GetEvent("Raised")
                        .WeakSubscribe<InteractionRequestedEventArgs>(_selectAddressInteraction, DoSelectAddress);
            }
            get
            {
                return _selectAddressInteraction;
            }
        }

        void DoSelectAddress(object sender, MvxValueEventArgs<InteractionRequestedEventArgs> e)
        {
            // The dialog work is posted to the application's synchronization context. It is
            // skipped when no activity is current, the event has no arguments or the context is
            // not an address choice.
            Android.App.Application.SynchronizationContext.Post(x =>
            {
                if(CurrentActivity == null || e.Value == null)
                    return;

                var content = e.Value.Context as SelectAddressRequestedEventArgs<Address>;
                if (content == null)
                    return;

                // Items follow the order of Points, so a tap maps straight back: with three
                // points, tapping the second gives Which 1 and selects Points[1]. The callback
                // runs on every tap.
                var dialog = new AlertDialog.Builder(CurrentActivity)
                    .SetTitle(ViewModel.TextSource.GetText(SelectAddressTitle))
                    .SetCancelable(true)
                    .SetItems(content.Points.Select(p => p.ToDetailsString()).ToArray(), (s,k) =>
                              {
                                  if (k.Which >= 0)
                                      content.SelectedAddress = content.Points[k.Which];

                                  e.Value.Callback();

                                  (s as AlertDialog).Dismiss();
                              }).Create();
                dialog.Show();
            }, null);
        }

        #endregion Select Address

        MvxValueEventSubscription<InteractionRequestedEventArgs> _selectAddressSubscription;
        #region SelectAddress

        protected override Dialog OnCreateDialog(int id)
        {
            return base.OnCreateDialog(id);
        }

        void OnRecognitionDone(String result)
        {
            // The text goes through the view model's own RecognitionDone and, when it also
            // implements ISpeechRecognition, through that interface as well.
            ViewModel.RecognitionDone(result);

            var vm = ViewModel as ISpeechRecognition;
            if (vm != null)
                vm.RecognitionDone(result);
        }

        void OnError(ISerializable error)
        {
            Mvx.Trace(MvxTraceLevel.Error, "Speech recognizer", "onError " + error);
        }
        #endregion Select Address

        #region Voice

        void voice_Click(object sender, EventArgs e)
        {
            StartVoiceRecognitionActivity();
        }

        void StartVoiceRecognitionActivity()
        {
            // SpeechKit is configured with the key on the first click only. The flag belongs to
            // the instance, so a new activity configures it again.
            if(!IsVoiceInitialized)
            {
                IsVoiceInitialized = true;
                SpeechKit.Instance.Configure(this, SpeechKitKey);
            }

            var intent = new Intent(this, typeof(RecognizerActivity));

            // Recognition is requested in Russian with the general model, and the result returns
            // to OnActivityResult under request code 0.
            intent.PutExtra(RecognizerActivity.ExtraLanguage, RuRu);
            intent.PutExtra(RecognizerActivity.ExtraModel, General);

            StartActivityForResult(intent, 0);
        }

        #endregion Voice

        protected override void OnResume()
        {
            base.OnResume();

            // On every resume, the cursor moves to the end of the address text, or to 0 when there
            // is none.
            var edit = FindViewById<EditText>(Resource.Id.SuggestionsView_Address);
            if(edit != null)
                edit.SetSelection(edit.Text == null ? 0 : edit.Text.Length);
        }

        IInteractionRequest _moveToHouseInteraction;
        MvxValueEventSubscription<InteractionRequestedEventArgs> _moveToHouseSubscription;
        IInteractionRequest MoveToHouseRequest
        {
            get
            {
                return _moveToHouseInteraction;
            }
            set
            {
                if (_moveToHouseInteraction == value)
                    return;

                if (_moveToHouseSubscription != null)
                    _moveToHouseSubscription.Dispose();

                _moveToHouseInteraction = value;
                // Works like SelectAddressRequest, but each raise only focuses the house field on
                // the UI thread.
                if (_moveToHouseInteraction != null)
                    _moveToHouseSubscription = _moveToHouseInteraction.GetType().GetEvent("Raised")
                        .WeakSubscribe<InteractionRequestedEventArgs>(_moveToHouseInteraction, (sender, args) =>
                    {
                        RunOnUiThread(() =>
                        {
                            var edit = FindViewById<EditText>(Resource.Id.SuggestionsView_House);
                            if(edit != null)
                                edit.RequestFocus();
                        });
                    });
            }
        }
    }
}
