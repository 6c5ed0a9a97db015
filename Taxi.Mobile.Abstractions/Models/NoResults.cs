/*
 * Empty marker class with only a parameterless constructor and no members.
 */
using Privenex.Common;

namespace Taxi.Mobile.Abstractions.Models
{
    public class NoResults 
    {
        public NoResults()
        {
        }
    }
}
