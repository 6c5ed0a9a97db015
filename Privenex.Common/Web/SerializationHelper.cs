using Privenex.Common.Abstractions;

namespace Privenex.Common.Web
{
    public static class SerializationHelper
    {
        /// <summary>
        /// Set once by the app at start; the web helpers decode through it.
        /// </summary>
        public static IJsonConverter JsonConverter { get; set; }
    }
}
