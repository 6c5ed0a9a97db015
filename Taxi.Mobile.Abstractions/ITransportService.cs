/*
 * Declares the server calls the app makes, all in callback style: no method returns a value, and
 * each one passes its result to the given callback as a message object. The calls cover
 * registration and password authentication, provider options, order pricing, sending, status
 * updates, cancellation, a details lookup by service id, and a generic typed download from a URL.
 */
using System;
using Privenex.Common.Web;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;

namespace Taxi.Mobile.Abstractions
{
    public interface ITransportService
    {
        void BeginRegistration(User user, Action<AutenticationCodeInfo> callback);
        void CompleteRegistration(User user, string code, Action<AuthenticationVerificationInfo> callback);
        void Authentication(User user, string password, Action<AuthenticationVerificationInfo> callback);
        void GetAvailableOptions(Action<ServiceOptionsInfo> callback);
        void CalculateOrder(Order order, Action<OrderCalculationInfo> callback);
        void GetActiveOrders(Action<ActiveOrdersInfo> callback);
        void SendOrder(Order order, Action<CreateOrderInfo> callback);
        void UpdateOrderStatus(Order order, bool fullInfo, Action<OrderStatusInfo> callback);
        void CancelOrder(Order order, Action<OrderCancellationInfo> callback);
        void GetData<TResponse>(string url, Action<DownloadHelper.Result<TResponse>> callback) where TResponse : class;
        void GetOrderInfo(string serviceId, Action<OrderDetailsInfo> callback);
        
    }
}
