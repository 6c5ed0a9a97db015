/*
 * Sets up the login screen. After the base setup, it formats the phone field, gives the password
 * field a numeric keypad and logs a "Login" event.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Widget;
using Privenex.Droid.Common.Converters;
using Privenex.Droid.Common.Helpers;
using Cirrious.MvvmCross.ViewModels;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo")]
    public class LoginView : TaxiView<LoginViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_login;

            base.OnViewModelSet();

            // Both lookups are null-checked, so a layout without either field is simply left as
            // is.
            var phone = FindViewById<EditText>(Resource.Id.LoginView_Phone);
            if (phone != null)
            {
                phone.InputType = InputTypes.ClassPhone;
                // The watcher hands back the reformatted number. It is written on the UI thread
                // and the cursor is moved to its end, so typing continues after the last
                // character.
                phone.AddTextChangedListener(
                    new PhoneNumberWatcher(
                        s => RunOnUiThread(() =>
                            {
                                phone.SetText(s, TextView.BufferType.Normal);
                                phone.SetSelection(s.Length);

                            })));
            }
            var passwordEditText = FindViewById<EditText>(Resource.Id.LoginView_Password);
            // SetRawInputType switches the keyboard without replacing the field's text
            // transformation, so password masking is kept.
            if (passwordEditText != null)
                passwordEditText.SetRawInputType(InputTypes.ClassNumber);

            FlurryHelper.LogEvent("Login", new Dictionary<String, String> { { "key1", "value1" }, { "key2", "value2" } });
        }
    }
}
