/*
 * Extension methods that convert between a stored LocalCookie and a System.Net.Cookie, copying the
 * name, value, path, domain, expiry and HttpOnly flag each way.
 */
using System.Net;
using Privenex.Common.Web;

namespace Taxi.Mobile.Abstractions.Models
{
    public static class ConvertHelper
    {
        public static Cookie ToCookie(this LocalCookie local)
        {
            // The Cookie constructor throws CookieException for an empty or invalid name, so a bad
            // stored cookie fails here.
            return new Cookie(local.Name, local.Value, local.Path, local.Domain) { Expires = local.Expires, HttpOnly = local.HttpOnly };
        }

        public static LocalCookie ToLocalCookie(this Cookie cookie)
        {
            return new LocalCookie { Domain = cookie.Domain, Expires = cookie.Expires, HttpOnly = cookie.HttpOnly, Name = cookie.Name, Path = cookie.Path, Value = cookie.Value };
        }
    }
}
