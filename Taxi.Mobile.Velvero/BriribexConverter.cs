/*
 * Builds the server's form fields for placing an order from an Order, and rebuilds Order and
 * ServiceOption models from the server's reply objects. Requests are flat key/value pairs that use
 * bracket notation for the points. Replies may lack points, services or a car, and each missing
 * part leaves the matching part of the model empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Privenex.Common.Entities;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Velvero.Entities;

namespace Taxi.Mobile.Velvero
{
    /// <summary>
    /// Turns the app's models into the server's form fields and the server's replies into models.
    /// </summary>
    internal static class BriribexConverter
    {
        /// <summary>
        /// Form fields to price and place an order: each address as points[i][street|house|entrance|city|lat|lon],
        /// start_time ("yyyy-MM-dd HH:mm:ss") or urgent=1, class (the chosen fare's name), services (the
        /// selected options' keys, comma separated), comment and cashless (1/0).
        /// </summary>
        public static Dictionary<string, string> ToOrderRequest(this Order order)
        {
            Dictionary<string, string> request = new Dictionary<string, string>();
            // Points are numbered by list position from 0, so they go out in route order; two
            // addresses give points[0][...] and points[1][...], six fields each, 12 in all.
            for (int i = 0; i < order.Addresses.Count; i++)
            {
                Address address = order.Addresses[i];
                string prefix = "points[" + i + "]";
                // Null parts become empty strings, so every point always sends all six fields.
                request.Add(prefix + "[street]", address.Name ?? string.Empty);
                request.Add(prefix + "[house]", address.HouseNumber ?? string.Empty);
                request.Add(prefix + "[entrance]", address.Entrance ?? string.Empty);
                request.Add(prefix + "[city]", address.City ?? string.Empty);
                // Invariant culture keeps the decimal point, so a value comes out as 59.9386
                // rather than 59,9386 under a Russian locale.
                request.Add(prefix + "[lat]", address.Latitude.ToString(CultureInfo.InvariantCulture));
                request.Add(prefix + "[lon]", address.Longitude.ToString(CultureInfo.InvariantCulture));
            }

            // A missing start time is treated as urgent, so start_time is sent only for a
            // non-urgent order that has a time; HH is the 24-hour clock.
            if (order.IsUrgent || order.StartDateTime == null)
                request.Add("urgent", "1");
            else
                request.Add("start_time", order.StartDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

            // Without a fare, the class field is left out entirely.
            if (order.Fare != null)
                request.Add("class", order.Fare.Name);
            // Selected keys "a" and "b" give "a,b"; with nothing selected, the field is still sent
            // as an empty string.
            request.Add("services", string.Join(",", order.Options.Where(x => x.IsSelected).Select(x => x.Key)));
            request.Add("comment", order.Comment ?? string.Empty);
            request.Add("cashless", order.Cashless ? "1" : "0");
            return request;
        }

        /// <summary>
        /// A status-only reply (order_info type 0) has no points, services or car, so those stay empty.
        /// </summary>
        public static Order ToOrder(this BriribexOrder order)
        {
            // Details is read without a null check, so every reply must carry it.
            Order result = new Order
                {
                    ServiceId = order.Details.Id,
                    StatusId = order.Details.Status,
                    StartDateTime = order.Details.Time,
                    TotalPrice = order.Details.Price
                };

            // A null array becomes an empty one, which is how a status-only reply yields an order
            // with no addresses or options.
            foreach (BriribexPoint point in order.Points ?? new BriribexPoint[0])
            {
                // Only the street and the coordinates come from a point; the house, entrance and
                // city stay as TaxiAddress.Create leaves them.
                TaxiAddress address = TaxiAddress.Create();
                address.Name = point.Street;
                address.Latitude = point.Lat;
                address.Longitude = point.Lon;
                result.Addresses.Add(address);
            }

            // Every service in the reply is added to Options and marked as selected.
            foreach (BriribexService service in order.Services ?? new BriribexService[0])
                result.Options.Add(new Option {Key = service.Key, Name = service.Name, Cost = service.Price, IsSelected = true});

            // Without a car, Driver is not set here.
            if (order.Car != null)
                result.Driver = new Driver
                    {
                        Latitude = order.Car.Lat,
                        Longitude = order.Car.Lon,
                        Number = order.Car.CarNumber,
                        CarModel = order.Car.CarName,
                        CarColor = order.Car.CarColor
                    };
            return result;
        }

        public static ServiceOption ToServiceOption(this BriribexService service)
        {
            // ServiceOption keeps the price in CostValue, while Option keeps it in Cost.
            return new ServiceOption {Key = service.Key, Name = service.Name, CostValue = service.Price};
        }
    }
}
