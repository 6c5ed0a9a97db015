/*
 * Result of choosing a route point: a title and whether it is the start point.
 */
namespace Taxi.Mobile.Abstractions.Models
{
    public class RouteSelectionResult
    {
        public string Title { get; set; }
        public bool IsStartPoint { get; set; }    }
}
