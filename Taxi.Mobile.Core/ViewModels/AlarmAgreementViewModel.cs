/*
 * Shows the stored alarm agreement and lets the user accept it before the alarm screen.
 * AreRulesAccepted changes the model's IAgree in memory and raises change notification. Only
 * GoAlarmCommand writes the model to the repository, then opens AlarmViewModel, which reads the
 * same agreement and sends the user back here while IAgree is false.
 */
using System.Windows.Input;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class AlarmAgreementViewModel : TaxiViewModel<Alarm>
    {
        private IRepository Repository { get; set; }
        public AlarmAgreementViewModel(IMvxMessenger messenger, IRepository repository, IAuthenticationService authenticationService) : base(messenger, authenticationService)
        {
            Model = repository.GetAlarmAgreement();
            Repository = repository;
        }
        public bool AreRulesAccepted
        {
            get { return Model.IAgree;}
            set
            {
                Model.IAgree = value;
                RaisePropertyChanged(() => AreRulesAccepted);
            }
        }

        /// <summary>
        /// Saving before navigating means AlarmViewModel, which reloads the agreement from the
        /// repository, sees the new IAgree value.
        /// </summary>
        private void Save()
        {
            Repository.InsertOrReplace(Model) ;
            ShowViewModel<AlarmViewModel>();
        }

        private MvxCommand _showRulesCommand;
        private MvxCommand _goAlarmCommand;

        public ICommand ShowRulesCommand
        {
            get
            {
                // Each command is created on first read and reused afterwards.
                return _showRulesCommand ?? (_showRulesCommand =
                                             new MvxCommand(ShowRules));
            }
        }

        public ICommand GoAlarmCommand
        {
            get
            {
                return _goAlarmCommand ?? (_goAlarmCommand =
                                             new MvxCommand(Save));
            }
        }

        private void ShowRules()
        {

        }
    }
}
