/*
 * Exercises the app's Database, and the DataContext beneath it, against a real SQLite file in a
 * temp folder supplied by TempFolder. It covers orders with their linked addresses, options,
 * driver and fare, the provider with its specs, alarm agreements, users, cookies and the rebuild
 * of older files. Each test opens a Database through Start, which clears the static file-check
 * flag first, so the constructor checks the file as it would after an app start. Dispose clears
 * the flag again and deletes the folder, so the next test begins with no file and no remembered
 * check. Some tests call Start a second time to show that rows survive a new start, and two tests
 * open DataContext or SQLiteConnection directly on DbFile to work below Database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Privenex.Common.Web;
using Privenex.DataRepository;
using SQLite.Net;
using SQLite.Net.Attributes;
using SQLite.Net.Platform.XamarinAndroid;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Repository;
using Xunit;
using static Taxi.Mobile.Tests.TestApp;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// Local storage through the app's Database on a real SQLite file in a temp folder. Database
    /// checks its file once per process (a static flag), so these tests run one at a time with the
    /// app's other tests and each starts, and leaves, as a fresh process would.
    /// </summary>
    [Collection("App")]
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// TempFolder is the IEnvironmentProvider whose GetDatabaseFolder names the folder Database
        /// works in; disposing it deletes that folder with the file inside.
        /// </summary>
        private readonly TempFolder _environment = new TempFolder();
        private readonly SQLitePlatformAndroid _platform = new SQLitePlatformAndroid();

        /// <summary>
        /// The tests that open the file directly rely on this name being the one Database uses in
        /// the folder.
        /// </summary>
        private string DbFile { get { return Path.Combine(_environment.Folder, "appdata.mdb"); } }

        /// <summary>A new Database as after an app start: the file check runs again.</summary>
        private Database Start()
        {
            // Without this reset, a Database built after an earlier one in the same process would
            // skip its file check, because the flag is static.
            ForgetDatabaseCheck();
            return new Database(_environment, _platform);
        }

        public void Dispose()
        {
            // Clearing the flag here too means the next test in the collection starts clean even
            // if this one failed partway, since xUnit still calls Dispose.
            ForgetDatabaseCheck();
            _environment.Dispose();
        }

        /// <summary>An order as OrderService.Create builds it from the provider's specs.</summary>
        private static Order NewOrder(Guid ownerId, params string[] optionKeys)
        {
            // Each option is a bool costing 50, and From and To come from separate
            // TaxiAddress.Create calls, so a second NewOrder gives fresh address objects for the
            // same route.
            var order = new Order
            {
                OrderId = Guid.NewGuid(), OwnerId = ownerId, StatusId = "1", Comment = "у шлагбаума",
                Options = new ObservableCollection<Option>(optionKeys.Select(x => new Option {Key = x, ValueType = typeof (bool), Cost = 50})),
                From = TaxiAddress.Create(),
                To = TaxiAddress.Create()
            };
            // Only From gets a house number, so its details string reads "Невский проспект 28"
            // while To's is just "Пулково", as the first order test expects.
            order.From.Name = "Невский проспект";
            order.From.HouseNumber = "28";
            order.From.Latitude = 59.935;
            order.To.Name = "Пулково";
            order.To.Type = Privenex.Common.Entities.AddressType.Locality;
            return order;
        }

        [Fact]
        public void Order_WithAddressesOptionsDriverAndFare_IsLoadedBackForItsOwner()
        {
            var db = Start();
            var owner = Guid.NewGuid();
            var order = NewOrder(owner, "baggage", "animal");
            // Only "animal" is selected, so the TotalPrice of 350 asserted below is the fare's 300
            // plus 50 for the one selected option; the unselected "baggage" must not count.
            order.Options[1].IsSelected = true;
            order.Driver = new Driver {Name = "Иван", CarModel = "Skoda", CarColor = "белый", Latitude = 59.9};
            order.Fare = new Fare {Name = "econom", Price = 300, CarsCount = 4};
            db.InsertOrReplace(order);
            // An order for another owner, which GetOrders(owner) must leave out for the Single
            // below to pass.
            db.InsertOrReplace(NewOrder(Guid.NewGuid()));

            var loaded = db.GetOrders(owner).Single();

            Assert.Equal(order.StartDateTime, loaded.StartDateTime);
            Assert.Equal("у шлагбаума", loaded.Comment);
            // The expected sequence puts From before To, so Addresses must load in that order.
            Assert.Equal(new[] {"Невский проспект 28", "Пулково"}, loaded.Addresses.Select(x => x.ToDetailsString()));
            Assert.Equal(59.935, loaded.From.Latitude);
            Assert.Equal(Privenex.Common.Entities.AddressType.Locality, loaded.To.Type);
            // The keys are sorted before comparing, so the test does not depend on the order in
            // which options load.
            Assert.Equal(new[] {"animal", "baggage"}, loaded.Options.Select(x => x.Key).OrderBy(x => x));
            Assert.Equal(typeof (bool), loaded.Options.First().ValueType);
            Assert.Equal("Skoda", loaded.Driver.CarModel);
            Assert.Equal(4, loaded.Fare.CarsCount);
            Assert.Equal(350m, loaded.TotalPrice);
        }

        [Fact]
        public void ResavedOrRemovedOrder_LeavesNoOldLinkedRows()
        {
            var db = Start();
            var owner = Guid.NewGuid();
            var order = NewOrder(owner, "baggage", "animal");
            order.Driver = new Driver {Name = "Иван"};
            order.Fare = new Fare {Name = "econom", Price = 300};
            db.InsertOrReplace(order);

            // The server's copy of the same order: new address objects, one option, no driver yet.
            var update = NewOrder(owner, "animal");
            update.OrderId = order.OrderId;
            update.StatusId = "5";
            // Same OrderId as the first save, so this replaces it; the checks below expect the
            // earlier addresses, the "baggage" option, the driver and the fare to be gone rather
            // than merged in.
            db.InsertOrReplace(update);

            var loaded = db.GetOrders(owner).Single();
            Assert.Equal(update.Addresses.Select(x => x.Id), loaded.Addresses.Select(x => x.Id));
            Assert.Equal("animal", loaded.Options.Single().Key);
            Assert.Null(loaded.Driver);
            Assert.Null(loaded.Fare);
            // StatusId "5" is expected to count as a final status.
            Assert.True(loaded.IsFinalStatus);

            db.Remove(loaded);
            Assert.Empty(db.GetOrders(owner));
            // Saved again under the same key, the order finds none of its removed rows.
            db.InsertOrReplace(new Order {OrderId = order.OrderId, OwnerId = owner});
            // A bare order saved under the removed key loads with no addresses or options, which
            // shows Remove deleted the linked rows instead of leaving them keyed to the OrderId.
            loaded = db.GetOrders(owner).Single();
            Assert.Empty(loaded.Addresses);
            Assert.Empty(loaded.Options);

            // Emptying the orders' table empties the tables of their links too.
            db.InsertOrReplace(order);
            // The test steps below Database with a DataContext on the same file to check that
            // DeleteAll on orders clears the Address and Option tables as well.
            using (var context = new DataContext(_platform, DbFile))
            {
                context.DeleteAll<Order>();
                Assert.Empty(context.Table<Privenex.Common.Entities.Address>());
                Assert.Empty(context.Table<Option>());
            }
        }

        /// <summary>A type whose rows link both ways with Child, its links declared as an interface and a single record.</summary>
        public class Parent
        {
            [PrimaryKey]
            public Guid Id { get; set; }

            /// <summary>
            /// Ignore keeps the list out of the table's columns, while ForeignKey names the Child
            /// column that points back; the test expects DataContext itself to save and fill this
            /// list.
            /// </summary>
            [Ignore]
            [ForeignKey("ParentId")]
            public IList<Child> Children { get; set; }
        }

        public class Child
        {
            [PrimaryKey]
            public Guid Id { get; set; }
            /// <summary>
            /// The column that both ForeignKey attributes name, holding the parent's Id.
            /// </summary>
            public Guid ParentId { get; set; }

            [Ignore]
            [ForeignKey("ParentId")]
            public Parent Parent { get; set; }
        }

        [Fact]
        public void DataContext_SavesLoadsAndDeletesLinksBothWays_AndSkipsNullLinks()
        {
            using (var context = new DataContext(_platform, DbFile))
            {
                context.CreateTable<Parent>();
                context.CreateTable<Child>();
                var parent = new Parent {Id = Guid.NewGuid(), Children = new List<Child> {new Child {Id = Guid.NewGuid()}}};
                parent.Children[0].Parent = parent;
                context.InsertOrReplace(parent);
                // The second save must replace the child rather than add a copy, as Assert.Single
                // below checks.
                context.InsertOrReplace(parent);

                var loaded = context.Find<Parent>(parent.Id);
                // Assert.Same requires the child's Parent to be the loaded parent object itself,
                // not a second copy of it.
                Assert.Same(loaded, Assert.Single(loaded.Children).Parent);

                // A child whose parent row is gone loads a null link, and is replaced and deleted.
                context.Delete(new Parent {Id = parent.Id});
                // The parent was deleted through a new object with no Children, and the child row
                // is still expected to be found afterwards.
                var orphan = context.Find<Child>(parent.Children[0].Id);
                Assert.Null(orphan.Parent);
                // Replacing and deleting must both work on a child whose link is null.
                context.InsertOrReplace(orphan);
                context.Delete(orphan);
                Assert.Empty(context.Table<Child>());
            }
        }

        [Fact]
        public void Provider_IsStoredWithItsSpecs_AndReplacedWhole()
        {
            var db = Start();
            // A fresh database holds no provider, and GetProvider returns null rather than a new
            // one.
            Assert.Null(db.GetProvider());
            // This first provider must be replaced whole: its Cashless flag and its two specs "a"
            // and "b" must not survive the next save.
            db.InsertOrReplace(new Provider {Cashless = true, Specs = new[] {new ServiceOption {Key = "a"}, new ServiceOption {Key = "b"}}});
            var provider = new Provider
            {
                Discount = 5, AllowRent = true,
                Specs = new[] {new ServiceOption {Key = "baggage", Name = "Багаж", CostValue = 50, CostUnit = "руб", Duplicate = true}}
            };
            db.InsertOrReplace(provider);

            // A second Start reads the provider through a new Database after the file check, not
            // just through the one that saved it.
            var loaded = Start().GetProvider();

            Assert.NotEqual(Guid.Empty, loaded.Id);
            Assert.Equal(provider.Id, loaded.Id);
            Assert.False(loaded.Cashless);
            Assert.Equal(5m, loaded.Discount);
            var spec = loaded.Specs.Single();
            // Besides its own fields, each spec comes back carrying its provider's Id as
            // ProviderId.
            Assert.Equal(new object[] {"baggage", "Багаж", 50m, "руб", true, provider.Id},
                new object[] {spec.Key, spec.Name, spec.CostValue, spec.CostUnit, spec.Duplicate, spec.ProviderId});
        }

        [Fact]
        public void AlarmAgreement_IsTheNewest_OrANewOneWhenNoneStored()
        {
            var db = Start();
            // With no alarm stored, GetAlarmAgreement returns a new one whose Id is still
            // Guid.Empty instead of null.
            Assert.Equal(Guid.Empty, db.GetAlarmAgreement().Id);
            var answer = new Alarm {IAgree = true};
            db.InsertOrReplace(answer);
            // This alarm is saved second but dated a day back, so the newest by Date is the first
            // answer; the choice goes by Date, not by the order of saving.
            db.InsertOrReplace(new Alarm {Id = Guid.NewGuid(), Date = DateTime.Now.AddDays(-1)});

            var newest = db.GetAlarmAgreement();

            Assert.Equal(answer.Id, newest.Id);
            Assert.True(newest.IAgree);
            Assert.Equal(answer.Date, newest.Date);
        }

        [Fact]
        public void Users_AreFoundByPhone_AndTheSignedInOneComesFirst()
        {
            var db = Start();
            // With no users stored, the result is null.
            Assert.Null(db.GetActiveUserOrFirst());
            var first = new User {Id = Guid.NewGuid(), Name = "Анна", Phone = "+79001234567"};
            db.InsertOrReplace(first);
            Assert.Equal(first.Id, db.GetActiveUserOrFirst().Id);

            // Saved after Анна but signed in, so Олег is expected to come first.
            db.InsertOrReplace(new User {Id = Guid.NewGuid(), Name = "Олег", Phone = "+79007654321", IsAuthenicated = true, Code = "1234"});

            var active = db.GetActiveUserOrFirst();
            Assert.Equal("Олег", active.Name);
            Assert.Equal("1234", active.Code);
            Assert.Equal(first.Id, db.GetUserByPhoneNumber("+79001234567").Id);
            // The phone is matched as stored: the same number written with spaces and a dash finds
            // nothing.
            Assert.Null(db.GetUserByPhoneNumber("+7 900 123-45-67"));
        }

        [Fact]
        public void Cookies_AreKeptByDomainPathAndName()
        {
            var db = Start();
            // A fixed time with whole seconds, so the Expires round trip can be compared exactly.
            var expires = new DateTime(2030, 1, 2, 3, 4, 5);
            db.InsertOrReplace(new LocalCookie {Domain = "127.0.0.1", Path = "/", Name = "session", Value = "old", Expires = expires, HttpOnly = true});
            // Same domain, path and name as the first cookie, so it replaces the old value; other
            // differs only in Path, so it is a separate cookie, which is then removed.
            db.InsertOrReplace(new LocalCookie {Domain = "127.0.0.1", Path = "/", Name = "session", Value = "new", Expires = expires, HttpOnly = true});
            var other = new LocalCookie {Domain = "127.0.0.1", Path = "/api", Name = "session", Value = "x"};
            db.InsertOrReplace(other);
            db.Remove(other);

            // Read after a new start, so the single cookie left must come from the file.
            var cookie = Start().GetCookies().Single();

            Assert.Equal("new", cookie.Value);
            Assert.Equal(expires, cookie.Expires);
            Assert.True(cookie.HttpOnly);
        }

        [Fact]
        public void OlderDatabaseFile_IsRebuilt_AndACurrentOneKeepsItsRows()
        {
            // A file from before the versioned schema: a user row and no version table.
            using (var file = new SQLiteConnection(_platform, DbFile))
            {
                // Mimics a file from before the versioned schema: a user table and no version
                // table.
                file.Execute("create table tbl_User (Id text primary key, Phone text)");
                file.Execute("insert into tbl_User (Id, Phone) values (@p0, @p1)", Guid.NewGuid().ToString(), "+79001234567");
            }

            var db = Start();
            // The check on Start is expected to rebuild the old file, so the user row written
            // above is gone.
            Assert.Null(db.GetUserByPhoneNumber("+79001234567"));
            db.InsertOrReplace(new User {Id = Guid.NewGuid(), Name = "Анна", Phone = "+79001234567"});

            // A current file that lacks the Alarm table gets it added, and its rows survive.
            using (var file = new SQLiteConnection(_platform, DbFile))
            {
                // Makes a current file that lacks only the Alarm table.
                file.Execute("drop table tbl_Alarm");
            }

            // This start should add the missing table and keep the rows that are already there,
            // Анна included.
            db = Start();
            Assert.Equal("Анна", db.GetUserByPhoneNumber("+79001234567").Name);
            db.InsertOrReplace(new Alarm {IAgree = true});
            Assert.True(db.GetAlarmAgreement().IAgree);
        }
    }
}
