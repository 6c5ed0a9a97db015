/*
 * Holds an Order, a Current order and a point number, ChangePointNum.
 */
namespace Taxi.Mobile.Abstractions.Models
{
    public class RoutedOrder
    {
        public Order Order { get; set; }
        public Order Current { get; set; }
        public int ChangePointNum { get; set; }
    }
}
