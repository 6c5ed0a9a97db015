/*
 * Exposes the MvvmCross JSON plugin's serializer through the shared IJsonConverter abstraction,
 * adding no behaviour.
 */
using Privenex.Common.Abstractions;
using Cirrious.MvvmCross.Plugins.Json;

namespace Privenex.Mvx.Common
{
	public class JsonConverter : MvxJsonConverter,IJsonConverter
	{
		
	}
}
