/*
 * Holds a registration reply as a Message text, alongside the inherited Error string.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexRegistered : BriribexResponse
    {
        public string Message { get; set; }
    }
}
