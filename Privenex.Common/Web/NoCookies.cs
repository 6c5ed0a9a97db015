using System;
using System.Net;

namespace Privenex.Common.Web
{
    /// <summary>
    /// Keeps no cookies: nothing is sent and answers' cookies are dropped.
    /// </summary>
    public class NoCookies : ICookieStore
    {
        public CookieCollection GetCookies(Uri uri)
        {
            return new CookieCollection();
        }

        public void AddCookies(CookieCollection cookies)
        {
        }

        public void ClearAllCookies()
        {
        }
    }
}
