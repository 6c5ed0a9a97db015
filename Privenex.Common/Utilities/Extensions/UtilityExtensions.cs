namespace Privenex.Common.Utilities.Extensions
{
    /// <summary>
    /// Holds no member the app calls yet; it keeps the namespace the view models import.
    /// </summary>
    public static class UtilityExtensions
    {
    }
}
