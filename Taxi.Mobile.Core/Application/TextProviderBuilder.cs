/*
 * Lists the JSON text-resource files for the localisation builder: one per view or view model type
 * in this assembly, plus a shared Common file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore;
using Cirrious.MvvmCross;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;

namespace Taxi.Mobile.Core.Application
{
	public class TextProviderBuilder : MvxTextProviderBuilder
	{
		public TextProviderBuilder() : 
			base("Privenex", "TextResources")
		{ }

		protected override System.Collections.Generic.IDictionary<string, string> ResourceFiles
		{
			get {
				// Keys and values are both the type name, and ToDictionary throws if two matched
				// types share a name.
				Dictionary<string, string> files = GetType().Assembly.GetTypes()
					.Where(t => t.Name.EndsWith("ViewModel") || t.Name.EndsWith("View") )
					.Where(t => !t.Name.StartsWith("Base"))
					.Where(t => !t.Name.Equals("OptionViewModel"))
					.ToDictionary(t => t.Name, t => t.Name);
				files["Common"] = "Common";
				return files;
			}
		}
	}
}
