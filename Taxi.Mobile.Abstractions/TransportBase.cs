/*
 * Abstract base for ITransportService implementations. It leaves every service call abstract and
 * supplies the shared messenger, environment and cookie store, plus HandleError for checking a raw
 * download result. HandleError tracks network availability in IsNetworkAvailable. It publishes a
 * NetworkStatusInfo message only when availability changes from known-good to lost, so repeated
 * failures do not flood subscribers.
 */
using System;
using Privenex.Common.Abstractions;
using Privenex.Common.Web;
using Cirrious.MvvmCross.Plugins.Messenger;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;

namespace Taxi.Mobile.Abstractions
{
    public abstract class TransportBase : ITransportService
    {
        protected IMvxMessenger Messenger { get; set; }
        protected IEnvironmentProvider Environment { get; set; }
        protected ICookieStore CookieStore { get; set; }
        /// <summary>
        /// The flag starts false, so a failure before any success publishes nothing, even when
        /// offline.
        /// </summary>
        protected bool IsNetworkAvailable { get; set; }

        protected TransportBase(IEnvironmentProvider environment, IMvxMessenger messenger, ICookieStore cookieStore)
        {
            Messenger = messenger;
            Environment = environment;
            CookieStore = cookieStore;
        }

        public abstract void BeginRegistration(User user, Action<AutenticationCodeInfo> callback);
        public abstract void CompleteRegistration(User user, string code, Action<AuthenticationVerificationInfo> callback);
        public abstract void Authentication(User user, string password, Action<AuthenticationVerificationInfo> callback);
        public abstract void GetAvailableOptions(Action<ServiceOptionsInfo> callback);
        public abstract void CalculateOrder(Order order, Action<OrderCalculationInfo> callback);
        public abstract void GetActiveOrders(Action<ActiveOrdersInfo> callback);
        public abstract void SendOrder(Order order, Action<CreateOrderInfo> callback);
        public abstract void UpdateOrderStatus(Order order, bool fullInfo, Action<OrderStatusInfo> callback);
        public abstract void CancelOrder(Order order, Action<OrderCancellationInfo> callback);
        public abstract void GetData<TResponse>(string url, Action<DownloadHelper.Result<TResponse>> callback) where TResponse : class;
        public abstract void GetOrderInfo(string serviceId, Action<OrderDetailsInfo> callback);

        /// <summary>
        /// Returns true only when the result carries no exception; any exception returns false,
        /// whatever the connection check finds.
        /// </summary>
        protected bool HandleError(DownloadHelper.RawResult result)
        {
            if (result.Exception == null)
            {
                // A success marks the network as available, which re-arms the one-time offline
                // notice.
                IsNetworkAvailable = true;
                return true;
            }
            // A failure while the connection is still up is treated as a request error, with no
            // state change and no message.
            if (!Environment.CheckInternetConnection())
            {
                // For example, a success followed by two offline failures publishes one
                // NetworkStatusInfo, because the second failure finds the flag already false.
                if (IsNetworkAvailable)
                {
                    IsNetworkAvailable = false;
                    Messenger.Publish(new NetworkStatusInfo(this));
                }
            }
            return false;
        }
    }
}
