/*
 * Gives activities a shared base that opens and closes message and progress UI in response to both
 * messenger broadcasts and view-model interaction requests, and that forwards lifecycle events to
 * the view model. The constructor subscribes to ProgressMessage and UiMessage on the main thread;
 * when a view model is assigned, OnViewModelSet attaches weak handlers to its show and hide
 * requests. Both paths end in ShowWaitMessage, ShowMessage, HideMessage or the progress dialog
 * helpers. ShowView and HideView share the IsMessageVisible flag and slide a view's height open or
 * shut.
 */
namespace Privenex.Droid.Common.Views
{
	using System;

	using Android.App;
	using Android.Content;
    using Android.Views;
    using Android.Widget;
    using Android.Animation;

	using Privenex.Common.Entities;
	using Privenex.Droid.Common.Helpers;
	using Privenex.Mvx.Common.Messages;
	using Privenex.Mvx.Common.ViewModels;

	using Cirrious.CrossCore;
	using Cirrious.CrossCore.Core;
	using Cirrious.CrossCore.Droid.Platform;
	using Cirrious.CrossCore.WeakSubscription;
	using Cirrious.MvvmCross.Plugins.Messenger;

	public abstract class BaseView<TModel>
			: MvxActionBarActivity
			where TModel : ViewModel
	{

        protected int CurrentLayoutId { get; set; }

        protected int CurrentMenuId { get; set; }

        protected string FlurryKey { get; set; }

        /// <summary>
        /// Hides the base property with a typed one; the getter casts, so a view model of another
        /// type throws InvalidCastException while null stays null.
        /// </summary>
        public new TModel ViewModel
        {
            get
            {
                return (TModel)base.ViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }

        #region Fields
        
        protected RelativeLayout Header;

		protected RelativeLayout Footer;

		protected RelativeLayout Content;

		protected ViewGroup MessageView;

		/// <summary>
		/// The tokens are kept in fields because an MvvmCross messenger subscription lasts only
		/// while its token is referenced.
		/// </summary>
		protected MvxSubscriptionToken ProgressMessageToken;
		protected MvxSubscriptionToken UiMessageToken;

		protected ProgressDialog ProgressDialog;

        private bool IsMessageVisible { get; set; }

		private MvxValueEventSubscription<InteractionRequestedEventArgs> _showMessageSubscription;
		private MvxValueEventSubscription<InteractionRequestedEventArgs> _hideMessageSubscription;

		private IInteractionRequest _showMessageInteraction;
		private IInteractionRequest _hideMessageInteraction;

		#endregion


		#region Constructors

		protected BaseView()
		{
			var messenger = Mvx.Resolve<IMvxMessenger>();

			this.ProgressMessageToken = messenger.SubscribeOnMainThread<ProgressMessage>(this.HandleProgressMessage);
			this.UiMessageToken = messenger.SubscribeOnMainThread<UiMessage>(this.HandleUiMessage);

            // Starts at -1 rather than 0.
            this.CurrentMenuId = -1;
		}

		#endregion


		#region Events

		protected override void OnViewModelSet()
		{
			base.OnViewModelSet();

			// With no view model the earlier request subscriptions, if any, are left as they were.
			if (this.ViewModel == null)
				return;

			this.ShowMessageRequest = this.ViewModel.ShowMessageRequest;
			this.HideMessageRequest = this.ViewModel.HideMessageRequest;
		}

		#endregion

		private IInteractionRequest ShowMessageRequest
		{
			get
			{
				return this._showMessageInteraction;
			}
			set
			{
				// Assigning the same request again keeps the existing subscription instead of
				// subscribing twice.
				if (this._showMessageInteraction == value)
					return;

				if (this._showMessageSubscription != null)
					this._showMessageSubscription.Dispose();

				this._showMessageInteraction = value;

				// Looks up the "Raised" event by reflection and subscribes weakly, so the request
				// does not keep this activity alive; a null value leaves no active subscription.
				if (this._showMessageInteraction != null)
					this._showMessageSubscription = this._showMessageInteraction.GetType().GetEvent("Raised").WeakSubscribe<InteractionRequestedEventArgs>(this._showMessageInteraction, this.DoShowMessage);
			}
		}

		private IInteractionRequest HideMessageRequest
		{
			get
			{
				return this._hideMessageInteraction;
			}
			set
			{
				if (this._hideMessageInteraction == value)
					return;

				if (this._hideMessageSubscription != null)
					this._hideMessageSubscription.Dispose();

				this._hideMessageInteraction = value;

				if (this._hideMessageInteraction != null)
					this._hideMessageSubscription = this._hideMessageInteraction.GetType().GetEvent("Raised").WeakSubscribe<InteractionRequestedEventArgs>(this._hideMessageInteraction, this.DoHideMessage);
			}
		}

		private void DoShowMessage(object sender, MvxValueEventArgs<InteractionRequestedEventArgs> e)
		{
			// Ignores requests whose context is not a ProgressMessageResult.
			var result = e.Value.Context as ProgressMessageResult;
			if (result == null)
				return;

			// Exact equality, so Wait combined with Notification fails here and falls through to
			// the notification branch.
			if (result.MessageType == MessageType.Wait)
			{
				this.ShowWaitMessage(result.Text);
				return;
			}

			// A type with the Notification flag shows a modal dialog, passing the type with that
			// flag cleared and running the request's callback when the dialog reports back.
			if ((result.MessageType & MessageType.Notification) != 0)
			{
				this.ShowMessageWithNotification(result.Text, result.MessageType & ~MessageType.Notification, () =>
				{
					if (e.Value.Callback != null)
						e.Value.Callback();
				});
				return;
			}

			this.ShowMessage(result.Text, result.MessageType);
		}

		private void DoHideMessage(object sender, MvxValueEventArgs<InteractionRequestedEventArgs> e)
		{
			var result = e.Value.Context as ProgressMessageResult;
			if (result == null)
				return;

			// Wait messages live in the progress dialog; every other type is hidden by collapsing
			// Header.
			if (result.MessageType == MessageType.Wait)
			{
				this.HideProgressDialog();
				return;
			}

			this.HideMessage();
		}

		protected Activity CurrentActivity
		{
			get
			{
				// Resolves the top activity from MvvmCross, which need not be this instance.
				return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
			}
		}

		private void HandleProgressMessage(ProgressMessage message)
		{
			// IsSuccessful selects showing rather than hiding; ShowWaitMessage does nothing unless
			// a subclass overrides it.
			if (message.IsSuccessful)
			{
				this.ShowWaitMessage(message.Message);
				return;
			}

			this.HideProgressDialog();
		}

		protected virtual void ShowWaitMessage(string text)
		{
		}

		private void HandleUiMessage(UiMessage message)
		{
			if (message.IsSuccessful)
			{
				this.ShowMessage(message);
				return;
			}

			this.HideMessage();
		}

		protected override void OnStart()
		{
			base.OnStart();

			// Opens a session through FlurryHelper with FlurryKey on each start, paired with the
			// end call in OnStop.
			FlurryHelper.OnStartSession(this, this.FlurryKey);
		}

		protected override void OnStop()
		{
			base.OnStop();

			FlurryHelper.OnEndSession(this);
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Tells the view model it became active; OnPause sends the matching deactivation.
			this.ViewModel.OnActivated();
		}

		protected override void OnPause()
		{
			base.OnPause();

			this.ViewModel.OnDeactivated();
		}

		protected virtual void OnMenuShow(IMenu menu)
		{
		}

		protected void ShowProgressDialog(string title, string message)
		{
			try
			{
				// Posted to the UI thread so callers on other threads can use it; exceptions
				// inside and around the post are swallowed.
				this.RunOnUiThread(() =>
				{
					try
					{
						// Dismisses any existing dialog first so only one progress dialog is shown
						// at a time.
						if (this.ProgressDialog != null)
						{
							this.HideProgressDialog();
						}

						this.ProgressDialog = new ProgressDialog(this)
						{
							Indeterminate = true
						};

						this.ProgressDialog.SetTitle(title);
						this.ProgressDialog.SetMessage(message);
						this.ProgressDialog.Show();
					}
					catch { }
				});
			}
			catch { }
		}

		protected void HideProgressDialog()
		{
			// Clearing the field makes repeated calls do nothing.
			if (this.ProgressDialog != null)
			{
				this.ProgressDialog.Dismiss();
				this.ProgressDialog = null;
			}
		}

		#region Animators

		/// <summary>
		/// Animates the view's layout height in pixels from start to end, reassigning
		/// LayoutParameters each frame so the layout is recalculated.
		/// </summary>
		private ValueAnimator SlideAnimator(View view, int start, int end)
		{
			var animator = ValueAnimator.OfInt(start, end);
			animator.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) =>
			{
				var value = (int)animator.AnimatedValue;
				var layoutParams = view.LayoutParameters;
				layoutParams.Height = value;
				view.LayoutParameters = layoutParams;
			};
			return animator;
		}

		#endregion

		protected void ShowMessage(UiMessage message)
		{
			this.ShowMessage(message.Message, message.Type);
		}

		protected void ShowMessage(int messageTextResourceId, MessageType messageType)
		{
			this.ShowMessage(this.GetString(messageTextResourceId), messageType);
		}

		protected virtual void ShowMessageWithNotification(string messageText, MessageType messageType, Action callback)
		{
			this.RunOnUiThread(() =>
			{
				AlertDialog alert = new AlertDialog.Builder(this).Create();
				alert.SetTitle(string.Empty);
				alert.SetMessage(messageText);
				// The listener runs the callback when the "Ok" button is clicked.
				alert.SetButton("Ok", new DialogDismissListener(callback));
				alert.Show();
			});
		}

		protected virtual void ShowMessage(string messageText, MessageType messageType)
		{
		}

		protected void HideMessage()
		{
			// Always collapses Header, whatever view showed the message.
			this.HideView(this.Header);
		}


		protected void HideView(View view)
		{
			// One flag serves all views, so a hide after any hide, with no show between, is
			// ignored.
			if (!this.IsMessageVisible)
				return;

			this.IsMessageVisible = false;
			var finalHeight = view.Height;
			var animator = this.SlideAnimator(view, finalHeight, 0);
			animator.Start();
			animator.AnimationEnd += (object sender, EventArgs args) =>
			{
				// Gone only after the height reaches 0, so the collapse stays visible while it
				// runs.
				view.Visibility = ViewStates.Gone;
			};
		}

		protected void ShowView(View view)
		{
			this.IsMessageVisible = true;

			view.Visibility = ViewStates.Visible;
			// Unspecified specs measure the view's natural height, the target of the slide; for
			// example, a 120 px header animates from 0 to 120.
			var widthSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			var heightSpec = View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			view.Measure(widthSpec, heightSpec);

			// No visibility check here, so a second show restarts the slide from 0.
			var animator = SlideAnimator(view, 0, view.MeasuredHeight);
			animator.Start();
		}
	}
}
