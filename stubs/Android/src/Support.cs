// Stand-in for the Android Support Library v4 (FragmentActivity, fragments placed into their container
// view by a committed transaction, NavUtils) and v7 AppCompat (ActionBarActivity and its action bar,
// whose title and home-as-up state a host can read).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager fragmentManager;

        public FragmentActivity() { }

        protected FragmentActivity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public FragmentManager SupportFragmentManager
        {
            get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); }
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }

        public bool IsAdded
        {
            get { return Activity != null; }
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;
        private readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity) => this.activity = activity;

        public IList<Fragment> Fragments
        {
            get { return fragments.ToList(); }
        }

        public Fragment FindFragmentByTag(string tag) => fragments.FirstOrDefault(f => f.Tag == tag);

        public Fragment FindFragmentById(int id) => fragments.FirstOrDefault(f => f.Id == id);

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>Adds the fragment and puts its view into the container view of that id.</summary>
        internal void Add(int containerViewId, Fragment fragment, string tag)
        {
            fragment.Activity = activity;
            fragment.Id = containerViewId;
            fragment.Tag = tag;
            fragments.Add(fragment);
            // A container id with no view gives null here, and the fragment's view is left
            // unattached; the support library throws when it cannot find the container.
            var container = activity.FindViewById(containerViewId) as ViewGroup;
            fragment.View = fragment.OnCreateView(activity.LayoutInflater, container, null);
            if (fragment.View != null && container != null)
                container.AddView(fragment.View);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Action> operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) => this.manager = manager;

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(containerViewId, fragment, tag));
            return this;
        }

        /// <summary>Carries out the transaction at once (a device does it on the next UI loop pass).</summary>
        public int Commit()
        {
            operations.ForEach(o => o());
            // Always 0, where the support library returns a negative number for a transaction not
            // added to the back stack.
            return 0;
        }
    }

    public static class NavUtils
    {
        /// <summary>Starts the parent activity the ActivityAttribute names (ClearTop) and finishes this one.</summary>
        public static void NavigateUpFromSameTask(Activity sourceActivity)
        {
            // The parent comes from ActivityAttribute, where the support library reads it from the
            // manifest's parent activity entry.
            var attribute = (ActivityAttribute)Attribute.GetCustomAttribute(sourceActivity.GetType(), typeof(ActivityAttribute), false);
            if (attribute == null || attribute.ParentActivity == null)
                throw new ArgumentException("Activity " + sourceActivity.GetType().Name + " does not have a parent activity name specified.");
            sourceActivity.StartActivity(new Intent(sourceActivity, attribute.ParentActivity).AddFlags(ActivityFlags.ClearTop));
            sourceActivity.Finish();
        }
    }
}

namespace Android.Support.V7.App
{
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public bool DisplayHomeAsUpEnabled { get; private set; }
        public bool HomeButtonEnabled { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
    }

    public class ActionBarActivity : Android.Support.V4.App.FragmentActivity
    {
        private readonly ActionBar actionBar = new ActionBar();

        public ActionBarActivity() { }

        protected ActionBarActivity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public ActionBar SupportActionBar
        {
            get { return actionBar; }
        }
    }
}
