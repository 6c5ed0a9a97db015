// Stand-in for Mono.Android's Android.App: Activity with its lifecycle (driven by a host program through
// the Perform* methods), the application object, ActivityAttribute, and dialogs that record themselves
// while shown (Dialog.Showing) so a host can read and answer them. Also the framework ids (Android.Resource).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android
{
    /// <summary>Framework resource ids (android.R).</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    /// <summary>What the system does for activities, implemented by the host program.</summary>
    public interface IActivityHost
    {
        /// <summary>An activity or context asked to start <paramref name="intent"/>; requestCode is -1 for a plain start.</summary>
        void StartActivity(Context source, Intent intent, int requestCode);

        /// <summary>The activity called Finish(); the host pauses, stops and destroys it and shows the one below.</summary>
        void Finish(Activity activity);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string Label { get; set; }
        public Type ParentActivity { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Context
    {
        private static readonly Application Instance = new Application();
        private static Type resourceClass;

        /// <summary>The application context.</summary>
        public static Context Context => Instance;
        public override Context ApplicationContext => this;

        /// <summary>The UI thread's context: runs posted work inline unless the host installs its own loop.</summary>
        public static SynchronizationContext SynchronizationContext { get; set; } = new InlineSynchronizationContext();

        /// <summary>The folder holding the app's Resources/, Assets/ and Properties/AndroidManifest.xml (default: the program's folder).</summary>
        public static string AppFolder { get; set; } = AppContext.BaseDirectory;

        /// <summary>The app's generated Resource class; found among the loaded assemblies when not set.</summary>
        public static Type ResourceClass
        {
            get
            {
                return resourceClass ?? (resourceClass = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a != typeof(Application).Assembly)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null));
            }
            set { resourceClass = value; }
        }

        private sealed class InlineSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }
    }

    public class Activity : Context
    {
        private LayoutInflater layoutInflater;

        public Activity() { }

        protected Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The host program that starts and finishes activities.</summary>
        public static IActivityHost Host { get; set; }

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public bool IsFinishing { get; private set; }

        /// <summary>The root of the view tree set by SetContentView.</summary>
        public View ContentView { get; private set; }

        public LayoutInflater LayoutInflater => layoutInflater ?? (layoutInflater = new LayoutInflater(this));
        public MenuInflater MenuInflater => new MenuInflater(this);

        #region Lifecycle, as the host drives it

        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformStart() => OnStart();
        public void PerformRestart() => OnRestart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformDestroy() => OnDestroy();
        public void PerformNewIntent(Intent intent) { Intent = intent; OnNewIntent(intent); }
        public void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        #endregion

        /// <summary>Inflates the layout through LayoutInflater (and its hook) and shows it.</summary>
        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => ContentView = view;
        public View FindViewById(int id) => ContentView == null ? null : ContentView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>Runs at once on the UI thread, else posts to Application.SynchronizationContext.</summary>
        public void RunOnUiThread(Action action)
        {
            var ui = Application.SynchronizationContext;
            if (SynchronizationContext.Current == ui)
                action();
            else
                ui.Post(_ => action(), null);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            var host = Host;
            if (host != null)
                host.StartActivity(this, intent, requestCode);
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            var host = Host;
            if (host != null)
                host.Finish(this);
        }

        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        protected virtual Dialog OnCreateDialog(int id) => null;
        protected virtual Dialog OnCreateDialog(int id, Bundle args) => OnCreateDialog(id);
    }

    /// <summary>A dialog window: while shown it is listed in Dialog.Showing for the host to read and answer.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private static readonly List<Dialog> showing = new List<Dialog>();

        public Dialog(Context context) => Context = context;

        protected Dialog(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>The dialogs on screen, oldest first.</summary>
        public static IReadOnlyList<Dialog> Showing
        {
            get { lock (showing) return showing.ToArray(); }
        }

        public Context Context { get; private set; }
        public string Title { get; private set; }
        public bool Cancelable { get; set; } = true;
        public bool IsShowing { get; private set; }

        public void SetTitle(string title) => Title = title;

        public virtual void Show()
        {
            lock (showing)
            {
                if (!IsShowing)
                    showing.Add(this);
                IsShowing = true;
            }
        }

        public virtual void Dismiss()
        {
            lock (showing)
            {
                showing.Remove(this);
                IsShowing = false;
            }
        }

        public virtual void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1;

        private readonly Dictionary<int, Tuple<string, IDialogInterfaceOnClickListener>> buttons = new Dictionary<int, Tuple<string, IDialogInterfaceOnClickListener>>();
        private EventHandler<DialogClickEventArgs> itemHandler;

        protected AlertDialog(Context context) : base(context) { }

        protected AlertDialog(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public string Message { get; private set; }
        public string[] Items { get; private set; }

        /// <summary>Button texts by which (ButtonPositive).</summary>
        public IDictionary<int, string> Buttons => buttons.ToDictionary(b => b.Key, b => b.Value.Item1);

        public void SetMessage(string message) => Message = message;

        /// <summary>Sets the positive button.</summary>
        public void SetButton(string text, IDialogInterfaceOnClickListener listener) => buttons[ButtonPositive] = Tuple.Create(text, listener);

        /// <summary>The user taps list item <paramref name="which"/>: the item handler runs with this dialog as sender, then it closes.</summary>
        public void ChooseItem(int which)
        {
            if (itemHandler != null)
                itemHandler(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        /// <summary>The user taps a button: its listener runs, then the dialog closes.</summary>
        public void PressButton(int which)
        {
            Tuple<string, IDialogInterfaceOnClickListener> button;
            if (buttons.TryGetValue(which, out button) && button.Item2 != null)
                button.Item2.OnClick(this, which);
            Dismiss();
        }

        public class Builder
        {
            private readonly Context context;
            private string title;
            private bool cancelable = true;
            private string[] items;
            private EventHandler<DialogClickEventArgs> itemHandler;

            public Builder(Context context) => this.context = context;

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                itemHandler = handler;
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Items = items, itemHandler = itemHandler, Cancelable = cancelable };
                dialog.SetTitle(title);
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public bool Indeterminate { get; set; }
    }

    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> callback;

        /// <summary>monthOfYear counts from 0 and rolls over as java.util.Calendar does.</summary>
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            callback = callBack;
            DatePicker = new DatePicker(context) { DateTime = new DateTime(year, 1, 1).AddMonths(monthOfYear).AddDays(dayOfMonth - 1) };
        }

        public DatePicker DatePicker { get; private set; }

        /// <summary>The user picks a date (kept within the picker's MinDate/MaxDate) and taps Set.</summary>
        public void PickDate(DateTime date)
        {
            DatePicker.DateTime = date;
            callback(this, new DateSetEventArgs(DatePicker.DateTime.Date));
            Dismiss();
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date) => Date = date;

            public DateTime Date { get; private set; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        private readonly EventHandler<TimeSetEventArgs> callback;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            callback = callBack;
            HourOfDay = hourOfDay;
            Minute = minute;
            Is24HourView = is24HourView;
        }

        public int HourOfDay { get; private set; }
        public int Minute { get; private set; }
        public bool Is24HourView { get; private set; }

        /// <summary>The user picks a time and taps Set.</summary>
        public void PickTime(int hourOfDay, int minute)
        {
            HourOfDay = hourOfDay;
            Minute = minute;
            callback(this, new TimeSetEventArgs(hourOfDay, minute));
            Dismiss();
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; private set; }
            public int Minute { get; private set; }
        }
    }
}
