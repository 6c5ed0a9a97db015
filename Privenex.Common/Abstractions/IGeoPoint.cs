namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// Anything that can be put on a map.
    /// </summary>
    public interface IGeoPoint
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
