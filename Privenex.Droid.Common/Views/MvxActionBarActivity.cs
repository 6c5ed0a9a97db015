/*
 * Provides an action-bar activity that acts as an MvvmCross view. Its binding context holds the
 * view model as DataContext, layouts inflated through SetContentView bind against it, and
 * assigning ViewModel calls the OnViewModelSet hook so subclasses can react.
 */
namespace Privenex.Droid.Common.Views
{
	using Android.Content;
	using Android.OS;
	using Android.Support.V4.App;
	using Android.Views;

	using Cirrious.CrossCore.Core;
	using Cirrious.CrossCore.Droid.Views;
	using Cirrious.MvvmCross.Binding.BindingContext;
	using Cirrious.MvvmCross.Binding.Droid.BindingContext;
	using Cirrious.MvvmCross.Binding.Droid.Views;
	using Cirrious.MvvmCross.Droid.Views;
	using Cirrious.MvvmCross.ViewModels;
	using Cirrious.MvvmCross.Views;

	public abstract class MvxActionBarActivity
		: MvxActionBarEventSourceActivity, IMvxAndroidView, IMvxView, IMvxDataConsumer, IMvxLayoutInflater, IMvxStartActivityForResult, IMvxBindingContextOwner
	{
		protected MvxActionBarActivity()
		{
			// This activity serves as both the Android context and the layout inflater holder for
			// bindings.
			this.BindingContext = new MvxAndroidBindingContext(this, this);
			// Hooks the MvvmCross lifecycle listeners onto this event-source activity.
			this.AddEventListeners();
		}

		#region Methods

		public void MvxInternalStartActivityForResult(Intent intent, int requestCode)
		{
			this.StartActivityForResult(intent, requestCode);
		}

		public override void SetContentView(int layoutResId)
		{
			// Inflates through the binding inflater so bindings declared in the layout attach to
			// the current DataContext.
			var view = this.BindingInflate(layoutResId, null);
			this.SetContentView(view);
		}

		#endregion


		#region Properties

		public object DataContext
		{
			get
			{
				return this.BindingContext.DataContext;
			}
			set
			{
				this.BindingContext.DataContext = value;
			}
		}

		public IMvxViewModel ViewModel
		{
			get
			{
				// Returns null when DataContext is not an IMvxViewModel.
				return this.DataContext as IMvxViewModel;
			}
			set
			{
				this.DataContext = value;
				// Runs after DataContext is updated, so overrides see the new view model.
				this.OnViewModelSet();
			}
		}

		public IMvxBindingContext BindingContext
		{
			get;
			set;
		}

		#endregion

		#region Protected methods

		protected virtual void OnViewModelSet()
		{
		}

		#endregion
	}
}
