/*
 * Maps a colour name to a fixed RGB MvxColor through a switch over lower-case Cyrillic constants.
 * Names not in the table, including an empty string, fall back to white.
 */
using System;
using Cirrious.CrossCore.UI;

namespace Taxi.Mobile.Core.Converters
{
	public static class NameToColor
	{
		/// <summary>
		/// Every constant must stay lower-case, because Convert lowercases its input before
		/// comparing; a constant with a capital letter could never match.
		/// </summary>
		const string GreyPurple = "серо-сиреневый";
		const string Green = "зеленый";
		const string Gray = "серый";
		const string Beige = "бежевый";
		const string White = "белый";
		const string Cherry = "вишневый";
		const string SkyBlue = "голубой";
		const string Yellow = "желтый";
		const string Brown = "коричневый";
		const string Red = "красный";
		const string LightGray = "светло-серый";
		const string Silver = "серебряный";
		const string Blue = "синий";
		const string DarkGreen = "темно-зеленый";
		const string DarkBlue = "темно-синий";
		const string Purple = "фиолетовый";
		const string Black = "черный";
		const string DarkGray = "темно-серый";
		const string LightBeige = "светло-бежевый";
		const string LightPurple = "сиреневый";

		public static MvxColor Convert(string value)
		{
			// Lowercasing uses the current culture, so mixed-case input still matches, and a null
			// value throws NullReferenceException here.
			switch(value.ToLower())
			{
				case GreyPurple:
					return new MvxColor(122,88,119);
				case Green:
					return new MvxColor(0,139,0);
				case Gray:
					return new MvxColor(71,74,81);
				case Beige:
					return new MvxColor(245, 245, 220);
				case White:
					return new MvxColor(255, 255, 255);
				case Cherry:
					return new MvxColor(207, 2, 52);
				case SkyBlue:
					return new MvxColor(1, 101, 252);
				case Yellow:
					return new MvxColor(255, 218, 3);
				case Brown:
					return new MvxColor(89, 53, 31);
				case Red:
					return new MvxColor(193, 0, 32);
				case LightGray:
					return new MvxColor(211, 211, 211);
				case Silver:
					return new MvxColor(192, 192, 192);
				case Blue:
					return new MvxColor(0, 0, 255);
				case DarkGreen:
					return new MvxColor(1, 50, 32);
				case DarkBlue:
					return new MvxColor(3, 7, 100);
				case Purple:
					return new MvxColor(125, 38, 205);
				case Black:
					return new MvxColor(0, 0, 0);
				case DarkGray:
					return new MvxColor(73,66,61);
				case LightBeige:
					return new MvxColor(255, 254, 182);
				case LightPurple:
					return new MvxColor(126, 30, 156);
				// Unknown names give 255,255,255, the same result as the White case, so the result
				// alone cannot tell an unrecognised name from white.
				default:
					return new MvxColor(255, 255, 255);
			}
		}
	}
}
