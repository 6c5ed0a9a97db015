/*
 * Lets the user set a taxi route's start and end points on a Google map, and turns view-model
 * interaction requests into Android dialogs or a speech-recognizer activity. OnBinding creates a
 * RouteOnMap on the map and binds its start and end addresses two-way to the view model's From and
 * To. The route's address and point-type requests, and the view model's voice request, are wired
 * through the three request properties as weak subscriptions. When a request is raised, the user's
 * choice is written into the request's context object and then the request's Callback is invoked.
 * Voice results return through OnActivityResult, which uses the request kept in
 * _currentVoiceRecognitionRequest.
 */
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;

using Privenex.Droid.Common.Helpers;

using Privenex.Mvx.Common.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.WeakSubscription;

using RU.Yandex.Speechkit;

using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.ViewModels;
using Taxi.Mobile.Droid.Controls;
using Java.IO;
using Gui = RU.Yandex.Speechkit.Gui;

namespace Taxi.Mobile.Droid.Views
{
    using Privenex.Common.Entities;

    using Cirrious.MvvmCross.Binding.BindingContext;

    /// <summary>
    /// Map screen where pickup (A) and drop-off (B) are chosen, by map, address dialogs or speech.
    /// </summary>
    [Activity(Icon = DrawableIconLogo)]
    public class LocationView : BaseViewWithMap<LocationViewModel>, GoogleMap.IOnCameraChangeListener
    {
        /// <summary>
        /// Passed to SpeechKit.Instance.Configure on the first voice request of this activity
        /// instance.
        /// </summary>
        private const string SpeechKitKey = "YOUR_SPEECHKIT_API_KEY";
        /// <summary>
        /// Language and model extras sent to the recognizer activity in DoVoiceRecognition.
        /// </summary>
        private const string RuRu = "ru-RU";
        private const string General = "general";

        /// <summary>
        /// Keys resolved through ViewModel.TextSource.GetText for dialog items, titles and progress
        /// messages.
        /// </summary>
        private const string StartPointText = "Message.StartPointText";
        private const string EndPointText = "Message.EndPointText";
        private const string SelectAddressMessage = "Message.SelectAddressMessage";
        private const string FindinAddressTitle = "Message.FindinAddressTitle";
        private const string FindinAddressMessage = "Message.FindinAddressMessage";

        /// <summary>
        /// Tilt used only when the camera goes to the default position in OnResume.
        /// </summary>
        private const int RouteMapTilt = 90;

        /// <summary>
        /// Set in DoVoiceRecognition and never reset, so Configure runs at most once per instance.
        /// </summary>
        private bool IsVoiceInitialized;

        private MvxValueEventSubscription<InteractionRequestedEventArgs> _voiceRecognitionSubscription;
        private MvxValueEventSubscription<InteractionRequestedEventArgs> _selectPointTypeSubscription;
        private IInteractionRequest _voiceRecognitionInteraction;
        private IInteractionRequest _selectPointTypeInteraction;
        /// <summary>
        /// Only one voice request is held; a second one raised before the recognizer returns
        /// replaces the first, and this class then calls back only the second.
        /// </summary>
        private InteractionRequestedEventArgs _currentVoiceRecognitionRequest;

        private MvxValueEventSubscription<InteractionRequestedEventArgs> _selectAddressSubscription;
        private IInteractionRequest _selectAddressInteraction;
        private InteractionRequestedEventArgs _selectAddressRequest;

        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.Location;
            // Lets TaxiView.OnCreateOptionsMenu drop the location item from this screen's menu.
            CurrentMenuId = Resource.Id.optionsmenu_location;
            base.OnViewModelSet();
            // Set after the base call so ViewModel is available.
            VoiceRecognitionRequest = ViewModel.VoiceRecognitionRequest;
        }

        /// <summary>
        /// Fragment inside the Location layout that holds the map.
        /// </summary>
        protected override int MapFragmentId { get { return Resource.Id.location_map; } }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Both Ok and FirstUser are treated as a recognition result; anything else as an
            // error, whose data is null when the recognizer was cancelled.
            switch (resultCode)
            {
                case Result.Ok:
                case Result.FirstUser:
                    // The recognized text goes to OnRecognitionDone, which stores it in the
                    // pending request's context.
                    OnRecognitionDone(data.GetStringExtra(Gui.RecognizerActivity.ExtraResult));
                    break;
                default:
                    OnError(data != null ? data.GetSerializableExtra(Gui.RecognizerActivity.ExtraError) : null);
                    break;
            }

