/*
 * Entry screen before registration: it holds a rules-accepted flag for binding, opens the
 * published rules in the device browser and navigates to RegistrationViewModel. Both commands are
 * created on first access and reused afterwards.
 */
using System.Windows.Input;
using Privenex.Mvx.Common.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Cirrious.MvvmCross.ViewModels;

namespace Taxi.Mobile.Core.ViewModels
{
    public class WelcomeViewModel : BaseViewModel<NoEntity>
    {
        private const string RulesUrl = "http://prinoza.ru/#!/rules";
        private readonly IMvxWebBrowserTask _webBrowser;
        private bool _areRulesAccepted;
        private MvxCommand _showRulesCommand;
        private MvxCommand _goRegistrationCommand;

        public WelcomeViewModel(IMvxMessenger messenger, IMvxWebBrowserTask webBrowser) : base(messenger)
        {
            _webBrowser = webBrowser;
        }

        /// <summary>
        /// Bound flag for accepting the rules; GoRegistration navigates without reading it.
        /// </summary>
        public bool AreRulesAccepted
        {
            get { return _areRulesAccepted; }
            set
            {
                _areRulesAccepted = value;
                RaisePropertyChanged(() => AreRulesAccepted);
            }
        }

        public ICommand ShowRulesCommand
        {
            get
            {
                return _showRulesCommand ?? (_showRulesCommand = new MvxCommand(ShowRules));
            }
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
            ShowViewModel<RegistrationViewModel>();
        }

        private void ShowRules()
        {
            // Hands the fixed rules address to the MvvmCross web browser task, which opens it
            // outside the app.
            _webBrowser.ShowWebPage(RulesUrl);
        }
       
    }
}
