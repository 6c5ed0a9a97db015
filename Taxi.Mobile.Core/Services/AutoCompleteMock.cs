/*
 * Stands in for address autocomplete by answering every call synchronously with fixed addresses,
 * ignoring the filter, count and city arguments.
 */
using System;
using Privenex.Common.Autocomplete;
using Privenex.Common.Entities;
using Taxi.Mobile.Abstractions;
using Taxi.Mobile.Abstractions.Models;

namespace Taxi.Mobile.Core.Services
{
	public class AutoCompleteMock : IAddressAutocomplete
	{
		public void Search(string filter, int take, Action<Address[]> callBack, params object[] param)
		{
			callBack(MockAddresses);
		}
		public void ValidateAddress(string city, string address, Action<Address[]> callBack)
		{
			callBack(new Address[] { new Address { Name = "Some address 1", Type= AddressType.Map } });
		}

		/// <summary>
		/// Builds a new array of new Address objects on each read, so changes a caller makes never
		/// reach later searches.
		/// </summary>
		Address[] MockAddresses
		{
			get
			{
				return new[]
				{
				new Address{Name = "Some address 1", Type = AddressType.Map},
				new Address{Name = "some address 2",Type = AddressType.Suggested},
				};
			}
		}
	}
}
