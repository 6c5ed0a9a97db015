/*
 * String constants for localization: the text-resource folder, the root namespace and the shared
 * resource name.
 */
using System;
namespace Privenex.Mvx.Common
{
    public class Constants
    {
        public const String TextResourcesDirectory = "TextResources";
        public const String GeneralNamespace = "Privenex";

        public const String Common = "Common";
    }
}
