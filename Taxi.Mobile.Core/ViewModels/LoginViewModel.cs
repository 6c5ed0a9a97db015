/*
 * Logs a user in with a phone number and a code. CheckCode starts asynchronous verification in
 * AuthenticationService and shows progress. The answer arrives as an
 * AuthenticationVerificationInfo message: failure shows the server text, while success stores the
 * active user and moves to the screen that NavigationService names next. Listening stops while the
 * user goes to registration and resumes when this screen becomes active again.
 */
using Privenex.Mvx.Common.Messages;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Windows.Input;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class LoginViewModel : TaxiViewModel<User>
    {
        private const string MessageCheckCode = "Message.CheckCode";
        private MvxSubscriptionToken _verificationSubscriptionToken;

        private string _phone;
        private string _code;

        private MvxCommand _checkCodeCommand;
        private MvxCommand _goRegistrationCommand;

        private INavigationService NavigationService { get; set; }

        public LoginViewModel(IMvxMessenger messenger, IAuthenticationService authenticationService, INavigationService navigationService)
            : base(messenger, authenticationService)
        {
            // The subscription is kept for the life of the view model so the asynchronous
            // verification reply reaches it; the token is needed to unsubscribe when leaving for
            // registration, and OnActivated subscribes again on return.
            _verificationSubscriptionToken = Messenger.Subscribe<AuthenticationVerificationInfo>(HandleAuthenticationVerificationInfo);
            NavigationService = navigationService;
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged(() => Phone);
                // CanCheckCode has no setter and depends on both fields, so each of their setters
                // raises it as well.
                RaisePropertyChanged(() => CanCheckCode);
            }
        }

        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged(() => Code);
                RaisePropertyChanged(() => CanCheckCode);
            }
        }

        public bool CanCheckCode
        {
            // True only when both the phone and the code are non-empty.
            get { return !string.IsNullOrEmpty(Phone) && !string.IsNullOrEmpty(Code); }
        }

        public ICommand CheckCodeCommand
        {
            get
            {
                return _checkCodeCommand ?? (_checkCodeCommand = new MvxCommand(CheckCode));
            }
        }

        private void CheckCode()
        {
            // Returns at once; the outcome arrives later through
            // HandleAuthenticationVerificationInfo, which hides the progress shown next.
            AuthenticationService.VerifyCodeAsync(Phone, Code);
            ShowProgressMessage(TextSource.GetText(MessageCheckCode));
        }

        public ICommand GoRegistrationCommand
        {
            get
            {
                return _goRegistrationCommand ?? (_goRegistrationCommand = new MvxCommand(GoRegistration));
            }
        }

        private void GoRegistration()
        {
            Messenger.Unsubscribe<AuthenticationVerificationInfo>(_verificationSubscriptionToken);
            _verificationSubscriptionToken = null;
            ShowViewModel<WelcomeViewModel>();
        }

        public override void OnActivated()
        {
            base.OnActivated();

            if (_verificationSubscriptionToken == null)
                _verificationSubscriptionToken = Messenger.Subscribe<AuthenticationVerificationInfo>(HandleAuthenticationVerificationInfo);
        }

        private void HandleAuthenticationVerificationInfo(AuthenticationVerificationInfo message)
        {
            HideProgressMessage();
            if (message.IsSuccessful == false)
            {
                ShowMessage(message.Message);
                return;
            }

            // The user is stored with the phone also used as the name, together with the verified
            // code.
            AuthenticationService.SetActiveUser(new User
            {
                Phone = Phone,
                Name = Phone,
                Code = Code,
            });
            ShowViewModel(NavigationService.GetNextStep());
        }

        /// <summary>
        /// The empty override replaces the base handling, so unauthorized-access messages are
        /// ignored on the login screen.
        /// </summary>
        protected override void HandleUnauthorizedAccess(UnauthorizedAccessMessage message)
        {
        }
    }
}
