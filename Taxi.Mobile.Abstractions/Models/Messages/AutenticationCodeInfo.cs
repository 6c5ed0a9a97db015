/*
 * Message with no payload, passed to the callback for starting registration.
 */
using Privenex.Mvx.Common.Messages;

namespace Taxi.Mobile.Abstractions.Models.Messages
{
    public class AutenticationCodeInfo : MessageBase
    {
        public AutenticationCodeInfo(object sender) : base(sender)
        {
        }

    }
}
