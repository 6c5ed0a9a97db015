using System;
using Privenex.Common.Entities;

namespace Privenex.Common.Autocomplete
{
    /// <summary>
    /// Address suggestions and validation; answers come through the callback.
    /// </summary>
    public interface IAddressAutocomplete
    {
        /// <summary>
        /// At most take suggestions for the typed text; the first param, when given, is the city to
        /// search in.
        /// </summary>
        void Search(string filter, int take, Action<Address[]> callBack, params object[] param);

        /// <summary>
        /// The addresses in the city matching the text, with coordinates and house number; empty
        /// when nothing matches.
        /// </summary>
        void ValidateAddress(string city, string address, Action<Address[]> callBack);
    }
}
