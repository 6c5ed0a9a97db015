namespace Privenex.Common.Web
{
    /// <summary>
    /// Where cookies are stored between runs.
    /// </summary>
    public interface ICookieStorage
    {
        LocalCookie[] GetCookies();
        void InsertOrReplace(LocalCookie cookie);
        void Remove(LocalCookie cookie);
    }
}
