/*
 * Keeps the current user's orders in one observable list that is loaded lazily from the repository
 * and kept in step with the server. Orders that are sent, polled or fetched one by one all pass
 * through SaveOrder. SaveOrder either inserts a new order in its sorted place or copies status and
 * driver data onto the existing entry with the same ServiceId. While any order is not final, the
 * server's active orders are polled every ten seconds. Orders the server no longer lists as active
 * are fetched one at a time to learn their state. Results of transport calls are republished
 * through the messenger.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Messenger;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Abstractions.Models.Messages;
using Privenex.Mvx.Common.Messages;
using System.Collections.Generic;
using System.Threading;

namespace Taxi.Mobile.Core.Services
{
	internal class OrderService : IOrderService
	{
		#region props
		/// <summary>
		/// First access loads stored orders and starts a server fetch of active ones, so a current
		/// user must exist by then.
		/// </summary>
		private ObservableCollection<Order> Orders
		{
			get
			{
				if (_orders == null)
				{
					LoadOrders(out _orders);
				}

				return _orders;
			}
		}

		private IMvxMessenger Messenger { get; set; }
		private ITransportService TransportService { get; set; }

		private IRepository Repository { get; set; }

		private IUserService UserService { get; set; }

		/// <summary>
		/// Cached from the repository. HandleServiceOptions resets the cache after storing fresh
		/// options, so the next read reloads them.
		/// </summary>
		private Provider ServiceProvider
		{
			get { return _provider ?? (_provider = this.Repository.GetProvider()); }
		}

		#endregion
		#region field

		private ObservableCollection<Order> _orders;
		private Provider _provider;
		/// <summary>
		/// ServiceIds with a detail request in flight, guarded by _syncRoot, so
		/// CheckNotExistedOrders doesn't request the same order twice.
		/// </summary>
		private List<string> UpdatingOrders = new List<string>();
		/// <summary>
		/// 1 while a delayed poll is scheduled, 0 otherwise. It is switched with Interlocked so
		/// only one poll waits at a time.
		/// </summary>
		private int _watching;
		#endregion

		public OrderService(IMvxMessenger messenger, ITransportService transportService, IRepository repository,
				IUserService userService)
		{
			Messenger = messenger;
			TransportService = transportService;
			Repository = repository;
			UserService = userService;

			// Options are requested at construction so that Create can later build an order's
			// option list from the stored provider.
			TransportService.GetAvailableOptions(HandleServiceOptions);
		}

		public Order GetOrder(Guid orderId)
		{
			return Orders.FirstOrDefault(x => x.OrderId == orderId);
		}

		public void CalculateOrder(Order order)
		{
			TransportService.CalculateOrder(order, HandleOrderCalculated);
		}

		public int GetCountOfActiveOrders()
		{
			return Orders.Count(x => !x.IsFinalStatus);
		}

		public ObservableCollection<Order> GetAllOrders()
		{
			return Orders;
		}

		public void Send(Order order)
		{
			TransportService.SendOrder(order, HandleOrderCreated);
		}

		public void Cancel(Order order)
		{
			TransportService.CancelOrder(order, HandleOrderCanceled);
		}

		private static object _syncRoot = new object();

		/// <summary>
		/// Each provider spec becomes an option: specs that can repeat take an int count, the
		/// others a bool value. Without a stored provider the order starts with no options.
		/// </summary>
		public  Order Create()
		{
			return new Order
				{
					Options =
						ServiceProvider == null
							? new ObservableCollection<Option>()
							: new ObservableCollection<Option>(
								ServiceProvider.Specs.Select(x =>
									new Option
										{
											Key = x.Key,
											Name = x.Name,
											CanDuplicate = x.Duplicate,
											ValueType = x.Duplicate ? typeof(int) : typeof(bool),
											Cost = x.CostValue,
											CostUnit = x.CostUnit
										})),
					From = TaxiAddress.Create(),
					To = TaxiAddress.Create()
				};
		}

		/// <summary>
		/// Created on first read and reused until a successful send resets it.
		/// </summary>
		public Order Current
		{
			get { return _order ?? (_order = Create()); }
		}

		#region methods

		/// <summary>
		/// Stored orders are sorted with non-final ones first and the newest first within each
		/// group, the same order AddToOrders keeps. The handler is attached before adding, so each
		/// loaded active order gets subscribed.
		/// </summary>
		private void LoadOrders(out ObservableCollection<Order> orders)
		{
			var list =
				this.Repository.GetOrders(this.UserService.GetCurrentUser().Id)
					.OrderBy(o => o.IsFinalStatus)
					.ThenByDescending(o => o.StartDateTime);

			orders = new ObservableCollection<Order>();

			orders.CollectionChanged += OrderCollectionChanged;


			foreach (var order in list)
			{
				orders.Add(order);
			}
			TransportService.GetActiveOrders(HandleActiveOrdersInfo);
		}

		/// <summary>
		/// Only additions are handled: active orders get a PropertyChanged subscription that saves
		/// them on change, and final ones have it removed.
		/// </summary>
		private void OrderCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (Order order in e.NewItems)
				{
					if (order.IsFinalStatus)
					{
						order.PropertyChanged -= HandleOrderChanged;
					}
					else
					{
						order.PropertyChanged += HandleOrderChanged;
					}
				}
			}
		}

		private void SaveOrder(Order order)
		{
			// IsUpdating blocks re-entry. The property changes made below can raise
			// PropertyChanged, which leads through HandleOrderChanged back into SaveOrder.
			if (order.IsUpdating)
				return;

			order.IsUpdating = true;

			if (order.OwnerId == Guid.Empty)
			{
				order.OwnerId = UserService.GetCurrentUser().Id;
			}

			if (order.OrderId == Guid.Empty)
			{
				order.OrderId = Guid.NewGuid();
			}

			// Matching needs a non-empty ServiceId, so an order without one is always added as a
			// new entry.
			var oldOrder =
				Orders.FirstOrDefault(
					x => !string.IsNullOrEmpty(x.ServiceId) && x.ServiceId == order.ServiceId);

			if (oldOrder == null)
			{
				AddToOrders(order);
			}
			else
			{
				oldOrder.IsUpdating = true;
				oldOrder.StatusId = order.StatusId;

				if (oldOrder.Driver != null && order.Driver != null)
				{
					// When the incoming driver position is 0,0, the stored driver goes to the
					// pickup point if its longitude is still 0, and to the destination otherwise.
					if (order.Driver.Latitude == 0 && order.Driver.Longitude == 0)
					{
						if (oldOrder.Driver.Longitude == 0)
						{
							oldOrder.Driver.Latitude = order.From.Latitude;
							oldOrder.Driver.Longitude = order.From.Longitude;
						}
						else
						{
							oldOrder.Driver.Latitude = order.To.Latitude;
							oldOrder.Driver.Longitude = order.To.Longitude;
						}
					}
					else
					{
						oldOrder.Driver.Latitude = order.Driver.Latitude;
						oldOrder.Driver.Longitude = order.Driver.Longitude;
					}

					oldOrder.Driver.Name = order.Driver.Name;
					oldOrder.Driver.Number = order.Driver.Number;
					oldOrder.Driver.CarColor = order.Driver.CarColor;
					oldOrder.Driver.CarModel = order.Driver.CarModel;
					oldOrder.Driver.Phone = order.Driver.Phone;
				}
				else
				{
					// If either side lacks a driver, the stored driver record is removed and
					// replaced by the incoming one, which may be null.
					if (oldOrder.Driver != null)
						Repository.Remove(oldOrder.Driver);

					oldOrder.Driver = order.Driver;
				}

				Repository.InsertOrReplace(oldOrder);
				oldOrder.IsUpdating = false;
			}

			order.IsUpdating = false;
		}

		private void AddToOrders(Order order)
		{
			// The sorted copy gives the index where the new order belongs. For example, a
			// non-final order started later than all others lands at index 0.
			List<Order> list = Orders.ToList();
			list.Add(order);

			list =
				list.OrderBy(o => o.IsFinalStatus)
					.ThenByDescending(o => o.StartDateTime)
					.ToList();

			Orders.Insert(list.IndexOf(order), order);

			// Only orders that have a ServiceId are persisted.
			if (!string.IsNullOrEmpty(order.ServiceId))
			{
				Repository.InsertOrReplace(order);
			}

			if (!order.IsFinalStatus)
			{
				TryToStartWatch();
			}
		}

		#endregion

		#region events

		private void HandleOrderChanged(object sender, EventArgs e)
		{
			var order = sender as Order;

			if (order == null)
				return;

			// The handler is detached once an order reaches a final status, but that last change
			// is still saved.
			if (order.IsFinalStatus)
			{
				order.PropertyChanged -= HandleOrderChanged;
			}
			SaveOrder(order);
		}

		private void HandleOrderCreated(CreateOrderInfo info)
		{


			if (info.IsSuccessful)
			{
				SaveOrder(info.Order);
				// Clearing the shared draft makes the next Current read build a fresh order.
				_order = null;
			}

			Messenger.Publish(info);
		}

		private void HandleActiveOrdersInfo(ActiveOrdersInfo info)
		{
			foreach (Order order in info.Orders)
			{
				SaveOrder(order);
			}

			// Runs after the server's list is saved, so any still-active local order missing from
			// it gets a detail request.
			CheckNotExistedOrders(info.Orders);
			Messenger.Publish(info);
			TryToStartWatch();
		}

		/// <summary>
		/// A call while orders are active and no poll is waiting schedules one after 10 seconds; its
		/// answer calls this again, so the one loop keeps itself running.
		/// </summary>
		private void TryToStartWatch()
		{
			if (GetCountOfActiveOrders() > 0 && Interlocked.Exchange(ref _watching, 1) == 0)
			{
				Task.Factory.StartNew(() =>
				{
					var wait = new ManualResetEvent(false);
					wait.WaitOne(TimeSpan.FromSeconds(10));
					wait.Dispose();
					// The flag is cleared before the request, so the answer's own TryToStartWatch
					// call can schedule the next poll.
					Interlocked.Exchange(ref _watching, 0);
					TransportService.GetActiveOrders(HandleActiveOrdersInfo);
				});
			}
		}

		private void HandleOrderCanceled(OrderCancellationInfo info)
		{
			Messenger.Publish(info);
		}

		private void HandleServiceOptions(ServiceOptionsInfo info)
		{
			if (info.IsSuccessful)
			{
				Repository.InsertOrReplace(info.Provider);
				_provider = null;
			}
		}

		private void HandleOrderCalculated(OrderCalculationInfo info)
		{
			Messenger.Publish(info);
		}

		private void CheckNotExistedOrders(Order[] currentActiveOrders)
		{
			// An order counts as missing when it is not final and no order in the server's list
			// has its ServiceId. The query is evaluated inside the lock below.
			IEnumerable<string> ids =
				Orders.Where(x => !x.IsFinalStatus && currentActiveOrders.All(o => o.ServiceId != x.ServiceId))
					.Select(x => x.ServiceId);

			lock (_syncRoot)
			{
				foreach (string id in ids)
				{
					if (!UpdatingOrders.Contains(id))
					{
						// Copied into a local so the callback gets the id of this iteration.
						string orderId = id;
						UpdatingOrders.Add(orderId);
						this.TransportService.GetOrderInfo(id, x => { HandleOrderDetails(x, orderId); });
					}
				}
			}
		}

		private void HandleOrderDetails(OrderDetailsInfo info, string id)
		{
			lock (_syncRoot)
			{
				// The id is released first so a later check can request the order again.
				UpdatingOrders.Remove(id);
			}

			// The server's "order not found" text means the order is deleted from storage and from
			// the list.
			if (info.Message == "Данные по заказу не найдены!")
			{
				var order = Orders.FirstOrDefault(x => x.ServiceId == id);
				this.Repository.Remove(order);
				Orders.Remove(order);
				return;
			}

			// Other replies that carry an order are merged through SaveOrder. A reply with neither
			// the message nor an order is ignored.
			if (info.Order != null)
			{
				SaveOrder(info.Order);
			}
		}

		#endregion
		/// <summary>
		/// Static, so the draft order is shared by every OrderService instance.
		/// </summary>
		private static Order _order = null;


		
    }
}
