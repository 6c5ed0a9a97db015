/*
 * Base for the taxi view models. It keeps the authentication service and subscribes on the main
 * thread to UnauthorizedAccessMessage, answering each one by opening the login screen. Logout
 * clears the session through the service before showing login.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Privenex.Mvx.Common.Messages;
using Privenex.Mvx.Common.ViewModels;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Services.Authentication;


namespace Taxi.Mobile.Core.ViewModels
{
    public class TaxiViewModel<TModel>:BaseViewModel<TModel>where TModel : new()
    {
        protected MvxSubscriptionToken UnauthorizedMessageToken;

        protected IAuthenticationService AuthenticationService { get; set; }

        public TaxiViewModel(IMvxMessenger messenger, IAuthenticationService authenticationService) : base(messenger)
        {
            AuthenticationService = authenticationService;
            UnauthorizedMessageToken = messenger.SubscribeOnMainThread<UnauthorizedAccessMessage>(HandleUnauthorizedAccess);
        }

        protected virtual void HandleUnauthorizedAccess(UnauthorizedAccessMessage message)
        {
            ShowViewModel<LoginViewModel>();
        }

       public override void Logout()
       {
           // Logout runs first, so the stored user is already marked unauthenticated when the
           // login screen appears.
           this.AuthenticationService.Logout();
           this.ShowViewModel<LoginViewModel>();
       }
    
    }
}
