// Stands in for the Android halves of the MvvmCross 3 Color plugin (the NativeColor converter) and
// Visibility plugin (Visibility, InvertedVisibility converters). Written from the app's layouts, not
// from MvvmCross's source.
using System;
using System.Globalization;
using Android.Views;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.UI;

namespace Cirrious.MvvmCross.Plugins.Color.Droid
{
    /// <summary>MvxColor to Android's Color; null is transparent.</summary>
    public class NativeColorValueConverter : MvxValueConverter<MvxColor, global::Android.Graphics.Color>
    {
        protected override global::Android.Graphics.Color Convert(MvxColor value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? new global::Android.Graphics.Color(0, 0, 0, 0) : new global::Android.Graphics.Color(value.R, value.G, value.B, value.A);
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility.Droid
{
    /// <summary>true (or any non-bool value that is not null) is Visible, anything else Gone.</summary>
    public class VisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsVisible(value) ? ViewStates.Visible : ViewStates.Gone;
        }

        protected static bool IsVisible(object value)
        {
            return value is bool ? (bool)value : value != null;
        }
    }

    public class InvertedVisibilityValueConverter : VisibilityValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsVisible(value) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
