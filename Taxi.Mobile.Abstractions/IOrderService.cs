/*
 * Declares the order operations the app relies on: counting active orders, listing all orders,
 * creating, pricing, sending and cancelling an order, looking one up by id, and reading the
 * current order.
 */
using System;
using System.Collections.ObjectModel;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Abstractions
{
    public interface IOrderService
    {
        int GetCountOfActiveOrders();
        ObservableCollection<Order> GetAllOrders();
        void Send(Order order);
        void Cancel(Order order);
        Order Create();
        Order GetOrder(Guid orderId);
        void CalculateOrder(Order order);
        Order Current { get; }
    }
}
