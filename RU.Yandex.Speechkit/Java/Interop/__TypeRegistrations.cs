/*
 * Registers Java package type lookups with the runtime; both arrays passed are empty, so no
 * mappings are added.
 */
using System;
using System.Linq;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification="TypeManager.RegisterPackages() is not trimmer-safe.")]
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[] {
					},
					new Converter<string, Type>[] {
					}
			);
		}

		private static Type? Lookup (string[] mappings, string javaType)
		{
			// Yields null when no mapping matches; otherwise resolves the mapped name with
			// Type.GetType.
			string? r = TypeManager.LookupTypeMapping (mappings, javaType);
			if (r == null)
				return null;
			return Type.GetType (r);
		}
	}
}
