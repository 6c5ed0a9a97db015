// Stands in for the taxi company's dispatch API: the orders it keeps and a plain stand-in for its
// drivers, who take a waiting order after a while, drive to the pickup and carry the trip out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaxiDispatch
{
    /// <summary>
    /// Status ids as the app reads them: only "0" may be cancelled; "4", "5" and "8" are final.
    /// </summary>
    public static class Status
    {
        public const string Waiting = "0";      // accepted, no car yet
        public const string CarAssigned = "1";  // car on its way to the pickup
        public const string CarArrived = "2";   // car waiting at the pickup
        public const string OnTrip = "3";       // client on board
        public const string Done = "4";         // trip completed
        public const string Cancelled = "5";    // cancelled by the client
        public const string NoCar = "8";        // no free car found

        public static bool IsFinal(string status)
        {
            return status == Done || status == Cancelled || status == NoCar;
        }
    }

    public class Point
    {
        public string Street;
        public double Lat;
        public double Lon;
    }

    public class Car
    {
        public string Number;
        public string Model;
        public string Color;
        public double Lat;
        public double Lon;
    }

    public class DispatchOrder
    {
        public string Id;
        public string Phone;
        public string Status = TaxiDispatch.Status.Waiting;
        public decimal Price;
        public DateTime Time;
        public DateTime Created = DateTime.Now;
        public string Class;
        public string Comment;
        public bool Cashless;
        public List<Point> Points = new List<Point>();
        public List<string> Services = new List<string>();
        public Car Car;
        public int Steps;
        public DateTime NextStep;

        public bool IsFinal { get { return TaxiDispatch.Status.IsFinal(Status); } }
    }

    /// <summary>
    /// What the server keeps in its file: each account's last code by phone, and the orders.
    /// </summary>
    public class DispatchState
    {
        public Dictionary<string, string> Codes = new Dictionary<string, string>();
        public List<DispatchOrder> Orders = new List<DispatchOrder>();
    }

    /// <summary>
    /// A car takes a waiting order after the delay; from then on the order moves on by one stage
    /// each step. The caller's timer calls Step often; it tells whether an order moved on.
    /// </summary>
    public class Drivers
    {
        /// <summary>
        /// Steps a car takes from where it is given the order to the pickup.
        /// </summary>
        private const int StepsToPickup = 3;

        private readonly List<Car> _cars = new List<Car>
            {
                new Car {Number = "а123вс", Model = "Renault Logan", Color = "белый"},
                new Car {Number = "к456мн", Model = "Kia Rio", Color = "желтый"},
                new Car {Number = "о789рт", Model = "Skoda Octavia", Color = "серебряный"},
                new Car {Number = "е321ух", Model = "Hyundai Solaris", Color = "черный"}
            };

        private readonly TextWriter _log;
        private readonly TimeSpan _delay;
        private readonly TimeSpan _step;

        public Drivers(TextWriter log, TimeSpan delay, TimeSpan step)
        {
            _log = log;
            _delay = delay;
            _step = step;
        }

        public bool Step(IEnumerable<DispatchOrder> orders, DateTime now)
        {
            List<DispatchOrder> all = orders.ToList();
            bool moved = false;
            foreach (DispatchOrder order in all.Where(x => !x.IsFinal && x.NextStep <= now))
            {
                Advance(order, all, now);
                moved |= order.NextStep > now || order.IsFinal;
            }
            return moved;
        }

        private void Advance(DispatchOrder order, List<DispatchOrder> all, DateTime now)
        {
            Point pickup = order.Points.First();
            Car car = order.Car;
            switch (order.Status)
            {
                case Status.Waiting:
                    if (now - order.Created < _delay)
                        return;
                    // By number: an order read back from the server's file holds its own copy of the car.
                    car = _cars.FirstOrDefault(c => !all.Any(o => o.Car != null && o.Car.Number == c.Number && !o.IsFinal));
                    if (car == null)
                    {
                        // Nobody took the order in three times the usual delay.
                        if (now - order.Created > _delay + _delay + _delay)
                            SetStatus(order, Status.NoCar);
                        return;
                    }
                    // The car starts about a kilometre and a half away from the pickup.
                    car.Lat = pickup.Lat + 0.01;
                    car.Lon = pickup.Lon + 0.015;
                    order.Car = car;
                    SetStatus(order, Status.CarAssigned);
                    break;
                case Status.CarAssigned:
                    order.Steps++;
                    car.Lat += (pickup.Lat - car.Lat) / (StepsToPickup - order.Steps + 1);
                    car.Lon += (pickup.Lon - car.Lon) / (StepsToPickup - order.Steps + 1);
                    if (order.Steps >= StepsToPickup)
                        SetStatus(order, Status.CarArrived);
                    break;
                case Status.CarArrived:
                    SetStatus(order, Status.OnTrip);
                    break;
                case Status.OnTrip:
                    Point destination = order.Points.Last();
                    car.Lat = destination.Lat;
                    car.Lon = destination.Lon;
                    SetStatus(order, Status.Done);
                    break;
            }
            order.NextStep = now + _step;
        }

        private void SetStatus(DispatchOrder order, string status)
        {
            order.Status = status;
            _log.WriteLine("order {0}: status {1}{2}", order.Id, status,
                order.Car == null ? string.Empty : string.Format(", car {0} {1} {2} at {3:0.0000},{4:0.0000}", order.Car.Number, order.Car.Model, order.Car.Color, order.Car.Lat, order.Car.Lon));
        }
    }
}
