/*
 * Sets up the MvvmCross application. It registers service implementations as lazily built
 * singletons, then passes the container's JSON converter and a trace logger to shared web helpers.
 * Last, it registers the start object that opens the first view model. Localised text is set up
 * separately: InitializeText builds a text provider for a given locale and registers both the
 * builder and its provider.
 */
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Core.Services;
using Taxi.Mobile.Core.Services.Authentication;
using Privenex.Mvx.Common;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Privenex.Common.Abstractions;
using Privenex.Common.Yandex;
using Privenex.Common.Autocomplete;


namespace Taxi.Mobile.Core.Application
{
	public class App:MvxApplication
	{
		public override void Initialize()
		{
			// Registration must run first, because the resolves below depend on these entries.
			ComponentRegistration ();


			var navigationService = Mvx.Resolve<INavigationService> ();
			var jsonConverter = Mvx.Resolve<IJsonConverter> ();
			Privenex.Common.Web.SerializationHelper.JsonConverter = jsonConverter;
			Privenex.Common.Web.DownloadHelper.Log = new MvxTraceAdapter();
			// The navigation service supplies the first view model type, and AppStart shows it
			// when the app starts.
			RegisterAppStart ( new AppStart(navigationService.GetNextStep()));
		}

		public void InitializeText (string locale)
		{
			var builder = new TextProviderBuilder ();
			builder.LoadResources (locale);
			Cirrious.CrossCore.Mvx.RegisterSingleton<IMvxTextProviderBuilder> (builder);
			Cirrious.CrossCore.Mvx.RegisterSingleton (builder.TextProvider);
		}

		private void ComponentRegistration()
		{
			Mvx.LazyConstructAndRegisterSingleton<IAuthenticationService, AuthenticationService> ();
			Mvx.LazyConstructAndRegisterSingleton<IAddressAutocomplete, AddressAutocomplete>();
			Mvx.LazyConstructAndRegisterSingleton<IGeoService, YandexService>();
			Mvx.LazyConstructAndRegisterSingleton<IOrderService, OrderService>();
			Mvx.LazyConstructAndRegisterSingleton<INavigationService, NavigationService>();
			Mvx.LazyConstructAndRegisterSingleton<IUserService, UserService >();
			// IRepository and ICookieStorage are registered separately, so each gets its own
			// Database instance; they share only its static initialization flag.
			Mvx.LazyConstructAndRegisterSingleton<IRepository, Repository.Database>();
			Mvx.LazyConstructAndRegisterSingleton<Privenex.Common.Web.ICookieStorage, Repository.Database>();
			Mvx.LazyConstructAndRegisterSingleton<Privenex.Common.Web.ICookieStore, Privenex.Common.Web.NoCookies>();
			Mvx.LazyConstructAndRegisterSingleton<IJsonConverter, Privenex.Mvx.Common.JsonConverter>();
		}


	}
}
