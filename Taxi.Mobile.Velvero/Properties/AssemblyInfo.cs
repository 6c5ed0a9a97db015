using System.Runtime.CompilerServices;

// The Android part registers the internal VelveroTransportService; the tests join it the same way.
[assembly: InternalsVisibleTo("Taxi.Mobile.Droid")]
[assembly: InternalsVisibleTo("Taxi.Mobile.Tests")]
