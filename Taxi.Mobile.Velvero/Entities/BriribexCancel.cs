/*
 * Holds a cancel reply as a Message text, alongside the Error string inherited from
 * BriribexResponse.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexCancel : BriribexResponse
    {
        public string Message { get; set; }
    }
}
