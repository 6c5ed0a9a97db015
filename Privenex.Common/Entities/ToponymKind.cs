namespace Privenex.Common.Entities
{
    /// <summary>
    /// Kind of object a reverse geocoding search looks for at a point.
    /// </summary>
    public enum ToponymKind
    {
        House
    }
}
