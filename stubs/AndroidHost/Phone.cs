// Stands in for the phone: the Android system's part for one app (the activity stack and its lifecycle,
// the UI thread's queue, dialogs, the options menu, map gestures, the speech recogniser as a device, the
// browser) and its screen, shown as text. The console program and the tests drive this same class.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Plugins.WebBrowser;
using Cirrious.MvvmCross.Plugins.WebBrowser.Droid;
using RU.Yandex.Speechkit.Gui;

namespace AndroidHost
{
    public class Phone : IActivityHost, IDisposable
    {
        private readonly Assembly app;
        private readonly List<Activity> stack = new List<Activity>();
        private readonly Queue<Action> system = new Queue<Action>();
        private readonly UiThread ui = new UiThread();
        private readonly IActivityHost oldHost = Activity.Host;
        private readonly SynchronizationContext oldUi = Application.SynchronizationContext;
        private bool busy;
        private int pagesShown;
        private Tuple<Activity, int> recognizer;

        /// <summary>The phone with the app of that assembly installed: it becomes Activity.Host, and its UI queue the UI thread.</summary>
        public Phone(Assembly app)
        {
            this.app = app;
            Activity.Host = this;
            Application.SynchronizationContext = ui;
        }

        public Activity Top => stack.LastOrDefault();
        public IReadOnlyList<Activity> Activities => stack.ToArray();

        /// <summary>The pages the app asked the browser to open, oldest first.</summary>
        public IList<string> WebPages => Mvx.CanResolve<IMvxWebBrowserTask>() ? ((MvxWebBrowserTask)Mvx.Resolve<IMvxWebBrowserTask>()).ShownPages : new string[0];

        public void Dispose()
        {
            foreach (var dialog in Dialog.Showing)
                dialog.Dismiss();
            Activity.Host = oldHost;
            Application.SynchronizationContext = oldUi;
        }

        // The system's part. An intent or finish asked for during a lifecycle call runs after that call, as on a device.
        private void Run(Action step)
        {
            system.Enqueue(step);
            if (busy)
                return;
            busy = true;
            try
            {
                while (system.Count > 0)
                    system.Dequeue()();
            }
            finally
            {
                system.Clear();
                busy = false;
            }
        }

        public void StartActivity(Context source, Intent intent, int requestCode) => Run(() => Start(source as Activity, intent, requestCode));

        public void Finish(Activity activity) => Run(() => Close(activity));

        private void Start(Activity source, Intent intent, int requestCode)
        {
            var below = Top;
            if (intent.ComponentType == typeof(RecognizerActivity))
            {
                // The recogniser is the device's: it is not run, the user answers it (Speak, SpeechError, Back).
                recognizer = Tuple.Create(source ?? below, requestCode);
                below?.PerformPause();
                return;
            }
            var existing = stack.FindIndex(a => a.GetType() == intent.ComponentType);
            if ((intent.Flags & ActivityFlags.ClearTop) != 0 && existing >= 0)
            {
                foreach (var above in stack.Skip(existing).Reverse().ToList())
                    Destroy(above, above == below);
                below = Top;
            }
            below?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            stack.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            if (below == null || !stack.Contains(below))
                return;
            below.PerformStop();
            // A NoHistory activity is finished once another comes over it.
            if (Attribute(below.GetType())?.NoHistory == true)
                Destroy(below, false);
        }

        private void Close(Activity activity)
        {
            if (!stack.Contains(activity))
                return;
            var wasTop = activity == Top;
            if (wasTop)
                activity.PerformPause();
            stack.Remove(activity);
            if (wasTop && Top != null)
            {
                Top.PerformRestart();
                Top.PerformStart();
                Top.PerformResume();
            }
            Destroy(activity, false);
        }

        private void Destroy(Activity activity, bool resumed)
        {
            if (resumed)
                activity.PerformPause();
            stack.Remove(activity);
            activity.PerformStop();
            activity.PerformDestroy();
            foreach (var dialog in Dialog.Showing.Where(d => d.Context == activity))
                dialog.Dismiss();
        }

