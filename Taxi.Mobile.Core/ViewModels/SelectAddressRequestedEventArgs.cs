/*
 * Holds an array of candidate points, set once by the constructor, and a chosen item that can be
 * set.
 */
namespace Taxi.Mobile.Core.ViewModels
{
    public class SelectAddressRequestedEventArgs<TItem>
    {
        public TItem SelectedAddress { get; set; }
        public TItem[] Points { get; private set; }

        public SelectAddressRequestedEventArgs(TItem[] points)
        {
            Points = points;
        }
    }
}
