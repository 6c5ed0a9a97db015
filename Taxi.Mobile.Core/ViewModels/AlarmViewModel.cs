/*
 * Backs the alarm screen with three commands bound to CallAlarm, CallDuty and CallGBR. Its model
 * is the stored alarm agreement. Construction opens AlarmAgreementViewModel when that agreement's
 * IAgree is false, so an unaccepted agreement sends the user to the agreement screen first.
 */
using System.Windows.Input;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Privenex.Mvx.Common.ViewModels;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;

namespace Taxi.Mobile.Core.ViewModels
{
    public class AlarmViewModel : TaxiViewModel<Alarm>
    {
        public AlarmViewModel(IMvxMessenger messenger, IRepository repository, IAuthenticationService authenticationService)
            : base(messenger, authenticationService)
        {
           
                Model = repository.GetAlarmAgreement();
            // The check runs on every construction. After AlarmAgreementViewModel saves IAgree as
            // true and opens a new alarm screen, the redirect is skipped.
            if (!Model.IAgree)
            {
                ShowViewModel<AlarmAgreementViewModel>();
            }
        }

        private MvxCommand _callAlarmCommand;
        private MvxCommand _callDutyCommand;
		private MvxCommand _callGBRCommand;

        public ICommand CallAlarmCommand
        {
            get
            {
                // Each command is created on first read and the same instance is returned after
                // that, so bindings see a stable object.
                return _callAlarmCommand ?? (_callAlarmCommand =
                                             new MvxCommand(CallAlarm));
            }
        }

        public ICommand CallDutyCommand
        {
            get
            {
                return _callDutyCommand ?? (_callDutyCommand =
                                             new MvxCommand(CallDuty));
            }
        }

		public ICommand CallGBRCommand
        {
            get
            {
				return _callGBRCommand ?? (_callGBRCommand =
                                             new MvxCommand(CallGBR));
            }
        }

        private void CallAlarm()
        {
        }

        private void CallDuty()
        {
        }
		private void CallGBR()
        {
        }
    }
}