        private static ActivityAttribute Attribute(Type type) => (ActivityAttribute)System.Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), false);

        /// <summary>Runs the action on the UI thread (this thread, with the UI queue as its context), then the work posted meanwhile.</summary>
        private void Do(Action action)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                action();
                while (ui.RunOne(0)) { }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        /// <summary>Runs posted work (server answers, timers) until the condition holds (true) or the time is up (false).</summary>
        public bool WaitFor(Func<bool> condition, double seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            var met = false;
            Do(() =>
            {
                while (!(met = condition()) && DateTime.UtcNow < until)
                    ui.RunOne(20);
            });
            return met;
        }

        /// <summary>Runs posted work until none has come for quietMs (at most maxSeconds), so answers reach the screen.</summary>
        public void Settle(int quietMs = 300, double maxSeconds = 5)
        {
            var last = DateTime.UtcNow;
            WaitFor(() =>
            {
                if (ui.RunOne(20))
                    last = DateTime.UtcNow;
                return (DateTime.UtcNow - last).TotalMilliseconds >= quietMs;
            }, maxSeconds);
        }

        private sealed class UiThread : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

            /// <summary>Runs one piece of posted work, waiting up to ms for it; false when none came.</summary>
            public bool RunOne(int ms)
            {
                Action work;
                if (!queue.TryTake(out work, ms))
                    return false;
                work();
                return true;
            }
        }

        // What the user does.

        /// <summary>Starts the app's MainLauncher activity, as the launcher does.</summary>
        public void Launch() => Do(() => StartActivity(Application.Context, new Intent(Application.Context,
            app.GetTypes().First(t => Attribute(t)?.MainLauncher == true)).AddFlags(ActivityFlags.NewTask), -1));

        /// <summary>Starts the activity class of that name with a launcher intent (the app is set up first).</summary>
        public void Open(string activityName) => Do(() =>
        {
            MvxAndroidSetup.EnsureInitialized(Application.Context, app);
            var type = app.GetTypes().FirstOrDefault(t => t.Name == activityName && typeof(Activity).IsAssignableFrom(t))
                ?? throw new ArgumentException("No activity " + activityName);
            StartActivity(Application.Context, new Intent(Application.Context, type).AddFlags(ActivityFlags.NewTask), -1);
        });

        /// <summary>Taps a view by name (see Screen) or by its text; a list row is tapped by the start of one of its texts.</summary>
        public void Tap(string nameOrText) => Do(() =>
        {
            var view = Find(nameOrText);
            if (view == null)
            {
                var row = Rows().FirstOrDefault(r => Texts(r.Item3).Any(t => t.StartsWith(nameOrText.Trim(), StringComparison.CurrentCultureIgnoreCase)))
                    ?? throw new ArgumentException("Nothing to tap: " + nameOrText);
                row.Item1.PerformItemClick(row.Item3, row.Item2, row.Item2);
                return;
            }
            if (!view.Enabled)
                throw new InvalidOperationException(nameOrText + " is disabled");
            if (view is EditText)
            {
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0));
                return;
            }
            // A view without a click handler passes the tap to its parent.
            while (view != null && !view.PerformClick())
                view = view.Parent as View;
        });

        /// <summary>Focuses the edit box and replaces its text, as typing over it does.</summary>
        public void Type(string name, string text) => Do(() =>
        {
            var edit = Find(name) as EditText ?? throw new ArgumentException("No edit box " + name);
            if (!edit.Enabled)
                throw new InvalidOperationException(name + " is disabled");
            edit.RequestFocus();
            edit.Text = text;
        });

        public void PickItem(string listName, int index) => Do(() =>
        {
            var list = Find(listName) as AdapterView ?? throw new ArgumentException("No list " + listName);
            list.PerformItemClick(list.GetChildAt(index) ?? throw new ArgumentException(listName + " has no item " + index), index, index);
        });

        /// <summary>The options menu's item titles.</summary>
        public IList<string> Menu() => MenuItems().Select(i => i.TitleFormatted.ToString()).ToList();

        public void ChooseMenu(string title) => Do(() => Top.OnOptionsItemSelected(
            MenuItems().FirstOrDefault(i => Same(i.TitleFormatted.ToString(), title)) ?? throw new ArgumentException("No menu item " + title)));

        private IEnumerable<IMenuItem> MenuItems()
        {
            var menu = new SimpleMenu();
            return Top != null && Top.OnCreateOptionsMenu(menu) ? Enumerable.Range(0, menu.Size()).Select(menu.GetItem) : new IMenuItem[0];
        }

        /// <summary>The action bar's up button.</summary>
        public void Up() => Do(() => Top.OnOptionsItemSelected(new SimpleMenuItem(Android.Resource.Id.Home, "")));

        public void PressOk() => Do(() => Answering<AlertDialog>().PressButton(AlertDialog.ButtonPositive));
        public void ChooseItem(int index) => Do(() => Answering<AlertDialog>().ChooseItem(index));
        public void PickDate(DateTime date) => Do(() => Answering<DatePickerDialog>().PickDate(date));
        public void PickTime(int hour, int minute) => Do(() => Answering<TimePickerDialog>().PickTime(hour, minute));

        /// <summary>The dialog the user answers: the newest on screen that is not a wait dialog.</summary>
        private T Answering<T>() where T : AlertDialog =>
            Dialogs().OfType<AlertDialog>().LastOrDefault(d => !(d is ProgressDialog)) as T ?? throw new InvalidOperationException("No such dialog open");

        /// <summary>The dialogs on screen: those of the top activity (another's show when it is on top again).</summary>
        private IEnumerable<Dialog> Dialogs() => Dialog.Showing.Where(d => d.Context == Top || !(d.Context is Activity));

        public void LongPressMap(double latitude, double longitude) => Do(() =>
            (Entries().Select(e => e.Item2).OfType<MapView>().FirstOrDefault() ?? throw new InvalidOperationException("No map on screen"))
                .Map.RaiseMapLongClick(new LatLng(latitude, longitude)));

        /// <summary>The recogniser hears the text: the activity that started it gets the result, then resumes.</summary>
        public void Speak(string text) => Answer(Result.Ok, new Intent().PutExtra(RecognizerActivity.ExtraResult, text));

        public void SpeechError(string error) => Answer(Result.Canceled, new Intent().PutExtra(RecognizerActivity.ExtraError, new Java.Lang.String(error)));

        private void Answer(Result result, Intent data) => Do(() =>
        {
            var pending = recognizer ?? throw new InvalidOperationException("The recogniser is not listening");
            recognizer = null;
            pending.Item1.PerformActivityResult(pending.Item2, result, data);
            pending.Item1.PerformResume();
        });

        /// <summary>Back closes an open dialog, else the listening recogniser (Canceled, with no data), else the activity handles it.</summary>
        public void Back()
        {
            var dialog = Dialogs().LastOrDefault(d => d.Cancelable && !(d is ProgressDialog));
            if (dialog != null)
                Do(dialog.Cancel);
            else if (recognizer != null)
                Answer(Result.Canceled, null);
            else if (Top != null)
                Do(Top.OnBackPressed);
        }

        // The screen.

        /// <summary>
        /// The top activity as text: its title, then each visible view with its name (its id's name, else its
        /// type and number, "list" for lists) and its text and state, list rows, map markers; then its open
        /// dialogs, the listening recogniser and the pages the browser was asked to open since the last look.
        /// </summary>
        public string Screen()
        {
            var text = new StringBuilder();
            var bar = (Top as ActionBarActivity)?.SupportActionBar;
            text.AppendLine(Top == null ? "(the app is closed)" : "== " + Top.GetType().Name + ": " + (bar?.Title ?? Top.Title) + (bar?.DisplayHomeAsUpEnabled == true ? "  (up)" : ""));
            foreach (var entry in Entries().Where(e => e.Item3))
            {
                var line = Describe(entry.Item2);
                if (line != null)
                    text.AppendLine("  " + entry.Item1 + " " + line + (entry.Item2.Enabled ? "" : " (disabled)"));
            }
            foreach (var dialog in Dialogs())
                text.AppendLine(Describe(dialog));
            if (recognizer != null)
                text.AppendLine("[recogniser listening: speak TEXT | speakerror TEXT | back]");
            foreach (var page in WebPages.Skip(pagesShown))
                text.AppendLine("[browser opens] " + page);
            pagesShown = WebPages.Count;
            return text.ToString();
        }

        private static string Describe(View view)
        {
            var list = view as AdapterView;
            if (list != null)
            {
                var rows = Enumerable.Range(0, list.ChildCount).Select(i => (i == list.SelectedItemPosition ? "*" : "") + string.Join(" | ", Texts(list.GetChildAt(i)))).ToList();
                return rows.All(r => r.Length <= 4) ? "[" + string.Join(" ", rows) + "]"
                    : "(" + rows.Count + " items)" + string.Concat(rows.Select((r, i) => "\n    " + i + ": " + r));
            }
            if (view is MapView)
                return "[map]" + string.Concat(((MapView)view).Map.Markers.Select(m => "\n    marker "
                    + string.Join(" ", new[] { Name(m.Icon?.ResourceId ?? 0), m.Title, m.Snippet }.Where(t => !string.IsNullOrEmpty(t)))
                    + string.Format(CultureInfo.InvariantCulture, " at {0:0.0000},{1:0.0000}", m.Position.Latitude, m.Position.Longitude) + (m.IsInfoWindowShown ? " (info shown)" : "")));
            if (view is ViewGroup)
                return null;
            if (view is CompoundButton)
                return (((CompoundButton)view).Checked ? "[x] " : "[ ] ") + ((CompoundButton)view).Text;
            if (view is EditText)
                return "= \"" + ((EditText)view).Text + "\"" + (view.IsFocused ? " (focus)" : "");
            if (view is Button)
                return "<" + ((Button)view).Text + ">";
            if (view is TextView)
                return "\"" + ((TextView)view).Text + "\"";
            if (view is ImageView)
                return "[image " + Name(((ImageView)view).ImageResource) + "]";
            return view.Drawing == null ? "" : "[" + string.Join(", ", view.Drawing.Drawn) + "]";
        }

        private static string Describe(Dialog dialog)
        {
            var alert = dialog as AlertDialog;
            var text = "[" + dialog.GetType().Name + "] " + dialog.Title + (alert?.Message == null ? "" : ": " + alert.Message);
            text += string.Concat((alert?.Items ?? new string[0]).Select((item, i) => "\n    item " + i + ": " + item));
            if (alert != null && alert.Buttons.Count > 0)
                text += "\n    buttons: " + string.Join(", ", alert.Buttons.Values);
            if (dialog is DatePickerDialog)
                text += " " + ((DatePickerDialog)dialog).DatePicker.DateTime.ToString("yyyy-MM-dd");
            if (dialog is TimePickerDialog)
                text += string.Format(" {0:00}:{1:00}", ((TimePickerDialog)dialog).HourOfDay, ((TimePickerDialog)dialog).Minute);
            return text;
        }

        private static string Name(int resourceId)
        {
            try { return Application.Context.Resources.GetResourceEntryName(resourceId); }
            catch (Android.Content.Res.Resources.NotFoundException) { return null; }
        }

        private static bool Same(string a, string b) => string.Equals((a ?? "").Trim(), b.Trim(), StringComparison.CurrentCultureIgnoreCase);

        /// <summary>The visible texts of a view and its children; a check box shows its state, as Describe does.</summary>
        private static IEnumerable<string> Texts(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return new string[0];
            var group = view as ViewGroup;
            if (group != null)
                return Enumerable.Range(0, group.ChildCount).SelectMany(i => Texts(group.GetChildAt(i)));
            if (view is CompoundButton)
                return new[] { Describe(view).Trim() };
            var text = (view as TextView)?.Text;
            return string.IsNullOrEmpty(text) ? new string[0] : new[] { text };
        }

        /// <summary>The top screen's views in layout order: name, view, visible. Lists' rows and the map's own views are not walked.</summary>
        private List<Tuple<string, View, bool>> Entries()
        {
            var result = new List<Tuple<string, View, bool>>();
            var counts = new Dictionary<string, int>();
            Action<View, bool> walk = null;
            walk = (view, visible) =>
            {
                var kind = view is AdapterView ? "list" : view.GetType().Name;
                var name = view.Id != -1 ? Name(view.Id) : null;
                if (name == null)
                {
                    counts[kind] = counts.TryGetValue(kind, out var n) ? n + 1 : 1;
                    name = counts[kind] == 1 ? kind : kind + counts[kind];
                }
                visible &= view.Visibility == ViewStates.Visible;
                result.Add(Tuple.Create(name, view, visible));
                var group = view as ViewGroup;
                if (group != null && !(view is AdapterView) && !(view is MapView))
                    for (var i = 0; i < group.ChildCount; i++)
                        walk(group.GetChildAt(i), visible);
            };
            if (Top?.ContentView != null)
                walk(Top.ContentView, true);
            return result;
        }

        /// <summary>A visible view by name, else a visible view showing that text.</summary>
        private View Find(string name)
        {
            var visible = Entries().Where(e => e.Item3).ToList();
            return (visible.FirstOrDefault(e => e.Item1 == name) ?? visible.FirstOrDefault(e => !(e.Item2 is ViewGroup) && Same((e.Item2 as TextView)?.Text, name)))?.Item2;
        }

        /// <summary>The rows of the visible lists: list, position, row view.</summary>
        private IEnumerable<Tuple<AdapterView, int, View>> Rows() => Entries().Where(e => e.Item3 && e.Item2 is AdapterView).Select(e => (AdapterView)e.Item2)
            .SelectMany(l => Enumerable.Range(0, l.ChildCount).Select(i => Tuple.Create(l, i, l.GetChildAt(i))));
    }
}
