/*
 * Declares the phone-based sign-in contract (request a code, verify it, log out) plus setting the
 * active user; every member returns void.
 */
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Core.Services.Authentication
{
    public interface IAuthenticationService
    {
        void GetCodeAsync(string phoneNumber, string name);
        void VerifyCodeAsync(string phoneNumber, string code);
        void Logout();

        void SetActiveUser(User user);
    }
}
