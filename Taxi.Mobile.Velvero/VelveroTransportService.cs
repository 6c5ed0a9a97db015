/*
 * Maps the app's transport operations onto a dispatch server's POST API, where each request names
 * a "function": registration, code check, service list, fare calculation, and creating, tracking
 * and cancelling orders. Each operation calls a GetData overload with a function name and any
 * extra fields. The overloads take phone and code from the current user, and the private overload
 * builds the request, hashes the code, posts it and checks the reply for the password-rejection
 * error before running the callback. Each reply handler counts success only when there is no
 * exception, the data is non-null and Error is empty, and most copy reply data only on success.
 * Because the dictionary overload throws when no user is stored, a signed-in user must exist
 * before any order call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privenex.Common.Abstractions;
using Privenex.Common.Exceptions;
using Privenex.Common.Extensions;
using Privenex.Common.Web;
using Privenex.Mvx.Common.Messages;
using Cirrious.MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Taxi.Mobile.Velvero.Entities;

namespace Taxi.Mobile.Velvero
{
    /// <summary>
    /// Implements TransportBase for this server, holding no per-request state beyond the injected
    /// user service and the cookie store it passes to each post.
    /// </summary>
    internal class VelveroTransportService : TransportBase
    {
        /// <summary>
        /// Source of the phone and code sent with most requests, read through CurrentUser.
        /// </summary>
        IUserService UserService { get; set; }

        private User CurrentUser
        {
            // Asked of UserService on every access, so a code stored by a later sign-in is the one
            // the next request sends.
            get { return UserService.GetCurrentUser(); }
        }

        /// <summary>
        /// The cookie store goes to the base constructor and is also assigned here, and every post
        /// in the private GetData hands it to DownloadHelper.
        /// </summary>
        public VelveroTransportService(IEnvironmentProvider environment, IMvxMessenger messenger, ICookieStore cookieStore, IUserService userService)
            : base(environment, messenger, cookieStore)
        {
            UserService = userService;
            CookieStore = cookieStore;
        }

        #region Transport

        /// <summary>
        /// Uses the phone of the user passed in rather than CurrentUser, with an empty code so no
        /// password field is sent, so it works before anyone is signed in.
        /// </summary>
        public override void BeginRegistration(User user, Action<AutenticationCodeInfo> callback)
        {
            GetData<BriribexRegistered>("register", user.Phone, string.Empty, null, (x => HandleRegistration(user.Phone, x, callback)));
        }

        public override void CompleteRegistration(User user, string code, Action<AuthenticationVerificationInfo> callback)
        {
            // Verification reuses "active_order" with the entered code as password; a reply
            // without error counts as a correct code.
            GetData<BriribexOrders>("active_order", user.Phone, code, null,
                x => 
                    {
                        AuthenticationVerificationInfo result = new AuthenticationVerificationInfo(this)
                            {
                                IsSuccessful = x.Exception == null &&
                                               x.Data != null &&
                                               string.IsNullOrEmpty(x.Data.Error),
                                Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                    {
                                        x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                    })
                            };
                        callback(result);
                    });
        }

        public override void Authentication(User user, string password, Action<AuthenticationVerificationInfo> callback)
        {
            // Always reports success without contacting the server.
            callback(new AuthenticationVerificationInfo(this) {IsSuccessful = true, Message = "gooood"});
        }

        /// <summary>
        /// Goes through the two-argument GetData override, so without a stored user it still posts,
        /// sending an empty phone and no password.
        /// </summary>
        public override void GetAvailableOptions(Action<ServiceOptionsInfo> callback)
        {
            GetData<BriribexServices>("get_services", x =>
                {
                    ServiceOptionsInfo result = new ServiceOptionsInfo(this)
                        {
                            IsSuccessful = x.Exception == null &&
                                           x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    // Services is read only on success, so a failed reply never touches
                    // x.Data.Services.
                    if (result.IsSuccessful)
                        result.Provider = new Provider
                            {
                                Specs = x.Data.Services.Select(service => service.ToServiceOption()).ToArray()
                            };
                    callback(result);
                });

        }

        /// <summary>
        /// Uses the dictionary overload, which throws NotAuthorizedException right away when no
        /// user is stored, and the callback then never runs.
        /// </summary>
        public override void CalculateOrder(Order order, Action<OrderCalculationInfo> callback)
        {
            GetData<BriribexFareCalculation>("calc_price", order.ToOrderRequest(), x =>
                {
                    OrderCalculationInfo result = new OrderCalculationInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null && string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[] {x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error})
                        };
                    if (result.IsSuccessful)
                    {
                        // Each price entry becomes a Fare, with the dictionary key as its name,
                        // e.g. {"econom": 300} gives Name "econom", Price 300.
                        result.Fares = x.Data.Fares.Select(price => new Fare
                            {
                                Name = price.Key,
                                Price = price.Value
                            }).ToArray();
                        // DefaultClass and Distance are copied as the server sends them, with no
                        // unit conversion.
                        result.DefaultClass = x.Data.DefaultClass;
                        result.Distance = x.Data.Distance;
                        // The server's Time is taken as minutes, e.g. 25 becomes a 25-minute
                        // TimeSpan.
                        result.Duration = TimeSpan.FromMinutes(x.Data.Time);
                    }
                    else
                    {
                        // Failure still yields an empty array rather than null, so callers can
                        // enumerate Fares.
                        result.Fares = new Fare[0];
                    }

                    callback(result);

                });
        }

        /// <summary>
        /// The null param goes to the public dictionary overload, so this call also needs a stored
        /// user; it differs from CompleteRegistration, which sends an explicit phone and code.
        /// </summary>
        public override void GetActiveOrders(Action<ActiveOrdersInfo> callback)
        {
            GetData<BriribexOrders>("active_order", null, x =>
                {
                    ActiveOrdersInfo result = new ActiveOrdersInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    // Each server order is converted with ToOrder, and Orders is left unset when
                    // the reply fails.
                    if (result.IsSuccessful)
                        result.Orders = x.Data.Orders.Select(order => order.ToOrder()).ToArray();
                    callback(result);
                });
        }

        /// <summary>
        /// The fields sent come from order.ToOrderRequest(), the same conversion CalculateOrder
        /// uses, so a priced order can be submitted unchanged.
        /// </summary>
        public override void SendOrder(Order order, Action<CreateOrderInfo> callback)
        {
            GetData<BriribexCreateOrder>("new_order", order.ToOrderRequest(), x =>
                {
                    CreateOrderInfo result = new CreateOrderInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    if (result.IsSuccessful)
                    {
                        // The server's order id is written back onto the caller's order instance,
                        // which later status and cancel calls send as order_id.
                        order.ServiceId = x.Data.ServiceId;
                        // The result carries the same Order instance the caller passed in, not a
                        // copy built from the reply.
                        result.Order = order;
                    }
                    callback(result);
                });
        }

        public override void UpdateOrderStatus(Order order, bool fullInfo, Action<OrderStatusInfo> callback)
        {
            // type is "1" for full info and "0" otherwise; GetOrderInfo always asks for "1".
            GetData<BriribexOrder>("order_info", new Dictionary<string, string>
                {
                        {"order_id", order.ServiceId},
                        {"type", fullInfo ? "1" : "0"}
                    },
                x =>
                {
                    OrderStatusInfo result = new OrderStatusInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    // The single order in the reply is wrapped in a one-element array to fit the
                    // Orders shape shared with GetActiveOrders.
                    if (result.IsSuccessful)
                        result.Orders = new[] {x.Data.ToOrder()};
                    callback(result);
                });
        }



        /// <summary>
        /// Sends only order_id, so the order must already hold the ServiceId set by SendOrder.
        /// </summary>
        public override void CancelOrder(Order order, Action<OrderCancellationInfo> callback)
        {
            GetData<BriribexCancel>("cancel_order", new Dictionary<string, string>
                {
                        {"order_id", order.ServiceId.ToString()}
                    },
                x =>
                {
                    // Unlike the other handlers, the server's Message is placed first in the
                    // Coalesce list, ahead of the exception text and Error, and no order fields
                    // are changed.
                    OrderCancellationInfo result = new OrderCancellationInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Data  == null || x.Data.Message == null ? null : x.Data.Message,x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    callback(result);
                });
        }

        /// <summary>
        /// Reads CurrentUser once so phone and code come from the same user object; a missing user
        /// gives empty strings instead of an exception.
        /// </summary>
        public override void GetData<TResponse>(string command, Action<DownloadHelper.Result<TResponse>> callback)
        {
            User user = CurrentUser;
            GetData(command, user == null ? string.Empty : user.Phone, user == null ? string.Empty : user.Code, null, callback);
        }

        /// <summary>
        /// Same request as UpdateOrderStatus with fullInfo true, but it takes a bare id and returns
        /// a single Order instead of an array.
        /// </summary>
        public override void GetOrderInfo(string serviceId, Action<OrderDetailsInfo> callback)
        {
            GetData<BriribexOrder>("order_info", new Dictionary<string, string>
                {
                        {"order_id", serviceId},
                        {"type", "1"}
                    },
                x =>
                {
                    OrderDetailsInfo result = new OrderDetailsInfo(this)
                        {
                            IsSuccessful = x.Exception == null && x.Data != null &&
                                           string.IsNullOrEmpty(x.Data.Error),
                            Message = ObjectExtentions.Coalesce(string.Empty, new[]
                                {
                                    x.Exception == null ? null : x.Exception.Message, x.Data == null ? null : x.Data.Error
                                })
                        };
                    if (result.IsSuccessful)
                        result.Order = x.Data.ToOrder();
                    callback(result);
                });
        }

        /// <summary>
        /// Restricted to BriribexResponse types, so every reply through here has an Error field the
        /// private overload can inspect.
        /// </summary>
        public void GetData<TResponse>(string command, Dictionary<string, string> param, Action<DownloadHelper.Result<TResponse>> callback) where TResponse : BriribexResponse
        {
            // This overload requires a stored user and throws NotAuthorizedException before any
            // request; the parameterless overload instead falls back to an empty phone and code.
            User user = CurrentUser;
            // The throw happens on the caller's thread before any network call.
            if (user == null)
                throw new NotAuthorizedException();
            GetData(command, user.Phone, user.Code, param, callback);
        }

        /// <summary>
        /// Every request ends here. The base fields sender_key, company_key, function and
        /// client_phone are always present, and client_phone may be an empty string.
        /// </summary>
        private void GetData<TResponse>(string command, string phone, string code, Dictionary<string, string> param, Action<DownloadHelper.Result<TResponse>> callback) where TResponse : class
        {
            Dictionary<string, string> request = new Dictionary<string, string>
                {
                    {"sender_key", "YOUR_SENDER_KEY"},
                    {"company_key", "YOUR_COMPANY_KEY"},
                    {"function", command},
                    {"client_phone", phone}
                };

            // The password is only sent when a code exists, and it is sent as an MD5 hash of its
            // UTF-8 bytes, never in plain text.
            if (!string.IsNullOrEmpty(code))
                request.Add("password", GetMD5(code));

            // Union compares whole key/value pairs, so a param entry identical to a base entry is
            // dropped. A param that repeats a base key with another value, such as function=x,
            // leaves two pairs with one key, and ToDictionary throws ArgumentException.
            if (param != null)
                request = request.Union(param).ToDictionary(x => x.Key, x => x.Value);

            // The target is read from the TAXI_DISPATCH_URL environment variable on every request
            // and falls back to a fixed address when unset. The reply is parsed as JSON into
            // TResponse.
            DownloadHelper.PostDataAsync<TResponse>(System.Environment.GetEnvironmentVariable("TAXI_DISPATCH_URL") ?? "https://srv1.dispatch.example/api/", request, new DownloadHelper.JsonDeserializer(), CookieStore,
                response =>
                    {
                        // This overload only requires a class, so for a TResponse that is not a
                        // BriribexResponse the cast gives null and the password check is skipped.
                        BriribexResponse responseData = response.Data as BriribexResponse;
                        // A server error containing this password-rejection text, matched
                        // case-insensitively under the current culture, publishes
                        // UnauthorizedAccessMessage so the app can treat the user as logged out;
                        // the callback still runs afterwards.
                        if(responseData != null && responseData.Error != null && responseData.Error.IndexOf("Неправильный пароль", StringComparison.CurrentCultureIgnoreCase) != -1)
                            Messenger.Publish(new UnauthorizedAccessMessage(this));

                        // Runs for every reply, including exceptions and null data, so each
                        // caller's handler must cope with both.
                        callback(response);
                    });

        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the code; the same code always yields the same string, which
        /// the server compares on each request.
        /// </summary>
        private static string GetMD5(string input)
        {
            return Privenex.Common.Cryptography.MD5.GetHashString(System.Text.Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// Shared reply handler for "register" and "recover", so the caller's callback is reached
        /// from whichever reply ends the chain.
        /// </summary>
        private void HandleRegistration(string phone, DownloadHelper.Result<BriribexRegistered> result, Action<AutenticationCodeInfo> callback)
        {
            // Built from this reply alone; on a recover retry the register reply's result is
            // discarded.
            AutenticationCodeInfo codeResult = new AutenticationCodeInfo(this)
                {
                    IsSuccessful = result.Exception == null && result.Data != null &&
                                   string.IsNullOrEmpty(result.Data.Error),
                    Message = ObjectExtentions.Coalesce(string.Empty, new[] {result.Exception == null ? null : result.Exception.Message, result.Data == null ? null : result.Data.Error})
                };

            // An already-registered phone is retried through "recover" with the same handler, so
            // the caller gets one callback either way; a recover reply carrying this same message
            // would loop again.
            if (codeResult.Message == "Пользователь с таким номером телефона уже зарегистрирован!")
            {
                // Recover is sent with the same phone and an empty code, so no password field goes
                // with it.
                GetData<BriribexRegistered>("recover", phone, string.Empty, null,
                                    x => HandleRegistration(phone, x, callback));
            }
            else 
            {
                // On the final reply the server's Message, when present, overrides the
                // error/exception text, even when IsSuccessful is false.
                if(result.Data != null && result.Data.Message != null)
                    codeResult.Message = result.Data.Message;

                // Called once per chain, after the Message override, with IsSuccessful still taken
                // from the last reply.
                callback(codeResult);
            }
        }

        #endregion

    }
}
