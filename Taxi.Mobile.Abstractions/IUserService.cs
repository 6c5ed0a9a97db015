/*
 * Declares a single lookup that returns the current User.
 */
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Abstractions
{
    public interface IUserService
    {
        User GetCurrentUser();
    }
}
