/*
 * A marker messenger message; subscribers tell it apart only by its type.
 */
namespace Privenex.Mvx.Common.Messages
{
    public class UnauthorizedAccessMessage : MessageBase
    {
        public UnauthorizedAccessMessage(object sender) : base(sender)
        {
        }
    }
}
