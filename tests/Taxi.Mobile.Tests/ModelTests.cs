using System.Collections.Generic;
using Taxi.Mobile.Abstractions.Models;
using Xunit;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// The order model's change events and total, as ModelBase drives them.
    /// </summary>
    public class ModelTests
    {
        [Fact]
        public void TotalPriceIsFarePlusSelectedOptions()
        {
            var order = new Order();
            order.Options.Add(new Option { Key = "baby_seat", Cost = 50, IsSelected = true });
            order.Options.Add(new Option { Key = "pet", Cost = 20, IsSelected = true });
            order.Options.Add(new Option { Key = "luggage", Cost = 100, IsSelected = false });
            Assert.Equal(0m, order.TotalPrice);

            order.Fare = new Fare { Name = "econom", Price = 300 };

            Assert.Equal(370m, order.TotalPrice);
        }

        [Fact]
        public void ChangingFromRaisesFromAndAddressOnTheOrder()
        {
            // A binding may read To before From: they are still two addresses.
            var order = new Order();
            var to = order.To;
            var from = order.From;
            Assert.NotSame(from, to);
            var raised = new List<string>();
            order.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            from.Name = "Невский проспект";
            Assert.Equal(new[] { "From", "Address" }, raised);

            // A batch of changes to both ends is held back and told as one "Address".
            raised.Clear();
            order.ChangeAddress(o =>
            {
                o.From.HouseNumber = "28";
                o.To.Name = "Садовая улица";
            });
            Assert.Equal(new[] { "Address" }, raised);
        }
    }
}
