/*
 * Sets up the registration screen like the login one: phone formatting, a numeric password keypad
 * and a "Registration" event. NoHistory removes the activity from the back stack once the user
 * leaves it.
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
    [Activity(Icon = "@drawable/icon_logo", NoHistory = true)]
    public class RegistrationView : TaxiView<RegistrationViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_registration;

            base.OnViewModelSet();

            // It looks up the login field ids, so these adjustments apply only if
            // view_registration uses LoginView_Phone and LoginView_Password.
            var phone = FindViewById<EditText>(Resource.Id.LoginView_Phone);
            if (phone != null)
            {
                phone.InputType = InputTypes.ClassPhone;
                // Reformatted numbers are written back on the UI thread, with the cursor placed
                // after the last digit.
                phone.AddTextChangedListener(
                    new PhoneNumberWatcher(
                        s => RunOnUiThread(() =>
                            {
                                phone.SetText(s, TextView.BufferType.Normal);
                                phone.SetSelection(s.Length);

                            })));
            }
            var passwordEditText = FindViewById<EditText>(Resource.Id.LoginView_Password);
            // The raw input type gives a numeric keypad while keeping the password masking.
            if (passwordEditText != null)
                passwordEditText.SetRawInputType(InputTypes.ClassNumber);

            FlurryHelper.LogEvent("Registration", new Dictionary<String, String> { { "key1", "value1" }, { "key2", "value2" } });
        }
    }
}
