/*
 * Three-way answer for an option; Option.Value returns DoesntMatter when no value is stored.
 */
namespace Taxi.Mobile.Abstractions.Models
{
    public enum OptionValues
    {
        Yes = 2,
        No = 4,
        DoesntMatter = 8
    }
}
