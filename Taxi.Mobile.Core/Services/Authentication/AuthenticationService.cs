/*
 * Handles phone-number sign-in. GetCodeAsync and VerifyCodeAsync pass the number to the transport
 * service after stripping it to digits and '+'. The transport's callbacks republish the result
 * objects through the messenger for view models to pick up. SetActiveUser stores a verified user
 * with IsAuthenicated set, and Logout clears cookies and resets that flag on the repository's
 * active or first user.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Privenex.Common.Web;

using System.Text.RegularExpressions;

namespace Taxi.Mobile.Core.Services.Authentication
{
	internal class AuthenticationService : IAuthenticationService
	{
		private IMvxMessenger Messenger { get; set; }
		private ITransportService TransportService{ get; set; }
		private ICookieStore CookieStore {get;set;}
		private IRepository Repository { get; set; }

		public AuthenticationService(IMvxMessenger messenger,  ITransportService transportService, IRepository repository, ICookieStore cookieStore)
		{
			Messenger = messenger;
			TransportService = transportService;
			CookieStore = cookieStore;
			Repository = repository;
		}

		public void Logout()
		{
			// Cookies are cleared even when the repository holds no user to update.
			this.CookieStore.ClearAllCookies();
			var user = this.Repository.GetActiveUserOrFirst();

			if (user != null)
			{
				user.IsAuthenicated = false;
				this.Repository.InsertOrReplace(user);
			}

		}

		public void SetActiveUser(User user)
		{
			// Strips everything except digits and '+', e.g. "+7 (900) 123-45-67" becomes
			// "+79001234567", so the lookup finds a formatted number's stored user.
			var phone = Regex.Replace(user.Phone, @"[^\d\+]", string.Empty);
			User current = Repository.GetUserByPhoneNumber(phone);

			// An unknown number gets a new user with a fresh Guid and the given Name. A known
			// number keeps its Id and stored Name. Code and Phone are overwritten either way.
			if (current == null)
			{
				current = new User { Id = Guid.NewGuid(), Name = user.Name};
			}

			current.Code = user.Code;
			current.Phone = phone;
			current.IsAuthenicated = true;
			this.Repository.InsertOrReplace(current);
		}

		public void GetCodeAsync(string phoneNumber, string name)
		{
			TransportService.BeginRegistration(new User {Name = name, Phone = Regex.Replace(phoneNumber, @"[^\d\+]", string.Empty)}, GetCodeResult);
		}

		public void VerifyCodeAsync(string phoneNumber, string code)
		{
			TransportService.CompleteRegistration(new User { Phone = Regex.Replace(phoneNumber, @"[^\d\+]", string.Empty)}, code, CompleteAuthenticationResult);
		}

		private void GetCodeResult(AutenticationCodeInfo info)
		{
			this.Messenger.Publish(info);
		}

		private void CompleteAuthenticationResult(AuthenticationVerificationInfo info)
		{
			this.Messenger.Publish(info);
		}
	}
}
