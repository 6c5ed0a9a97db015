/*
 * Registers a user by phone in two steps: GetCode sends the name and phone to the authentication
 * service, and CheckCode sends the phone with the code the user types. Both calls return at once
 * after showing a progress message. Their results come back as messenger messages, whose handlers
 * hide the progress and show the outcome. A successful verification stores a User built from the
 * current fields and navigates to the step the navigation service names. The verification
 * subscription is dropped on deactivation and re-created on activation, while the code
 * subscription lasts as long as the view model.
 */
using Cirrious.MvvmCross.Plugins.JsonLocalisation;

namespace Taxi.Mobile.Core.ViewModels
{
    using System.Windows.Input;

    using Privenex.Common.Entities;
    using Privenex.Mvx.Common;
    using Privenex.Mvx.Common.Messages;
    using Privenex.Mvx.Common.ViewModels;

    using Cirrious.MvvmCross.Plugins.Messenger;
    using Cirrious.MvvmCross.ViewModels;

    using Taxi.Mobile.Abstractions;
    using Taxi.Mobile.Abstractions.Models;
    using Taxi.Mobile.Abstractions.Models.Messages;
    using Taxi.Mobile.Core.Services.Authentication;

    public class RegistrationViewModel : TaxiViewModel<NoEntity>
    {
        #region Fields

        /// <summary>
        /// Localisation keys passed to TextSource.GetText for the two progress messages.
        /// </summary>
        private const string MessageCheckCode = "Message.CheckCode";
        private const string MessageRequestCode = "Message.RequestCode";
        
        /// <summary>
        /// Both tokens are kept so the weakly held messenger subscriptions stay alive; the
        /// verification one only while the screen is shown.
        /// </summary>
        private readonly MvxSubscriptionToken _codeSubscriptionToken;
        private MvxSubscriptionToken _verificationSubscriptionToken;
        private string _name;
        private string _phone;
        private string _code;
        private bool _canEnterCode;
        private MvxCommand _checkCodeCommand;

        #endregion Fields

        #region Ctor & Destructor

        public RegistrationViewModel(IMvxMessenger messenger, IAuthenticationService authenticationService, INavigationService navigationService)
            : base(messenger, authenticationService)
        {
            this.NavigationService = navigationService;
            _codeSubscriptionToken = Messenger.Subscribe<AutenticationCodeInfo>(this.HandleAuthenticationCodeInfo);
            _verificationSubscriptionToken = Messenger.Subscribe<AuthenticationVerificationInfo>(this.HandleAuthenticationVerificationInfo);
            // Code entry stays disabled until a code has been requested.
            CanEnterCode = false;
        }

        #endregion Ctor & Destructor

        #region Properties

        private INavigationService NavigationService { get; set; }

        #endregion Properties

        public string Name
        {
            get { return this._name; }
            set
            {
                this._name = value;
                this.RaisePropertyChanged(() => this.Name);
                // CanGetCode depends on both Name and Phone, so each setter raises it as well.
                this.RaisePropertyChanged(() => this.CanGetCode);
            }
        }

        public string Phone
        {
            get { return this._phone; }
            set
            {
                this._phone = value;
                this.RaisePropertyChanged(() => this.Phone);
                this.RaisePropertyChanged(() => this.CanGetCode);
            }
        }

        public string Code
        {
            get { return this._code; }
            set
            {
                this._code = value;
                this.RaisePropertyChanged(() => this.Code);
                this.RaisePropertyChanged(() => this.CanCheckCode);
            }
        }

        public bool CanEnterCode
        {
            get { return this._canEnterCode; }
            set
            {
                this._canEnterCode = value;
                this.RaisePropertyChanged(() => this.CanEnterCode);
            }
        }

        public bool CanCheckCode
        {
            // Unlike CanGetCode, this uses IsNullOrEmpty, so a code of only spaces counts as
            // present.
            get { return !string.IsNullOrEmpty(Code); }
        }

        public ICommand CheckCodeCommand
        {
            // The command has no can-execute delegate, so CanCheckCode and CanGetCode are separate
            // flags and do not block execution.
            get { return _checkCodeCommand ?? (_checkCodeCommand = new MvxCommand(CheckCode)); }
        }

        private void CheckCode()
        {
            AuthenticationService.VerifyCodeAsync(Phone, Code);
            ShowProgressMessage(TextSource.GetText(MessageCheckCode));
        }

        private MvxCommand _getCodeCommand;

        public ICommand GetCodeCommand
        {
            get { return _getCodeCommand ?? (_getCodeCommand = new MvxCommand(GetCode)); }
        }

        public bool CanGetCode
        {
            // Whitespace-only input counts as empty, so a Name of "  " gives false.
            get { return !string.IsNullOrWhiteSpace(Name) && !string.IsNullOrWhiteSpace(Phone); }
        }

        private void GetCode()
        {
            AuthenticationService.GetCodeAsync(Phone, Name);
            ShowProgressMessage(TextSource.GetText(MessageRequestCode));
            // Enabled straight after sending, without waiting for the AutenticationCodeInfo reply,
            // and it stays enabled even if that reply reports failure.
            CanEnterCode = true;
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // The constructor already subscribed, so this only runs after OnDeactivated has
            // cleared the token.
            if (_verificationSubscriptionToken == null)
                _verificationSubscriptionToken = Messenger.Subscribe<AuthenticationVerificationInfo>(this.HandleAuthenticationVerificationInfo);
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();

            // Stops listening once the screen is left, so a later registration's reply cannot store
            // this screen's phone and code or navigate from here.
            Messenger.Unsubscribe<AuthenticationVerificationInfo>(_verificationSubscriptionToken);
            _verificationSubscriptionToken = null;
        }

        private void HandleAuthenticationCodeInfo(AutenticationCodeInfo message)
        {
            HideProgressMessage();
            // Only a message is shown; the result leaves CanEnterCode unchanged.
            this.ShowMessage(message.Message, message.IsSuccessful ? MessageType.Info : MessageType.Error);
        }

        private void HandleAuthenticationVerificationInfo(AuthenticationVerificationInfo message)
        {
            HideProgressMessage();
            if (!message.IsSuccessful)
            {
                this.ShowMessage(message.Message, MessageType.Error);
                return;
            }

            // Uses the fields as they are when the reply arrives, so edits made after CheckCode
            // are what gets stored.
            AuthenticationService.SetActiveUser(new User
                                                    {
                                                        Phone = this.Phone,
                                                        Name = this.Name,
                                                        Code = this.Code
                                                    });

            // Runs only on success. A failure returns above and leaves the screen open for another
            // attempt.
            this.ShowViewModel(NavigationService.GetNextStep());
        }
    }
}
