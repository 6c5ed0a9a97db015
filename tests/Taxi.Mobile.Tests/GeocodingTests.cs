/*
 * Drives address entry end to end through the app's own view models and geocoding services, with a
 * local geocoder server answering over HTTP. The constructor picks a port, starts the server,
 * points the app at it through TAXI_GEOCODER_URL, and then registers and initialises the app.
 * Dispose undoes each of these steps. The App collection keeps these tests from running in
 * parallel with other classes that share the static Mvx container and the static draft order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Cirrious.MvvmCross.ViewModels;
using Geocoder;
using Privenex.Common.Abstractions;
using Privenex.Common.Entities;
using Privenex.Mvx.Common.ViewModels;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;
using Taxi.Mobile.Core.Application;
using Taxi.Mobile.Core.ViewModels;
using Xunit;
using static Taxi.Mobile.Tests.TestApp;

namespace Taxi.Mobile.Tests
{
    /// <summary>
    /// Addresses through the app's view models and geocoding services (registered by App.Initialize)
    /// against the geocoder stand-in, started here on a free loopback port.
    /// </summary>
    [Collection("App")]
    public class GeocodingTests : IDisposable
    {
        private readonly TempFolder _environment = new TempFolder();
        private readonly RecordingDispatcher _dispatcher = new RecordingDispatcher();
        private readonly GeocoderServer _geocoder;

        public GeocodingTests()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped once the
            // port is read, so the geocoder server can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _geocoder = new GeocoderServer(port);
            _geocoder.Start();
            Environment.SetEnvironmentVariable("TAXI_GEOCODER_URL", "http://127.0.0.1:" + port + "/1.x/");

            // What the phone's setup registers around App.Initialize; the dispatch server never answers.
            TestApp.Register(_dispatcher, _environment);
            Mvx.RegisterSingleton<IMvxResourceLoader>(new AssetLoader());
            Mvx.RegisterSingleton<ITransportService>(new SilentTransport());
            var app = new App();
            // The text must be set up before Initialize, because the tests match the Russian
            // messages the app shows, such as "Адрес не найден".
            app.InitializeText("ru");
            app.Initialize();
            // The draft order is static and outlives other tests: start it afresh, editing From.
            var order = Mvx.Resolve<IOrderService>().Current;
            order.EditAddressIndex = 0;
            // New From and To addresses start with Latitude 0. The tests use a non-zero latitude
            // as the sign that geocoding has filled an address in.
            order.From = TaxiAddress.Create();
            order.To = TaxiAddress.Create();
        }

        /// <summary>
        /// ClearAll empties the IoC container, so the next test's constructor registers everything
        /// again. The variable is cleared so no later test reaches this port.
        /// </summary>
        public void Dispose()
        {
            _geocoder.Stop();
            Environment.SetEnvironmentVariable("TAXI_GEOCODER_URL", null);
            Mvx.ClearAll();
            _environment.Dispose();
        }

        /// <summary>
        /// Returns a live list that grows with each message the view model shows. Raised may fire
        /// off the test thread, so each add locks the list, and callers lock it while reading.
        /// </summary>
        private static List<string> Messages(ViewModel viewModel)
        {
            var texts = new List<string>();
            ((InteractionRequest<ProgressMessageResult>)viewModel.ShowMessageRequest).Raised +=
                (s, e) => { lock (texts) texts.Add(((ProgressMessageResult)e.Value.Context).Text); };
            return texts;
        }

        [Fact]
        public void ThreeLettersSuggestStreetsAndThePickedOneIsSavedWithHouseAndCoordinates()
        {
            var select = Mvx.IocConstruct<SelectAddressViewModel>();
            select.Init();
            var moveToHouse = new ManualResetEventSlim();
            ((InteractionRequest<NoResults>)select.MoveToHouseRequest).Raised += (s, e) => moveToHouse.Set();

            select.PartialText = "Нев";
            // The three letters start a street search, and the wait lasts until suggestions are
            // ready to show.
            WaitFor(() => select.ShouldShowResults);
            var street = Assert.Single(select.Suggestions);
            Assert.Equal("Невский проспект, Санкт-Петербург, Россия", street.Name);
            Assert.Equal(AddressType.Street, street.Type);

            // Picking the street validates it into a street address that waits for its house.
            select.SelectAddressCommand.Execute(street);
            // MoveToHouseRequest is raised only after the picked street has been validated. The
            // wait fails the test after 10 s.
            Assert.True(moveToHouse.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("Невский проспект", select.SelectedAddress.Name);
            Assert.True(select.CanEditHouseNumber);

            select.HouseNumber = "28";
            select.SaveCommand.Execute(null);
            // Saving is finished once the app has navigated back to LocationViewModel, which the
            // dispatcher records as a request.
            WaitFor(() => _dispatcher.Requests.Any(r => r.ViewModelType == typeof(LocationViewModel)));
            var from = Mvx.Resolve<IOrderService>().Current.From;
            Assert.Equal(new[] { "Невский проспект", "28", "Санкт-Петербург", "1" }, new[] { from.Name, from.HouseNumber, from.City, from.Entrance });
            // The precision argument rounds both values to 3 decimals, so 59.9356 passes for any
            // latitude that rounds to 59.936.
            Assert.Equal(59.9356, from.Latitude, 3);
            Assert.Equal(30.3257, from.Longitude, 3);
        }

        [Fact]
        public void AnAddressThatDoesNotExistIsNotFound()
        {
            var from = Mvx.Resolve<IOrderService>().Current.From;
            from.Name = "Несуществующая улица";
            from.HouseNumber = "5";
            var select = Mvx.IocConstruct<SelectAddressViewModel>();
            select.Init();
            var messages = Messages(select);

            select.SaveCommand.Execute(null);

            WaitFor(() => { lock (messages) return messages.Contains("Адрес не найден"); });
            // An address that is not found must not navigate away and must not set coordinates.
            Assert.Empty(_dispatcher.Requests);
            Assert.Equal(0, from.Latitude);
        }

        [Fact]
        public void ASpokenAddressIsValidatedAndOneWithAnUnknownHouseIsNotRecognised()
        {
            var location = Mvx.IocConstruct<LocationViewModel>();
            location.Init();
            var messages = Messages(location);
            string spoken = null;
            ((InteractionRequest<VoiceRecognitionResult>)location.VoiceRecognitionRequest).Raised += (s, e) =>
            {
                ((VoiceRecognitionResult)e.Value.Context).Value = spoken;
                e.Value.Callback();
            };

            spoken = "Невский проспект 28";
            location.StartVoiceRecognitionFromCommand.Execute(null);
            WaitFor(() => location.From.Latitude != 0);
            Assert.Equal("Невский проспект", location.From.Name);
            Assert.Equal("28", location.From.HouseNumber);
            Assert.Equal(AddressType.Address, location.From.Type);

            // The geocoder knows the street but not house 29, so the spoken text is not in its answer.
            spoken = "Невский проспект 29";
            // The To command fills order.To, so this failure leaves the From address from the
            // first half unchanged.
            location.StartVoiceRecognitionToCommand.Execute(null);
            WaitFor(() => { lock (messages) return messages.Contains("Адрес не распознан"); });
            Assert.Equal(0, location.To.Latitude);
        }

        [Fact]
        public async Task APointGivesItsNearestHousesAndTheSeaNone()
        {
            var geo = Mvx.Resolve<IGeoService>();

            // On a worker thread, as the map's long press runs it.
            var houses = await Task.Run(() => geo.SearchByGeo(59.93565, 30.32575, ToponymKind.House));

            // houses[0] is expected to be the house nearest the point, and the geocoder may return
            // between 2 and 5 houses.
            Assert.InRange(houses.Length, 2, 5);
            Assert.Equal("Россия, Санкт-Петербург, Невский проспект, 28", houses[0].FullName);
            Assert.Equal(new[] { "Невский проспект", "28" }, new[] { houses[0].Street, houses[0].HouseNumber });
            // A point with no houses gives an empty array, not null.
            Assert.Empty(await Task.Run(() => geo.SearchByGeo(59.95, 29.9, ToponymKind.House)));
        }

        /// <summary>The app's packaged text files, read from 008's Assets folder.</summary>
        private class AssetLoader : IMvxResourceLoader
        {
            /// <summary>
            /// CallerFilePath supplies this source file's build-time path. The folder therefore
            /// resolves to Taxi.Mobile.Droid/Assets two levels above the tests project directory,
            /// and that source tree must still exist when the tests run.
            /// </summary>
            private static string Folder([CallerFilePath] string source = null)
            {
                return Path.Combine(Path.GetDirectoryName(source), "..", "..", "Taxi.Mobile.Droid", "Assets");
            }

            public bool ResourceExists(string resourcePath) { return File.Exists(Path.Combine(Folder(), resourcePath)); }
            /// <summary>
            /// File.ReadAllText throws when the resource is missing. ResourceExists is the check
            /// that avoids this.
            /// </summary>
            public string GetTextResource(string resourcePath) { return File.ReadAllText(Path.Combine(Folder(), resourcePath)); }
        }
    }
}
