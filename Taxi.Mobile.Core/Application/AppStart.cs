using System;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Taxi.Mobile.Core.Application
{
	/// <summary>
	/// Start object that opens a view model type chosen in advance.
	/// </summary>
	class AppStart : MvxNavigatingObject, IMvxAppStart
	{
		private Type ViewModel{ get; set; } 

		/// <summary>
		/// The type passed in is what Start shows.
		/// </summary>
		public AppStart( Type viewModelType) 
		{
			ViewModel = viewModelType;
		}

		public void Start(object hint = null)
		{
			// ignore any hint data in this app
			if (hint != null)
				MvxTrace.Trace ("Hint ignored in default MvxAppStart");

			// show the first page
			ShowViewModel( ViewModel );
		}
	}
}
