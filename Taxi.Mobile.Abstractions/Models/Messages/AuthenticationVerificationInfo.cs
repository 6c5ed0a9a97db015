/*
 * Message without payload, passed to the callbacks for completing registration and for
 * authentication.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class AuthenticationVerificationInfo : MessageBase
    {
        public AuthenticationVerificationInfo(object sender) : base(sender)
        {
        }
    }
}
