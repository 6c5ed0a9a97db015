/*
 * Bindable item for one selectable option, holding a key, a display name, a selection flag and a
 * whole-number cost. Every property except Key raises change notifications when set.
 */
using Cirrious.MvvmCross.ViewModels;

namespace Taxi.Mobile.Core.ViewModels
{
    public class OptionViewModel : MvxViewModel
    {
        /// <summary>
        /// Plain auto-property, so changing it raises no notification.
        /// </summary>
        public string Key { get; set; }

        private string _name;
        private bool _isSelected;
        private int _cost;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public int Cost
        {
            get { return _cost; }
            set
            {
                _cost = value;
                RaisePropertyChanged(() => Cost);
            }
        }
    }
}
