/*
 * Lets the user pick an order date and time through two Android picker dialogs, one per button,
 * and writes each choice back to ViewModel.OrderDateTime. The date callback keeps the stored hour
 * and minute, and the time callback keeps the stored day, so the pickers can be used in either
 * order.
 */
using System;
using Android.App;
using Android.Widget;
using Taxi.Mobile.Core.ViewModels;

namespace Taxi.Mobile.Droid.Views
{
    [Activity(Icon = "@drawable/icon_logo", ParentActivity = typeof(CreateOrderView))]
    public class OrderDateTimeView : TaxiView<OrderDateTimeViewModel>
    {
        protected override void OnViewModelSet()
        {
            CurrentLayoutId = Resource.Layout.view_create_order_datetime;

            base.OnViewModelSet();

            var btnSelectDate = FindViewById<Button>(Resource.Id.OrderDateTime_BtnSelectDate);
            // Handlers are attached without a null check, so the layout must contain both buttons.
            btnSelectDate.Click += BtnSelectDateOnClick;

            var btnSelectTime = FindViewById<Button>(Resource.Id.OrderDateTime_BtnSelectTime);
            btnSelectTime.Click += BtnSelectTimeOnClick;
        }

        private void BtnSelectDateOnClick(object sender, EventArgs eventArgs)
        {
            ShowSelectDateDialog();
        }

        private void ShowSelectDateDialog()
        {
            var january1St1970 = new DateTime(1970, 1, 1);

            var dateDialog = new DatePickerDialog(this, DatePickerCallback, ViewModel.OrderDateTime.Year,
                                                  ViewModel.OrderDateTime.Month, ViewModel.OrderDateTime.Day);
            

            // Limits are milliseconds since 1970-01-01 UTC: the minimum is local today at 00:00:01,
            // the maximum today plus 6 days at midnight, so a week of days can be picked.
            dateDialog.DatePicker.MinDate = (long)((DateTime.Now.Date.AddSeconds(1).ToUniversalTime() - january1St1970).TotalMilliseconds);
            dateDialog.DatePicker.MaxDate = (long)(DateTime.Now.Date.AddDays(6).ToUniversalTime() - january1St1970).TotalMilliseconds;
            dateDialog.DatePicker.DateTime = ViewModel.OrderDateTime;
            dateDialog.Show();
        }

        private void DatePickerCallback(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // e.Date carries only the picked day, so the old hour and minute are added back and
            // the seconds become zero. An order at 14:30:45 moved to another day becomes 14:30:00
            // on that day.
            ViewModel.OrderDateTime = e.Date.AddHours(ViewModel.OrderDateTime.Hour).AddMinutes(ViewModel.OrderDateTime.Minute);
        }

        private void BtnSelectTimeOnClick(object sender, EventArgs eventArgs)
        {
            ShowSelectTimeDialog();
        }

        private void ShowSelectTimeDialog()
        {
            // The final true opens the picker in 24-hour mode, seeded with the order's current
            // hour and minute.
            var timerDialog = new TimePickerDialog(this, TimePickerCallback, ViewModel.OrderDateTime.Hour, ViewModel.OrderDateTime.Minute, true);
            timerDialog.Show();
        }

        private void TimePickerCallback(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            // Rebuilds the value from the stored day and the picked time, with seconds zeroed.
            // Picking 09:05 on an order at 14:30 gives 09:05:00 on the same day.
            ViewModel.OrderDateTime = new DateTime(ViewModel.OrderDateTime.Year, ViewModel.OrderDateTime.Month,
                                                   ViewModel.OrderDateTime.Day,
                                                   e.HourOfDay, e.Minute, 0);
        }
    }
}
