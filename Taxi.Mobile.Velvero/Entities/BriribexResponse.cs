/*
 * Abstract base that gives each deriving reply type an Error string and cannot be instantiated
 * directly.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal abstract class BriribexResponse
    {
        public string Error { get; set; }
    }
}
