/*
 * Wraps an array of BriribexService entries, alongside the Error string inherited from
 * BriribexResponse.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexServices : BriribexResponse
    {
        public BriribexService[] Services { get; set; }
    }
}
