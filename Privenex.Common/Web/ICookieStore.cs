using System;
using System.Net;

namespace Privenex.Common.Web
{
    /// <summary>
    /// The cookies DownloadHelper sends with a request and keeps from its answer.
    /// </summary>
    public interface ICookieStore
    {
        CookieCollection GetCookies(Uri uri);
        void AddCookies(CookieCollection cookies);
        void ClearAllCookies();
    }
}