            // The pending request is cleared whatever the result.
            _currentVoiceRecognitionRequest = null;
        }
        
        /// <summary>
        /// Created in OnBinding; OnCameraChange reads its markers, so binding must have run before
        /// the first camera change.
        /// </summary>
        private RouteOnMap _route;
        protected override void OnBinding(MvxFluentBindingDescriptionSet<BaseViewWithMap<LocationViewModel>, LocationViewModel> set)
        {
            base.OnBinding(set);

            // The route is created here because Map is only non-null once binding runs.
            _route = new RouteOnMap(Map, this, Resource.Drawable.pin_A, Resource.Drawable.pin_B, ShowAddressProgress, HideProgressDialog);
            // TwoWay: a point picked through the route updates the view model's From or To, and
            // changes to From or To flow back into the route.
            set.Bind(_route).For(x => x.StartAddress).To(x => x.From).TwoWay();
            set.Bind(_route).For(x => x.EndAddress).To(x => x.To).TwoWay();
            // Assigning through the properties subscribes the route's requests to DoSelectAddress
            // and DoSelectPointType and drops any earlier subscriptions.
            SelectAddressRequest = _route.SelectAddressRequest;
            SelectPointTypeRequest = _route.RouteSelectionRequest;
        }
        protected override void OnResume()
        {
            base.OnResume();

            var latitude = 0d;
            var longitude = 0d;
            var zoom = 17;
            // Without a destination the camera goes to a fixed default at zoom 12; otherwise the
            // first camera change zooms to fit all route markers.
            if (ViewModel.To == null || ViewModel.To.Latitude == 0)
            {
                // A destination with latitude exactly 0 counts as unset, so it also gets this
                // default view.
                latitude = 59.9473755;
                longitude = 30.3217959;
                zoom = 12;
                // The camera moves at once, and no listener is installed, so route markers are not
                // fitted.
                GoogleMapHelper.MoveCamera(Map, latitude, longitude, zoom, RouteMapTilt);

            }
            else
            {
                // OnCameraChange removes the listener after its first call, so each OnResume arms
                // exactly one fit to the markers.
                Map.SetOnCameraChangeListener(this);
            }
        }

        /// <summary>
        /// Each setter drops the old weak subscription before subscribing to the new request's
        /// "Raised" event; setting the same value does nothing.
        /// </summary>
        private IInteractionRequest VoiceRecognitionRequest
        {
            get { return _voiceRecognitionInteraction; }
            set
            {
                // Assigning the same instance returns early, so it is never subscribed twice.
                if (_voiceRecognitionInteraction == value) return;
                if (_voiceRecognitionSubscription != null)
                {
                    _voiceRecognitionSubscription.Dispose();
                }
                _voiceRecognitionInteraction = value;
                if (_voiceRecognitionInteraction != null)
                {
                    // The "Raised" event is looked up by reflection on the request's runtime type;
                    // the returned token is kept so a later assignment can Dispose it.
                    _voiceRecognitionSubscription = _voiceRecognitionInteraction.GetType().GetEvent("Raised").WeakSubscribe<InteractionRequestedEventArgs>(_voiceRecognitionInteraction, DoVoiceRecognition);
                }
            }
        }

        private IInteractionRequest SelectPointTypeRequest
        {
            get { return _selectPointTypeInteraction; }
            set
            {
                if (_selectPointTypeInteraction == value) return;
                if (_selectPointTypeSubscription != null)
                {
                    _selectPointTypeSubscription.Dispose();
                }
                _selectPointTypeInteraction = value;
                if (_selectPointTypeInteraction != null)
                {
                    _selectPointTypeSubscription = _selectPointTypeInteraction.GetType().GetEvent("Raised").WeakSubscribe<InteractionRequestedEventArgs>(_selectPointTypeInteraction, DoSelectPointType);
                }
            }
        }
        
        private IInteractionRequest SelectAddressRequest
        {
            get
            {
                return _selectAddressInteraction;
            }
            set
            {
                if (_selectAddressInteraction == value) return;
                if (_selectAddressSubscription != null)
                {
                    _selectAddressSubscription.Dispose();
                }
                _selectAddressInteraction = value;
                if (_selectAddressInteraction != null)
                {
                    // Raised requests are handled by DoSelectAddress on the UI thread.
                    _selectAddressSubscription = _selectAddressInteraction.GetType().GetEvent("Raised").WeakSubscribe<InteractionRequestedEventArgs>(_selectAddressInteraction, DoSelectAddress);
                }
            }
        }

        private void OnError(ISerializable error)
        {
            // Errors and cancellations are only logged; the pending request's Callback is not
            // invoked on this path.
            Mvx.Trace(MvxTraceLevel.Error, "Speech recognizer: {0}", "onError " + error);
        }

        private void OnRecognitionDone(string result)
        {
            // Ignores results arriving when no request is pending.
            if (_currentVoiceRecognitionRequest == null)
            {
                return;
            }

            // With any other context type the text is dropped, but Callback still runs.
            var context = _currentVoiceRecognitionRequest.Context as VoiceRecognitionResult;
            if (context != null)
            {
                context.Value = result;
            }
            // Value is set first, so whatever handles the callback already sees the recognized
            // text.
            _currentVoiceRecognitionRequest.Callback();
        }

        private void DoSelectPointType(object sender, 
            Cirrious.CrossCore.Core.MvxValueEventArgs<InteractionRequestedEventArgs> args)
        {
            // Posted to the UI synchronization context because the dialog must be built on the UI
            // thread.
            Application.SynchronizationContext.Post(_ =>
                {
                    // Checked when the posted work runs, not when the event was raised, so a
                    // screen closed in between shows no dialog.
                    if (CurrentActivity == null || args.Value == null)
                    {
                        return;
                    }

                    // Other context types are ignored and their Callback is never invoked.
                    var context = args.Value.Context as RouteSelectionResult;
                    if (context == null)
                    {
                        return;
                    }

                    // Only an item click sets IsStartPoint and calls back; dismissing the dialog
                    // any other way leaves both untouched.
                    var dialog = new AlertDialog.Builder(CurrentActivity)
                        .SetTitle(context.Title)
                        .SetItems(new[] 
                            {
                                ViewModel.TextSource.GetText(StartPointText),
                                ViewModel.TextSource.GetText(EndPointText)
                            }, 
                            (s, arguments) => 
                            {
                                // Item 0 is the start point, item 1 the end point, matching the
                                // order of the items array.
                                switch (arguments.Which)
                                {
                                    case 0:
                                        context.IsStartPoint = true;
                                        break;
                                    case 1:
                                        context.IsStartPoint = false;
                                        break;
                                }

                                // Runs before Dismiss, still on the UI thread.
                                args.Value.Callback();

                                (s as AlertDialog).Dismiss();
                            })
                        .Create();

                    dialog.Show();

                },
                null);
        }

        private void DoVoiceRecognition(object sender, Cirrious.CrossCore.Core.MvxValueEventArgs<InteractionRequestedEventArgs> e)
        {
            // SpeechKit is configured once per activity instance, on the first request.
            if (!IsVoiceInitialized)
            {
                IsVoiceInitialized = true;
                // Configured with this activity as its context.
                SpeechKit.Instance.Configure(this, SpeechKitKey);
            }
            
            // Kept so OnActivityResult can fill its context and call its callback.
            _currentVoiceRecognitionRequest = e.Value;
            // The recognizer's result comes back to OnActivityResult above.
            var intent = new Intent(this, typeof(Gui.RecognizerActivity));
            intent.PutExtra(Gui.RecognizerActivity.ExtraLanguage, RuRu);
            intent.PutExtra(Gui.RecognizerActivity.ExtraModel, General);
            StartActivityForResult(intent, 0);
        }
        
        private void DoSelectAddress(object sender, Cirrious.CrossCore.Core.MvxValueEventArgs<InteractionRequestedEventArgs> e)
        {
            Application.SynchronizationContext.Post(_ =>
                {
                    if (CurrentActivity == null || e.Value == null)
                    {

                        return;
                    }

                    // Item text is each point's FullName, in Points order, so a list index maps
                    // directly into context.Points.
                    SelectAddressRequestedEventArgs<GeoPoint> context = e.Value.Context as SelectAddressRequestedEventArgs<GeoPoint>;
                    if (context == null)
                    {
                        return;
                    }

                    // Cancelable: a back press or outside tap closes the dialog without running
                    // the click handler, so SelectedAddress stays as it was and Callback is not
                    // invoked.
                    var dialog = new AlertDialog.Builder(CurrentActivity)
                        .SetTitle(ViewModel.TextSource.GetText(SelectAddressMessage))
.SetCancelable(true)
                        .SetItems(context.Points.Select(p=>p.FullName).ToArray(),
                                 (s, arguments) =>
                                 {
                                     // Only a non-negative index selects an address; the callback
                                     // runs either way.
                                     if (arguments.Which >= 0)
                                     {
                                         // For example, tapping the third item gives Which 2 and
                                         // selects Points[2].
                                         context.SelectedAddress = context.Points[arguments.Which];
                                     }
                                     
                                     e.Value.Callback();

                                     (s as AlertDialog).Dismiss();
                                 })        
                        
                        .Create();

                    dialog.Show();

                },
                null);
        }

        /// <summary>
        /// One-shot: the listener removes itself after the first zoom to all markers.
        /// </summary>
        public void OnCameraChange(CameraPosition p0)
        {
            // Fits the camera to the route's pins; _route must already be set by OnBinding.
            ZoomToAllMarkers(_route.AllMarkers);
            Map.SetOnCameraChangeListener(null);
        }

        private void ShowAddressProgress()
        {
            // Handed to RouteOnMap together with HideProgressDialog; the title and message are
            // looked up again on every call.
            ShowProgressDialog(ViewModel.TextSource.GetText(FindinAddressTitle), ViewModel.TextSource.GetText(FindinAddressMessage));
        }

    }
}
