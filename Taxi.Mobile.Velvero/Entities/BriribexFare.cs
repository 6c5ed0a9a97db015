/*
 * Declares a fare type that has no members at all.
 */
namespace Taxi.Mobile.Velvero.Entities
{
    internal class BriribexFare
    {
    }
}
