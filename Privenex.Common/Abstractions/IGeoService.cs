using Privenex.Common.Entities;

namespace Privenex.Common.Abstractions
{
    /// <summary>
    /// Reverse geocoding; blocks, so callers run it off the UI thread.
    /// </summary>
    public interface IGeoService
    {
        /// <summary>
        /// The objects of the given kind at the point, nearest first; empty when there are none.
        /// </summary>
        GeoPoint[] SearchByGeo(double latitude, double longitude, ToponymKind kind);
    }
}
